/*
 * Drives the landlord side: the HTTPS redirect, the two-step sign-in by meter and phone digits,
 * the session rules and each sign-in error.
 */
using Xunit;

namespace pridator.Tests
{
    public class LandlordTests : SiteTest
    {
        [Fact]
        public void HttpIsRedirectedToHttps()
        {
            // Turning off automatic redirects lets the test read the Location header instead of
            // following it.
            using (var http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false }))
            {
                var response = http.GetAsync("http://localhost/login.aspx").Result;
                Assert.Equal("https://localhost/login.aspx", response.Headers.Location.ToString());
            }
        }

        [Fact]
        public void LandlordSignsInWithMeterAndLastDigits()
        {
            // Sign-in takes two steps: the meter number, then the last four digits of the
            // registered mobile, which is shown masked.
            Browser b = new Browser().Get("/login.aspx").Click("btnGo", "txtMeter=10000000001");
            // The mask shows the first six digits of 0821234567 and hides the last four.
            Assert.Equal("Enter last 4 digit of your registered cell phone 082123****", b.Text("lblMobile"));
            b.Click("btnVerify", "txtOTP=4567");
            Assert.Equal("/dashboard/home.aspx", b.Url.AbsolutePath);
            Assert.Equal("Thandi Mokoena", b.Text("lblName"));
            Assert.Equal("12 Long Street, Cape Town", b.Text("lblAddress"));
            Assert.Contains("0821234567", b.Html);
            Assert.Contains("thandi@acme.test", b.Html);
            // A landlord session that asks for admin pages is sent back to the landlord dashboard.
            Assert.Equal("/dashboard/home.aspx", b.Get("/admin/dashboard/emphome.aspx").Url.AbsolutePath);
            Assert.Equal("/dashboard/home.aspx", b.Get("/admin/dashboard/ledger.aspx?meter=10000000001").Url.AbsolutePath);
            b.Click("btnLogout");
            Assert.Equal("/login.aspx", b.Url.AbsolutePath);
            Assert.Equal("/login.aspx", b.Get("/dashboard/home.aspx").Url.AbsolutePath);
            // Both tabs share cookies, so the second tab's meter replaces the first, and verifying
            // with 4321 in the first tab signs in meter 20000000001's owner.
            Browser tab = new Browser().Get("/login.aspx").Click("btnGo", "txtMeter=10000000001");
            tab.Tab().Get("/login.aspx").Click("btnGo", "txtMeter=20000000001");
            Assert.Equal("Pieter Naidoo", tab.Click("btnVerify", "txtOTP=4321").Text("lblName"));
        }

        [Fact]
        public void SignInErrorsShow()
        {
            Browser b = new Browser().Get("/login.aspx");
            // Ten digits are rejected before any lookup.
            Assert.Equal("Invalid meter number. Must be 11 digits only.", b.Click("btnGo", "txtMeter=1000000000").Text("lblError"));
            // Eleven digits with no matching meter give a different error.
            Assert.Equal("Invalid Meter Number. Contact Kestrel Energy.", b.Click("btnGo", "txtMeter=30000000001").Text("lblError"));
            b.Click("btnGo", "txtMeter=10000000001");
            // A code that is not four digits is reported separately from a wrong one.
            Assert.Equal("Invalid Mobile Number.", b.Click("btnVerify", "txtOTP=567").Text("lblOtpError"));
            Assert.Equal("Invalid Last 4 digits.", b.Click("btnVerify", "txtOTP=1234").Text("lblOtpError"));
            Assert.Equal("/login.aspx", b.Url.AbsolutePath);
            // Five wrong guesses from one browser lock the meter for a fresh browser as well, so
            // the lock follows the meter, not the session.
            Browser guess = new Browser().Get("/login.aspx").Click("btnGo", "txtMeter=40000000001");
            for (int i = 0; i < 5; i++)
                guess.Click("btnVerify", "txtOTP=" + (1000 + i));
            Browser owner = new Browser().Get("/login.aspx").Click("btnGo", "txtMeter=40000000001");
            Assert.Equal("Too many attempts. Try again in 15 minutes.", owner.Click("btnVerify", "txtOTP=0000").Text("lblOtpError"));
        }
    }
}
