namespace pridator.admin.dashboard
{
    public partial class emphome
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.HyperLink lnkManageReport;
        protected global::System.Web.UI.WebControls.DropDownList cmbPaymentBatch;
        protected global::System.Web.UI.WebControls.TextBox txtMeterNumber;
        protected global::System.Web.UI.WebControls.LinkButton btnRefresh;
        protected global::System.Web.UI.WebControls.Label lblTotalMeters;
        protected global::System.Web.UI.WebControls.Label lblTotalAmount;
        protected global::System.Web.UI.WebControls.Label lblTotalVouchers;
        protected global::System.Web.UI.WebControls.DropDownList ddlReportType;
        protected global::System.Web.UI.WebControls.Button btnVatInvoice;
        protected global::System.Web.UI.WebControls.Panel pnlVatArea;
        protected global::System.Web.UI.WebControls.Label lblCompanyName;
        protected global::System.Web.UI.WebControls.Label lblCompanyAddress;
        protected global::System.Web.UI.WebControls.Label lblVATNo;
        protected global::System.Web.UI.WebControls.Label lblCompanyEmail;
        protected global::System.Web.UI.WebControls.Label lblTo;
        protected global::System.Web.UI.WebControls.Label lblToAddress;
        protected global::System.Web.UI.WebControls.Label lblToEmail;
        protected global::System.Web.UI.WebControls.Label lblInvHeading;
        protected global::System.Web.UI.WebControls.Label lblInvNo;
        protected global::System.Web.UI.WebControls.Label lblInvDate;
        protected global::System.Web.UI.WebControls.GridView dgvInvoice;
        protected global::System.Web.UI.WebControls.MultiView mvReports;
        protected global::System.Web.UI.WebControls.View vReportNormal;
        protected global::Microsoft.Reporting.WebForms.ReportViewer rptViewReport;
        protected global::System.Web.UI.WebControls.View vReportMonthlyAnalysis;
        protected global::Microsoft.Reporting.WebForms.ReportViewer rptViewMonthlyAnalysis;
        protected global::System.Web.UI.WebControls.HiddenField hfClientId;
        protected global::System.Web.UI.WebControls.HiddenField hfBatchNo;
    }
}
