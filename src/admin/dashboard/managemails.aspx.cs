/*
 * Lists every mail-master record in a grid on first load, newest createdon first with ties broken
 * by the higher tml_id; postbacks do not query again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using pridator.DAL;

namespace pridator.admin.dashboard
{
    public partial class managemails : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                MySQLDB mailMasterDB = new MySQLDB();
                gvMailMaster.DataSource = mailMasterDB.GetDataTable("select * from tbl_mail_master order by createdon desc, tml_id desc;");
                gvMailMaster.DataBind();
            }
        }
    }
}
