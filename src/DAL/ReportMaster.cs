/*
 * Defines a report-master row shape and a provider that builds a one-row list on its first call
 * and hands that same list to every later caller.
 */
using System;
using System.Collections.Generic;

namespace pridator.DAL
{
    public class ReportMasterTable
    {
        public int trm_id { get; set; }
        public string trm_report_id { get; set; }
        public int trm_status { get; set; }
        public string createdby { get; set; }
        public DateTime createdon { get; set; }
        public string Action { get; set; }
    }

    public class ReportMasterDS
    {
        static List<ReportMasterTable> reportMasterTable;
        public static List<ReportMasterTable> GetReportMaster()
        {
            // The static list is created only while null, so changes made by any caller last for
            // the life of the process.
            if (reportMasterTable == null)
            {
                reportMasterTable = new List<ReportMasterTable>();
                reportMasterTable.Add(new ReportMasterTable
                {
                    trm_id = 1,
                    trm_report_id = "AAA",
                    trm_status = 1
                });
            }
            return reportMasterTable;
        }
    }
}
