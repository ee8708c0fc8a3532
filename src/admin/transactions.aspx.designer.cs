namespace pridator.admin
{
    public partial class transactions
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnBatch;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnATotal;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnMode;

        protected global::System.Web.UI.WebControls.GridView dgvTransactions;
    }
}
