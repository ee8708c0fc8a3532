namespace pridator.admin.dashboard
{
    public partial class managemails
    {
        protected global::System.Web.UI.WebControls.GridView gvMailMaster;
    }
}
