/*
 * Loads a VAT invoice for one client control id and one batch, or creates it when none is stored.
 * Get first queries the stored invoice table; on a miss it hands off to CreateInvoice.
 * CreateInvoice sums that batch's voucher amounts, splits them into exclusive and VAT parts at
 * 15%, dates the invoice to the last day of the batch month, numbers it and inserts it, so the
 * next Get for the same pair finds the stored row. Each helper opens and disposes its own
 * connection, and every catch block only rethrows, so database and conversion errors reach the
 * caller unchanged. GetVATTable lists a batch's stored invoices for display.
 */
using MySql.Data.MySqlClient;
using pridator.DAL;
using System;
using System.Data;
using System.Linq;
using System.Web;

namespace pridator.Models
{
    /// <summary>
    /// One invoice: inclusive, exclusive and VAT amounts for activation and monthly charges, plus
    /// the client profile that supplies name and address. The constructor creates an empty Profile,
    /// so Profile members can be read before any lookup fills it.
    /// </summary>
    public class VatInvoice
    {
        public int tvi_id { get; set; }
        public string tvi_control_id { get; set; }
        public string tvi_batchno { get; set; }
        public string tvi_inv_no { get; set; }
        public DateTime tvi_inv_date { get; set; }

        public Decimal tvi_monthly_incl { get; set; }
        public Decimal tvi_monthly_excl { get; set; }
        public Decimal tvi_monthly_vat { get; set; }

        public Decimal tvi_activation_incl { get; set; }
        public Decimal tvi_activation_excl { get; set; }
        public Decimal tvi_activation_vat { get; set; }

        public string tvi_comp_name { get; set; }
        public string tvi_address { get; set; }

        public DateTime createdon { get; set; }
        public LandlordProfile Profile { get; set; }

