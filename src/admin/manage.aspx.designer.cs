namespace pridator.admin
{
    public partial class manage
    {
        protected global::System.Web.UI.WebControls.GridView gvReportMaster;

        protected global::System.Web.UI.WebControls.ObjectDataSource dsRMaster;
    }
}
