/*
 * Sets the status of one report row to the "action" query value, then returns to the manage page;
 * anyone without an Employee in session is sent to the login page first.
 */
using System;
using System.Collections.Generic;
using pridator.DAL;

namespace pridator.admin
{
    public partial class publish : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Employee aUser = (Employee)Session["Employee"];
            if (aUser == null)
            {
                Response.Redirect("/admin/emplogin.aspx");
                return;
            }
            string id = MySql.Data.MySqlClient.MySqlHelper.EscapeString(Request.QueryString["id"] ?? "");
            new MySQLDB().Update("tbl_report_master", new Dictionary<string, string> { { "trm_status", Request.QueryString["action"] } }, string.Format("trm_id='{0}'", id));
            Response.Redirect("~/admin/manage.aspx");
        }
    }
}
