/*
 * Registers one route at startup, so a URL's first three segments choose the controller, action
 * and optional id.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace MvcApplication4
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
