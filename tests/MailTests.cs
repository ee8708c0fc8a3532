/*
 * Posts Send Emails and reads only the part of the mail log written by that click. It checks that
 * exactly one mail went to the newest published batch's client, that the send is listed once on
 * the mail page, and that a logged-out tab cannot send.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace pridator.Tests
{
    public class MailTests : SiteTest
    {
        [Fact]
        public void SendEmailsMailsEachClientOfTheNewestPublishedBatch()
        {
            // Records the log's length first, so that earlier mail is skipped.
            long start = new FileInfo(MailLog).Length;
            Browser b = Employee().Click("btnSendEmails");
            string mails;
            // FileShare.ReadWrite lets the log be opened while another process still holds it for
            // writing.
            using (FileStream log = new FileStream(MailLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                log.Seek(start, SeekOrigin.Begin);
                mails = new StreamReader(log).ReadToEnd();
            }
            Assert.Contains("To: thandi@acme.test", mails);
            Assert.Contains("2026-NOV", mails);
            Assert.Contains("meter number", mails);
            // Each mail carries one "MESSAGE FOLLOWS" marker, so one marker means one mail.
            Assert.Equal(1, mails.Split(new[] { "MESSAGE FOLLOWS" }, System.StringSplitOptions.None).Length - 1);
            Assert.Equal("/admin/dashboard/managemails.aspx", b.Url.AbsolutePath);
            Assert.Contains("<td>C001</td><td>thandi@acme.test</td><td>2026-NOV</td><td>Sent</td>", b.Html);
            Assert.DoesNotContain("C002", b.Click("btnEmailStatus").Html);
            Assert.Contains("<td>thandi@acme.test</td>", b.Html);
            Browser tab = b.Tab();
            b.Click("btnLogout");
            // The tab shares the session's cookies, so after logout its postback is sent to login.
            Assert.Equal("/admin/emplogin.aspx", tab.Click("btnSendEmails").Url.AbsolutePath);
            // The send is listed once even though the tab tried to send again.
            Assert.Single(Regex.Matches(Employee().Get("/admin/dashboard/managemails.aspx").Html, "<td>thandi@acme.test</td>"));
        }
    }
}
