/*
 * Calls Meters directly against the seeded data. It covers lookup by meter, the figures limited to
 * one client and one batch, the batch list and failed logins. The expected values are the same
 * ones the report pages show.
 */
using System.Data;
using System.Linq;
using pridator.DAL;
using Xunit;

namespace pridator.Tests
{
    public class MetersTests : SiteTest
    {
        [Fact]
        public void UnknownMeterHasNoMobileAndNoCustomer()
        {
            // A meter with no client gives an empty mobile number and a Customer still marked as
            // an error.
            Assert.Equal("", Meters.GetMobileNumber("99999999999"));
            Assert.True(Meters.GetCustomerInfo("99999999999").Error);
            Customer customer = Meters.GetCustomerInfo("10000000002");
            Assert.False(customer.Error);
            // The client is found through the meter's control id, so meter 10000000002 resolves to
            // C001.
            Assert.Equal("C001", customer.controlid);
            Assert.Equal("Acme Flats", customer.compname);
        }

        [Fact]
        public void ClientFiguresCountOnlyItsOwnMetersInTheOneBatch()
        {
            Assert.Equal("2", Meters.GetMetersCount("C001"));
            Assert.Equal("300.00", Meters.GetTotalAmount("C001", "2026-NOV"));
            Assert.Equal("5", Meters.GetTotalVouchers("C001", "2026-NOV"));
            DataTable vouchers = Meters.GetVouchers("C001", "2026-NOV");
            // Only C001's meters appear, ordered by meter number.
            Assert.Equal(new[] { "10000000001", "10000000002" }, vouchers.Rows.Cast<DataRow>().Select(r => (string)r["tov_meter_number"]));
            // A client with no vouchers gets a zero sum, not an error.
            Assert.Equal("0.00", Meters.GetTotalAmount("C003", "2026-NOV"));
            DataTable analysis = Meters.GetAnalysisTable("C001");
            // The batches are in month order; alphabetical order would put DEC first.
            Assert.Equal(new[] { "2026-OCT", "2026-NOV", "2026-DEC" }, analysis.Rows.Cast<DataRow>().Select(r => (string)r["batchno"]));
            Assert.Equal(300.00m, analysis.Rows[1]["amount"]);
            Assert.Equal(130.00m, analysis.Rows[1]["units"]);
        }

        [Fact]
        public void BatchListIsNewestFirstAndPublishedOnlyWhenAsked()
        {
            // Passing true drops the pending December batch; both lists run newest first.
            Assert.Equal(new[] { "2026-NOV", "2026-OCT" }, Meters.GetReportIds(true).Rows.Cast<DataRow>().Select(r => (string)r[0]));
            Assert.Equal(new[] { "2026-DEC", "2026-NOV", "2026-OCT" }, Meters.GetReportIds(false).Rows.Cast<DataRow>().Select(r => (string)r[0]));
        }

        [Fact]
        public void WrongPasswordDoesNotSignIn()
        {
            Employee employee = Meters.Login("ayanda", "wrong");
            Assert.False(employee.IsLoggedIn);
            Assert.Equal("Invalid user id or password.", employee.Message);
            // An unknown user fails the same way as a wrong password.
            Assert.False(Meters.Login("nobody", "secret").IsLoggedIn);
        }
    }
}
