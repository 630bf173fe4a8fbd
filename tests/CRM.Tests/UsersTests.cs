using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Xunit;

namespace CRM.Tests
{
    [Collection("site")]
    public class UsersTests
    {
        readonly SiteFixture site;

        public UsersTests(SiteFixture site) { this.site = site; }

        static string Unique(string name) => name + DateTime.Now.Ticks % 100000000;

        // The posted-name prefix of the grid row showing the text, e.g. "ctl00$Con1$RadGrid1$i0$".
        static string Row(Page p, string text)
        {
            foreach (Match m in Regex.Matches(p.Html, "<tr id=\"[^\"]*_(i\\d+)\"[^>]*>(.*?)</tr>", RegexOptions.Singleline))
                if (m.Groups[2].Value.Contains(">" + text + "<")) return "ctl00$Con1$RadGrid1$" + m.Groups[1].Value + "$";
            return null;
        }

        static Page Click(Browser b, Page p, string target, Dictionary<string, string> values = null)
        {
            var v = values ?? new Dictionary<string, string>();
            foreach (var k in v.Keys.Where(k => k.Contains("$"))) p.Fields[k] = "";
            v["__EVENTTARGET"] = target;
            return b.Post(p, v);
        }

        static HttpClient Http(Browser b) => (HttpClient)typeof(Browser).GetField("http", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);

        // Posts the page as multipart with a file in its upload control, as a browser does.
        static Page PostFile(Browser b, Page p, Dictionary<string, string> values, string clicked, string upload)
        {
            var f = new Dictionary<string, string>(p.Fields);
            foreach (var kv in values) f[p.Name(kv.Key)] = kv.Value;
            f["__EVENTTARGET"] = p.Name(clicked);
            var content = new MultipartFormDataContent();
            foreach (var kv in f) content.Add(new StringContent(kv.Value), kv.Key);
            content.Add(new ByteArrayContent(new byte[] { 137, 80, 78, 71 }), Regex.Match(p.Html, "name=\"([^\"]*" + upload + ")\"").Groups[1].Value, "a.png");
            var r = Http(b).PostAsync(p.Url, content).Result;
            return (Page)typeof(Browser).GetMethod("Read", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { r });
        }

        static Page AddUser(Browser b, string name, string role = "2", bool admin = false)
        {
            var v = new Dictionary<string, string> { ["txtUsername"] = name, ["txtPrimaryMail"] = name + "@ex.com", ["txtFirstName"] = "F" + name, ["txtLastName"] = "L" + name,
                ["txtPassword"] = "Pw@123", ["txtConfirmPassword"] = "Pw@123", ["ddlRole"] = role, ["txtOfficePhone"] = "555" + name };
            if (admin) v["chbIsAdmin"] = "on";
            return b.Post(b.Get("/Account/Register.aspx"), v, "btnTop_Save");
        }

        static long RoleId(string name) => RoleService.GetRoles().Single(r => r.ROLE_NAME == name).ID;

        [Fact]
        public void RegisterAddsUsersWithAvatarRefusesATakenNameAndCancels()
        {
            var b = new Browser(); b.LogIn();
            string a = Unique("ua"), c = Unique("uc");
            Assert.EndsWith("/Account/Register.aspx", b.Post(b.Get("/Account/Users.aspx"), clicked: "btnAddUser").Url.AbsolutePath);
            Assert.True(AddUser(b, a).Has("Add new user successful !"));
            var p = PostFile(b, b.Get("/Account/Register.aspx"), new Dictionary<string, string> { ["txtUsername"] = c, ["txtPassword"] = "x", ["ddlRole"] = "2", ["txtCity"] = "Rome" }, "btnTop_Save", "AsyncUpload1");
            Assert.True(p.Has("Add new user successful !"));
            var u = UserService.GetUserByUsername(c);
            Assert.True(u.IMAGE.StartsWith("~/") && u.IMAGE.EndsWith(".png") && u.ADDRESS_CITY == "Rome" && u.ROLE_ID == 2);
            Assert.True(AddUser(b, a).Has("Username already exists !"));
            Http(b).DefaultRequestHeaders.Referrer = new Uri(b.Get("/Account/Users.aspx").Url, "Users.aspx");
            Assert.EndsWith("/Account/Users.aspx", b.Post(b.Get("/Account/Register.aspx"), clicked: "btnTop_Cancel").Url.AbsolutePath);
        }

