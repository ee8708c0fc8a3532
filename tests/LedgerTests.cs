/*
 * Checks the meter ledger page, the debt ledger over a date range, the per-batch transaction list
 * and the figures DebtsLedger computes.
 */
using System.Data;
using System.Linq;
using pridator.admin.Modal;
using Xunit;

namespace pridator.Tests
{
    public class LedgerTests : SiteTest
    {
        [Fact]
        public void MeterLedgerRunsTheBalance()
        {
            Browser b = Employee().Get("/admin/dashboard/ledger.aspx?meter=10000000001");
            Assert.Equal("10000000001", b.Text("lblMeterNumber"));
            // The meter's final balance is the last running balance.
            Assert.Equal("-110.00", b.Text("lblFinalBalance"));
            // Each row shows batch, type, amount and running balance; a recovery of 60.00 leaves
            // the balance at -80.00.
            Assert.Contains("<td>2026-OCT</td><td>Recovery</td><td>60.00</td><td>-80.00</td>", b.Html);
            Assert.Equal("/admin/emplogin.aspx", new Browser().Get("/admin/dashboard/ledger.aspx?meter=10000000001").Url.AbsolutePath);
            // A meter number containing < is encoded in the page, and Text decodes it back.
            Assert.Equal("1000<0001", Employee().Get("/admin/dashboard/ledger.aspx?meter=1000%3C0001").Text("lblMeterNumber"));
        }

        [Fact]
        public void DebtLedgerShowsEachBatchOfTheRange()
        {
            Browser b = Employee().Get("/admin/debtledger.aspx").Click("btnRefresh", "txtDateFrom=2026-10-01", "txtDateTo=2026-11-30");
            // The range opens with a brought-forward balance of -40.00; October's debt of -150.00
            // takes it to -190.00.
            Assert.Contains("<td>B/F as on 2026-10-01</td><td>Op</td><td>-40.00</td><td>-40.00</td>", b.Html);
            Assert.Contains("<td><a href='transactions.aspx?batch=2026-OCT&mode=dr' target='_blank'>-150.00</a></td><td>-190.00</td>", b.Html);
            // Through -190, then +60 to -130, then -30 to -160, November's recovery of 50.00 ends
            // at -110.00.
            Assert.Contains("<td><a href='transactions.aspx?batch=2026-NOV&mode=cr' target='_blank'>50.00</a></td><td>-110.00</td>", b.Html);
            // The debits are -150 + -30 = -180 and the credits are 60 + 50 = 110, so the closing
            // balance is -40 - 180 + 110 = -110.
            Assert.Equal("-180.00", b.Text("lblDrTotal"));
            Assert.Equal("110.00", b.Text("lblTotalCredit"));
            Assert.Equal("-110.00", b.Text("lblClosingBalance"));
            Assert.Contains("name=\"ctl00$ContentPlaceHolder1$hfBatches\" value=\"2026-OCT,2026-NOV\"", b.Html);
            // The pie data holds the debit total as a positive number, then the credits, then the
            // size of the closing balance.
            Assert.Contains("name=\"ctl00$ContentPlaceHolder1$hfPieData\" value=\"180.00,110.00,110.00\"", b.Html);
        }

        [Fact]
        public void TransactionsListTheBatchsDebtsOrRecoveries()
        {
            Browser b = Employee().Get("/admin/transactions.aspx?batch=2026-OCT&mode=dr");
            Assert.Contains("<td>1</td>", b.Html);
            // Debt rows link each meter to its own ledger page.
            Assert.Contains("<a href='/admin/dashboard/ledger.aspx?meter=20000000001'>20000000001</a></td><td>Debt</td><td>-50.00</td>", b.Html);
            Assert.DoesNotContain("Recovery", b.Html);
            Assert.Equal("-150.00", b.Text("spnATotal"));
            // A request without a mode ends on the login page.
            Assert.Equal("/admin/emplogin.aspx", b.Get("/admin/transactions.aspx?batch=2026-OCT").Url.AbsolutePath);
        }

        [Fact]
        public void DebtsLedgerRules()
        {
            GLResponse gl = DebtsLedger.GetFromTo("2026-10-01", "2026-11-30");
            // The table starts with the opening row, then a debit and a credit row for each batch
            // in month order.
            Assert.Equal(new[] { "Op", "Dr", "Cr", "Dr", "Cr" }, gl.dtTransaction.Rows.Cast<DataRow>().Select(r => (string)r["Mode"]));
            Assert.Equal(new[] { -40m, -150m, 60m, -30m, 50m }, gl.dtTransaction.Rows.Cast<DataRow>().Select(r => (decimal)r["Amount"]));
            Assert.Equal(-40m, gl.OpeningBalance);
            Assert.Equal(-180m, gl.TotalDebit);
            Assert.Equal(110m, gl.TotalCredit);
            Assert.Equal(-110m, gl.ClosingBalance);
            Assert.Equal(-180m, DebtsLedger.GetFromTo("2026-12-01", "2026-12-31").ClosingBalance);
            Browser b = Employee().Get("/admin/transactions.aspx?batch=2026-OCT&mode=all");
            Assert.Equal(System.Net.HttpStatusCode.InternalServerError, b.Status);
            // A mode other than dr or cr gives a server error carrying this message.
            Assert.Contains("Invalid transaction mode.", b.Html);
        }
    }
}
