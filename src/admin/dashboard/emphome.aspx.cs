/*
 * Runs an employee dashboard for a meter number and a chosen payment batch. It looks up customer
 * details, shows meter, amount and voucher totals, and renders either a voucher report or a
 * monthly analysis report into ReportViewer controls. Page_Load checks the session and fills the
 * batch list once. The refresh button and the report-type dropdown look up the customer and call
 * the report loaders. Each loader stores the customer control id and the batch in hidden fields,
 * which the VAT invoice button later reads to fetch and show an invoice table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Reporting.WebForms;
using pridator.DAL;
using pridator.admin;
using pridator.Models;

namespace pridator.admin.dashboard
{
    public partial class emphome : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            Employee aUser = (Employee)Session["Employee"];
            Customer cust = (Customer)Session["customer"];

            // Response.Redirect ends the request, so a customer session goes to the customer home
            // and the employee login is reached only when neither session object exists.
            if (aUser == null)
            {
                if (cust != null)
                    Response.Redirect("/dashboard/home.aspx");
                Response.Redirect("~/admin/emplogin.aspx");
                return;
            }
            // Filled only on first load, so postbacks keep the user's batch selection.
            if (!IsPostBack)
            {
                DataTable dt = Meters.GetReportIds(true);
                cmbPaymentBatch.DataSource = dt;
                cmbPaymentBatch.DataValueField = "trm_report_id";
                cmbPaymentBatch.DataTextField = "trm_report_id";
                cmbPaymentBatch.DataBind();
                // Selects the first batch when rows exist and sets -1 for no selection otherwise;
                // a null table leaves the index untouched.
                if (dt != null)
                    cmbPaymentBatch.SelectedIndex = dt.Rows.Count > 0 ? 0 : -1;
            }
        }

        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            Customer customer = Meters.GetCustomerInfo(txtMeterNumber.Text.Trim());
            // A failed meter lookup returns without touching either report.
            if (customer.Error)
                return;
            // Both reports are loaded so that either MultiView page is current when the user
            // switches report type.
            LoadReport(customer);
            LoadMAnalysisReport(customer);
        }

        void LoadMAnalysisReport(Customer customer)
        {
            string batch = cmbPaymentBatch.SelectedValue;
            // The hidden fields carry the client id and batch across postbacks for
            // btnVatInvoice_Click.
            hfClientId.Value = customer.controlid;
            hfBatchNo.Value = batch;
            lblTotalMeters.Text = Meters.GetMetersCount(customer.controlid);
            lblTotalAmount.Text = Meters.GetTotalAmount(customer.controlid, batch);
            lblTotalVouchers.Text = Meters.GetTotalVouchers(customer.controlid, batch);
            var dt = Meters.GetAnalysisTable(customer.controlid);
            rptViewMonthlyAnalysis.LocalReport.ReportPath = Server.MapPath("/admin/rdlc/rptMonthlyAnalysis.rdlc");
            try
            {
                // Clearing first stops repeated loads from stacking data sources on the same
                // viewer.
                rptViewMonthlyAnalysis.LocalReport.DataSources.Clear();

                // Data source and parameter names must match those declared in
                // rptMonthlyAnalysis.rdlc, and this report takes no batch parameter.
                ReportDataSource rds = new ReportDataSource("dsMonthlyAnalysis", dt);
                ReportParameter p2 = new ReportParameter("txtOwner", customer.contactperson);
                ReportParameter p3 = new ReportParameter("txtBank", customer.accountnumber);
                ReportParameter p5 = new ReportParameter("txtAddress", customer.address);
                ReportParameter p7 = new ReportParameter("txtEmail", customer.email);
                ReportParameter p8 = new ReportParameter("txtContact", customer.mobile);

                rptViewMonthlyAnalysis.LocalReport.SetParameters(new ReportParameter[] { p2, p3, p5, p7, p8 });
                rptViewMonthlyAnalysis.LocalReport.DataSources.Add(rds);

                rptViewMonthlyAnalysis.Visible = true;
                rptViewMonthlyAnalysis.LocalReport.Refresh();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        void LoadReport(Customer customer)
        {
            string batch = cmbPaymentBatch.SelectedValue;
            hfClientId.Value = customer.controlid;
            hfBatchNo.Value = batch;
            lblTotalMeters.Text = Meters.GetMetersCount(customer.controlid);
            lblTotalAmount.Text = Meters.GetTotalAmount(customer.controlid, batch);
            lblTotalVouchers.Text = Meters.GetTotalVouchers(customer.controlid, batch);
            var dt = Meters.GetVouchers(customer.controlid, batch);
            rptViewReport.LocalReport.ReportPath = Server.MapPath("/admin/rdlc/rptVoucherReport.rdlc");
            // Needed for the report to render the txtLink hyperlink built below.
            rptViewReport.LocalReport.EnableHyperlinks = true;
            try
            {
                rptViewReport.LocalReport.DataSources.Clear();

                ReportDataSource rds = new ReportDataSource("dsVoucherReport", dt);
                ReportParameter p1 = new ReportParameter("txtBatch", batch);
                ReportParameter p2 = new ReportParameter("txtOwner", customer.contactperson);
                ReportParameter p3 = new ReportParameter("txtBank", customer.accountnumber);
                ReportParameter p5 = new ReportParameter("txtAddress", customer.address);
                ReportParameter p7 = new ReportParameter("txtEmail", customer.email);
                ReportParameter p8 = new ReportParameter("txtContact", customer.mobile);
                var url = Request.Url.AbsoluteUri;
                url = url.Replace("emphome.aspx", "ledger.aspx?meter=");
                ReportParameter p9 = new ReportParameter("txtLink", url);
                
                rptViewReport.LocalReport.SetParameters(new ReportParameter[] { p1, p2, p3, p5, p7, p8,p9 });
                rptViewReport.LocalReport.DataSources.Add(rds);

                rptViewReport.Visible = true;
                rptViewReport.LocalReport.Refresh();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        protected void ddlReportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A shown invoice is hidden on a type change because it belongs to the client and
            // batch loaded before.
            pnlVatArea.Visible = false;
            btnVatInvoice.Visible = true;

            // The dropdown position doubles as the MultiView index and, in the switch below, picks
            // the loader: 0 for the voucher report, 1 for the monthly analysis.
            mvReports.ActiveViewIndex = ddlReportType.SelectedIndex;

            Customer customer = Meters.GetCustomerInfo(txtMeterNumber.Text.Trim());
            hfClientId.Value = customer.controlid;
            if (customer.Error)
                return;
            switch (ddlReportType.SelectedIndex)
            {
                case 0:
                    LoadReport(customer);
                    break;
                case 1:
                    LoadMAnalysisReport(customer);
                    break;
                default:
                    break;
            }
        }

        protected void btnVatInvoice_Click(object sender, EventArgs e)
        {
            // Reads the client id and batch saved by the last report load, so a report must be
            // loaded before the invoice can reflect a customer.
            var obj = ClsVatInvoice.Get(hfClientId.Value, hfBatchNo.Value);
            DataTable dt = new DataTable();
            DataColumn dc1 = new DataColumn("Sr", typeof(int));
            DataColumn dc2 = new DataColumn("Items", typeof(string));
            DataColumn dc3 = new DataColumn("Excl", typeof(decimal));
            DataColumn dc4 = new DataColumn("VAT", typeof(decimal));
            DataColumn dc5 = new DataColumn("Incl", typeof(decimal));
            dt.Columns.AddRange(new DataColumn[] { dc1, dc2, dc3, dc4, dc5 });

            var dr = dt.NewRow();
            dr["Sr"] = 1;
            dr["Items"] = "Monthly";
            dr["Excl"] = obj.tvi_monthly_excl;
            dr["VAT"] = obj.tvi_monthly_vat;
            dr["Incl"] = obj.tvi_monthly_incl;
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Sr"] = 2;
            dr["Items"] = "Activation";
            dr["Excl"] = obj.tvi_activation_excl;
            dr["VAT"] = obj.tvi_activation_vat;
            dr["Incl"] = obj.tvi_activation_incl;
            dt.Rows.Add(dr);
            
            // The total row leaves Sr as DBNull and sums each column, so a monthly excl of 100 and
            // an activation excl of 50 give 150.
            dr = dt.NewRow();
            dr["Items"] = "TOTAL";
            dr["Excl"] = obj.tvi_monthly_excl + obj.tvi_activation_excl;
            dr["VAT"] = obj.tvi_monthly_vat + obj.tvi_activation_vat;
            dr["Incl"] = obj.tvi_monthly_incl + obj.tvi_activation_incl;
            dt.Rows.Add(dr);

            dgvInvoice.DataSource = dt;
            dgvInvoice.DataBind();

            lblTo.Text = obj.Profile.ContactName;
            lblToAddress.Text = obj.Profile.Address;
            lblToEmail.Text = "Email: " + obj.Profile.emailid;

            lblInvNo.Text = "Invoice#: " + obj.tvi_inv_no;
            // Formatted as day/month/year with a two-digit day and month.
            lblInvDate.Text = "Date: " + obj.tvi_inv_date.ToString("dd/MM/yyyy");
            pnlVatArea.Visible = true;
        }
    }
}
