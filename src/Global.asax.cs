/*
 * Sets up Web API routing once, at application start, through WebApiConfig.Register.
 */
using System.Web;
using System.Web.Http;

namespace WebAPI
{
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}
