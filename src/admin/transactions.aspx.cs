/*
 * Shows the transactions for the batch and mode given in the query string, with their total
 * amount, in a grid whose columns are generated from the returned table. Row binding numbers each
 * row and turns the meter column into a link to that meter's ledger page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using pridator.DAL;
using System.Web.Configuration;
using System.Web.UI.HtmlControls;
using System.Web;
using System.Web.Security;

namespace pridator.admin
{
    public partial class transactions : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            string batch = Request.QueryString["batch"] == null ? "" : Request.QueryString["batch"];
            string mode = Request.QueryString["mode"] == null ? "" : Request.QueryString["mode"];
            if (!IsPostBack)
            {
                // A missing batch or mode sends the user to the staff login page instead of
                // showing an empty report.
                if (string.IsNullOrEmpty(batch) || string.IsNullOrEmpty(mode))
                {
                    Response.Redirect("/admin/emplogin.aspx");
                    return;
                }
                spnBatch.InnerText = batch;
                spnMode.InnerText = mode;
                var table = Modal.DebtsLedger.GetTransactions(batch, mode);
                // Compute sums the amount column over all rows. An empty table gives DBNull, which
                // prints as an empty total.
                var sum = table.Compute("sum(amount)", "");
                spnATotal.InnerText = sum.ToString();
                TELRIRAGridEx gvEx = new TELRIRAGridEx(dgvTransactions, table);
                gvEx.Populate();
                dgvTransactions.DataSource = table;
                dgvTransactions.DataBind();
            }
        }

        protected void dgvTransactions_PreRender(object sender, EventArgs e)
        {
            try
            {
                // The header is rendered in a thead element only when this is set. The empty catch
                // keeps rendering going when the header row cannot be set, for example when
                // HeaderRow is null.
                dgvTransactions.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
            catch (Exception)
            {
            }
        }

        protected void dgvTransactions_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            GridViewRow thisRowView = e.Row;
            if (thisRowView.RowType == DataControlRowType.DataRow)
            {
                // Cell positions follow the table's column order from Populate. Cell 0 is replaced
                // by the 1-based row number, and cell 2 must hold the meter number.
                thisRowView.Cells[0].Text = (thisRowView.RowIndex + 1).ToString();

                string meter = thisRowView.Cells[2].Text;
                string url = "<a href='/admin/dashboard/ledger.aspx?meter={0}'>{0}</a>";
                thisRowView.Cells[2].Text = string.Format(url, meter);
            }
        }

    }
}