        [Fact]
        public void UsersListSearchesByNameMailPhoneRoleAndAdminAndExportsCsv()
        {
            var b = new Browser(); b.LogIn();
            string a = Unique("sa"), c = Unique("sc");
            AddUser(b, a); AddUser(b, c, "1", admin: true);
            var p = b.Get("/Account/Users.aspx");
            string size = Regex.Match(p.Html, "name=\"([^\"]*PageSizeComboBox)\"").Groups[1].Value;
            var all = b.Post(p, new Dictionary<string, string> { [size] = "50", ["__EVENTTARGET"] = size });
            Assert.True(all.Has(">" + a + "<") && all.Has(">" + c + "<") && !all.Has(">admin<"));
            var s = b.Post(p, new Dictionary<string, string> { ["txtUserName"] = a }, "btnSearch");
            Assert.True(s.Has(">" + a + "<") && !s.Has(">" + c + "<"));
            s = b.Post(p, new Dictionary<string, string> { ["txtEmail"] = c + "@ex", ["txtPhone"] = "555" + c }, "btnSearch");
            Assert.True(s.Has(">" + c + "<") && !s.Has(">" + a + "<"));
            s = b.Post(p, new Dictionary<string, string> { ["ddlRole"] = "1" }, "btnSearch");
            Assert.True(s.Has(">" + c + "<") && !s.Has(">" + a + "<"));
            s = b.Post(p, new Dictionary<string, string> { ["ctl00$Con1$grpAdmin"] = "ctl00$Con1$RadButton1" }, "btnSearch");
            Assert.True(s.Has(">" + c + "<") && !s.Has(">" + a + "<"));
            s = b.Post(p, new Dictionary<string, string> { ["ctl00$Con1$grpAdmin"] = "ctl00$Con1$RadButton2" }, "btnSearch");
            Assert.True(s.Has(">" + a + "<") && !s.Has(">" + c + "<"));
            var csv = b.Post(b.Get("/Account/Users.aspx"), clicked: "lbtnExportToCSV").Html;
            Assert.Contains("\"" + a + "\",\"F" + a + "\",\"L" + a + "\",\"" + a + "@ex.com\",\"555" + a + "\",\"Sales\",\"True\",\"False\"", csv);
        }

        [Fact]
        public void UsersRowsChangeRoleActiveAdminMailEditAndDelete()
        {
            var b = new Browser(); b.LogIn();
            string a = Unique("ra"), t = Unique("tpl");
            AddUser(b, a);
            EmailTemplateService.addNewEmailTemplate(new EMAIL_TEMPLATE { TEMPLATE_NAME = t, SUBJECT = "Hi", DESCRIPTION = "", MESSAGE = "Dear you" });
            var p = b.Post(b.Get("/Account/Users.aspx"), new Dictionary<string, string> { ["txtUserName"] = a }, "btnSearch");
            string r = Row(p, a);
            p = b.Post(p, new Dictionary<string, string> { [r + "ddlRoleName"] = "1", ["__EVENTTARGET"] = r + "ddlRoleName" });
            p = Click(b, p, r + "chbIsAdmin", new Dictionary<string, string> { [r + "chbIsAdmin"] = "on" });
            p = b.Post(p, new Dictionary<string, string> { [r + "chbActive"] = null, ["__EVENTTARGET"] = r + "chbActive" });
            var u = UserService.GetUserByUsername(a);
            Assert.True(u.ROLE_ID == 1 && u.IS_ADMIN == true && u.ACTIVE == false);
            var tid = Regex.Match(p.Html, "<option value=\"(\\d+)\">" + t + "<").Groups[1].Value;
            var m = b.Post(p, new Dictionary<string, string> { ["ddlEmailTemplate"] = tid, ["__EVENTTARGET"] = r + "sendEmail" });
            Assert.True(m.Has("parent.location='mailto:" + a + "@ex.com?Subject=Hi&Body=Dear%20you';"));
            Assert.EndsWith("/Account/EditUser.aspx", Click(b, p, r + "lbtnEdit").Url.AbsolutePath);
            p = Click(b, p, r + "lbtnDelete");
            Assert.True(p.Has("Delete user successful !") && !p.Has(">" + a + "<") && UserService.GetUserByUsername(a) == null);
            Assert.True(File.Exists(Path.Combine(SiteFixture.Root, ".run", SiteFixture.Port.ToString(), "site/UserImages/noavatar.png")));
        }

