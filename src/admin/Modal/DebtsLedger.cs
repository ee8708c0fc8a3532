/*
 * Builds a bad-debt ledger for a date range from the account ledger and report tables. GetBetween
 * and GetFromTo follow the same path. First comes a brought-forward row summing every ledger
 * amount dated before the start. Then, for each report batch created in the range, in trm_id
 * order, they add one row totalling its negative amounts and one totalling its positive amounts,
 * each carrying the running balance. GetFromTo also fills the Mode column and returns totals in a
 * GLResponse, and GetTransactions lists the individual entries behind one such row. Every catch
 * block only rethrows.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

namespace pridator.admin.Modal
{
    public static class DebtsLedger
    {
        /// <summary>
        /// Returns only the ledger table, with Mode left null on every row. Both dates go to MySQL
        /// as strings, and dtFrom is also parsed by Convert.ToDateTime for the opening row, so it
        /// must be in a format both accept.
        /// </summary>
        public static DataTable GetBetween(string dtFrom, string dtTo)
        {
            DataTable dtLedger = CreateMaster();

            DataTable dtBatch = new DataTable();

            // Each row's Balance is this sum after adding that row's amount.
            decimal runningBalance = Convert.ToDecimal("0.00");
            try
            {
                using (MySqlConnection dbCon = new MySqlConnection(Constants.dbConnectionString))
                {
                    //check how much bad debts do we have as on Date
                    string sQuery = "select sum(tal_amount) as `Amount` from tbl_account_ledger where tal_date<?tal_date";
                    // One connection, command and adapter serve every query in this method. The
                    // adapter's select command is dbCmd, so changing CommandText and clearing
                    // Parameters before each Fill changes what that Fill runs. Clearing means each
                    // Fill sees only the current query's parameters.
                    using(MySqlCommand dbCmd = new MySqlCommand(sQuery, dbCon))
                    {
                        dbCmd.Connection.Open();
                        // The comparison is strictly less than dtFrom, so entries on the start
                        // boundary fall into the period, not the brought-forward sum.
                        dbCmd.Parameters.AddWithValue("?tal_date", dtFrom);
                        using(MySqlDataAdapter dbAdapter = new MySqlDataAdapter(dbCmd))
                        {
                            DataTable dtBadDebts = new DataTable();
                            dbAdapter.Fill(dtBadDebts);
                            Decimal OPBAL = Convert.ToDecimal("0.00");
                            // An aggregate without GROUP BY always returns one row, so this branch
                            // always runs. An empty history gives NULL, which is read as zero, and
                            // the opening row still appears with 0.
                            if (dtBadDebts.Rows.Count > 0)
                            {
                                OPBAL = dtBadDebts.Rows[0]["Amount"] == DBNull.Value ? Convert.ToDecimal("0.00") : Convert.ToDecimal(dtBadDebts.Rows[0]["Amount"]);
                                DataRow rowOP = dtLedger.NewRow();
                                rowOP["Sr"] = 1;
                                rowOP["Date"] = Convert.ToDateTime(dtFrom);
                                rowOP["Batch No."] = "";
                                rowOP["Description"] = string.Format("B/F as on {0}",dtFrom);
                                rowOP["Amount"] = OPBAL;
                                runningBalance += OPBAL;
                                rowOP["Balance"] = runningBalance;
                                dtLedger.Rows.Add(rowOP);
                            }
                            dbCmd.Parameters.Clear();
                            // BETWEEN includes both ends and date() drops the time part, so
                            // batches created on dtTo are included. Ordering by trm_id sets the
                            // order of the ledger rows.
                            sQuery = "select trm_report_id from tbl_report_master where date(createdon) between ?dtfrom and ?dtTo order by trm_id asc;";
                            dbCmd.CommandText = sQuery;
                            dbCmd.Parameters.AddWithValue("?dtfrom", dtFrom);
                            dbCmd.Parameters.AddWithValue("?dtTo", dtTo);
                            dbAdapter.Fill(dtBatch);
                            if (dtBatch.Rows.Count > 0)
                            {
                                foreach (DataRow row in dtBatch.Rows)
                                {
                                    dbCmd.Parameters.Clear();
                                    // Negative amounts are the debts. Zero amounts match neither
                                    // this query nor the recovery query, so they never reach the
                                    // ledger. With GROUP BY, a batch with no negative entries
                                    // returns no row and gets no debt line.
                                    sQuery = "select tal_batch_no as `Batch`, min(tal_date) as `Date`, sum(tal_amount) as `Amount` from tbl_account_ledger where tal_amount < 0 and tal_batch_no=?tal_batch_no group by tal_batch_no ";
                                    dbCmd.CommandText = sQuery;
                                    dbCmd.Parameters.AddWithValue("?tal_batch_no", row["trm_report_id"]);

                                    DataTable dtBadDebt = new DataTable();
                                    dbAdapter.Fill(dtBadDebt);
                                    if (dtBadDebt.Rows.Count > 0)
                                    {
                                        DataRow BadDebt = dtBadDebt.Rows[0];
                                        DataRow dtRow = dtLedger.NewRow();
                                        dtRow["Sr"] = 1;
                                        dtRow["Date"] = BadDebt["Date"];
                                        dtRow["Batch No."] = BadDebt["Batch"];
                                        dtRow["Description"] = "Total Debts.";
                                        dtRow["Amount"] = BadDebt["Amount"];
                                        // Example: opening -500, batch debts -200 and recovery 150
                                        // give balances -500, -700 and -550.
                                        runningBalance += Convert.ToDecimal(BadDebt["Amount"]);
                                        dtRow["Balance"] = runningBalance;
                                        dtLedger.Rows.Add(dtRow);
                                    }
                                    dbCmd.Parameters.Clear();
                                    sQuery = "select tal_batch_no as `Batch`, min(tal_date) as `Date`, sum(tal_amount) as `Amount` from tbl_account_ledger where tal_amount > 0 and tal_batch_no=?tal_batch_no group by tal_batch_no ";
                                    dbCmd.CommandText = sQuery;
                                    dbCmd.Parameters.AddWithValue("?tal_batch_no", row["trm_report_id"]);

                                    DataTable dtRecovery = new DataTable();
                                    dbAdapter.Fill(dtRecovery);
                                    if (dtRecovery.Rows.Count > 0)
                                    {
                                        DataRow Recovery = dtRecovery.Rows[0];
                                        DataRow dtRow = dtLedger.NewRow();
                                        dtRow["Sr"] = 1;
                                        dtRow["Date"] = Recovery["Date"];
                                        dtRow["Batch No."] = Recovery["Batch"];
                                        dtRow["Description"] = "Recovered";
                                        dtRow["Amount"] = Recovery["Amount"];
                                        runningBalance += Convert.ToDecimal(Recovery["Amount"]);
                                        dtRow["Balance"] = runningBalance;
                                        dtLedger.Rows.Add(dtRow);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                
                throw;
            }
            return dtLedger;
        }

        /// <summary>
        /// Creates the empty ledger schema used by both builders. These column names are the keys
        /// every row assignment uses, and only GetFromTo fills Mode.
        /// </summary>
        private static DataTable CreateMaster()
        {
            DataTable dt = new DataTable();
            DataColumn colId = new DataColumn("Sr", typeof(int));
            DataColumn colDate = new DataColumn("Date", typeof(DateTime));
            DataColumn colBatch = new DataColumn("Batch No.", typeof(string));
            DataColumn colDesc = new DataColumn("Description", typeof(string));
            DataColumn colMode = new DataColumn("Mode", typeof(string));
            DataColumn colAmount = new DataColumn("Amount", typeof(decimal));
            DataColumn colBalance = new DataColumn("Balance", typeof(decimal));
            dt.Columns.AddRange(new DataColumn[] { colId, colDate, colBatch, colDesc,colMode, colAmount, colBalance });

            return dt;
        }

        /// <summary>
        /// Same ledger as GetBetween, plus Mode values "Op", "Dr" and "Cr" and the period totals.
        /// </summary>
        public static GLResponse GetFromTo(string dtFrom, string dtTo)
        {
            DataTable dtLedger = CreateMaster();

            DataTable dtBatch = new DataTable();

            GLResponse res = new GLResponse();
            Decimal TotalRecovery = Convert.ToDecimal("0.00");
            Decimal TotalBadDebts = Convert.ToDecimal("0.00");
            Decimal OPBAL = Convert.ToDecimal("0.00");
            Decimal runningBalance = Convert.ToDecimal("0.00");
            try
            {
                using (MySqlConnection dbCon = new MySqlConnection(Constants.dbConnectionString))
                {
                    //check how much bad debts do we have as on Date
                    string sQuery = "select sum(tal_amount) as `Amount` from tbl_account_ledger where tal_date<?tal_date";
                    using (MySqlCommand dbCmd = new MySqlCommand(sQuery, dbCon))
                    {
                        dbCmd.Connection.Open();
                        dbCmd.Parameters.AddWithValue("?tal_date", dtFrom);
                        using (MySqlDataAdapter dbAdapter = new MySqlDataAdapter(dbCmd))
                        {
                            DataTable dtBadDebts = new DataTable();
                            dbAdapter.Fill(dtBadDebts);
                            Decimal BroughtForward = Convert.ToDecimal("0.00");
                            if (dtBadDebts.Rows.Count > 0)
                            {
                                BroughtForward = dtBadDebts.Rows[0]["Amount"] == DBNull.Value ? Convert.ToDecimal("0.00") : Convert.ToDecimal(dtBadDebts.Rows[0]["Amount"]);
                                DataRow rowOP = dtLedger.NewRow();
                                rowOP["Sr"] = 1;
                                rowOP["Date"] = Convert.ToDateTime(dtFrom);
                                rowOP["Batch No."] = "";
                                rowOP["Description"] = string.Format("B/F as on {0}", dtFrom);
                                rowOP["Mode"] = "Op";
                                rowOP["Amount"] = BroughtForward;
                                runningBalance += BroughtForward;
                                rowOP["Balance"] = runningBalance;
                                dtLedger.Rows.Add(rowOP);
                                // OPBAL would stay zero without this row, but the sum query always
                                // yields one row, so OPBAL equals the brought-forward sum.
                                OPBAL = runningBalance;
                            }
                            dbCmd.Parameters.Clear();
                            sQuery = "select trm_report_id from tbl_report_master where date(createdon) between ?dtfrom and ?dtTo order by trm_id asc;";
                            dbCmd.CommandText = sQuery;
                            dbCmd.Parameters.AddWithValue("?dtfrom", dtFrom);
                            dbCmd.Parameters.AddWithValue("?dtTo", dtTo);
                            dbAdapter.Fill(dtBatch);
                            if (dtBatch.Rows.Count > 0)
                            {
                                foreach (DataRow row in dtBatch.Rows)
                                {
                                    dbCmd.Parameters.Clear();
                                    // As in GetBetween, dbCmd is the adapter's select command, so
                                    // the replaced text and parameter decide what the next Fill
                                    // returns.
                                    sQuery = "select tal_batch_no as `Batch`, min(tal_date) as `Date`, sum(tal_amount) as `Amount` from tbl_account_ledger where tal_amount < 0 and tal_batch_no=?tal_batch_no group by tal_batch_no ";
                                    dbCmd.CommandText = sQuery;
                                    dbCmd.Parameters.AddWithValue("?tal_batch_no", row["trm_report_id"]);

                                    DataTable dtBadDebt = new DataTable();
                                    dbAdapter.Fill(dtBadDebt);
                                    if (dtBadDebt.Rows.Count > 0)
                                    {
                                        DataRow BadDebt = dtBadDebt.Rows[0];
                                        DataRow dtRow = dtLedger.NewRow();
                                        dtRow["Sr"] = 1;
                                        dtRow["Date"] = BadDebt["Date"];
                                        dtRow["Batch No."] = BadDebt["Batch"];
                                        dtRow["Description"] = "Total Debts.";
                                        dtRow["Mode"] = "Dr";
                                        dtRow["Amount"] = BadDebt["Amount"];
                                        runningBalance += Convert.ToDecimal(BadDebt["Amount"]);
                                        dtRow["Balance"] = runningBalance;
                                        dtLedger.Rows.Add(dtRow);
                                        // TotalBadDebts sums negative values, so it is zero or
                                        // negative; TotalRecovery below is zero or positive.
                                        TotalBadDebts += Convert.ToDecimal(BadDebt["Amount"]);
                                    }
                                    dbCmd.Parameters.Clear();
                                    sQuery = "select tal_batch_no as `Batch`, min(tal_date) as `Date`, sum(tal_amount) as `Amount` from tbl_account_ledger where tal_amount > 0 and tal_batch_no=?tal_batch_no group by tal_batch_no ";
                                    dbCmd.CommandText = sQuery;
                                    dbCmd.Parameters.AddWithValue("?tal_batch_no", row["trm_report_id"]);

                                    DataTable dtRecovery = new DataTable();
                                    dbAdapter.Fill(dtRecovery);
                                    if (dtRecovery.Rows.Count > 0)
                                    {
                                        DataRow Recovery = dtRecovery.Rows[0];
                                        DataRow dtRow = dtLedger.NewRow();
                                        dtRow["Sr"] = 1;
                                        dtRow["Date"] = Recovery["Date"];
                                        dtRow["Batch No."] = Recovery["Batch"];
                                        dtRow["Description"] = "Recovered";
                                        dtRow["Mode"] = "Cr";
                                        dtRow["Amount"] = Recovery["Amount"];
                                        runningBalance += Convert.ToDecimal(Recovery["Amount"]);
                                        dtRow["Balance"] = runningBalance;
                                        dtLedger.Rows.Add(dtRow);
                                        TotalRecovery += Convert.ToDecimal(Recovery["Amount"]);
                                    }
                                }
                            }
                        }
                    }
                }
                // These are set only after the connection is disposed; an exception skips them and
                // propagates.
                res.dtTransaction = dtLedger;
                // Adding the negative debt total lowers the balance. With opening -500, debts -200
                // and recovery 150, the closing balance is -550, the same as the last row's
                // Balance.
                res.ClosingBalance = OPBAL + TotalRecovery + TotalBadDebts;
                res.TotalDebit = TotalBadDebts;
                res.TotalCredit = TotalRecovery;
                res.OpeningBalance = OPBAL;
            }
            catch (Exception)
            {
                
                throw;
            }
            return res;
        }

        
        /// <summary>
        /// Lists each entry of one batch: negative amounts for mode "dr", positive for "cr". The
        /// comparison is exact and case-sensitive, so the "Dr"/"Cr" values written by GetFromTo
        /// must be lower-cased first. Any other mode throws before the connection is opened.
        /// </summary>
        internal static DataTable GetTransactions(string batch,string mode)
        {
            DataTable dtTran = new DataTable();
            try
            {
                using (MySqlConnection dbCon = new MySqlConnection(Constants.dbConnectionString))
                {
                    // The where clause is appended to this text, so the base text ends with a
                    // space.
                    string sQuery = "select tal_id as `Sr`, date(tal_date) as `Date`, tal_meter_number as `Meter`, tal_particular as `Description`, tal_amount as `Amount` from tbl_account_ledger ";
                    if (mode=="dr")
                    {
                        sQuery += "where ((tal_batch_no=?tal_batch_no) and (tal_amount<0)) ";
                    }
                    else if (mode == "cr")
                    {
                        sQuery += "where ((tal_batch_no=?tal_batch_no) and (tal_amount>0)) ";
                    }

                    else
                    {
                        throw new Exception("Invalid transaction mode.");
                    }

                    using (MySqlCommand dbCmd = new MySqlCommand(sQuery,dbCon))
                    {
                        dbCmd.Connection.Open();
                        dbCmd.Parameters.AddWithValue("?tal_batch_no", batch);
                        using (MySqlDataAdapter dbAdapter=new MySqlDataAdapter(dbCmd))
                        {
                            dbAdapter.Fill(dtTran);
                        }
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
            return dtTran;
        }
    }

    /// <summary>
    /// Holds four ledger fields for one entry; the ledger builders above work with DataTable rows
    /// instead.
    /// </summary>
    public class DebtMasterTable
    {
        public string tal_batch_no { get; set; }
        public DateTime tal_date { get; set; }
        public string tal_particular { get; set; }

        public decimal tal_amount { get; set; }
    }

    /// <summary>
    /// Result of GetFromTo. The constructor sets zero totals and an empty table, so an unfilled
    /// response never has a null dtTransaction.
    /// </summary>
    public class GLResponse
    {
        public decimal OpeningBalance { get; set; }
        public decimal TotalCredit { get; set; }
        public decimal TotalDebit { get; set; }
        public decimal ClosingBalance { get; set; }
        public DataTable dtTransaction { get; set; }

        public GLResponse()
        {
            OpeningBalance = Convert.ToDecimal("0.00");
            TotalCredit = Convert.ToDecimal("0.00");
            TotalDebit = Convert.ToDecimal("0.00");
            ClosingBalance = Convert.ToDecimal("0.00");
            dtTransaction = new DataTable();
        }
    }
}
