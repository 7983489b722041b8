using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace EVTAVIA.Tests
{
    /// <summary>
    /// Starts the site with the README's start command (nginx + fastcgi-mono-server4 on 127.0.0.1) once for the class.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public readonly string Root;
        private readonly Process start;

        public SiteFixture()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "start.sh")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            int port = 18000 + Process.GetCurrentProcess().Id % 1000;
            Root = "http://127.0.0.1:" + port + "/";
            start = Process.Start(new ProcessStartInfo("bash", Path.Combine(dir, "start.sh") + " " + port) { UseShellExecute = false });
            // nginx answers 502 until the Mono server is up: wait for the service's own page
            for (int i = 0; i < 240 && !(Get("AndroidWebSevice.asmx", null, null) ?? "").Contains("AndroidWebSevice Web Service"); i++)
            {
                Thread.Sleep(500);
            }
        }

        /// <summary>The answer's text, or null when nothing answers; an error status's text too.</summary>
        public string Get(string path, string body, string contentType, string cookie = null)
        {
            try
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    if (cookie != null)
                    {
                        client.Headers[HttpRequestHeader.Cookie] = cookie;
                    }
                    if (body == null)
                    {
                        return client.DownloadString(Root + path);
                    }
                    client.Headers[HttpRequestHeader.ContentType] = contentType;
                    return client.UploadString(Root + path, body);
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                {
                    return null;
                }
                using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>The forms-authentication cookie that a request's answer sets, with its session cookie (TempData lives in the session).</summary>
        public string AuthCookie(string path)
        {
            string auth = null, session = "";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Root + path);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                foreach (string cookie in response.Headers.GetValues("Set-Cookie") ?? new string[0])
                {
                    if (cookie.StartsWith(".MONOAUTH=") || cookie.StartsWith(".ASPXAUTH="))
                    {
                        auth = cookie.Split(';')[0];
                    }
                    if (cookie.StartsWith("ASP.NET_SessionId="))
                    {
                        session = "; " + cookie.Split(';')[0];
                    }
                }
            }
            return auth == null ? null : auth + session;
        }

        public void Dispose()
        {
            Process.Start("kill", "-TERM " + start.Id).WaitForExit();
            start.WaitForExit(10000);
        }
    }

    public class SiteTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public SiteTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void EchoTestAnswersFormAndJsonPosts()
        {
            Assert.Contains("this is hi test", site.Get("AndroidWebSevice.asmx/EchoTest", "aa=hi", "application/x-www-form-urlencoded"));
            Assert.Equal("{\"d\":\"this is hi test\"}", site.Get("AndroidWebSevice.asmx/EchoTest", "{\"aa\":\"hi\"}", "application/json; charset=utf-8"));
        }
        [Fact]
        public void LoginFormSendsTheAccountSetAndReachesItsDatabase()
        {
            string page = site.Get("Login/Default", null, null);
            Assert.Contains("<option value=\"001\" data-zt=\"示例帐套\">", page);
            Assert.Contains("<input type=\"hidden\" name=\"zt\" />", page);
            // the fields as the form posts them: past the filtering, the edition's login asks the database
            string reply = site.Get("Login/getLogin", "zt=%E7%A4%BA%E4%BE%8B%E5%B8%90%E5%A5%97&ztcode=001&username=wang&password=pw", "application/x-www-form-urlencoded");
            Assert.Contains("Snix_Connect", reply);
            Assert.DoesNotContain("NullReferenceException", reply);
        }

        [Fact]
        public void IpadLoginAsksTheDatabaseForThePasswordAndQualalixServesItsPages()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(site.Root + "IPAD/Login?LoginID=00007&LoginName=wang&EditionName=FZBANV55&DBName=FZBANV55_001&ZtCode=001&PassWord=pw&SysType=2&ViewUrl=IpadUserSet");
            request.CookieContainer = new CookieContainer();
            request.AllowAutoRedirect = false;
            WebException ex = Assert.Throws<WebException>(() => request.GetResponse());
            // no ticket and no redirect before the account set's database has checked the name and password
            string page = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
            Assert.Contains("IPADController.Login", page);
            Assert.Contains("Snix_Connect", page);
            Assert.Null(request.CookieContainer.GetCookies(new Uri(site.Root))[".MONOAUTH"]);
            // with a ticket, IPAD/IpadUserSet is QUALALIX's action, which asks the database
            string cookie = site.AuthCookie("Login/FormsAuthen?id=00007&name=wang&editionName=FZBANV55&dBName=FZBANV55_001&ztcode=001&pwd=pw&systype=2");
            page = site.Get("IPAD/IpadUserSet", null, null, cookie);
            Assert.Contains("QUALALIXController.IpadUserSet", page);
            Assert.Contains("Snix_Connect", page);
        }

        [Fact]
        public void LoginTicketChoosesTheEditionAndDatabaseOfTheBackOffice()
        {
            // Nobody logged in: no edition to pick, the action answers the manager's error.
            Assert.Contains("Value cannot be null", site.Get("Home/Permissions?limit=A01", null, null));
            string cookie = site.AuthCookie("Login/FormsAuthen?id=00007&name=wang&editionName=FZBANV55&dBName=FZBANV55_001&ztcode=001&pwd=pw&systype=2");
            Assert.NotNull(cookie);
            // Logged in: the edition from the ticket asks its database, which no server answers here.
            Assert.Contains("Snix_Connect", site.Get("Home/Permissions?limit=A01", null, null, cookie));
        }

        [Fact]
        public void TaggingSavesTheCommoditiesThatTheTagListKept()
        {
            string cookie = site.AuthCookie("Login/FormsAuthen?id=00007&name=wang&editionName=FZBANV55&dBName=FZBANV55_001&ztcode=001&pwd=pw&systype=2");
            // The tag list keeps the chosen commodities in TempData; SaveTagsSetting reads them in the next request of the session.
            site.Get("RALMEVELManage/GetTagsTableList", "page=0&pagesize=10&typeids=00001,00002", "application/x-www-form-urlencoded", cookie);
            Assert.Contains("Snix_Connect", site.Get("RALMEVELManage/SaveTagsSetting", "nubs=n1", "application/x-www-form-urlencoded", cookie));
        }

        [Fact]
        public void PeriodPromotionGridAsksTheDatabaseForTheSavedRules()
        {
            string cookie = site.AuthCookie("Login/FormsAuthen?id=00007&name=wang&editionName=FZBANV55&dBName=FZBANV55_001&ztcode=001&pwd=pw&systype=2");
            // The grid's own request: the edition lists the period promotions from its database.
            Assert.Contains("Snix_Connect", site.Get("RALMEVELManage/GetPromoRule", "ptypeId=00001&strDateLD=2026-01-01&endDateLD=2026-12-31&strDateCX=&endDateCX=&pageSize=20&page=0", "application/x-www-form-urlencoded", cookie));
        }

        [Fact]
        public void WrongCodeWordIsRefusedAndTheRightOneListsTheAccountSets()
        {
            Assert.Contains("\"error\"", site.Get("AndroidWebSevice.asmx/GetZTData", "CodeWord=x", "application/x-www-form-urlencoded"));
            Assert.Contains("FZBANV55_001", site.Get("AndroidWebSevice.asmx/GetZTData", "CodeWord=RalmevelWord", "application/x-www-form-urlencoded"));
        }

        [Fact]
        public void BillThatIsNotJsonIsAnsweredFAI()
        {
            Assert.Contains("[{\"ReturnValues\":\"FAI\"}]", site.Get("AndroidWebSevice.asmx/UpLoadBelratorBillServer", "BelratorValue=notjson", "application/x-www-form-urlencoded"));
        }
    }
}
