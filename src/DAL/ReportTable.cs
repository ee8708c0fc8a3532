/*
 * Defines row shapes for voucher report data and batch analysis data, each paired with a static
 * provider class. Each provider fills its list on its first call and returns the same list object
 * on every later call. All callers in the process therefore share it and see any changes made to
 * it.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace pridator.DAL
{
    public class ReportTable
    {
        public int tov_id { get; set; }
        public string tov_batchno { get; set; }
        public string tov_meter_number { get; set; }
        public DateTime tov_install_date { get; set; }
        public string tov_tariff { get; set; }
        public int tov_number_of_transaction { get; set; }
        public decimal tov_deb_amount { get; set; }
        public decimal tov_vat { get; set; }
        public decimal tov_service_charges { get; set; }
        public decimal tov_cost_of_energy { get; set; }
        public decimal tov_unit_sold { get; set; }
        public string tov_unit_of_measure { get; set; }
        public decimal tov_total { get; set; }
        public string tov_meter_type { get; set; }
        public string tov_activation_status { get; set; }
        public string tov_activation_rate { get; set; }
        public decimal tov_activation_amount { get; set; }
        public string tov_monthly_rate { get; set; }
        public decimal tov_monthly_amount { get; set; }
        public string tov_percentage_rate { get; set; }
        public decimal tov_percentage_amount { get; set; }
        public decimal tov_sub_total { get; set; }
        public decimal tov_debt_bf { get; set; }
        public decimal tov_due { get; set; }
        public decimal tov_debt_cf { get; set; }
        public decimal tov_ppmcs { get; set; }
        public DateTime createdon { get; set; }
        public string createdby { get; set; }
    }
    public class ReportTableDS
    {

        /// <summary>
        /// Shared by every caller for the life of the process, and null until GetOnlineVouchers
        /// first runs.
        /// </summary>
        static List<ReportTable> onlineVouchers;

        public static List<ReportTable> GetOnlineVouchers()
        {
            if (onlineVouchers == null)
            {
                // Only tov_id, tov_tariff and tov_total are set, so the other decimals stay 0,
                // strings null and dates DateTime.MinValue.
                onlineVouchers = new List<ReportTable>();
                onlineVouchers.Add(new ReportTable
                {
                    tov_id = 1,
                    tov_tariff = "Recharger 1",
                    tov_total = 30m
                });
                onlineVouchers.Add(new ReportTable
                {
                    tov_id = 2,
                    tov_tariff = "Recharger 2",
                    tov_total = 60m
                });
                onlineVouchers.Add(new ReportTable
                {
                    tov_id = 3,
                    tov_tariff = "Recharger 3",
                    tov_total = 90m
                });
                // Across the four rows the totals add up to 30 + 60 + 90 + 190 = 370.
                onlineVouchers.Add(new ReportTable
                {
                    tov_id = 4,
                    tov_tariff = "Recharger 4",
                    tov_total = 190m
                });

            }
            return onlineVouchers;
        }
    }

    public class AnalysisTable
    {
        public string batchno { get; set; }
        public decimal amount { get; set; }
        public decimal units { get; set; }
    }

    public class AnalysisTableDS
    {
        static List<AnalysisTable> vouchersAnalysis;
        /// <summary>
        /// Uses the same one-time build as GetOnlineVouchers, guarded by the null check.
        /// </summary>
        public static List<AnalysisTable> GetAnalysis()
        {
            if (vouchersAnalysis == null)
            {
                // Seeded with a single row whose amount and units are both zero, so callers get
                // one row rather than an empty list.
                vouchersAnalysis = new List<AnalysisTable>();
                vouchersAnalysis.Add(new AnalysisTable
                {
                    batchno = "0000-AAA",
                    amount = 0m,
                    units = 0m
                });
            }
            return vouchersAnalysis;
        }
    }
}
