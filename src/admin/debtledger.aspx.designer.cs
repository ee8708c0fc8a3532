namespace pridator.admin
{
    public partial class debtledger
    {
        protected global::System.Web.UI.WebControls.TextBox txtDateFrom;
        protected global::System.Web.UI.WebControls.TextBox txtDateTo;
        protected global::System.Web.UI.WebControls.Button btnRefresh;
        protected global::System.Web.UI.WebControls.Panel pnlLedgerDetails;
        protected global::System.Web.UI.WebControls.GridView dgvDebtMaster;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblDrTotal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblTotalCredit;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblClosingBalance;
        protected global::System.Web.UI.WebControls.HiddenField hfBatches;
        protected global::System.Web.UI.WebControls.HiddenField hfCredits;
        protected global::System.Web.UI.WebControls.HiddenField hfDebits;
        protected global::System.Web.UI.WebControls.HiddenField hfAverage;
        protected global::System.Web.UI.WebControls.HiddenField hfBalance;
        protected global::System.Web.UI.WebControls.HiddenField hfPieData;
    }
}
