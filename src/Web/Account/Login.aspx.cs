/*
 * Handles sign-in and the forgotten-password reset. Login accepts a user only when the credentials
 * match, the user's role is active and the account is active; it then stores the USER in session
 * and issues the forms authentication cookie. The reset path checks that the username exists and
 * compares the entered email with the stored primary email, ignoring case. If they match, it
 * replaces the password hash with a new random 8-character password and emails that password
 * through SendMail. Every outcome is reported with a JavaScript alert registered as a startup
 * script.
 */
using System;
using System.Net.Mail;
using System.Security.Cryptography;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using CRM.Encryption;
using System.IO;

namespace Web.Account
{
    public partial class Login : System.Web.UI.Page
    {
        /// <summary>
        /// Alphabet for generated passwords, 62 characters: indices 0-25 are upper case, 26-51
        /// lower case and 52-61 digits.
        /// </summary>
        private const string _chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        /// <summary>
        /// A cryptographic source, so each password character is drawn from unpredictable bytes.
        /// </summary>
        private readonly RandomNumberGenerator _rng = RandomNumberGenerator.Create();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
            }
        }

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                USER user = UserService.UserLogin(txtUsername.Text, txtPassword.Text);

                if (user != null)
                {
                    ROLE r = RoleService.GetRoleByID(user.ROLE_ID.Value);

                    // The role is checked before the account's own flag, so an inactive role
                    // blocks login even for an active account.
                    if (r.ACTIVE)
                    {
                        if (user.ACTIVE.Value)
                        {
                            // The account pages read Session["User"] and send the browser back to
                            // Login when it is missing, so the forms cookie alone is not enough.
                            Session["User"] = user;
                            // The true argument makes the authentication cookie persistent.
                            System.Web.Security.FormsAuthentication.RedirectFromLoginPage(user.USER_NAME, true);
                        }
                        else
                            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "",
                                                                              "alert('Your account is not Active! Please contact Administrator !');",
                                                                              true);
                    }
                    else
                        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "",
                                                                          "alert('Your Role is not Active ! Please contact Administrator !');",
                                                                          true);
                }
                else
                    System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "",
                                                                      "alert('Username or Password is incorrect !');",
                                                                      true);
            }
            catch (Exception)
            {
                // Any exception from the services ends up as this one generic alert.
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "",
                 "alert('Can not login !');",
                                                                  true);
            }
        }

        /// <summary>
        /// Builds a string of size characters. For each one, four random bytes are read as an
        /// unsigned integer and reduced modulo 62 to pick from _chars; for example, a value of 100
        /// gives 100 % 62 = 38, which is 'm'.
        /// </summary>
        private string RandomString(int size)
        {
            char[] buffer = new char[size];
            byte[] data = new byte[4];

            for (int i = 0; i < size; i++)
            {
                _rng.GetBytes(data);
                buffer[i] = _chars[(int)(BitConverter.ToUInt32(data, 0) % (uint)_chars.Length)];
            }
            return new string(buffer);
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // CheckExist returns 1 when the username is found; any other value is treated as not
            // found.
            int resultId = UserService.CheckExist(txtForgotUserName.Text.Trim());

            if (resultId == 1)
            {
                USER u = UserService.GetUserByUsername(txtForgotUserName.Text.Trim());
                // The email must match the account's primary email, ignoring case, before the
                // password is changed.
                if (!string.Equals(u.PRIMARY_EMAIL, txtEmail.Text.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "",
                                       "alert('Email is not correct !');",
                                                             true);
                    return;
                }

                // Reset Password
                string newPassword = RandomString(8);
                u.USER_HASH = PasswordHash.Hash(newPassword);
                // Only the PasswordHash.Hash result is stored on the user; the plain password
                // exists only in memory and in the mail body.
                int resultResetPassword = UserService.UpdateUser(u);

                string subject = "Your Solretix Account : Forgot password!";
                string from = "noreply@mailer.example";

                // Mail is sent only after the update succeeded, so a failed save never mails a
                // password that would not work.
                if (resultResetPassword == 1)
                {
                    string body = "Dear " + u.USER_NAME + ",\r\n\r\nYour new password :" + newPassword;
                    // Sent to the address typed into the form, which matched the stored primary
                    // email above.
                    string result = SendMail(txtEmail.Text.Trim(), from, string.Empty, subject, body);

                    System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "",
                 "alert('Message: " + result + "');",
                                               true);
                }
                else
                {
                    System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "",
                                              "alert('Can not reset password ! Please contact Administrator !');",
                                                                    true);
                }
            }
            else
            {
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "",
                                       "alert('User is not exist !');",
                                                             true);
            }
        }

        /// <summary>
        /// Builds a plain-text message and sends it with a parameterless SmtpClient, which takes
        /// its host and credentials from the application's mail settings. It returns a status text
        /// for the user instead of throwing.
        /// </summary>
        public string SendMail(string toList, string from, string ccList, string subject, string body)
        {
            MailMessage message = new MailMessage();

            SmtpClient smtpClient = new SmtpClient();

            string msg = string.Empty;

            try
            {
                MailAddress fromAddress = new MailAddress(from);

                message.From = fromAddress;

                message.To.Add(toList);

                // CC is added only for a non-empty list; the reset flow passes an empty string.
                if (ccList != null && ccList != string.Empty)
                    message.CC.Add(ccList);

                message.Subject = subject;

                message.IsBodyHtml = false;

                message.Body = body;

                smtpClient.Send(message);
                msg = "Successful ! Please check your email !";
            }
            catch (Exception)
            {
                // Errors from invalid addresses and from the SMTP send all map to this message.
                msg = " Error! Please try again or contact to Adminstrator !";
            }
            return msg;
        }
    }
}
