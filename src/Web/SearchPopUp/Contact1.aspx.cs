/*
 * Contact search popup that fills a grid with contacts matching a created-date range, organisation
 * IDs from the query string, and optional name and email filters. The first load sets up defaults
 * and runs a query, and the search button reruns it with the text inputs. Results, organisation
 * IDs and the owner filter are kept in ViewState, so postbacks and grid rebinds reuse them without
 * querying again. Users who are neither admin nor manager see only contacts assigned to them.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using System;
using System.Collections.Generic;
namespace Web.SearchPopUp
{
    public partial class Contact1 : System.Web.UI.Page
    {
        private string requestFind = string.Empty;
        private string Flag = string.Empty;
        private USER user = null;
        /// <summary>
        /// Null means no owner filter; otherwise it holds the current user's ID so searches on
        /// later postbacks stay limited to that user's contacts.
        /// </summary>
        private long? assignedtoID { get { return (long?)ViewState["assignedtoID"]; } set { ViewState["assignedtoID"] = value; } }

        private long? OrgID = null;
        private List<long?> ListOrgID { get { return (List<long?>)ViewState["ListOrgID"]; } set { ViewState["ListOrgID"] = value; } }

        private List<CONTACT_DETAIL> contactDetails { get { return (List<CONTACT_DETAIL>)ViewState["contactDetails"]; } set { ViewState["contactDetails"] = value; } }

        private ROLE r = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Read before the postback check because fields are rebuilt on every request, and
            // btnSearch_ServerClick needs a non-null user.
            user = (USER)Session["User"];
            if (IsPostBack)
                return;

            assignedtoID = null;
            if (user != null)
            {
                RadGrid1.ClientSettings.Selecting.UseClientSelectColumnOnly = true;

                //Kiểm tra xem có phục vụ cho việc add multi contact không
                Flag = Request.QueryString["flag"];
                if (Flag != null && Flag.Trim() != "")
                {
                    // Only the exact string "true" turns on multi-row selection; any other value
                    // leaves single selection.
                    if (Flag == "true")
                        RadGrid1.AllowMultiRowSelection = true;
                }
                //Bind Grid

                DateTime now = DateTime.Now;
                // The range starts on the first day of the month three months back: a load in
                // month 3 gives past in month 12 of the previous year, so the start is the 1st of
                // that month.
                DateTime past = now.AddMonths(-3);
                dpDateCreatedFrom.SelectedDate = new DateTime(past.Year, past.Month, 1);
                dpDateCreatedTo.SelectedDate = DateTime.Now;

                r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                // Admins and managers keep assignedtoID null and see every owner's contacts.
                if (!user.IS_ADMIN.Value && r.IS_MANAGER == false)
                    assignedtoID = user.ID;

                requestFind = Request.QueryString["OrgID"];

                if (requestFind != null && requestFind.Trim() != "")
                {
                    ListOrgID = new List<long?>();
                    // A value such as "3;7;" splits into "3", "7" and "", and the empty piece is
                    // skipped, giving [3, 7]; a non-numeric piece makes Convert.ToInt64 throw.
                    string[] arrayNumber = requestFind.Split(';');
                    foreach (var number in arrayNumber)
                    { 
                        if(number!="")
                        {
                            ListOrgID.Add(Convert.ToInt64(number));
                        }
                    }
                    
                }
                else
                    ListOrgID = new List<long?>();

                // Adding 24 hours to the end date pushes the upper bound to the following day, so
                // contacts created during the chosen end day are included.
                contactDetails = getDatasource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate.Value.AddHours(24), "", "",ListOrgID , "", "",assignedtoID);
                RadGrid1.DataSource = contactDetails;
                RadGrid1.DataBind();
            }
        }

        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            // Rebinds from the ViewState cache, so paging and sorting do not call the service
            // again.
            RadGrid1.DataSource = contactDetails;
        }

        /// <summary>
        /// Always returns a list, replacing a null service result with an empty one so the grid
        /// binds without a null source.
        /// </summary>
        private List<CONTACT_DETAIL> getDatasource(DateTime? dateFrom, DateTime? dateTo, string surname, string name, List<long?> ListOrgID, string primaryemail, string officephone, long? assignid)
        {
            List<CONTACT_DETAIL> temp = ContactService.GetContactByConditionForPopUpWindow(
                dateFrom, dateTo, surname, name, ListOrgID, primaryemail, officephone, assignid);
            if (temp == null)
                temp = new List<CONTACT_DETAIL>();
            return temp;
        }

        protected void btnSearch_ServerClick(object sender, EventArgs e)
        {
            if (user == null) return;
            // The ?. lets a cleared end date pass null as the upper bound instead of throwing as
            // .Value would.
            contactDetails = getDatasource(dpDateCreatedFrom.SelectedDate, dpDateCreatedTo.SelectedDate?.AddHours(24), txtSurName.Text, txtName.Text, ListOrgID, txtPrimaryEmail.Text, "", assignedtoID);
            RadGrid1.DataSource = contactDetails;
            RadGrid1.DataBind();
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
            if (e.Argument == "InitialPageLoad")
            {
                // The one-second delay holds the AJAX response so the loading panel stays visible
                // before Panel1 is shown.
                System.Threading.Thread.Sleep(1000);
                Panel1.Style["display"] = "block";
            }
        }



    }
}
