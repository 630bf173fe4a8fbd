/*
 * Saves a delivery note and its detail lines in one transaction, returning 1 on success and 0 if
 * any insert throws, in which case none of the rows are kept.
 */
using System;
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;

namespace CRM.Business.Services
{
    public static class DeliveryNoteService
    {
        public static int AddNewDeliveryNote(DELIVERY_NOTE note, List<DELIVERY_NOTE_DETAIL> details)
        {
            try
            {
                using (var c = Db.Open())
                using (var t = c.BeginTransaction())
                {
                    note.ID = Db.Insert(t, "delivery_note", "date_created", note);
                    foreach (var d in details)
                    {
                        // Each line is pointed at the id the note insert just returned.
                        d.DELIVERY_NOTE_ID = note.ID;
                        Db.Insert(t, "delivery_note_detail", "delivery_note_id, product_name, product_description, quantity", d);
                    }
                    t.Commit();
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
