/*
 * Reads the "pridator" connection string from application configuration; dbConnectionString
 * returns that same value.
 */
using System.Configuration;

namespace pridator
{
    public static class Constants
    {
        public static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["pridator"].ConnectionString; }
        }

        public static string dbConnectionString
        {
            get { return ConnectionString; }
        }
    }
}
