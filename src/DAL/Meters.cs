/*
 * Runs parameterized MySQL queries for employee login, client lookup by meter, the batch list and
 * per-client voucher figures. Every public method ends up in GetTable, which opens a new
 * connection for each call and returns a filled DataTable. Lookups by meter first pass through
 * GetClient, which finds the client through the meter's control id. The voucher queries share the
 * ClientVouchers suffix and append their own filter or grouping. The count and the sums come back
 * as strings, ready for display.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace pridator.DAL
{
    public static class Meters
    {
        /// <summary>
        /// Joins vouchers to their meters and keeps only the meters of one control id; it ends
        /// inside a where clause, so every caller binds ?controlid and appends " and ..." or "
        /// group by ...".
        /// </summary>
        const string ClientVouchers = " from tbl_online_vouchers v join tbl_meter_master m on m.tmr_meter_number=v.tov_meter_number where m.tmr_controlid=?controlid";

        public static Employee Login(string user, string password)
        {
            Employee employee = new Employee();
            DataTable dt = GetTable("select tem_name from tbl_employee_master where tem_userid=?userid and tem_password=?password",
                new MySqlParameter("?userid", user), new MySqlParameter("?password", password));
            // Any matching row counts as a login and the name is read from the first row; with no
            // row the Employee keeps its constructor defaults, not logged in and with the invalid
            // message.
            if (dt.Rows.Count > 0)
            {
                employee.IsLoggedIn = true;
                employee.Name = dt.Rows[0]["tem_name"] as string;
                employee.Message = "";
            }
            return employee;
        }

        public static string GetMobileNumber(string meter)
        {
            DataTable dt = GetClient(meter);
            // Returns an empty string both when the meter has no client and when the stored mobile
            // is null.
            return dt.Rows.Count > 0 && dt.Rows[0]["tcm_mobile"] != DBNull.Value ? (string)dt.Rows[0]["tcm_mobile"] : "";
        }

        public static Customer GetCustomerInfo(string meter)
        {
            Customer customer = new Customer();
            DataTable dt = GetClient(meter);
            if (dt.Rows.Count > 0)
            {
                // Pairs each Customer property with the column named tcm_ plus the property name,
                // so compname reads tcm_compname; a value that is not a string is stored as null.
                foreach (var property in typeof(Customer).GetProperties())
                {
                    if (dt.Columns.Contains("tcm_" + property.Name))
                        property.SetValue(customer, dt.Rows[0]["tcm_" + property.Name] as string);
                }
                // When no client row is found, Error and Message stay as Customer's constructor
                // set them.
                customer.Error = false;
                customer.Message = "";
            }
            return customer;
        }

        public static DataTable GetReportIds(bool published)
        {
            // True restricts the list to rows with status 1; either way rows are ordered newest
            // first by trm_id.
            return GetTable("select trm_report_id from tbl_report_master" + (published ? " where trm_status=1" : "") + " order by trm_id desc");
        }

        public static string GetMetersCount(string controlid)
        {
            // count(*) always returns one row, so Rows[0][0] exists and an unknown control id
            // gives "0".
            return GetTable("select count(*) from tbl_meter_master where tmr_controlid=?controlid",
                new MySqlParameter("?controlid", controlid)).Rows[0][0].ToString();
        }

        public static DataTable GetVouchers(string controlid, string batch)
        {
            return GetTable("select v.*" + ClientVouchers + " and v.tov_batchno=?batch order by v.tov_meter_number",
                new MySqlParameter("?controlid", controlid), new MySqlParameter("?batch", batch));
        }

        public static string GetTotalAmount(string controlid, string batch)
        {
            // ifnull turns the null sum of an empty batch into 0, so a client with no vouchers
            // gets "0.00"; the sum is formatted to two decimals.
            return Convert.ToDecimal(GetTable("select ifnull(sum(v.tov_total),0)" + ClientVouchers + " and v.tov_batchno=?batch",
                new MySqlParameter("?controlid", controlid), new MySqlParameter("?batch", batch)).Rows[0][0]).ToString("0.00");
        }

        public static string GetTotalVouchers(string controlid, string batch)
        {
            // Sums the transaction count stored on each voucher row rather than counting the rows.
            return GetTable("select ifnull(sum(v.tov_number_of_transaction),0)" + ClientVouchers + " and v.tov_batchno=?batch",
                new MySqlParameter("?controlid", controlid), new MySqlParameter("?batch", batch)).Rows[0][0].ToString();
        }

        public static DataTable GetAnalysisTable(string controlid)
        {
            // Sorts batches by month rather than alphabetically: "2026-NOV" plus "-01" parses with
            // %Y-%b-%d as 1 November 2026, so OCT comes before NOV and DEC.
            return GetTable("select v.tov_batchno as batchno, sum(v.tov_total) as amount, sum(v.tov_unit_sold) as units" + ClientVouchers +
                " group by v.tov_batchno order by str_to_date(concat(v.tov_batchno, '-01'), '%Y-%b-%d')",
                new MySqlParameter("?controlid", controlid));
        }

        private static DataTable GetClient(string meter)
        {
            // An unknown meter, or a meter whose control id has no client, yields an empty table.
            return GetTable("select c.* from tbl_client_master c join tbl_meter_master m on m.tmr_controlid=c.tcm_controlid where m.tmr_meter_number=?meter",
                new MySqlParameter("?meter", meter));
        }

        /// <summary>
        /// Each call opens its own connection and disposes it along with the command and adapter
        /// before returning, so the table it returns is detached from the database.
        /// </summary>
        private static DataTable GetTable(string sQuery, params MySqlParameter[] parameters)
        {
            DataTable dt = new DataTable();
            using (MySqlConnection dbCon = new MySqlConnection(Constants.ConnectionString))
            {
                using (MySqlCommand dbCmd = new MySqlCommand(sQuery, dbCon))
                {
                    dbCmd.Connection.Open();
                    dbCmd.Parameters.AddRange(parameters);
                    using (MySqlDataAdapter dbAdapter = new MySqlDataAdapter(dbCmd))
                    {
                        dbAdapter.Fill(dt);
                    }
                }
            }
            return dt;
        }
    }
}
