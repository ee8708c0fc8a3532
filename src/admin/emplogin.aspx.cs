/*
 * Handles the staff sign-in form. It checks the entered id and password through Meters.Login. On
 * success it issues a forms authentication cookie, keeps the returned status in the session and
 * moves to the staff dashboard; otherwise it shows the returned message.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using pridator.DAL;
using System.Web.Security;

namespace pridator.admin
{
    public partial class emplogin : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnGo_Click(object sender, EventArgs e)
        {
            string user = txtUserId.Text.Trim();
            // Only the id is trimmed; the password is passed exactly as typed.
            string password = txtPassword.Text;

            var status = Meters.Login(user, password);
            if (status.IsLoggedIn)
            {
                FormsAuthentication.SetAuthCookie(status.Name, false);
                // The staff master page reads Session["Employee"] and sends the user back here
                // when it is missing.
                Session["Employee"] = status;
                Response.Redirect("dashboard/emphome.aspx");
                return;
            }
            lblError.Text = status.Message;
        }
    }
}
