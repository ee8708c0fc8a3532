namespace pridator.admin
{
    public partial class pridatoremp
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;

        protected global::System.Web.UI.WebControls.Label lblName;

        protected global::System.Web.UI.WebControls.LinkButton btnDebtLedger;

        protected global::System.Web.UI.WebControls.Button btnSendEmails;

        protected global::System.Web.UI.WebControls.Button btnEmailStatus;

        protected global::System.Web.UI.WebControls.Button btnLogout;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder2;
    }
}
