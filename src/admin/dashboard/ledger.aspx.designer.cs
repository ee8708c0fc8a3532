namespace pridator.admin.dashboard
{
    public partial class ledger
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.Label lblMeterNumber;
        protected global::System.Web.UI.WebControls.Label lblFinalBalance;
        protected global::Microsoft.Reporting.WebForms.ReportViewer rptViewReport;
    }
}
