/*
 * Searches, reads and writes products and their lookup lists, and adds suppliers to the
 * manufacturer table. Product writes share one column list that includes the stock figures, so an
 * insert or update stores them exactly as the entity holds them.
 */
using System;
using System.Collections.Generic;
using CRM.DataAccess;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class ProductService
    {
        /// <summary>
        /// balance and qty_out_stock are the same columns InvoiceService adjusts when invoices are
        /// saved, and UpdateProduct replaces their current values with the entity's.
        /// </summary>
        const string Columns = "date_entered, date_modified, product_name, product_active, serial_no, sales_start_date, manufacturer_id, product_category, support_start_date, sales_end_date, support_expiry_date, website, unit_price, commission_rate, gst_percent, sales_percent, service_percent, usage_unit_id, qty_out_stock, qty_in_stock, balance, reorder_level, assign_to, qty_in_demand, description, image";

        /// <summary>
        /// partNumber is matched against serial_no. Dates include dateFrom and exclude dateTo,
        /// unitPrice must be equal exactly, and null or empty filters are skipped.
        /// </summary>
        public static List<PRODUCT_DETAIL> GetProductByCondition(DateTime? dateFrom, DateTime? dateTo, string productName, string partNumber, double? unitPrice, long? assignedToID)
        {
            using (var c = Db.Open())
                return c.Query<PRODUCT_DETAIL>(@"SELECT * FROM product_detail WHERE (@dateFrom::timestamp IS NULL OR date_entered >= @dateFrom) AND (@dateTo::timestamp IS NULL OR date_entered < @dateTo)
                    AND (COALESCE(@productName, '') = '' OR product_name ILIKE '%' || @productName || '%')
                    AND (COALESCE(@partNumber, '') = '' OR serial_no ILIKE '%' || @partNumber || '%')
                    AND (@unitPrice IS NULL OR unit_price = @unitPrice)
                    AND (@assignedToID IS NULL OR assign_to_id = @assignedToID) ORDER BY id",
                    new { dateFrom, dateTo, productName, partNumber, unitPrice, assignedToID }).AsList();
        }

        public static PRODUCT GetProductByID(long productID)
        {
            using (var c = Db.Open()) return c.QueryFirstOrDefault<PRODUCT>("SELECT * FROM product WHERE id = @productID", new { productID });
        }

        public static List<PRODUCT_USAGE_UNIT> GetProductUsageUnit()
        {
            using (var c = Db.Open()) return c.Query<PRODUCT_USAGE_UNIT>("SELECT * FROM product_usage_unit ORDER BY id").AsList();
        }

        public static List<PRODUCT_MANUFACTURER> GetProductManufacturer()
        {
            using (var c = Db.Open()) return c.Query<PRODUCT_MANUFACTURER>("SELECT * FROM product_manufacturer ORDER BY id").AsList();
        }

        public static int AddNewProduct(PRODUCT product)
        {
            return Db.Insert("product", Columns, product);
        }

        public static int UpdateProduct(PRODUCT product)
        {
            return Db.Update("product", Columns, product);
        }

        public static int DeleteProduct(long productID)
        {
            // Returns 1 only when a row was deleted, and 0 otherwise or on error.
            return Db.Write("DELETE FROM product WHERE id = @productID", new { productID });
        }

        public static int AddNewSupplier(PRODUCT_MANUFACTURER supplier)
        {
            // A null or empty name returns 0 without opening a connection; otherwise the
            // supplier's ID is set on success.
            return string.IsNullOrEmpty(supplier.NAME) ? 0 : Db.Insert("product_manufacturer", "name, website, primary_email", supplier);
        }
    }
}