        [Fact]
        public void EditUserLoadsSavesRemovesAvatarCancelsDeletesAndShowsErrorForUnknownId()
        {
            var b = new Browser(); b.LogIn();
            string a = Unique("ea");
            PostFile(b, b.Get("/Account/Register.aspx"), new Dictionary<string, string> { ["txtUsername"] = a, ["txtPassword"] = "x", ["ddlRole"] = "2" }, "btnTop_Save", "AsyncUpload1");
            var id = UserService.GetUserByUsername(a).ID;
            var p = b.Get("/Account/EditUser.aspx?id=" + id);
            Assert.Equal(a, p.Fields["ctl00$Con1$txtUsername"]);
            p = b.Post(p, null, "lbtnDeleteImage");
            Assert.True(b.Post(p, new Dictionary<string, string> { ["txtTitle"] = "Boss", ["ddlRole"] = "1" }, "btnTop_Save").Has("Update user successful !"));
            var u = UserService.GetUserByID(id);
            Assert.True(u.TITLE == "Boss" && u.ROLE_ID == 1 && u.IMAGE == "~/UserImages/noavatar.png");
            Http(b).DefaultRequestHeaders.Referrer = new Uri(p.Url, "Users.aspx");
            Assert.EndsWith("/Account/Users.aspx", b.Post(b.Get("/Account/EditUser.aspx?id=" + id), clicked: "btnTop_Cancel").Url.AbsolutePath);
            Assert.True(b.Post(b.Get("/Account/EditUser.aspx?id=" + id), clicked: "btnTop_Delete").Has("Delete user successful !"));
            Assert.Null(UserService.GetUserByID(id));
            Assert.Matches("id=\"ctl00_Con1_divError\" style=\"display:block;\"", b.Get("/Account/EditUser.aspx?id=" + id).Html);
        }

        [Fact]
        public void RolesAddEditSearchToggleDeleteAndExport()
        {
            var b = new Browser(); b.LogIn();
            string a = Unique("Ra"), c = Unique("Rc");
            var p = b.Post(b.Get("/Account/Roles.aspx"), clicked: "btnAddRole");
            Assert.True(b.Post(p, new Dictionary<string, string> { ["txtRoleName"] = a }, "btnTop_Save").Has("Add new role successful !"));
            Assert.True(b.Post(b.Get("/Account/AddNewRole.aspx"), new Dictionary<string, string> { ["txtRoleName"] = c, ["chbIsManager"] = "on" }, "btnTop_Save").Has("Add new role successful !"));
            Assert.True(b.Post(b.Get("/Account/AddNewRole.aspx"), new Dictionary<string, string> { ["txtRoleName"] = a }, "btnTop_Save").Has("Role name already exists !"));
            var l = b.Get("/Account/Roles.aspx");
            var s = b.Post(l, new Dictionary<string, string> { ["ctl00$Con1$grpManager"] = "ctl00$Con1$RadButton4" }, "btnSearch");
            Assert.True(s.Has(">" + c + "<") && !s.Has(">" + a + "<"));
            p = b.Post(l, new Dictionary<string, string> { ["txtRoleName"] = a }, "btnSearch");
            Assert.True(p.Has(">" + a + "<") && !p.Has(">" + c + "<"));
            string r = Row(p, a);
            p = b.Post(p, new Dictionary<string, string> { [r + "chbActive"] = null, ["__EVENTTARGET"] = r + "chbActive" });
            p = Click(b, p, r + "chbIsManager", new Dictionary<string, string> { [r + "chbIsManager"] = "on" });
            var role = RoleService.GetRoleByID(RoleId(a));
            Assert.True(!role.ACTIVE && role.IS_MANAGER);
            s = b.Post(l, new Dictionary<string, string> { ["ctl00$Con1$grpActive"] = "ctl00$Con1$RadButton2" }, "btnSearch");
            Assert.True(s.Has(">" + a + "<") && !s.Has(">" + c + "<"));
            var e = Click(b, p, r + "lbtnEdit");
            Assert.Equal("/Account/EditRole.aspx?id=" + role.ID, e.Url.PathAndQuery);
            Assert.True(b.Post(e, new Dictionary<string, string> { ["txtRoleName"] = c }, "btnTop_Save").Has("Role name already exists !"));
            Assert.True(b.Post(e, new Dictionary<string, string> { ["txtRoleName"] = a + "x", ["chbIsActive"] = "on", ["chbIsManager"] = null }, "btnTop_Save").Has("Update role successful !"));
            role = RoleService.GetRoleByID(role.ID);
            Assert.True(role.ROLE_NAME == a + "x" && role.ACTIVE && !role.IS_MANAGER);
            Assert.Contains("\"" + c + "\",\"True\",\"True\"", b.Post(b.Get("/Account/Roles.aspx"), clicked: "lbtnExportToCSV").Html);
            UserService.AddNewUser(new USER { USER_NAME = c, USER_HASH = "h", ROLE_ID = RoleId(c), IS_ADMIN = false, IS_SUPER_USER = false, ACTIVE = true, DELETED = false });
            p = b.Post(l, new Dictionary<string, string> { ["txtRoleName"] = c }, "btnSearch");
            Assert.True(Click(b, p, Row(p, c) + "lbtnDelete").Has("Can not delete this role !"));
            p = b.Post(l, new Dictionary<string, string> { ["txtRoleName"] = a }, "btnSearch");
            p = Click(b, p, Row(p, a + "x") + "lbtnDelete");
            Assert.True(p.Has("Delete role successful !") && !p.Has(">" + a + "x<"));
            Assert.Matches("id=\"ctl00_Con1_divError\" style=\"display:block;\"", b.Get("/Account/EditRole.aspx?id=" + role.ID).Html);
        }

