/*
 * Searches, reads and writes email templates. Each text filter that is null or empty is skipped,
 * and writes return 1 or 0 through the Db helpers.
 */
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class EmailTemplateService
    {
        const string Columns = "template_name, subject, description, message";

        /// <summary>
        /// All three filters match any part of their column, ignoring case, and all must hold. When
        /// all three are empty, every template is returned, ordered by id.
        /// </summary>
        public static List<EMAIL_TEMPLATE> GetEmailTemplateByCondition(string templateName, string subject, string description)
        {
            using (var c = Db.Open())
                return c.Query<EMAIL_TEMPLATE>(@"SELECT * FROM email_template WHERE (COALESCE(@templateName, '') = '' OR template_name ILIKE '%' || @templateName || '%')
                    AND (COALESCE(@subject, '') = '' OR subject ILIKE '%' || @subject || '%')
                    AND (COALESCE(@description, '') = '' OR description ILIKE '%' || @description || '%') ORDER BY id",
                    new { templateName, subject, description }).AsList();
        }

        public static EMAIL_TEMPLATE GetEmailTemplateByID(long emailTemplateID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<EMAIL_TEMPLATE>("SELECT * FROM email_template WHERE id = @emailTemplateID", new { emailTemplateID });
        }

        public static int addNewEmailTemplate(EMAIL_TEMPLATE emailTemplate)
        {
            // On success emailTemplate.ID holds the new id.
            return Db.Insert("email_template", Columns, emailTemplate);
        }

        public static int UpdateEmailTemplate(EMAIL_TEMPLATE emailTemplate)
        {
            // Matches the row by emailTemplate.ID and returns 0 when no row has that id or the
            // statement fails.
            return Db.Update("email_template", Columns, emailTemplate);
        }

        public static int DeleteEmailTemplate(long emailTemplateID)
        {
            return Db.Write("DELETE FROM email_template WHERE id = @emailTemplateID", new { emailTemplateID });
        }
    }
}
