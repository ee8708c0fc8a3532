/*
 * Master page for staff pages. It turns away requests without a signed-in employee in the session,
 * shows the employee's name and offers sign-out. It also has a button that emails clients about
 * the first batch Meters.GetReportIds returns, logs each attempt in tbl_mail_master and then opens
 * the mail status page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Mail;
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
            // Postbacks with a valid session need no work here, because the name label keeps its
            // text through view state. Any request without an employee is redirected.
            if (!this.IsPostBack || this.Session["Employee"] == null)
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
            // Clearing the session entry is needed as well as signing out, because the master page
            // checks the session, not the cookie.
            this.Session["Employee"] = null;
            this.Response.Redirect("~/admin/emplogin.aspx");
        }

        protected void btnSendEmails_Click(object sender, EventArgs e)
        {
            DataTable batches = Meters.GetReportIds(true);
            if (batches.Rows.Count > 0)
            {
                // Only the first row's batch is used. If no batch comes back, the page goes
                // straight to the mail status page.
                string batch = batches.Rows[0]["trm_report_id"] as string;
                MySQLDB msdb = new MySQLDB();
                // The batch id is escaped before it is placed between quotes. distinct keeps one
                // row per client, contact and address, even when a client has several meters or
                // vouchers in the batch.
                string sql = string.Format("select distinct c.tcm_controlid, c.tcm_contactperson, c.tcm_email from tbl_client_master c join tbl_meter_master m on m.tmr_controlid=c.tcm_controlid join tbl_online_vouchers v on v.tov_meter_number=m.tmr_meter_number where v.tov_batchno='{0}' and c.tcm_email<>''", MySql.Data.MySqlClient.MySqlHelper.EscapeString(batch));
                // The login link is absolute, built from the current request's scheme, host and
                // port plus the site's login path.
                string url = Request.Url.GetLeftPart(UriPartial.Authority) + ResolveUrl("~/login.aspx");
                foreach (DataRow client in msdb.GetDataTable(sql).Rows)
                {
                    string status = "Sent";
                    try
                    {
                        // SmtpClient takes its host and sender settings from the application's
                        // configuration. A failure for one client is recorded as that client's
                        // status and the loop goes on.
                        using (SmtpClient smtp = new SmtpClient())
                        {
                            MailMessage mail = new MailMessage();
                            mail.To.Add(client["tcm_email"] as string);
                            mail.Subject = "pridator: the report of batch " + batch + " is ready";
                            mail.Body = string.Format("Dear {0},\r\n\r\nThe report of batch {1} is ready. Log in at {2} with your meter number to see it.", client["tcm_contactperson"], batch, url);
                            smtp.Send(mail);
                        }
                    }
                    catch (Exception ex)
                    {
                        status = ex.Message;
                    }
                    // One log row is written per client, whether or not sending succeeded. An
                    // Insert failure propagates and stops the remaining sends.
                    msdb.Insert("tbl_mail_master", new Dictionary<string, string> { { "tml_controlid", client["tcm_controlid"] as string }, { "tml_email", client["tcm_email"] as string }, { "tml_batchno", batch }, { "tml_status", status } });
                }
            }
            this.Response.Redirect("~/admin/dashboard/managemails.aspx");
        }

        protected void btnEmailStatus_Click(object sender, EventArgs e)
        {
            this.Response.Redirect("~/admin/dashboard/managemails.aspx");
        }
    }
}
