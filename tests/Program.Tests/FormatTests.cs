/*
 * Checks the CSV text that DataTableExporter writes and how ConfigStore keeps values in the
 * current user's registry. The exporter test writes under the cs-CZ culture and reads the file
 * back as code page 1250. The ConfigStore test works in a fresh registry section and deletes it in
 * finally.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// DataTableExporter and ConfigStore, in process.
/// </summary>
public class FormatTests
{
	[Fact]
	public void DataTableExporterQuotesFieldsInvariantlyWithMidnightAsZeroHourAndNullsAsEmptyFields()
	{
		DataTable table = new DataTable();
		table.Columns.Add("Id", typeof(int));
		table.Columns.Add("Text", typeof(string));
		table.Columns.Add("Amount", typeof(decimal));
		table.Columns.Add("Date", typeof(DateTime));
		table.Rows.Add(7, "Say \"hi\"" + Environment.NewLine + "Dvořák", 1234.5m, new DateTime(2026, 3, 9, 0, 5, 0));
		table.Rows.Add(8, null, null, null);
		string file = Path.GetTempFileName();
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		// cs-CZ would write 1234,5 with a decimal comma, so the expected "1234.5" shows that the
		// export ignores the thread culture.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
		try
		{
			Assert.True(new DataTableExporter(table, file).Export());
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
		}

		string[] lines = File.ReadAllLines(file, Encoding.GetEncoding(1250));
		// Every field is quoted with its inner quotes doubled, the line break becomes ~~, each
		// line ends with a comma, nulls become empty quoted fields, and 00:05 is written with hour
		// 00.
		Assert.Equal(new[] { "\"Id\",\"Text\",\"Amount\",\"Date\",", "\"7\",\"Say \"\"hi\"\"~~Dvořák\",\"1234.5\",\"new Date(2026,03,09,00,05,00)\",", "\"8\",\"\",\"\",\"\"," }, lines);
	}

	[Fact]
	public void DataTableExporterReportsAnUnwritablePath()
	{
		DataTable table = new DataTable();
		table.Columns.Add("Id", typeof(int));
		// The random folder is never created, so the file can't be written.
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "export.csv");
		DataTableExporter exporter = new DataTableExporter(table, file);

		Assert.False(exporter.Export());
		Assert.Contains(file, exporter.GetErrorMessage());
	}

	[Fact]
	public void ConfigStoreKeepsValuesEncryptedAndGivesDefaultsForMissingNames()
	{
		string section = "Program.Tests." + Guid.NewGuid().ToString("N");
		ConfigStore store = SampleData.Store();
		try
		{
			store.SetValue(section, "ids", "1;2");
			store.SetValue(section, "days", "30");

			// A second store reads the value back, so it comes from the registry and not from the
			// first store's memory.
			Assert.Equal("1;2", SampleData.Store().GetValue(section, "ids", string.Empty));
			Assert.Equal(30, store.GetValue(section, "days", 0));
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\" + section))
			{
				string stored = (string)key.GetValue("ids");
				Assert.DoesNotContain("1;2", stored);
				// The raw registry text must be Base64 and must not contain the plain value.
				Assert.NotEmpty(Convert.FromBase64String(stored));
			}
			Assert.Equal("none", store.GetValue(section, "missing", "none"));
			Assert.Equal(5, store.GetValue(section, "missing", 5));
		}
		finally
		{
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + section);
		}
	}
}
