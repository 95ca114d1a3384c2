/*
 * Guards Web API actions: when BasicAuthentication.AuthorizeRequest rejects a request, the
 * attribute sets a 401 response in place of running the action. It also adds a Basic challenge
 * header so clients know to resend the request with credentials.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace WebAPI
{
    /// <summary>
    /// Implementation of basic authentication checker
    /// </summary>
    public class BasicAuthorizeAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// Handle the authentication request, create unauthorized response if it fails
        /// </summary>
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            if (BasicAuthentication.AuthorizeRequest(actionContext.ControllerContext.Request))
            {
                return;
            }
            else
            {
                CreateUnauthorizedResponse(actionContext);
            }
        }

        private void CreateUnauthorizedResponse(HttpActionContext actionContext)
        {
            // The realm is the host name taken from the request URI, without the port.
            actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.Unauthorized);
            String host = actionContext.Request.RequestUri.DnsSafeHost;
            actionContext.Response.Headers.Add("WWW-Authenticate", String.Format("Basic realm=\"{0}\"", host));
        }
    }
}
