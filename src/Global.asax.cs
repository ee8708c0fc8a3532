/*
 * Handles the ASP.NET application lifecycle, but only the begin-request handler does any work: it
 * redirects any request not on a secure connection to the same address over HTTPS.
 */
using System;
using System.Web;

namespace pridator
{
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {

        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            if (!Request.IsSecureConnection)
            {
                string redirectUrl = string.Format("https{0}", Request.Url.AbsoluteUri.Substring(4));
                Response.Redirect(redirectUrl);
            }
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }
    }
}
