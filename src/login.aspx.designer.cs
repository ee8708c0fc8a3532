namespace pridator
{
    public partial class login
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl loginBox;

        protected global::System.Web.UI.WebControls.Label lblError;

        protected global::System.Web.UI.WebControls.TextBox txtMeter;

        protected global::System.Web.UI.WebControls.Button btnGo;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl verificationBox;

        protected global::System.Web.UI.WebControls.Label lblMobile;

        protected global::System.Web.UI.WebControls.Label lblOtpError;

        protected global::System.Web.UI.WebControls.TextBox txtOTP;

        protected global::System.Web.UI.WebControls.Button btnVerify;
    }
}
