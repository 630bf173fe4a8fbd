using System;
using System.Globalization;
using System.Linq;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using ExcelDataReader;
using Telerik.Web.UI;

namespace Web.Contact
{
    public partial class ImportFromExcelFile : System.Web.UI.Page
    {
        // The first row names contact fields; each further row becomes a contact of the signed-in user.
        protected void btnImport_ServerClick(object sender, EventArgs e)
        {
            USER user = (USER)Session["User"];
            UploadedFile file = AsyncUpload1.UploadedFiles.FirstOrDefault();
            // Only .xlsx is accepted, which is the format the OpenXml reader below reads.
            if (file == null || file.GetExtension().ToLower() != ".xlsx")
            {
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Please choose an .xlsx file !');");
                return;
            }
            // Every imported contact gets the first salutation and the first lead source, or null
            // when their list is empty.
            long? salutationID = SalutationService.GetAllSalutation().Select(x => (long?)x.ID).FirstOrDefault();
            long? leadSourceID = LeadSourceService.GetAllLeadSource().Select(x => (long?)x.ID).FirstOrDefault();
            int added = 0, skipped = 0;
            try
            {
                using (IExcelDataReader reader = ExcelReaderFactory.CreateOpenXmlReader(file.InputStream))
                {
                    string[] fields = null;
                    while (reader.Read())
                    {
                        if (fields == null)
                        {
                            // Header cells are trimmed and upper-cased to match CONTACT property
                            // names, e.g. "sur_name" matches SUR_NAME.
                            fields = Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i)).Trim().ToUpper()).ToArray();
                            continue;
                        }
                        DateTime now = DateTime.Now;
                        CONTACT c = new CONTACT { SALUTATION_ID = salutationID, LEAD_SOURCE_ID = leadSourceID, ASSIGNED_USER_ID = user.ID, POINTS = 0, DATE_ENTERED = now, DATE_MODIFIED = now };
                        // A row is counted as added only if every value fits, it has a surname or
                        // a name, and the service returns 1. Entirely blank rows are counted
                        // neither as added nor as skipped.
                        if (ReadRow(reader, fields, c) && (!string.IsNullOrEmpty(c.SUR_NAME) || !string.IsNullOrEmpty(c.NAME))
                            && ContactService.AddNewContact(c, null, null, null, null, null) == 1)
                            added++;
                        else if (Enumerable.Range(0, reader.FieldCount).Any(i => Convert.ToString(reader.GetValue(i)).Trim() != ""))
                            skipped++;
                    }
                }
            }
            catch (Exception)
            {
                // Contacts added before the failure stay saved, since each one is stored on its
                // own.
                RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessage('Can not read this file !');");
                return;
            }
            RadAjaxManager.GetCurrent(this).ResponseScripts.Add("ShowMessageAndRedirect('" + added + " contact(s) added, " + skipped + " row(s) skipped !','Contacts.aspx');");
        }

        // Sets the named fields of the contact but its id, assigned user and points, which stay as the page set them; false when a value does not fit its field.
        private static bool ReadRow(IExcelDataReader reader, string[] fields, CONTACT c)
        {
            // Cells beyond the header, or header columns beyond the row, are ignored.
            for (int i = 0; i < fields.Length && i < reader.FieldCount; i++)
            {
                var property = typeof(CONTACT).GetProperty(fields[i]);
                object value = reader.GetValue(i);
                if (property == null || new[] { "ID", "ASSIGNED_USER_ID", "POINTS" }.Contains(property.Name) || value == null || Convert.ToString(value).Trim() == "")
                    continue;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                try
                {
                    // Non-string values are converted with the invariant culture. One value that
                    // does not convert rejects the whole row.
                    property.SetValue(c, type == typeof(string) ? Convert.ToString(value, CultureInfo.InvariantCulture).Trim() : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
