/*
 * Holds one customer's company, contact and bank account details as strings, with an error flag
 * and message that describe the outcome of filling it. The login page keeps such an object in the
 * session and uses its mobile field as the sign-in name.
 */
using System;

namespace pridator.DAL
{
    public class Customer
    {
        public string controlid { get; set; }
        public string bankname { get; set; }
        public string accountname { get; set; }
        public string accountnumber { get; set; }
        public string branchcode { get; set; }
        public string regno { get; set; }
        public string compname { get; set; }
        public string vatno { get; set; }
        public string contactperson { get; set; }
        public string designation { get; set; }
        public string email { get; set; }
        public string mobile { get; set; }
        public string address { get; set; }
        public string reference { get; set; }
        public string bankaccount_type { get; set; }

        public bool Error { get; set; }
        public string Message { get; set; }
        public DateTime CreatedOn  { get; set; }
        public Customer()
        {
            // A new instance starts in the failed state with the invalid-meter message, so code
            // that fills it must clear Error itself. CreatedOn takes the server's local time at
            // construction.
            Error = true;
            Message = "Invalid meter number";
            CreatedOn = DateTime.Now;
        }
    }
}
