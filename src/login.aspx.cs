/*
 * Signs customers in over two steps. The first step checks the 11-character meter number, looks up
 * its registered mobile and shows it masked. The second step compares the entered four digits with
 * the end of that mobile, limiting attempts per mobile through the application cache, then loads
 * the customer, sets the auth cookie and opens the dashboard. The session carries the meter and
 * the mobile between the two steps.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using pridator.DAL;
using System.Web.Security;
using System.Web.Caching;

namespace pridator
{
    public partial class login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // On the first request only the meter entry box is shown.
                loginBox.Visible = true;
                verificationBox.Visible = false;
            }
        }

        protected void btnGo_Click(object sender, EventArgs e)
        {
            string meter = txtMeter.Text.Trim();
            if (meter.Length != 11) { lblError.Text = "Invalid meter number. Must be 11 digits only."; return; }
            string mobile = Meters.GetMobileNumber(meter);
            mobile = mobile.Trim();
            // Any mobile that is not exactly 10 characters after trimming stops the login at this
            // step.
            if (mobile.Length != 10)
            {
                lblError.Text = "Invalid Meter Number. Contact Kestrel Energy.";
                return;
            }
            // After the 10-character check, presize is always 4. The mask therefore keeps the
            // first six digits and pads them with four asterisks.
            int presize = mobile.Length > 4 ? 4 : (mobile.Length - 2);
            Session["mobile"] = mobile;
            Session["meter"] = meter;
            string mobileMasked = mobile.Substring(0, mobile.Length - presize);
            mobileMasked = mobileMasked.PadRight(mobile.Length, '*');
            lblMobile.Text = "Enter last " + presize + " digit of your registered cell phone " + mobileMasked;
            loginBox.Visible = false;
            verificationBox.Visible = true;
        }

        protected void btnVerify_Click(object sender, EventArgs e)
        {
            string otp = txtOTP.Text.Trim();
            if (otp.Length != 4)
            {
                lblOtpError.Text = "Invalid Mobile Number.";
                return;
            }

            if (!string.IsNullOrEmpty(Session["mobile"] as string))
            {
                string mobile = Session["mobile"] as string;
                int failures;
                lock (Cache)
                {
                    // Every attempt, right or wrong, is counted before the comparison, under a
                    // lock so that concurrent requests in this process do not lose counts. Each
                    // insert restarts a 15-minute absolute expiry.
                    failures = Cache["verify:" + mobile] as int? ?? 0;
                    if (failures < 5)
                        Cache.Insert("verify:" + mobile, failures + 1, null, DateTime.Now.AddMinutes(15), Cache.NoSlidingExpiration);
                }
                // The count runs from 0 to 5, so five attempts are allowed. The sixth reads 5, is
                // not counted and is refused until the entry expires 15 minutes after the fifth
                // attempt.
                if (failures >= 5)
                {
                    lblOtpError.Text = "Too many attempts. Try again in 15 minutes.";
                    return;
                }
                if (mobile.EndsWith(otp))
                {
                    // A match resets the attempt count for this mobile.
                    Cache.Remove("verify:" + mobile);
                    string meter = Session["meter"] as string;
                    Customer user = Meters.GetCustomerInfo(meter);
                    Session["customer"] = user;
                    FormsAuthentication.SetAuthCookie(user.mobile, false);
                    Response.Redirect("~/dashboard/home.aspx");
                    return;
                }
                lblOtpError.Text = "Invalid Last 4 digits.";
                return;
                
            }
            // This is reached when the session no longer holds the mobile, so the user starts
            // again from the meter step.
            lblError.Text = "Session expired.";
            lblOtpError.Text = "";
            verificationBox.Visible = false;
            loginBox.Visible = true;
        }
    }
}