        [Fact]
        public void MyProfileSavesTheSignedInUsersOwnFields()
        {
            var admin = new Browser(); admin.LogIn();
            string a = Unique("pa");
            AddUser(admin, a);
            var b = new Browser(); b.LogIn(a, "Pw@123");
            var p = b.Get("/Account/MyProfile.aspx");
            Assert.Equal(a + "@ex.com", p.Fields["ctl00$Con1$txtPrimaryMail"]);
            Assert.True(b.Post(p, new Dictionary<string, string> { ["txtCity"] = "Oslo", ["txtMobilePhone"] = "999" }, "btnTop_Save").Has("Update profile successful !"));
            var u = UserService.GetUserByUsername(a);
            Assert.True(u.ADDRESS_CITY == "Oslo" && u.PHONE_MOBILE == "999" && u.ROLE_ID == 2);
        }

        [Fact]
        public void ForgottenPasswordMailsANewPasswordThatLogsIn()
        {
            var admin = new Browser(); admin.LogIn();
            string a = Unique("fa");
            AddUser(admin, a);
            var p = new Browser().Get("/Account/Login.aspx");
            Assert.True(new Browser().Post(p, new Dictionary<string, string> { ["txtForgotUserName"] = Unique("nobody") }, "btn_submit").Has("User is not exist !"));
            Assert.True(new Browser().Post(p, new Dictionary<string, string> { ["txtForgotUserName"] = a, ["txtEmail"] = a + "@ex.com" }, "btn_submit").Has("Successful ! Please check your email !"));
            string mail = null;
            for (int i = 0; i < 20 && mail == null; i++, System.Threading.Thread.Sleep(250))
                mail = Directory.GetFiles(site.MailDir).Select(File.ReadAllText).FirstOrDefault(t => t.Contains("Dear " + a + ","));
            Assert.Contains("To: " + a + "@ex.com", mail);
            var pw = Regex.Match(mail, "Your new password :(\\S+)").Groups[1].Value;
            Assert.EndsWith("/Home.aspx", new Browser().LogIn(a, pw).Url.AbsolutePath);
        }

