/*
 * Drives the account pages (registration, user list, edit user, roles, profile, login and
 * forgotten password) and the email template pages through Browser sessions. It then checks the
 * results through UserService, RoleService and EmailTemplateService or in the page HTML. Grid rows
 * are found by their visible text with Row, and row controls are posted by full name with Click.
 * Later tests rely on AddUser's fixed password Pw@123 to sign in as the users they create. Several
 * tests use a second or lost session to check that each session's list, return page and edited
 * record stay its own, and that postbacks without a session change nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Xunit;
using static CRM.Tests.Make;

namespace CRM.Tests
{
    [Collection("site")]
    public class UsersTests
    {
        /// <summary>
        /// Shared site fixture passed in by the collection; only the forgotten password test uses
        /// it, to read its mail directory.
        /// </summary>
        readonly SiteFixture site;

        public UsersTests(SiteFixture site) { this.site = site; }

        /// <summary>
        /// Builds a dictionary from alternating keys and values; an odd count throws on the missing
        /// value, and a repeated key keeps the last value. Null values are passed for checkboxes
        /// the test unticks, as the assertions after such posts show.
        /// </summary>
        static Dictionary<string, string> D(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        // The posted-name prefix of the grid row showing the text, e.g. "ctl00$Con1$RadGrid1$i0$".
        static string Row(Page p, string text)
        {
            // Singleline lets the row body span line breaks. The text must be a whole cell, so
            // "ra1" does not match a cell reading "ra1x". Returns null when no row matches.
            foreach (Match m in Regex.Matches(p.Html, "<tr id=\"[^\"]*_(i\\d+)\"[^>]*>(.*?)</tr>", RegexOptions.Singleline))
                if (m.Groups[2].Value.Contains(">" + text + "<")) return "ctl00$Con1$RadGrid1$" + m.Groups[1].Value + "$";
            return null;
        }

        /// <summary>
        /// Unlike TermsTests.Click, target is the full posted name, usually a Row prefix plus a
        /// control id. Each full name in values is first blanked in the page's own fields, so the
        /// page's previous value for that control is not what gets posted.
        /// </summary>
        static Page Click(Browser b, Page p, string target, Dictionary<string, string> values = null)
        {
            var v = values ?? D();
            foreach (var k in v.Keys.Where(k => k.Contains("$"))) p.Fields[k] = "";
            v["__EVENTTARGET"] = target;
            return b.Post(p, v);
        }

        /// <summary>
        /// Posts with a four-byte file named a.png attached to the named upload control.
        /// </summary>
        static Page PostFile(Browser b, Page p, Dictionary<string, string> values, string clicked, string upload) =>
            b.Post(p, values, clicked, upload: upload, file: new byte[] { 137, 80, 78, 71 }, fileName: "a.png");

        static Page AddUser(Browser b, string name, string role = "2", bool admin = false)
        {
            var v = D("txtUsername", name, "txtPrimaryMail", name + "@ex.com", "txtFirstName", "F" + name, "txtLastName", "L" + name,
                "txtPassword", "Pw@123", "txtConfirmPassword", "Pw@123", "ddlRole", role, "txtOfficePhone", "555" + name);
            if (admin) v["chbIsAdmin"] = "on";
            return b.Post(b.Get("/Account/Register.aspx"), v, "btnTop_Save");
        }

        /// <summary>
        /// True when shown is a whole cell and, if hidden is given, hidden is not.
        /// </summary>
        static bool Lists(Page p, string shown, string hidden = null) => p.Has(">" + shown + "<") && (hidden == null || !p.Has(">" + hidden + "<"));

        /// <summary>
        /// Posts the given page as it stands, without reloading it, so the same list page can be
        /// searched again and again.
        /// </summary>
        static Page Search(Browser b, Page p, params string[] kv) => b.Post(p, D(kv), "btnSearch");

        /// <summary>
        /// Prefix of full control names in the content area, used for radio button groups whose
        /// value is a full name.
        /// </summary>
        const string R = "ctl00$Con1$";

        /// <summary>
        /// Markup of the error box when it is visible; used as a regex by Assert.Matches.
        /// </summary>
        const string ErrorShown = "id=\"ctl00_Con1_divError\" style=\"display:block;\"";

        static int NewUser(string name, long role, string mail = null) => UserService.AddNewUser(new USER { USER_NAME = name, USER_HASH = "h", ROLE_ID = role,
            IS_ADMIN = false, IS_SUPER_USER = false, ACTIVE = true, DELETED = false, PRIMARY_EMAIL = mail, PHONE_OFFICE = "42" + name });

        static Browser Admin() { var b = new Browser(); b.LogIn(); return b; }

        /// <summary>
        /// Single throws unless exactly one role has that name.
        /// </summary>
        static long RoleId(string name) => RoleService.GetRoles().Single(r => r.ROLE_NAME == name).ID;

        [Fact]
        public void RegisterAddsUsersWithAvatarRefusesATakenNameAndCancels()
        {
            // The two users added with the same password must get different stored hashes. The
            // avatar upload must be stored under a "~/" path ending in .png. A null chbIsActive
            // must create an inactive user.
            var b = Admin();
            string a = Unique("ua"), c = Unique("uc");
            Assert.EndsWith("/Account/Register.aspx", b.Post(b.Get("/Account/Users.aspx"), clicked: "btnAddUser").Url.AbsolutePath);
            Assert.True(AddUser(b, a).Has("Add new user successful !"));
            AddUser(b, a + "2");
            Assert.NotEqual(UserService.GetUserByUsername(a).USER_HASH, UserService.GetUserByUsername(a + "2").USER_HASH);
            var p = PostFile(b, b.Get("/Account/Register.aspx"), D("txtUsername", c, "txtPassword", "x", "ddlRole", "2", "txtCity", "Rome"), "btnTop_Save", "AsyncUpload1");
            Assert.True(p.Has("Add new user successful !"));
            var u = UserService.GetUserByUsername(c);
            Assert.True(u.IMAGE.StartsWith("~/") && u.IMAGE.EndsWith(".png") && u.ADDRESS_CITY == "Rome" && u.ROLE_ID == 2);
            Assert.True(AddUser(b, a).Has("Username already exists !"));
            b.Post(b.Get("/Account/Register.aspx"), D("txtUsername", c + "i", "txtPassword", "x", "ddlRole", "2", "chbIsActive", null), "btnTop_Save");
            Assert.False(UserService.GetUserByUsername(c + "i").ACTIVE);
            Assert.EndsWith("/Account/Users.aspx", b.Post(b.Get("/Account/Register.aspx", "/Account/Users.aspx"), clicked: "btnTop_Cancel").Url.AbsolutePath);
        }

        /// <summary>
        /// Users the test registers with AddUser: a with role 2 and c with role 1 as an admin. Each
        /// filter must show one of them and hide the other.
        /// </summary>
        [Fact]
        public void UsersListSearchesByNameMailPhoneRoleAndAdminAndExportsCsv()
        {
            var b = Admin();
            string a = Unique("sa"), c = Unique("sc");
            AddUser(b, a); AddUser(b, c, "1", admin: true);
            var p = b.Get("/Account/Users.aspx");
            // The grid's page-size combo has a generated name, so it is read from the page.
            // Posting 50 with the combo as event target re-renders the list with 50 rows per page.
            string size = Regex.Match(p.Html, "name=\"([^\"]*PageSizeComboBox)\"").Groups[1].Value;
            var all = b.Post(p, D(size, "50", "__EVENTTARGET", size));
            Assert.True(Lists(all, a, "admin") && Lists(all, c));
            Assert.True(Lists(Search(b, p, "txtUserName", a), a, c));
            Assert.True(Lists(Search(b, p, "txtEmail", c + "@ex", "txtPhone", "555" + c), c, a));
            Assert.True(Lists(Search(b, p, "ddlRole", "1"), c, a));
            // RadButton1 in grpAdmin keeps only admins and RadButton2 only non-admins, checked
            // with the admin c and the non-admin a.
            Assert.True(Lists(Search(b, p, "txtUserName", c, R + "grpAdmin", R + "RadButton1"), c) && !Lists(Search(b, p, "txtUserName", a, R + "grpAdmin", R + "RadButton1"), a));
            Assert.True(Lists(Search(b, p, "txtUserName", a, R + "grpAdmin", R + "RadButton2"), a) && !Lists(Search(b, p, "txtUserName", c, R + "grpAdmin", R + "RadButton2"), c));
            var csv = b.Post(b.Get("/Account/Users.aspx"), clicked: "lbtnExportToCSV").Html;
            // CSV columns in order: username, first name, last name, mail, office phone, role
            // name, then two flags, each value quoted.
            Assert.Contains("\"" + a + "\",\"F" + a + "\",\"L" + a + "\",\"" + a + "@ex.com\",\"555" + a + "\",\"Sales\",\"True\",\"False\"", csv);
        }

        [Fact]
        public void UsersRowsChangeRoleActiveAdminMailEditAndDelete()
        {
            // Each row control posts back as soon as it changes: role, admin flag and active flag
            // are stored straight from the grid. The row's mail action builds a mailto script from
            // the chosen template.
            var b = Admin();
            string a = Unique("ra"), t = Unique("tpl");
            AddUser(b, a);
            EmailTemplateService.addNewEmailTemplate(new EMAIL_TEMPLATE { TEMPLATE_NAME = t, SUBJECT = "Hi", DESCRIPTION = "", MESSAGE = "Dear you" });
            var p = Search(b, b.Get("/Account/Users.aspx"), "txtUserName", a);
            string r = Row(p, a);
            p = Click(b, p, r + "ddlRoleName", D(r + "ddlRoleName", "1"));
            p = Click(b, p, r + "chbIsAdmin", D(r + "chbIsAdmin", "on"));
            p = Click(b, p, r + "chbActive", D(r + "chbActive", null));
            var u = UserService.GetUserByUsername(a);
            Assert.True(u.ROLE_ID == 1 && u.IS_ADMIN == true && u.ACTIVE == false);
            // The template's option value is read from the dropdown by its visible name.
            var tid = Regex.Match(p.Html, "<option value=\"(\\d+)\">" + t + "<").Groups[1].Value;
            var m = b.Post(p, D("ddlEmailTemplate", tid, "__EVENTTARGET", r + "sendEmail"));
            // The subject and body come from the template, with the body URL-encoded, so its space
            // becomes %20.
            Assert.True(m.Has("parent.location='mailto:" + a + "@ex.com?Subject=Hi&Body=Dear%20you';"));
            Assert.EndsWith("/Account/EditUser.aspx", Click(b, p, r + "lbtnEdit").Url.AbsolutePath);
            p = Click(b, p, r + "lbtnDelete");
            Assert.True(p.Has("Delete user successful !") && !p.Has(">" + a + "<") && UserService.GetUserByUsername(a) == null);
            // Deleting the user must leave the shared default avatar in the running site's
            // UserImages folder.
            Assert.True(File.Exists(Path.Combine(SiteFixture.Root, ".run", SiteFixture.Port.ToString(), "site/UserImages/noavatar.png")));
        }

        [Fact]
        public void EditUserLoadsSavesRemovesAvatarCancelsDeletesAndShowsErrorForUnknownId()
        {
            var b = Admin();
            string a = Unique("ea");
            // Registers with an uploaded avatar so that lbtnDeleteImage has an image to remove.
            // After saving, IMAGE must be the default noavatar path.
            PostFile(b, b.Get("/Account/Register.aspx"), D("txtUsername", a, "txtPassword", "x", "ddlRole", "2"), "btnTop_Save", "AsyncUpload1");
            var id = UserService.GetUserByUsername(a).ID;
            var p = b.Get("/Account/EditUser.aspx?id=" + id);
            Assert.Equal(a, p.Fields["ctl00$Con1$txtUsername"]);
            p = b.Post(p, null, "lbtnDeleteImage");
            Assert.True(b.Post(p, D("txtTitle", "Boss", "ddlRole", "1"), "btnTop_Save").Has("Update user successful !"));
            var u = UserService.GetUserByID(id);
            Assert.True(u.TITLE == "Boss" && u.ROLE_ID == 1 && u.IMAGE == "~/UserImages/noavatar.png");
            Assert.EndsWith("/Account/Users.aspx", b.Post(b.Get("/Account/EditUser.aspx?id=" + id, "/Account/Users.aspx"), clicked: "btnTop_Cancel").Url.AbsolutePath);
            Assert.True(b.Post(b.Get("/Account/EditUser.aspx?id=" + id), clicked: "btnTop_Delete").Has("Delete user successful !"));
            Assert.Null(UserService.GetUserByID(id));
            // Once the user is deleted, the same edit URL must show the error box.
            Assert.Matches(ErrorShown, b.Get("/Account/EditUser.aspx?id=" + id).Html);
        }

        [Fact]
        public void RolesAddEditSearchToggleDeleteAndExport()
        {
            var b = Admin();
            string a = Unique("Ra"), c = Unique("Rc");
            // Adds two roles, one a manager, and checks that a duplicate name is refused. It then
            // toggles row flags, renames through the edit page, exports, and checks that a role
            // still assigned to a user cannot be deleted.
            var p = b.Post(b.Get("/Account/Roles.aspx"), clicked: "btnAddRole");
            Assert.True(b.Post(p, D("txtRoleName", a), "btnTop_Save").Has("Add new role successful !"));
            Assert.True(b.Post(b.Get("/Account/AddNewRole.aspx"), D("txtRoleName", c, "chbIsManager", "on"), "btnTop_Save").Has("Add new role successful !"));
            Assert.True(b.Post(b.Get("/Account/AddNewRole.aspx"), D("txtRoleName", a), "btnTop_Save").Has("Role name already exists !"));
            var l = b.Get("/Account/Roles.aspx");
            // RadButton4 in grpManager must show only the manager role c.
            Assert.True(Lists(Search(b, l, R + "grpManager", R + "RadButton4"), c, a));
            p = Search(b, l, "txtRoleName", a);
            Assert.True(Lists(p, a, c));
            string r = Row(p, a);
            p = Click(b, p, r + "chbActive", D(r + "chbActive", null));
            p = Click(b, p, r + "chbIsManager", D(r + "chbIsManager", "on"));
            var role = RoleService.GetRoleByID(RoleId(a));
            Assert.True(!role.ACTIVE && role.IS_MANAGER);
            // RadButton2 in grpActive must show a, now inactive, and hide c, still active.
            Assert.True(Lists(Search(b, l, R + "grpActive", R + "RadButton2"), a, c));
            var e = Click(b, p, r + "lbtnEdit");
            Assert.EndsWith("EditRole.aspx?id=" + role.ID, e.Url.PathAndQuery);
            Assert.True(b.Post(e, D("txtRoleName", c), "btnTop_Save").Has("Role name already exists !"));
            Assert.True(b.Post(e, D("txtRoleName", a + "x", "chbIsActive", "on", "chbIsManager", null), "btnTop_Save").Has("Update role successful !"));
            role = RoleService.GetRoleByID(role.ID);
            Assert.True(role.ROLE_NAME == a + "x" && role.ACTIVE && !role.IS_MANAGER);
            Assert.Contains("\"" + c + "\",\"True\",\"True\"", b.Post(b.Get("/Account/Roles.aspx"), clicked: "lbtnExportToCSV").Html);
            // Gives role c a user so that deleting it is refused.
            NewUser(c, RoleId(c));
            p = Search(b, l, "txtRoleName", c);
            Assert.True(Click(b, p, Row(p, c) + "lbtnDelete").Has("Can not delete this role !"));
            // The name search matches parts, so searching a finds the renamed a plus "x" row.
            p = Search(b, l, "txtRoleName", a);
            p = Click(b, p, Row(p, a + "x") + "lbtnDelete");
            Assert.True(p.Has("Delete role successful !") && !p.Has(">" + a + "x<"));
            Assert.Matches(ErrorShown, b.Get("/Account/EditRole.aspx?id=" + role.ID).Html);
        }

        [Fact]
        public void MyProfileSavesTheSignedInUsersOwnFields()
        {
            string a = Unique("pa");
            AddUser(Admin(), a);
            // Signs in as the new user rather than the admin, so the profile page must load and
            // save that user's own record.
            var b = new Browser(); b.LogIn(a, "Pw@123");
            var p = b.Get("/Account/MyProfile.aspx");
            Assert.Equal(a + "@ex.com", p.Fields["ctl00$Con1$txtPrimaryMail"]);
            Assert.True(PostFile(b, p, D("txtCity", "Oslo", "txtMobilePhone", "999"), "btnTop_Save", "AsyncUpload1").Has("Update profile successful !"));
            var u = UserService.GetUserByUsername(a);
            Assert.True(u.ADDRESS_CITY == "Oslo" && u.PHONE_MOBILE == "999" && u.IMAGE.StartsWith("~/UserImages/") && u.IMAGE.EndsWith(".png"));
            // The stored "~/" path is shown on the home page with the tilde dropped.
            Assert.Contains("src=\"" + u.IMAGE.Substring(1) + "\"", b.Get("/Home.aspx").Html);
        }

        [Fact]
        public void ForgottenPasswordMailsANewPasswordThatLogsIn()
        {
            string a = Unique("fa");
            AddUser(Admin(), a);
            // The form loaded once is posted from fresh browsers, so the request must work without
            // the session that loaded the page. The checks cover an unknown user, a wrong mail,
            // then success.
            var p = new Browser().Get("/Account/Login.aspx");
            Assert.True(new Browser().Post(p, D("txtForgotUserName", Unique("nobody")), "btn_submit").Has("User is not exist !"));
            Assert.True(new Browser().Post(p, D("txtForgotUserName", a, "txtEmail", "other@ex.com"), "btn_submit").Has("Email is not correct !"));
            Assert.True(new Browser().Post(p, D("txtForgotUserName", a, "txtEmail", a + "@ex.com"), "btn_submit").Has("Successful ! Please check your email !"));
            string mail = null;
            // Polls the mail directory up to 20 times with 250 ms between tries, about five
            // seconds, for a file greeting this user.
            for (int i = 0; i < 20 && mail == null; i++, System.Threading.Thread.Sleep(250))
                mail = Directory.GetFiles(site.MailDir).Select(File.ReadAllText).FirstOrDefault(t => t.Contains("Dear " + a + ","));
            Assert.Contains("To: " + a + "@ex.com", mail);
            // Takes the non-space text after "Your new password :", and the next line signs in
            // with it.
            var pw = Regex.Match(mail, "Your new password :(\\S+)").Groups[1].Value;
            Assert.EndsWith("/Home.aspx", new Browser().LogIn(a, pw).Url.AbsolutePath);
        }

        [Fact]
        public void EmailTemplatesAddSearchEditAndDelete()
        {
            var b = Admin();
            string a = Unique("Ta"), c = Unique("Tc");
            var p = b.Post(b.Get("/EmailTemplate/EmailTemplates.aspx"), clicked: "btnAddEmailTemplate");
            Assert.True(b.Post(p, D("txtTemplateName", a, "txtSubject", "S" + a, "txtDescription", "D" + a, "txtMessage", "M"), "btnTop_Save").Has("Create new email template successful !"));
            b.Post(b.Get("/EmailTemplate/AddNewEmailTemplate.aspx"), D("txtTemplateName", c, "txtSubject", "S" + c, "txtDescription", "D" + c, "txtMessage", "M"), "btnTop_Save");
            p = b.Get("/EmailTemplate/EmailTemplates.aspx");
            Assert.True(Lists(p, a) && Lists(p, c));
            // For each search field the value is c's own value in that field: the bare name, "S"
            // plus name, or "D" plus name. Each search must show c and hide a.
            foreach (var f in new[] { "txtTemplateName", "txtSubject", "txtDescription" })
                Assert.True(Lists(Search(b, p, f, (f == "txtTemplateName" ? "" : f == "txtSubject" ? "S" : "D") + c), c, a));
            var e = Click(b, p, Row(p, a) + "lbtnEdit");
            Assert.Equal("S" + a, e.Fields["ctl00$Con1$txtSubject"]);
            Assert.True(b.Post(e, D("txtTemplateName", a + "x"), "btnTop_Save").Has("Update email template successful !"));
            p = b.Get("/EmailTemplate/EmailTemplates.aspx");
            p = Click(b, p, Row(p, a + "x") + "lbtnDelete");
            Assert.True(p.Has("Delete email template successful !") && !p.Has(">" + a + "x<") && p.Has(">" + c + "<"));
            // Id 0 must show the error box on the edit page.
            Assert.Matches(ErrorShown, b.Get("/EmailTemplate/EditEmailTemplate.aspx?id=0").Html);
        }

        [Fact]
        public void NonSuperManagerSeesNoAdminsAndOthersAreSentHome()
        {
            var admin = Admin();
            string k = Unique(""), role = "Mg" + k, m = "mm" + k, c = "mc" + k, ad = "ma" + k;
            RoleService.AddNewRole(new ROLE { ROLE_NAME = role, ACTIVE = true, IS_MANAGER = true });
            AddUser(admin, m, RoleId(role).ToString()); AddUser(admin, c); AddUser(admin, ad, admin: true);
            var b = new Browser(); b.LogIn(m, "Pw@123");
            var p = Search(b, b.Get("/Account/Users.aspx"), "txtUserName", k);
            // The search on the shared suffix k matches all three users, so the hiding comes from
            // the role rules, not the search.
            Assert.True(Lists(p, c, ad) && !p.Has(">" + m + "<") && !p.Has(">Admin</th>"));
            var other = new Browser(); other.LogIn(c, "Pw@123");
            Assert.EndsWith("/Home.aspx", other.Get("/Account/Users.aspx").Url.AbsolutePath);
            Assert.EndsWith("/Home.aspx", other.Get("/Account/Roles.aspx").Url.AbsolutePath);
        }

        [Fact]
        public void TwoSessionsKeepTheirOwnUserListRoleListReturnPageAndEditedUser()
        {
            var a = Admin();
            string k = Unique(""), u = "w1" + k, v = "w2" + k, m = "wm" + k, role = "Wr" + k;
            RoleService.AddNewRole(new ROLE { ROLE_NAME = role, ACTIVE = true, IS_MANAGER = true });
            AddUser(a, u); AddUser(a, v); AddUser(a, m, RoleId(role).ToString());
            var b = new Browser(); b.LogIn(m, "Pw@123");
            var p = Search(a, a.Get("/Account/Users.aspx"), "txtUserName", u);
            var roles = Search(a, a.Get("/Account/Roles.aspx"), "txtRoleName", role);
            b.Get("/Account/Roles.aspx");
            b.Post(b.Get("/Account/Users.aspx"), clicked: "lbtnExportToCSV");
            string size = Regex.Match(p.Html, "name=\"([^\"]*PageSizeComboBox)\"").Groups[1].Value;
            // After b has used the list, a's re-render must still show the admin-only Admin column
            // and a role dropdown with options.
            p = a.Post(p, D(size, "20", "__EVENTTARGET", size));
            Assert.True(p.Has(">Admin</th>") && Regex.IsMatch(p.Html, "ddlRoleName\"[^>]*>\\s*<option"));
            // The page-size name read from the users page is posted to the roles page too. The
            // result must still be a's role search, not b's list.
            Assert.True(Lists(a.Post(roles, D(size, "20", "__EVENTTARGET", size)), role, "Sales"));
            var cancel = a.Get("/Account/Register.aspx", "/Account/Users.aspx");
            b.Get("/Account/Register.aspx", "/Home.aspx");
            // Cancel must use the return page a loaded, not the home page b gave later.
            Assert.EndsWith("/Account/Users.aspx", a.Post(cancel, clicked: "btnTop_Cancel").Url.AbsolutePath);
            var e = a.Get("/Account/EditUser.aspx?id=" + UserService.GetUserByUsername(u).ID);
            b.Get("/Account/EditUser.aspx?id=" + UserService.GetUserByUsername(v).ID);
            Assert.True(a.Post(e, D("txtTitle", "Boss"), "btnTop_Save").Has("Update user successful !"));
            // Saving a's edit page must change only u, not v, which b opened afterwards.
            Assert.True(UserService.GetUserByUsername(u).TITLE == "Boss" && UserService.GetUserByUsername(v).TITLE != "Boss");
        }

        [Fact]
        public void PostbacksOfALostSessionChangeNothing()
        {
            var b = Admin();
            string k = Unique(""), u = "lu" + k, role = "Lr" + k;
            AddUser(b, u); RoleService.AddNewRole(new ROLE { ROLE_NAME = role, ACTIVE = true });
            var users = Search(b, b.Get("/Account/Users.aspx"), "txtUserName", u);
            var roles = Search(b, b.Get("/Account/Roles.aspx"), "txtRoleName", role);
            var register = b.Get("/Account/Register.aspx");
            b.LoseSession();
            string r = Row(users, u);
            Assert.EndsWith("/Account/Login.aspx", Click(b, users, r + "chbIsAdmin", D(r + "chbIsAdmin", "on")).Url.AbsolutePath);
            Assert.EndsWith("/Account/Login.aspx", Click(b, roles, Row(roles, role) + "lbtnDelete").Url.AbsolutePath);
            Assert.EndsWith("/Account/Login.aspx", b.Post(register, D("txtUsername", "ln" + k, "txtPassword", "x", "ddlRole", "2"), "btnTop_Save").Url.AbsolutePath);
            // CheckExist returning 1 is taken as the role still existing.
            Assert.True(UserService.GetUserByUsername(u).IS_ADMIN == false && RoleService.CheckExist(role) == 1 && UserService.GetUserByUsername("ln" + k) == null);
        }

        [Fact]
        public void LoginRefusesAnInactiveUserOrAnInactiveRole()
        {
            var admin = Admin();
            string role = Unique("Ir"), a = Unique("ia"), c = Unique("ic");
            RoleService.AddNewRole(new ROLE { ROLE_NAME = role, ACTIVE = false });
            AddUser(admin, a); AddUser(admin, c, RoleId(role).ToString());
            var u = UserService.GetUserByUsername(a);
            u.ACTIVE = false;
            UserService.UpdateUser(u);
            Assert.True(new Browser().LogIn(a, "Pw@123").Has("Your account is not Active!"));
            Assert.True(new Browser().LogIn(c, "Pw@123").Has("Your Role is not Active !"));
        }

        [Fact]
        public void UserAndRoleSearchesMatchPartsInAnyCase()
        {
            string a = Unique("va");
            Assert.Equal(1, NewUser(a, 2, a + "@Ex.com"));
            // Matches the upper-cased name, "@ex.COM" against "@Ex.com" and the phone fragment
            // "42", so these fields match by part and ignore case.
            Assert.Single(UserService.GetUserByCondition(a.ToUpper(), false, "@ex.COM", "42", 2));
            // "ale" must match the role name Sales.
            Assert.Contains(RoleService.GetRoleByCondition("ale", true, false), r => r.ROLE_NAME == "Sales");
        }
    }
}
