using System;
using System.Globalization;

// reads the agenda tables with a where text.
internal static class AgendaData {
    /// <summary>
    /// Null when no row matches, else the result already on its first row, so the caller reads
    /// before it calls Next.
    /// </summary>
    public static MonS3API.MonS3APIDataSelectResult Select(MonS3API.MonS3APIDataBase dataBase, string tableName, string whereText, MonS3API.MonS3APIDataWhatList whatList, string sortText, int fromRow, int rowCount) {
        MonS3API.MonS3APIDataSelectResult functionReturnValue = dataBase.GetRows(tableName, whatList, whereText, sortText, fromRow, rowCount);
        if (functionReturnValue.Count == 0) return null;

        // move to the first row.
        functionReturnValue.Next();
        return functionReturnValue;
    }

    // builds the where text.
    internal static class FilterBuilder {
        public static string FormatDate(DateTime sourceDate) {
            // SQL date literal.
            return "'" + sourceDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
        }

        public static string Combine(string[] conditions) {
            // every condition must hold.
            return "(" + string.Join(") AND (", conditions) + ")";
        }
    }
}
