/*
 * Lists every report in tbl_report_master, newest first, and turns each row's status into a
 * coloured label and a publish or unpublish link. The data is loaded once on the first request and
 * bound by hand. The row-bound handler then rewrites fixed cell positions in each data row.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace pridator.admin
{
    public partial class manage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                try
                {
                    // DataSourceID must be cleared because a GridView throws when both
                    // DataSourceID and DataSource are set.
                    gvReportMaster.DataSourceID = "";
                    gvReportMaster.DataSource = null;
                    //First we need to load the DataBase with this report information
                    DAL.MySQLDB reportMasterAccessDB = new DAL.MySQLDB();

                    string sql = "select * from tbl_report_master order by createdon desc;";

                    System.Data.DataTable publishedReportsDT = reportMasterAccessDB.GetDataTable(sql);
                    //Then Add a new not mapped column
                    System.Data.DataColumn workCol = new System.Data.DataColumn("Action", typeof(System.String));
                    // The extra, empty Action column gives the grid a cell that the row-bound
                    // handler fills with the link.
                    publishedReportsDT.Columns.Add(workCol);
                    gvReportMaster.DataSource = publishedReportsDT;

                    gvReportMaster.DataBind();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        protected void gvReportMaster_DataBound(object sender, EventArgs e)
        {
        }

        protected void gvReportMaster_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //GridView - Setting column fields
            GridViewRow rowView = e.Row;
            if (rowView.RowType == DataControlRowType.DataRow)
            {
                // The as cast gives null when trm_status is NULL or not a boxed int, and such rows
                // are shown as Pending.
                int? status = System.Web.UI.DataBinder.Eval(rowView.DataItem, "trm_status") as int?;
                
                if(status == 1)
                {
                    rowView.Cells[3].Text = "Published";
                    rowView.Cells[3].ForeColor = System.Drawing.Color.Green;
                    // Cell 0 must hold the report id, cell 3 the status and cell 5 the action.
                    // action=0 unpublishes and action=1 publishes, so reordering the grid's
                    // columns changes what these links point to.
                    string status_set_link = string.Format("<a href=publish.aspx?id={0}&action=0>Unpublish</a>", rowView.Cells[0].Text);
                    rowView.Cells[5].Text = status_set_link;
                    rowView.Cells[5].ForeColor = System.Drawing.Color.Red;

                }
                else
                {
                    rowView.Cells[3].Text = "Pending";
                    rowView.Cells[3].ForeColor = System.Drawing.Color.Red;
                    string status_set_link = string.Format("<a href=publish.aspx?id={0}&action=1>Publish</a>", rowView.Cells[0].Text); 
                    rowView.Cells[5].Text = status_set_link;
                    rowView.Cells[5].ForeColor = System.Drawing.Color.Green;
                }
            }
        }
    }
}