        [Fact]
        public void EmailTemplatesAddSearchEditAndDelete()
        {
            var b = new Browser(); b.LogIn();
            string a = Unique("Ta"), c = Unique("Tc");
            var p = b.Post(b.Get("/EmailTemplate/EmailTemplates.aspx"), clicked: "btnAddEmailTemplate");
            Assert.True(b.Post(p, new Dictionary<string, string> { ["txtTemplateName"] = a, ["txtSubject"] = "S" + a, ["txtDescription"] = "D" + a, ["txtMessage"] = "M" }, "btnTop_Save").Has("Create new email template successful !"));
            b.Post(b.Get("/EmailTemplate/AddNewEmailTemplate.aspx"), new Dictionary<string, string> { ["txtTemplateName"] = c, ["txtSubject"] = "S" + c, ["txtDescription"] = "D" + c, ["txtMessage"] = "M" }, "btnTop_Save");
            p = b.Get("/EmailTemplate/EmailTemplates.aspx");
            Assert.True(p.Has(">" + a + "<") && p.Has(">" + c + "<"));
            foreach (var f in new[] { "txtTemplateName", "txtSubject", "txtDescription" })
            {
                var s = b.Post(p, new Dictionary<string, string> { [f] = (f == "txtTemplateName" ? "" : f == "txtSubject" ? "S" : "D") + c }, "btnSearch");
                Assert.True(s.Has(">" + c + "<") && !s.Has(">" + a + "<"));
            }
            var e = Click(b, p, Row(p, a) + "lbtnEdit");
            Assert.Equal("S" + a, e.Fields["ctl00$Con1$txtSubject"]);
            Assert.True(b.Post(e, new Dictionary<string, string> { ["txtTemplateName"] = a + "x" }, "btnTop_Save").Has("Update email template successful !"));
            p = b.Get("/EmailTemplate/EmailTemplates.aspx");
            p = Click(b, p, Row(p, a + "x") + "lbtnDelete");
            Assert.True(p.Has("Delete email template successful !") && !p.Has(">" + a + "x<") && p.Has(">" + c + "<"));
            Assert.Matches("id=\"ctl00_Con1_divError\" style=\"display:block;\"", b.Get("/EmailTemplate/EditEmailTemplate.aspx?id=0").Html);
        }

        [Fact]
        public void NonSuperManagerSeesNoAdminsAndOthersAreSentHome()
        {
            var admin = new Browser(); admin.LogIn();
            string role = Unique("Mg"), m = Unique("mm"), c = Unique("mc"), ad = Unique("ma");
            RoleService.AddNewRole(new ROLE { ROLE_NAME = role, ACTIVE = true, IS_MANAGER = true });
            AddUser(admin, m, RoleId(role).ToString()); AddUser(admin, c); AddUser(admin, ad, admin: true);
            var b = new Browser(); b.LogIn(m, "Pw@123");
            var p = b.Get("/Account/Users.aspx");
            Assert.True(p.Has(">" + c + "<") && !p.Has(">" + ad + "<") && !p.Has(">" + m + "<") && !p.Has(">Admin</th>"));
            var other = new Browser(); other.LogIn(c, "Pw@123");
            Assert.EndsWith("/Home.aspx", other.Get("/Account/Users.aspx").Url.AbsolutePath);
            Assert.EndsWith("/Home.aspx", other.Get("/Account/Roles.aspx").Url.AbsolutePath);
        }

        [Fact]
        public void LoginRefusesAnInactiveUserOrAnInactiveRole()
        {
            var admin = new Browser(); admin.LogIn();
            string role = Unique("Ir"), a = Unique("ia"), c = Unique("ic");
            RoleService.AddNewRole(new ROLE { ROLE_NAME = role, ACTIVE = false });
            AddUser(admin, a); AddUser(admin, c, RoleId(role).ToString());
            var u = UserService.GetUserByUsername(a); u.ACTIVE = false; UserService.UpdateUser(u);
            Assert.True(new Browser().LogIn(a, "Pw@123").Has("Your account is not Active!"));
            Assert.True(new Browser().LogIn(c, "Pw@123").Has("Your Role is not Active !"));
        }

        [Fact]
        public void ServicesFilterUsersAndRolesAndCheckNames()
        {
            string a = Unique("va");
            Assert.Equal(1, UserService.AddNewUser(new USER { USER_NAME = a, USER_HASH = "h", ROLE_ID = 2, IS_ADMIN = false, IS_SUPER_USER = false, ACTIVE = true, DELETED = false, PRIMARY_EMAIL = a + "@Ex.com", PHONE_OFFICE = "42" + a }));
            Assert.Equal(1, UserService.CheckExist(a));
            Assert.Equal(0, UserService.CheckExist(a + "x"));
            Assert.Single(UserService.GetUserByCondition(a.ToUpper(), false, "@ex.COM", "42", 2));
            Assert.Empty(UserService.GetUserByCondition(a, true, "", "", null));
            Assert.Empty(UserService.GetUserByCondition(a, null, "", "", 1));
            Assert.True(UserService.GetUserByCondition("", null, "", "", null).Count >= 2);
            Assert.Equal(1, RoleService.CheckExist("Sales"));
            Assert.Equal(0, RoleService.CheckExist(a));
            Assert.Contains(RoleService.GetRoleByCondition("ale", true, false), r => r.ROLE_NAME == "Sales");
            Assert.Empty(RoleService.GetRoleByCondition("Sales", null, true));
            Assert.Null(EmailTemplateService.GetEmailTemplateByID(-1));
        }
    }
}