        public VatInvoice()
        {
            Profile = new LandlordProfile();
        }

    }
    public static class ClsVatInvoice
    {
        public static VatInvoice Get(string control_id,string batch_no)
        {
            VatInvoice vi = new VatInvoice();
            try
            {
                using (MySqlConnection dbCon =new MySqlConnection(Constants.ConnectionString))
                {
                    string sQuery = "select * from tbl_vat_invoices where tvi_control_id=?tvi_control_id and tvi_batchno=?tvi_batchno";
                    using (MySqlCommand dbCmd = new MySqlCommand(sQuery, dbCon))
                    {
                        // The connection is opened before the parameters are added; the parameters
                        // only need to exist when Fill executes the command.
                        dbCmd.Connection.Open();
                        dbCmd.Parameters.AddWithValue("?tvi_control_id", control_id);
                        dbCmd.Parameters.AddWithValue("?tvi_batchno", batch_no);
                        using (MySqlDataAdapter dbAdapter=new MySqlDataAdapter(dbCmd))
                        {
                            DataTable dtInvoice = new DataTable();
                            dbAdapter.Fill(dtInvoice);
                            // No stored row for this control id and batch means the invoice was
                            // never generated. Creation also inserts the row, so this branch runs
                            // once per pair unless creation finds no vouchers.
                            if (dtInvoice.Rows.Count < 1)
                            {
                                vi = CreateInvoice(control_id, batch_no);
                            }
                            else
                            {
                                // Only the first row is read; any further rows for the same pair
                                // are ignored.
                                DataRow row = dtInvoice.Rows[0];
                                vi.tvi_inv_no = row["tvi_inv_no"] == DBNull.Value ? "n/a" : (string)row["tvi_inv_no"];
                                vi.tvi_inv_date = Convert.ToDateTime(row["tvi_inv_date"]);

                                // Null amount columns are read as zero instead of being passed to
                                // Convert.ToDecimal.
                                vi.tvi_activation_incl = (row["tvi_activation_incl"] == DBNull.Value) ? Convert.ToDecimal("0.00") : Convert.ToDecimal(row["tvi_activation_incl"]);
                                vi.tvi_activation_excl = (row["tvi_activation_excl"] == DBNull.Value) ? Convert.ToDecimal("0.00") : Convert.ToDecimal(row["tvi_activation_excl"]);
                                vi.tvi_activation_vat = (row["tvi_activation_vat"] == DBNull.Value) ? Convert.ToDecimal("0.00") : Convert.ToDecimal(row["tvi_activation_vat"]);

                                vi.tvi_monthly_incl = (row["tvi_monthly_incl"] == DBNull.Value) ? Convert.ToDecimal("0.00") : Convert.ToDecimal(row["tvi_monthly_incl"]);
                                vi.tvi_monthly_excl = (row["tvi_monthly_excl"] == DBNull.Value) ? Convert.ToDecimal("0.00") : Convert.ToDecimal(row["tvi_monthly_excl"]);
                                vi.tvi_monthly_vat = (row["tvi_monthly_vat"] == DBNull.Value) ? Convert.ToDecimal("0.00") : Convert.ToDecimal(row["tvi_monthly_vat"]);
                                vi.Profile = GetProfile(control_id);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return vi;
        }

        /// <summary>
        /// Builds the invoice from Meters.GetVouchers for the pair. If that table has no rows, the
        /// returned invoice carries only the control id and batch number, all amounts stay zero and
        /// nothing is inserted, so a later Get tries creation again.
        /// </summary>
        private static VatInvoice CreateInvoice(string control_id, string batch_no)
        {
            VatInvoice vi = new VatInvoice();
            try
            {
                vi.tvi_control_id = control_id;
                vi.tvi_batchno = batch_no;
                DataTable dtVat = Meters.GetVouchers(control_id, batch_no);
                if (dtVat.Rows.Count>0)
                {
                    vi.tvi_inv_date = DateFrom(batch_no);
                    // Compute sums the column over every voucher row; the empty filter string
                    // applies no row filter.
                    Decimal Activation = Convert.ToDecimal(dtVat.Compute("Sum(tov_activation_amount)", string.Empty));
                    Decimal Monthly = Convert.ToDecimal(dtVat.Compute("Sum(tov_monthly_amount)", string.Empty));
                    vi.tvi_activation_incl = Activation;
                    // Amounts are treated as VAT-inclusive at 15%, so 115.00 inclusive gives
                    // 100.00 exclusive. The exclusive part is not rounded, and 100.00 / 1.15 keeps
                    // many decimal places (86.9565...). VAT is taken as the remainder, so
                    // exclusive plus VAT always equals inclusive exactly.
                    vi.tvi_activation_excl = Activation / Convert.ToDecimal("1.15");
                    vi.tvi_activation_vat = Activation - vi.tvi_activation_excl;

                    vi.tvi_monthly_incl = Monthly;
                    vi.tvi_monthly_excl = Monthly / Convert.ToDecimal("1.15");
                    vi.tvi_monthly_vat = Monthly - vi.tvi_monthly_excl;
                    vi.Profile = GetProfile(control_id);

                    // The number is fetched before the insert, so it counts only invoices already
                    // stored for this batch.
                    vi.tvi_inv_no = CreateInvNo(batch_no);
                    PostVatInv(vi);
                }
            }
            catch (Exception)
            {
                
                throw;
            }
            return vi;
        }

        /// <summary>
        /// Expects batch_no to hold a four-digit year, then one separator character, then an
        /// upper-case three-letter month abbreviation starting at index 5. It returns the last day
        /// of that month, so FEB in a leap year gives day 29. A month text not in the array makes
        /// IndexOf return -1, so intMonth is 0 and DaysInMonth throws ArgumentOutOfRangeException.
        /// A non-numeric year makes Convert.ToInt32 throw FormatException.
        /// </summary>
        private static DateTime DateFrom(string batch_no)
        {
            string strYear = batch_no.Substring(0, 4);
            System.Console.WriteLine(strYear);
            string strMonth = batch_no.Substring(5);
            System.Console.WriteLine(strMonth);
            string[] arrMonths = { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };
            var intYear = Convert.ToInt32(strYear);
            var intMonth = Array.IndexOf(arrMonths, strMonth) + 1;
            int days = System.DateTime.DaysInMonth(intYear, intMonth);
            DateTime date = new DateTime(intYear, intMonth, days);
            return date;
        }

        /// <summary>
        /// Reads address, company name and email for the control id from the client master. A
        /// missing client leaves the profile as newly constructed, null columns become "n/a", and a
        /// non-string value becomes null through the as cast.
        /// </summary>
        private static LandlordProfile GetProfile(string control_id)
        {
            LandlordProfile pro = new LandlordProfile();
            try
            {
                using (MySqlConnection dbCon=new MySqlConnection(Constants.ConnectionString))
                {
                    string sQuery = "select * from tbl_client_master where tcm_controlid=?tcm_controlid";
                    using (MySqlCommand dbCmd=new MySqlCommand(sQuery,dbCon))
                    {
                        dbCmd.Connection.Open();
                        dbCmd.Parameters.AddWithValue("?tcm_controlid", control_id);
                        DataTable dtUser = new DataTable();
                        using (MySqlDataAdapter dbAdapter=new MySqlDataAdapter(dbCmd))
                        {
                            dbAdapter.Fill(dtUser);
                        }
                        if (dtUser.Rows.Count>0)
                        {
                            DataRow row = dtUser.Rows[0];
                            pro.Address = row["tcm_address"] == DBNull.Value ? "n/a" : row["tcm_address"] as string;
                            pro.ContactName = row["tcm_compname"] == DBNull.Value ? "n/a" : row["tcm_compname"] as string;
                            pro.emailid = row["tcm_email"] == DBNull.Value ? "n/a" : row["tcm_email"] as string;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return pro;
        }

        private static void PostVatInv(VatInvoice vi)
        {
            try
            {
                using (MySqlConnection dbCon = new MySqlConnection(Constants.ConnectionString))
                {
                    // Company name and address are copied from Profile into the stored row, so
                    // they keep the client master values at creation time.
                    string sQuery=@"insert into tbl_vat_invoices(tvi_control_id,tvi_batchno ,tvi_inv_no ,tvi_inv_date ,tvi_monthly_incl ,tvi_monthly_excl ,tvi_monthly_vat ,tvi_activation_incl ,tvi_activation_excl ,tvi_activation_vat ,tvi_comp_name ,tvi_address) values(?tvi_control_id,?tvi_batchno ,?tvi_inv_no ,?tvi_inv_date ,?tvi_monthly_incl ,?tvi_monthly_excl ,?tvi_monthly_vat ,?tvi_activation_incl ,?tvi_activation_excl ,?tvi_activation_vat ,?tvi_comp_name ,?tvi_address) ";
                    using (MySqlCommand dbCmd=new MySqlCommand(sQuery,dbCon))
                    {
                        dbCmd.Connection.Open();
                        dbCmd.Parameters.AddWithValue("?tvi_control_id", vi.tvi_control_id);
                        dbCmd.Parameters.AddWithValue("?tvi_batchno", vi.tvi_batchno);
                        dbCmd.Parameters.AddWithValue("?tvi_inv_no", vi.tvi_inv_no);
                        dbCmd.Parameters.AddWithValue("?tvi_inv_date", vi.tvi_inv_date);
                        dbCmd.Parameters.AddWithValue("?tvi_monthly_incl", vi.tvi_monthly_incl);
                        dbCmd.Parameters.AddWithValue("?tvi_monthly_excl", vi.tvi_monthly_excl);
                        dbCmd.Parameters.AddWithValue("?tvi_monthly_vat", vi.tvi_monthly_vat);
                        dbCmd.Parameters.AddWithValue("?tvi_activation_incl", vi.tvi_activation_incl);
                        dbCmd.Parameters.AddWithValue("?tvi_activation_excl", vi.tvi_activation_excl);
                        dbCmd.Parameters.AddWithValue("?tvi_activation_vat", vi.tvi_activation_vat);
                        dbCmd.Parameters.AddWithValue("?tvi_comp_name", vi.Profile.ContactName);
                        dbCmd.Parameters.AddWithValue("?tvi_address", vi.Profile.Address);
                        dbCmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The next number is one more than the largest numeric suffix among the batch's invoices,
        /// formatted as batch, hyphen, number. With stored suffixes 1 and 2 the query returns 2 and
        /// the new number ends in -3; with none, ifnull yields 0 and the first ends in -1.
        /// substring_index with -1 takes only the text after the last hyphen, so hyphens inside the
        /// batch number do not affect the suffix.
        /// </summary>
        private static string CreateInvNo(string batch_no)
        {
            string strinvno = "";
            try
            {
                using (MySqlConnection dbCon=new MySqlConnection(Constants.ConnectionString))
                {
                    string sQuery = "Select ifnull(max(cast(substring_index(tvi_inv_no, '-', -1) as unsigned)), 0) from tbl_vat_invoices where tvi_batchno=?tvi_batchno";
                    using (MySqlCommand dbCmd=new MySqlCommand(sQuery,dbCon))
                    {
                        dbCmd.Connection.Open();
                        dbCmd.Parameters.AddWithValue("?tvi_batchno", batch_no);
                        int sr = Convert.ToInt32(dbCmd.ExecuteScalar());
                        sr++;
                        strinvno = string.Format("{0}-{1}", batch_no, sr);
                    }
                }
            }
            catch (Exception)
            {
                
                throw;
            }
            return strinvno;
        }

        /// <summary>
        /// Returns the batch's stored invoices under display column aliases, with Sr as the
        /// constant 0 on every row. When the table is bound through TELRIRAGrid.Populate, these
        /// aliases become the header texts.
        /// </summary>
        internal static DataTable GetVATTable(string batch_no)
        {
            DataTable invoiceList = new DataTable();
            try
            {
                using (MySqlConnection dbCon=new MySqlConnection(Constants.ConnectionString))
                {
                    string sQuery = "select 0 as `Sr` ,tvi_control_id as `clientid`,tvi_batchno as `Batch No`,tvi_inv_no as `Invoice Number`,tvi_inv_date as `Invoice Date`,tvi_monthly_incl as `Monthly (Incl.)`,tvi_monthly_excl as `Monthly (Excl.)`,tvi_monthly_vat as `Monthly (VAT)`,tvi_activation_incl as `Activation (Incl.)`,tvi_activation_excl as `Activation (Excl.)`,tvi_activation_vat as `Activation(VAT)` from tbl_vat_invoices where tvi_batchno=?tvi_batchno";
                    using (MySqlCommand dbCmd=new MySqlCommand(sQuery,dbCon))
                    {
                        dbCmd.Connection.Open();
                        dbCmd.Parameters.AddWithValue("?tvi_batchno", batch_no);
                        using (MySqlDataAdapter dbAdapter =new MySqlDataAdapter(dbCmd))
                        {
                            dbAdapter.Fill(invoiceList);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return invoiceList;
        }
    }
}
