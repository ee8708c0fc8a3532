using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using pridator.DAL;

namespace pridator.admin
{
    public partial class pridatoremp : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                if (this.Session["Employee"] == null)
                {
                    this.Response.Redirect("~/admin/emplogin.aspx");
                    return;
                }

                Employee status = (Employee)Session["Employee"];
                lblName.Text = status.Name;
            }
        }

        protected void btnLogout_Click(object sender, EventArgs e)
        {
            FormsAuthentication.SignOut();
            this.Session["Employee"] = null;
            this.Response.Redirect("~/admin/emplogin.aspx");
        }

        protected void btnSendEmails_Click(object sender, EventArgs e)
        {
            
        }

        protected void btnEmailStatus_Click(object sender, EventArgs e)
        {
            
        }
    }
}
