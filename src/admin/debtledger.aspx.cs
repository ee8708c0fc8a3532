/*
 * Gives employees a debt ledger for a date range. The refresh button fetches transactions and
 * totals, binds them to a grid, shows a totals summary and flattens per-row amounts into
 * comma-separated hidden fields for page-side charts. Grid events then number the rows, move the
 * header into a table header section and turn debit and credit amounts into links to a
 * transactions page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using pridator.DAL;
using pridator.admin.Modal;

namespace pridator.admin
{
    public partial class debtledger : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            Employee aUser = (Employee)Session["Employee"];
            if (aUser == null)
                Response.Redirect("/admin/emplogin.aspx");
        }

        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            // The text of the date boxes is passed on without parsing.
            GLResponse response = DebtsLedger.GetFromTo(txtDateFrom.Text, txtDateTo.Text);
            TELRIRAGridEx ig = new TELRIRAGridEx(dgvDebtMaster, response.dtTransaction);
            ig.Populate();

            dgvDebtMaster.DataSource = response.dtTransaction;
            dgvDebtMaster.DataBind();

            List<string> debits = new List<string>();
            List<string> credits = new List<string>();
            List<string> balance = new List<string>();
            List<string> chartBatches = new List<string>();

            String prevBatch = "";
            foreach (DataRow dr in response.dtTransaction.Rows)
            {
                string batch, fm;
                decimal amt, bal;
                batch = dr["Batch No."] as string;
                fm = dr["Mode"] as string;
                amt = Convert.ToDecimal(dr["Amount"]);
                bal = Convert.ToDecimal(dr["Balance"]);
                // Debits are shown as positive by negating the amount. Balances are negated and
                // recorded only on credit rows. Rows in other modes add no amounts but can still
                // start a new batch.
                if (fm.ToLower().Equals("dr"))
                {
                    debits.Add((amt * -1).ToString("#0.00"));
                }
                else if (fm.ToLower().Equals("cr"))
                {
                    credits.Add(amt.ToString("#0.00"));
                    balance.Add((bal * -1).ToString("#0.00"));
                }
                // Only consecutive duplicates are dropped, so batches A, A, B, A yield A, B, A.
                if (!prevBatch.Equals(batch)) {
                    chartBatches.Add(batch);
                    prevBatch = batch;
                }
            }

            hfBatches.Value = String.Join(",", chartBatches.ToArray());
            hfDebits.Value = String.Join(",", debits.ToArray());
            hfCredits.Value = String.Join(",", credits.ToArray());
            hfBalance.Value = String.Join(",", balance.ToArray());
            // Pie data holds three values in order: the negated total debit, the total credit and
            // the negated closing balance.
            hfPieData.Value = (response.TotalDebit * -1).ToString("#0.00") + "," +
                               response.TotalCredit.ToString("#0.00") + "," +
                               (response.ClosingBalance * -1).ToString("#0.00");

            lblDrTotal.InnerText = response.TotalDebit.ToString("#0.00");
            lblTotalCredit.InnerText = response.TotalCredit.ToString("#0.00");
            lblClosingBalance.InnerText = response.ClosingBalance.ToString("#0.00");

            pnlLedgerDetails.Visible = true;
        }

        protected void dgvDebtMaster_PreRender(object sender, EventArgs e)
        {
            try
            {
                // HeaderRow is null when nothing is bound, and the exception that follows is
                // ignored.
                dgvDebtMaster.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
            catch (Exception oExp)
            {
            }
        }

        protected void dgvDebtMaster_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            GridViewRow row = e.Row;
            if (row.RowType == DataControlRowType.DataRow)
            {
                // Column 0 is overwritten with a 1-based row number.
                row.Cells[0].Text = (row.RowIndex + 1).ToString();

                // Cells are read by position (2 is batch, 4 mode, 5 amount), so the grid's column
                // order must match.
                var mode = row.Cells[4].Text.ToLower();
                if (mode.Equals("dr") || mode.Equals("cr"))
                {
                    string batchno = row.Cells[2].Text;
                    string amount = row.Cells[5].Text;
                    row.Cells[5].Text = string.Format("<a href='transactions.aspx?batch={0}&mode={1}' target='_blank'>{2}</a>", batchno, mode, amount);
                }
            }
        }
    }
}
