/*
 * Searches, reads and writes organizations, and loads the type, rating and industry lookup lists,
 * each ordered by id. Inserts and updates share one column list. created_by and date_entered are
 * added only on insert, so an update never changes them. Writes return 1 or 0 through the Db
 * helpers.
 */
using System;
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class OrganizationService
    {
        const string Columns = "date_modified, organization_name, company_website, contact_number, ticker_symbol, fax, member_of_org_id, phone_secondary, employee, primary_email, secondary_email, ownership, industry_id, rating_id, type_id, assign_to, company_registration_number, office_address, home_address, office_po_box, home_po_box, office_city, home_city, office_state, home_state, office_postal_code, home_postal_code, office_country, home_country";

        /// <summary>
        /// Both dates are inclusive and compare date_entered, and assignedToID is matched against
        /// assign_to. The three text filters match any part of their column, ignoring case, and
        /// each is skipped when null or empty.
        /// </summary>
        public static List<ORGANIZATION> GetCompanyByCondition(DateTime? dateFrom, DateTime? dateTo, long? assignedToID, string organizationName, string contactNumber, string primaryEmail)
        {
            using (var c = Db.Open())
                return c.Query<ORGANIZATION>(@"SELECT * FROM organization WHERE (@dateFrom::timestamp IS NULL OR date_entered >= @dateFrom)
                    AND (@dateTo::timestamp IS NULL OR date_entered <= @dateTo) AND (@assignedToID IS NULL OR assign_to = @assignedToID)
                    AND (COALESCE(@organizationName, '') = '' OR organization_name ILIKE '%' || @organizationName || '%')
                    AND (COALESCE(@contactNumber, '') = '' OR contact_number ILIKE '%' || @contactNumber || '%')
                    AND (COALESCE(@primaryEmail, '') = '' OR primary_email ILIKE '%' || @primaryEmail || '%') ORDER BY id",
                    new { dateFrom, dateTo, assignedToID, organizationName, contactNumber, primaryEmail }).AsList();
        }

        public static ORGANIZATION GetOrganizationByID(long orgID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<ORGANIZATION>("SELECT * FROM organization WHERE id = @orgID", new { orgID });
        }

        /// <summary>
        /// Reads organization_detail rather than organization, returning null when the id is
        /// absent.
        /// </summary>
        public static ORGANIZATION_DETAIL GetOrganizationDetailByID(long orgID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<ORGANIZATION_DETAIL>("SELECT * FROM organization_detail WHERE id = @orgID", new { orgID });
        }

        public static List<ORGANIZATION_TYPE> GetOrganizationType()
        {
            using (var c = Db.Open()) return c.Query<ORGANIZATION_TYPE>("SELECT * FROM organization_type ORDER BY id").AsList();
        }

        public static List<ORGANIZATION_RATING> GetOrganizationRating()
        {
            using (var c = Db.Open()) return c.Query<ORGANIZATION_RATING>("SELECT * FROM organization_rating ORDER BY id").AsList();
        }

        public static List<ORGANIZATION_INDUSTRY> GetOrganizationIndustry()
        {
            using (var c = Db.Open()) return c.Query<ORGANIZATION_INDUSTRY>("SELECT * FROM organization_industry ORDER BY id").AsList();
        }

        public static int AddNewOrganization(ORGANIZATION org)
        {
            // On success org.ID holds the new id.
            return Db.Insert("organization", "created_by, date_entered, " + Columns, org);
        }

        public static int UpdateOrganization(ORGANIZATION org)
        {
            // Returns 0 when no organization has org.ID or the update fails.
            return Db.Update("organization", Columns, org);
        }

        public static int DeleteOrganization(long orgID)
        {
            // Returns 1 only when a row was deleted.
            return Db.Write("DELETE FROM organization WHERE id = @orgID", new { orgID });
        }
    }
}
