/*
 * Pulls the value of the Data Source key out of a connection string, finding the key regardless of
 * case; it returns null when the key is missing or no semicolon follows its value.
 */
using CalraVia.IRSplit.Common.Diagnostics;


namespace CalraVia.IRSplit.Common.Data
{
    public static class ConnectionStringHelper
    {

        public static string TryExtractDataSourcePart(string connString)
        {
            Check.ValidateNotNullPrecondition(connString);

            string filePath = null;

            // We need to identify and extract only the value of this part:
            // "Data Source=(LocalDB)\v11.0;"
            int dataSourceIndex = connString.ToLower().IndexOf("data source=");
            if (dataSourceIndex >= 0)
            {
                string connStringTailPart = connString.Substring(dataSourceIndex + "data source=".Length);
                dataSourceIndex = connStringTailPart.IndexOf(';');
                // Index 0 means an empty value, so "Data Source=;" gives null, as does a final
                // value with no trailing semicolon.
                if (dataSourceIndex > 0)
                {
                    filePath = connStringTailPart.Substring(0, dataSourceIndex);
                }
            }

            return filePath;
        }

    }
}
