/*
 * Guards every page that uses this master: on first load with no customer in session it redirects
 * to login; otherwise it shows the customer's contact details. The details are HTML-encoded
 * because three of the labels are set through InnerHtml. Logout clears both session keys and the
 * forms-authentication ticket before redirecting.
 */
using pridator.DAL;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace pridator
{
    public partial class pridator : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check runs only on first load, not on postbacks.
            if (!IsPostBack)
            {
                if (Session["customer"] == null)
                {
                    Response.Redirect("~/login.aspx");
                }
                else
                {
                    Customer _customer = (Customer)Session["customer"];
                    lblName.Text = HttpUtility.HtmlEncode(_customer.contactperson);
                    lblAddress.InnerHtml = HttpUtility.HtmlEncode(_customer.address);
                    lblContact.InnerHtml = "<b>Contact: </b>" + HttpUtility.HtmlEncode(_customer.mobile);
                    lblEmail.InnerHtml = "<b>Email: </b>" + HttpUtility.HtmlEncode(_customer.email);
                }
            }
        }

        protected void btnLogout_Click(object sender, EventArgs e)
        {
            Session["mobile"] = null;
            Session["customer"] = null;
            System.Web.Security.FormsAuthentication.SignOut();
            Response.Redirect("../login.aspx");
        }
    }
}
