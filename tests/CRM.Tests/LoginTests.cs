/*
 * Checks sign-in through the login page. The admin reaches Home with the admin menu, a wrong
 * password is refused, an older Sales user is rehashed on first login and can still log in,
 * anonymous requests go to login, and signing out ends the session.
 */
using System.Collections.Generic;
using CRM.Business.Services;
using Xunit;

namespace CRM.Tests
{
    [Collection("site")]
    public class LoginTests
    {
        [Fact]
        public void AdministratorLogsInToHomeWithTheAdminMenu()
        {
            var home = new Browser().LogIn();
            Assert.EndsWith("/Home.aspx", home.Url.AbsolutePath);
            Assert.True(home.Has("Manage users") && home.Has("Manage roles"));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var page = new Browser().LogIn("admin", "wrong");
            Assert.True(page.Has("Username or Password is incorrect !"));
        }

        [Fact]
        public void AUserStoredBeforePasswordsWereSaltedLogsInAndIsStoredSalted()
        {
            var u = Make.SalesUser();
            Assert.EndsWith("/Home.aspx", new Browser().LogIn(u.USER_NAME, "Sales@123").Url.AbsolutePath);
            // The stored hash changes after the first login, and the second login shows the new
            // hash accepts the same password.
            Assert.NotEqual(u.USER_HASH, UserService.GetUserByUsername(u.USER_NAME).USER_HASH);
            Assert.EndsWith("/Home.aspx", new Browser().LogIn(u.USER_NAME, "Sales@123").Url.AbsolutePath);
        }

        [Fact]
        public void AnonymousRequestGoesToLogin()
        {
            Assert.EndsWith("/Account/Login.aspx", new Browser().Get("/Home.aspx").Url.AbsolutePath);
        }

        [Fact]
        public void SignOutReturnsToLogin()
        {
            var b = new Browser();
            var home = b.LogIn();
            Assert.EndsWith("/Account/Login.aspx", b.Post(home, clicked: "lbtnSignOut").Url.AbsolutePath);
            // Home now sends the user back to login, so sign-out ended the session and did not
            // just redirect.
            Assert.EndsWith("/Account/Login.aspx", b.Get("/Home.aspx").Url.AbsolutePath);
        }
    }
}
