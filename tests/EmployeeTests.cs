/*
 * Drives the employee side of the site through Browser against the seeded data. It covers sign-in
 * and sign-out, the voucher report, the monthly analysis, the VAT invoice page, and the numbering
 * and amounts of VatInvoice.
 */
using System;
using MySql.Data.MySqlClient;
using pridator.Models;
using Xunit;

namespace pridator.Tests
{
    public class EmployeeTests : SiteTest
    {
        [Fact]
        public void EmployeeSignsInAndOut()
        {
            // An anonymous request for the dashboard is redirected to the employee login page.
            Browser b = new Browser().Get("/admin/dashboard/emphome.aspx");
            Assert.Equal("/admin/emplogin.aspx", b.Url.AbsolutePath);
            // A wrong password shows the message that Employee holds by default.
            Assert.Equal("Invalid user id or password.", b.Click("btnGo", "txtUserId=ayanda", "txtPassword=wrong").Text("lblError"));
            b.Click("btnGo", "txtUserId=ayanda", "txtPassword=secret");
            Assert.Equal("/admin/dashboard/emphome.aspx", b.Url.AbsolutePath);
            Assert.Equal("Ayanda Dlamini", b.Text("lblName"));
            Assert.Equal("/admin/emplogin.aspx", b.Click("btnLogout").Url.AbsolutePath);
            // After logout, every admin page tried here redirects to the login page.
            Assert.Equal("/admin/emplogin.aspx", b.Get("/admin/manage.aspx").Url.AbsolutePath);
        }

        [Fact]
        public void VoucherReportShowsTheClientsVouchersOfTheBatch()
        {
            // Meter 10000000002 belongs to client C001, so the totals cover both of C001's meters
            // in the batch.
            Browser b = Employee().Click("btnRefresh", "cmbPaymentBatch=2026-NOV", "txtMeterNumber=10000000002");
            Assert.Equal("2", b.Text("lblTotalMeters"));
            Assert.Equal("300.00", b.Text("lblTotalAmount"));
            Assert.Equal("5", b.Text("lblTotalVouchers"));
            Assert.Contains("<th>txtOwner</th><td>Thandi Mokoena</td>", b.Html);
            Assert.Contains("<th>txtBatch</th><td>2026-NOV</td>", b.Html);
            Assert.Contains("<td>10000000001</td><td>Domestic</td><td>3</td>", b.Html);
            Assert.Contains("<td>10000000002</td><td>Domestic</td><td>2</td>", b.Html);
            // This meter belongs to another client and must not show up in C001's report.
            Assert.DoesNotContain("20000000001", b.Html);
            b.Click("btnRefresh", "txtMeterNumber=99999999999");
            // An unknown meter leaves the earlier figures shown rather than clearing them.
            Assert.Equal("300.00", b.Text("lblTotalAmount"));
            b.Get("/admin/publish.aspx?id=1&action=0").Get("/admin/publish.aspx?id=2&action=0").Get("/admin/dashboard/emphome.aspx");
            // After batches 1 and 2 are unpublished, a refresh reports 0.00 for the same client.
            Assert.Equal("0.00", b.Click("btnRefresh", "txtMeterNumber=10000000001").Text("lblTotalAmount"));
        }

        [Fact]
        public void MonthlyAnalysisShowsOneRowABatch()
        {
            // Changing the report type posts back through __EVENTTARGET and swaps the voucher
            // report for the per-batch analysis.
            Browser b = Employee().Click("ddlReportType", "txtMeterNumber=10000000001", "ddlReportType=1");
            Assert.Contains("<tr><td>2026-OCT</td><td>150.00</td><td>70.00</td></tr><tr><td>2026-NOV</td><td>300.00</td><td>130.00</td></tr>", b.Html);
            Assert.DoesNotContain("dsVoucherReport", b.Html);
        }

        [Fact]
        public void VatInvoiceShowsTheStoredInvoice()
        {
            Browser b = Employee().Click("btnRefresh", "cmbPaymentBatch=2026-NOV", "txtMeterNumber=10000000001").Click("btnVatInvoice");
            Assert.Equal("Acme Flats", b.Text("lblTo"));
            Assert.Equal("12 Long Street, Cape Town", b.Text("lblToAddress"));
            Assert.Equal("Email: thandi@acme.test", b.Text("lblToEmail"));
            Assert.Equal("Invoice#: 2026-NOV-2", b.Text("lblInvNo"));
            Assert.Equal("Date: 30/11/2026", b.Text("lblInvDate"));
            // The VAT is 15%: 7.50 is 15% of 50.00, and 50.00 plus 7.50 gives 57.50; the regex
            // accepts the excl amount with or without decimals.
            Assert.Matches("<td>Monthly</td><td>50(.00)?</td><td>7.50</td><td>57.50</td>", b.Html);
            // The totals add the activation charge: 50 + 20 = 70 excl, 7.50 + 3.00 = 10.50 VAT,
            // 57.50 + 23.00 = 80.50 incl.
            Assert.Matches("<td>TOTAL</td><td>70(.00)?</td><td>10.50</td><td>80.50</td>", b.Html);
            // Opening the invoice a second time shows the same number.
            Assert.Equal("Invoice#: 2026-NOV-2", b.Click("btnVatInvoice").Text("lblInvNo"));
        }

        [Fact]
        public void VatInvoiceRules()
        {
            VatInvoice invoice = ClsVatInvoice.Get("C001", "2026-NOV");
            Assert.Equal(57.50m, invoice.tvi_monthly_incl);
            Assert.Equal(50.00m, invoice.tvi_monthly_excl);
            Assert.Equal(7.50m, invoice.tvi_monthly_vat);
            Assert.Equal(23.00m, invoice.tvi_activation_incl);
            Assert.Equal(20.00m, invoice.tvi_activation_excl);
            // The invoice is dated the last day of the batch's month.
            Assert.Equal(new DateTime(2026, 11, 30), invoice.tvi_inv_date);
            Assert.Equal("2026-NOV-2", invoice.tvi_inv_no);
            // Numbers take the form batch plus a sequence: C001's October invoice is 1 and its
            // November invoice is 2.
            Assert.Equal("2026-OCT-1", ClsVatInvoice.Get("C001", "2026-OCT").tvi_inv_no);
            Assert.Equal("2026-NOV-2", ClsVatInvoice.Get("C001", "2026-NOV").tvi_inv_no);
            // C002's November invoice already exists in the seed data and comes back with its
            // stored values.
            VatInvoice stored = ClsVatInvoice.Get("C002", "2026-NOV");
            Assert.Equal("2026-NOV-1", stored.tvi_inv_no);
            Assert.Equal(11.50m, stored.tvi_monthly_incl);
            Assert.Equal("Baobab Rentals", stored.Profile.ContactName);
            using (MySqlConnection dbCon = new MySqlConnection(Constants.ConnectionString))
            using (MySqlCommand dbCmd = new MySqlCommand("delete from tbl_vat_invoices where tvi_inv_no='2026-NOV-1'", dbCon))
            {
                dbCon.Open();
                dbCmd.ExecuteNonQuery();
            }
            // Once the stored invoice is deleted, the next Get issues number 3 rather than the
            // freed 1.
            Assert.Equal("2026-NOV-3", ClsVatInvoice.Get("C002", "2026-NOV").tvi_inv_no);
        }
    }
}
