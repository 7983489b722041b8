using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace EVTAVIA
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RegisterRoutes(RouteTable.Routes);
        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // the phone app's services: /AndroidWebSevice.asmx/Method is not an MVC route
            routes.IgnoreRoute("{resource}.asmx/{*pathInfo}");
            // the iPad pages: IPAD/Login writes the ticket, then IPAD/{ViewUrl} is served by QUALALIX
            routes.MapRoute("IPAD", "IPAD/{action}/{id}", new { controller = "QUALALIX", id = UrlParameter.Optional },
                new { action = "(?!Login$).*" });
            routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Login", action = "Default", id = UrlParameter.Optional });
        }
    }
}
