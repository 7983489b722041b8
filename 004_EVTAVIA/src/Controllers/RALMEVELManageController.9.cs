using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Web.Mvc;
using System.Security.Cryptography;
using System.Security.Authentication;
using Microsoft.CSharp.RuntimeBinder;
namespace EVTAVIA.Controllers
{
    public partial class RALMEVELManageController : BaseController
    {
    }
}
