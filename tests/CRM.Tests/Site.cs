using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using CRM.Encryption;
using Xunit;

namespace CRM.Tests
{
    // Starts the program as start.sh does, on the port and database of the tests' own config (the database made anew).
    public class SiteFixture : IDisposable
    {
        public static readonly int Port = int.Parse(ConfigurationManager.AppSettings["TestPort"]);
        /// <summary>
        /// Whatever follows Database= up to the next semicolon: "Host=h;Database=crm_t;Port=1"
        /// gives crm_t.
        /// </summary>
        public static readonly string Db = Regex.Match(ConfigurationManager.ConnectionStrings["CRM"].ConnectionString, "Database=([^;]*)").Groups[1].Value;
        public static readonly string Root = FindRoot();
        public string MailDir => Path.Combine(Root, ".run", Port.ToString(), "mail");

        public SiteFixture()
        {
            // The cluster is started only when status fails; dropping the database lets start.sh
            // build it anew.
            Sh("pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start; su postgres -c \"psql -q -c 'drop database if exists " + Db + "'\"");
            Sh($"PORT={Port} DB={Db} NOBUILD=1 sh start.sh");
            // Up to 60 tries a second apart, and the first successful load returns. Any exception,
            // including the one Read throws on a non-success status, means the site is not up yet.
            for (int i = 0; i < 60; i++)
            {
                try { new Browser().Get("/Account/Login.aspx"); return; } catch (Exception) { System.Threading.Thread.Sleep(1000); }
            }
        }

        public void Dispose() => Sh($"sh stop.sh {Port}");

