/*
 * Shows the account ledger for a meter number taken from the query string, to employees only.
 * LoadLedger queries the ledger rows in date order, adds a running Balance column and leaves both
 * the table and the final balance in fields. Page_Load then prints the final balance, and
 * LoadReport binds that same table to the ledger report, so LoadLedger must run first.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using pridator.DAL;
using Microsoft.Reporting.WebForms;

namespace pridator.admin.dashboard
{
    public partial class ledger : System.Web.UI.Page
    {
        DataTable dtLedger;
        decimal finalbal = 0m;

        protected void Page_Load(object sender, EventArgs e)
        {
            Employee aUser = (Employee)Session["Employee"];
            Customer cust = (Customer)Session["customer"];

            if (aUser == null)
            {
                // A customer session goes to the customer home; any other user is sent to
                // emphome.aspx, whose own check forwards to the employee login.
                if (cust != null)
                    Response.Redirect("/dashboard/home.aspx");
                else
                    Response.Redirect("/admin/dashboard/emphome.aspx");
                return;
            }
            if (IsPostBack == false)
            {
                if (Request.QueryString["meter"] != null)
                {
                    var meterno = Request.QueryString["meter"];
                    // The label gets an encoded value, while the report parameter below receives
                    // the raw value.
                    lblMeterNumber.Text = HttpUtility.HtmlEncode(meterno);
                    LoadLedger(meterno);
                    lblFinalBalance.Text = String.Format("{0:F2}", finalbal);
                    LoadReport(meterno);
                }
            }
        }


        void LoadReport(string meter)
        {
            try
            {
                rptViewReport.LocalReport.ReportPath = Server.MapPath("/admin/rdlc/rptLedger.rdlc");
                rptViewReport.LocalReport.DataSources.Clear();

                ReportDataSource rds = new ReportDataSource("dsLedger", dtLedger);
                ReportParameter txtMeterNo = new ReportParameter("txtMeterNo", meter);

                rptViewReport.LocalReport.SetParameters(new ReportParameter[] { txtMeterNo });
                rptViewReport.LocalReport.DataSources.Add(rds);

                rptViewReport.Visible = true;
                rptViewReport.LocalReport.Refresh();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        void LoadLedger(string meter)
        {
            try
            {
                MySQLDB msdb = new MySQLDB();
                string sql = string.Format("select * from tbl_account_ledger where tal_meter_number='{0}' order by tal_date", MySql.Data.MySqlClient.MySqlHelper.EscapeString(meter));
                dtLedger = msdb.GetDataTable(sql);

                DataColumn col = new DataColumn("Balance", typeof(decimal));
                dtLedger.Columns.Add(col);
                decimal balance = 0m;
                // Rows are summed in tal_date order, so amounts 100, -30 and 20 give balances 100,
                // 70 and 90 and a final balance of 90; with no rows the final balance stays 0.
                for (int i = 0; i < dtLedger.Rows.Count; i++)
                {
                    DataRow dr = dtLedger.Rows[i];
                    // The cast requires tal_amount to arrive as a decimal.
                    balance += (decimal)dr["tal_amount"];
                    dr["Balance"] = balance;
                }
                finalbal = balance;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
