namespace pridator.Models
{
    /// <summary>
    /// ContactName holds tcm_compname. GetProfile writes "n/a" for null columns.
    /// </summary>
    public class LandlordProfile
    {
        public string Address { get; set; }
        public string ContactName { get; set; }
        public string emailid { get; set; }
    }
}
