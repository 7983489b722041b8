using System.Security.Principal;
using System.Web.Mvc;
using System.Web.Security;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// Base of the back-office controllers: who is logged in, read from the forms-authentication
    /// ticket that LoginController.FormsAuthen writes (Name = "LoginName,EditionName,DBName,ZtCode,,SysType", the password left out,
    /// UserData = LoginID). Every value is null when nobody is logged in.
    /// </summary>
    public class BaseController : Controller
    {
        private FormsAuthenticationTicket Ticket
        {
            get
            {
                // IIdentity's own IsAuthenticated: Mono's FormsIdentity does not derive from
                // ClaimsIdentity as the reference assemblies say, so that override cannot be called.
                IIdentity identity = User == null ? null : User.Identity;
                return identity is FormsIdentity && identity.IsAuthenticated ? ((FormsIdentity)identity).Ticket : null;
            }
        }

        private string TicketPart(int index)
        {
            FormsAuthenticationTicket ticket = Ticket;
            if (ticket == null)
            {
                return null;
            }
            string[] parts = ticket.Name.Split(',');
            return parts.Length > index ? parts[index] : null;
        }

        public string LoginName { get { return TicketPart(0); } }

        public string EditionName { get { return TicketPart(1); } }

        public string DBName { get { return TicketPart(2); } }

        public string SysType { get { return TicketPart(5); } }

        public string LoginId { get { return Ticket == null ? null : Ticket.UserData; } }
    }
}
