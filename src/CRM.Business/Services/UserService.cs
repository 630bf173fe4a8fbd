/*
 * Keeps user accounts in the users table and reads user_detail for display and search. UserLogin
 * accepts a password stored in either of two forms: older RSAEncryption output, or a PasswordHash
 * string. When the older form matches, UserLogin rewrites the hash and saves the user through
 * UpdateUser. AddNewUser and UpdateUser write the shared Columns list.
 */
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using CRM.Encryption;
using Dapper;

namespace CRM.Business.Services
{
    public static class UserService
    {
        const string Columns = "role_id, is_admin, is_super_user, active, deleted, created_by, modified_user_id, date_entered, date_modified, pwd_last_changed, user_hash, user_name, primary_email, sur_name, name, title, fax, department, other_email, phone_office, phone_mobile, phone_home, phone_secondary, crm_extension, address_street, address_country, address_city, address_postalcode, address_state, image";

        public static List<USER> ListAll()
        {
            // Leaves out soft-deleted users. The lookups by ID and by user name, and CheckExist,
            // still find them.
            using (var c = Db.Open()) return c.Query<USER>("SELECT * FROM users WHERE NOT deleted ORDER BY id").AsList();
        }

        public static USER GetUserByID(long userID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<USER>("SELECT * FROM users WHERE id = @userID", new { userID });
        }

        public static USER_DETAIL GetUserDetailByID(long userID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<USER_DETAIL>("SELECT * FROM user_detail WHERE id = @userID", new { userID });
        }

        public static USER GetUserByUsername(string userName)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<USER>("SELECT * FROM users WHERE user_name = @userName", new { userName });
        }

        /// <summary>
        /// Gives null for an unknown or deleted user name, or for a wrong password. Otherwise it
        /// gives the loaded user.
        /// </summary>
        public static USER UserLogin(string userName, string password)
        {
            USER user;
            using (var c = Db.Open()) user = c.QueryFirstOrDefault<USER>("SELECT * FROM users WHERE user_name = @userName AND NOT deleted", new { userName });
            if (user == null) return null;
            // A stored hash equal to RSAEncryption.PrivateEncryption of the password marks the
            // older form. Any other stored value goes to PasswordHash.Verify.
            if (user.USER_HASH == RSAEncryption.PrivateEncryption(password))
            {
                user.USER_HASH = PasswordHash.Hash(password); // stored before passwords were salted: salt it now
                // The count that UpdateUser returns is not checked, so the login succeeds whether
                // or not the new hash is saved.
                UpdateUser(user);
            }
            else if (!PasswordHash.Verify(password, user.USER_HASH)) return null;
            return user;
        }

        public static int CheckExist(string userName)
        {
            // Gives 1 when any row, deleted or not, has this user name, else 0.
            using (var c = Db.Open()) return c.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM users WHERE user_name = @userName)", new { userName }) ? 1 : 0;
        }

        public static int AddNewUser(USER user)
        {
            return Db.Insert("users", Columns, user);
        }

        public static int UpdateUser(USER user)
        {
            return Db.Update("users", Columns, user);
        }

        public static int DeleteUser(long userID)
        {
            return Db.Write("DELETE FROM users WHERE id = @userID", new { userID });
        }

        /// <summary>
        /// Null or empty text and a null flag skip their filter. Text filters match
        /// case-insensitive substrings, so userName "ann" finds "Joanne". Deleted users never
        /// appear.
        /// </summary>
        public static List<USER_DETAIL> GetUserByCondition(string userName, bool? isAdmin, string primaryEmail, string officePhone, long? roleID)
        {
            using (var c = Db.Open())
                return c.Query<USER_DETAIL>(@"SELECT * FROM user_detail WHERE NOT deleted
                    AND (COALESCE(@userName, '') = '' OR user_name ILIKE '%' || @userName || '%')
                    AND (@isAdmin IS NULL OR is_admin = @isAdmin)
                    AND (COALESCE(@primaryEmail, '') = '' OR primary_email ILIKE '%' || @primaryEmail || '%')
                    AND (COALESCE(@officePhone, '') = '' OR phone_office ILIKE '%' || @officePhone || '%')
                    AND (@roleID IS NULL OR role_id = @roleID) ORDER BY id",
                    new { userName, isAdmin, primaryEmail, officePhone, roleID }).AsList();
        }
    }
}