        static string FindRoot()
        {
            var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(d.FullName, "start.sh"))) d = d.Parent;
            return d.FullName;
        }

        public static void Sh(string command)
        {
            // The command goes to sh -c as one double-quoted argument, so its own double quotes
            // are escaped. It runs in Root so the scripts resolve.
            var p = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"" + command.Replace("\"", "\\\"") + "\"") { WorkingDirectory = Root, UseShellExecute = false });
            p.WaitForExit();
            if (p.ExitCode != 0) throw new Exception(command + " exited " + p.ExitCode);
        }
    }

    // Set-up the tests share: names unique to a test, and a Sales user (neither admin nor manager, stored as before passwords were salted) who logs in with Sales@123.
    public static class Make
    {
        /// <summary>
        /// Adds the first 8 of the Guid's 32 hex digits, e.g. "sales3f2a9c01"; Unique("") is the 8
        /// digits alone.
        /// </summary>
        public static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 8);

        public static USER SalesUser()
        {
            var u = new USER { ROLE_ID = 2, IS_ADMIN = false, IS_SUPER_USER = false, ACTIVE = true, DELETED = false, USER_NAME = Unique("sales"),
                USER_HASH = RSAEncryption.PrivateEncryption("Sales@123"), SUR_NAME = "Sales", NAME = "Person", IMAGE = "~/UserImages/noavatar.png", DATE_ENTERED = DateTime.Now };
            Assert.Equal(1, UserService.AddNewUser(u));
            return u;
        }
    }

    /// <summary>
    /// Classes in this collection share one SiteFixture and run one at a time.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }

    // A page as the browser got it: its address, HTML and the form fields a browser would post back.
    public class Page
    {
        public Uri Url;
        public string Html;
        public Dictionary<string, string> Fields = new Dictionary<string, string>();

        public bool Has(string text) => Html.Contains(text);

        // The posted name of the control whose id ends with the given server ID (its name, or its __doPostBack target).
        public string Name(string id)
        {
            // The id is the server ID alone or "_" plus it: "txtName" finds
            // id="ctl00_Con1_txtName" but not id="ctl00_Con1_txtFirstName".
            var m = Regex.Match(Html, "<[^>]*\\bid=\"([^\"]*_)?" + id + "\"[^>]*>");
            // Decoding turns &#39; and &quot; in onclick into quotes so the postback patterns can
            // match.
            var n = Regex.Match(WebUtility.HtmlDecode(m.Value), "\\bname=\"([^\"]*)\"|__doPostBack\\('([^']*)'|PostBackOptions\\(\"([^\"]*)\"");
            if (!n.Success) throw new Exception("no control " + id + " on " + Url);
            return n.Groups[1].Success ? n.Groups[1].Value : n.Groups[2].Success ? n.Groups[2].Value : n.Groups[3].Value;
        }
    }

    // A browser session: cookies, GET, and posting a page's form back as a user would.
    public class Browser
    {
        readonly HttpClient http;
        readonly CookieContainer cookies = new CookieContainer();

        public Browser()
        {
            // Redirects are followed, so a Page's Url is where the request ended.
            http = new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = true })
            { BaseAddress = new Uri("http://127.0.0.1:" + SiteFixture.Port) };
        }

        // referer: the page the user came from, as a browser sends it.
        public Page Get(string url, string referer = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            if (referer != null) request.Headers.Referrer = new Uri(http.BaseAddress, referer);
            return Read(http.SendAsync(request).Result);
        }

        // values: control server IDs (or full names) to their values; clicked: the server ID of a button, or of a link/control raised through __doPostBack;
        // upload: the server ID of a file input, sent as multipart with file under fileName.
        public Page Post(Page page, Dictionary<string, string> values = null, string clicked = null, string argument = "", string upload = null, byte[] file = null, string fileName = null)
        {
            // A copy, so the same page can be posted again with its fields as read.
            var f = new Dictionary<string, string>(page.Fields);
            foreach (var kv in values ?? new Dictionary<string, string>())
            {
                // A key already among the fields is a full name; any other is a server ID. A null
                // value drops the field, as an unticked box is left out.
                var name = f.ContainsKey(kv.Key) ? kv.Key : page.Name(kv.Key);
                if (kv.Value == null) f.Remove(name); else f[name] = kv.Value;
            }
            if (clicked != null)
            {
                var name = page.Name(clicked);
                // A submit or image button posts under its name with any non-empty value; other
                // controls go through __EVENTTARGET.
                if (Regex.IsMatch(page.Html, "<input[^>]*type=\"(submit|image)\"[^>]*name=\"" + Regex.Escape(name) + "\"") ||
                    Regex.IsMatch(page.Html, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*type=\"submit\""))
                    f[name] = "x";
                else { f["__EVENTTARGET"] = name; f["__EVENTARGUMENT"] = argument; }
            }
            var action = WebUtility.HtmlDecode(Regex.Match(page.Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            HttpContent content = new FormUrlEncodedContent(f);
            if (upload != null)
            {
                var multipart = new MultipartFormDataContent();
                foreach (var kv in f) multipart.Add(new StringContent(kv.Value), kv.Key);
                multipart.Add(new ByteArrayContent(file), page.Name(upload), fileName);
                content = multipart;
            }
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(page.Url, action)) { Content = content };
            request.Headers.Referrer = page.Url;
            return Read(http.SendAsync(request).Result);
        }

        static Page Read(HttpResponseMessage r)
        {
            var p = new Page { Url = r.RequestMessage.RequestUri, Html = r.Content.ReadAsStringAsync().Result };
            if (!r.IsSuccessStatusCode) throw new Exception((int)r.StatusCode + " " + p.Url + "\n" + p.Html);
            foreach (Match m in Regex.Matches(p.Html, "<input[^>]*>"))
            {
                string A(string a) => WebUtility.HtmlDecode(Regex.Match(m.Value, "\\b" + a + "=\"([^\"]*)\"").Groups[1].Value);
                var type = A("type").ToLower();
                // As a browser posts: no buttons or files, no unticked boxes or radios, and a
                // ticked box with no value posts "on".
                if (A("name") == "" || type == "submit" || type == "button" || type == "image" || type == "file") continue;
                if ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")) continue;
                p.Fields[A("name")] = type == "checkbox" && A("value") == "" ? "on" : A("value");
            }
            foreach (Match m in Regex.Matches(p.Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                var opts = Regex.Matches(m.Groups[2].Value, "<option([^>]*)>").Cast<Match>().ToList();
                // The selected option, else the first, as a browser does.
                var sel = opts.FirstOrDefault(o => o.Groups[1].Value.Contains("selected")) ?? opts.FirstOrDefault();
                if (sel != null) p.Fields[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(Regex.Match(sel.Groups[1].Value, "value=\"([^\"]*)\"").Groups[1].Value);
            }
            foreach (Match m in Regex.Matches(p.Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                p.Fields[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\n'));
            return p;
        }

        // The session ends on the server (as after its timeout) while the sign-in cookie stays.
        public void LoseSession()
        {
            foreach (Cookie c in cookies.GetCookies(http.BaseAddress)) if (c.Name == "ASP.NET_SessionId") c.Expired = true;
        }

        public Page LogIn(string user = "admin", string password = "Admin@123")
        {
            var login = Get("/Account/Login.aspx");
            return Post(login, new Dictionary<string, string> { ["txtUsername"] = user, ["txtPassword"] = password }, "btnLogin");
        }
    }
}
