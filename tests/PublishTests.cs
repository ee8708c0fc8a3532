/*
 * Publishes and then unpublishes the pending batch through publish.aspx, checking the manage
 * table, the batch list on the dashboard and the guard against anonymous callers.
 */
using Xunit;

namespace pridator.Tests
{
    public class PublishTests : SiteTest
    {
        [Fact]
        public void PendingBatchIsPublishedAndUnpublished()
        {
            Browser b = Employee().Get("/admin/manage.aspx");
            // A pending batch shows in red and is not offered on the dashboard.
            Assert.Contains("<td>3</td><td>2026-DEC</td><td>ayanda</td><td style=\"color:Red;\">Pending</td>", b.Html);
            Assert.DoesNotContain(">2026-DEC</option>", b.Get("/admin/dashboard/emphome.aspx").Html);
            // Action 1 publishes the batch and redirects back to the manage page.
            b.Get("/admin/publish.aspx?id=3&action=1");
            Assert.Equal("/admin/manage.aspx", b.Url.AbsolutePath);
            Assert.Contains("<td>2026-DEC</td><td>ayanda</td><td style=\"color:Green;\">Published</td>", b.Html);
            Assert.Contains("<a href=publish.aspx?id=3&action=0>Unpublish</a>", b.Html);
            Assert.Contains(">2026-DEC</option>", b.Get("/admin/dashboard/emphome.aspx").Html);
            // Action 0 returns it to pending.
            b.Get("/admin/publish.aspx?id=3&action=0");
            Assert.Contains("<td>2026-DEC</td><td>ayanda</td><td style=\"color:Red;\">Pending</td>", b.Html);
            // An anonymous request to publish is sent to the login page.
            Assert.Equal("/admin/emplogin.aspx", new Browser().Get("/admin/publish.aspx?id=3&action=1").Url.AbsolutePath);
        }
    }
}
