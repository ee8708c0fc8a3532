namespace pridator
{
    public partial class pridator
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;

        protected global::System.Web.UI.WebControls.Label lblName;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblAddress;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblContact;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblEmail;

        protected global::System.Web.UI.WebControls.Button btnLogout;
    }
}
