// The harness: the site that start.sh serves, its data reset before each test, and a browser that loads pages
// and posts them back as a browser does, with their hidden fields and the session's cookies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pridator.Tests
{
    public abstract class SiteTest
    {
        /// <summary>
        /// The mail log sits in the PRIDATOR_RUN directory, or in a fixed default directory when
        /// that is unset.
        /// </summary>
        public static readonly string MailLog = Path.Combine(Environment.GetEnvironmentVariable("PRIDATOR_RUN") ?? "/tmp/pridator", "smtp.log");

        /// <summary>
        /// xUnit builds a new instance for each test, so data.sql is run as one command before
        /// every test, and parallel runs are turned off because all tests share one database.
        /// </summary>
        protected SiteTest()
        {
            using (MySqlConnection dbCon = new MySqlConnection(Constants.ConnectionString))
            using (MySqlCommand dbCmd = new MySqlCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.sql")), dbCon))
            {
                dbCon.Open();
                dbCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns a browser already signed in as the seeded employee and showing the employee
        /// dashboard.
        /// </summary>
        protected static Browser Employee()
        {
            return new Browser().Get("/admin/emplogin.aspx").Click("btnGo", "txtUserId=ayanda", "txtPassword=secret");
        }
    }

    public class Browser
    {
        readonly HttpClient http;
        public Uri Url { get; private set; }
        public HttpStatusCode Status { get; private set; }
        public string Html { get; private set; }

        /// <summary>
        /// The cookie container carries the session from request to request, and the certificate
        /// callback accepts any certificate that the local HTTPS site presents.
        /// </summary>
        public Browser() : this(new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), ServerCertificateCustomValidationCallback = delegate { return true; } }))
        {
        }

        Browser(HttpClient http)
        {
            this.http = http;
        }

        // A second tab of this browser: the same cookies, a copy of the page it shows.
        public Browser Tab()
        {
            // The tab shares the HttpClient and so its cookies; Url and Html are copied so that
            // Click can post back the page the tab shows.
            return new Browser(http) { Url = Url, Html = Html };
        }

        public Browser Get(string path)
        {
            // Paths resolve against the root of the local HTTPS site.
            return Read(http.GetAsync(new Uri(new Uri("https://localhost/"), path)).Result);
        }

        // Clicks a button, a link button or an auto-postback list (by its ID) after filling in "ID=value" fields.
        public Browser Click(string control, params string[] fields)
        {
            // Builds the form as a browser would, from hidden, text and password inputs; other
            // input types are left out.
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input ([^>]*)>"))
            {
                // An input with no type attribute counts as text.
                string type = Attribute(input.Value, "type") ?? "text";
                if (type == "hidden" || type == "text" || type == "password")
                    form[Attribute(input.Value, "name")] = WebUtility.HtmlDecode(Attribute(input.Value, "value") ?? "");
            }
            foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]*)\".*?</select>", RegexOptions.Singleline))
            {
                // Each list posts its selected option, or else its first option, as a browser
                // does.
                Match option = Regex.Match(select.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (!option.Success)
                    option = Regex.Match(select.Value, "<option value=\"([^\"]*)\"");
                if (option.Success)
                    form[select.Groups[1].Value] = option.Groups[1].Value;
            }
            // Given fields override the page's values; Name turns a short ID such as txtMeter into
            // its full posted name.
            foreach (string field in fields)
                form[Name(field.Substring(0, field.IndexOf('=')))] = field.Substring(field.IndexOf('=') + 1);
            string name = Name(control);
            // Submit buttons post their own name; any other control is named in __EVENTTARGET,
            // which ASP.NET reads to raise the postback for link buttons and auto-postback lists.
            if (Html.Contains("type=\"submit\" name=\"" + name + "\""))
                form[name] = control;
            else
                form["__EVENTTARGET"] = name;
            // Posts back to the page's current Url.
            return Read(http.PostAsync(Url, new FormUrlEncodedContent(form)).Result);
        }

        // The text of the element whose ID ends with the given ID.
        public string Text(string id)
        {
            // The optional prefix ending in an underscore matches client IDs such as
            // ContentPlaceHolder1_lblError; the text stops at the first <, so an element holding
            // markup reads as empty.
            return WebUtility.HtmlDecode(Regex.Match(Html, "id=\"(\\w*_)?" + id + "\"[^>]*>([^<]*)<").Groups[2].Value);
        }

        string Name(string id)
        {
            // Takes the first name that ends in $ plus the ID; when the page has none, the bare ID
            // is used.
            Match m = Regex.Match(Html, "[\\w$]*\\$" + id + "\\b");
            return m.Success ? m.Value : id;
        }

        static string Attribute(string tag, string name)
        {
            // The leading space keeps an attribute whose name only ends in the same word from
            // matching.
            Match m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        Browser Read(HttpResponseMessage response)
        {
            // The URI of the final request, so after a redirect Url shows where it led.
            Url = response.RequestMessage.RequestUri;
            Status = response.StatusCode;
            Html = response.Content.ReadAsStringAsync().Result;
            return this;
        }
    }
}
