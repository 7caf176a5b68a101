/*
 * Runs each job of Program.exe through SampleData.Run on a fresh sample folder. Each test checks
 * the exit code, the log lines, the files written and the values left in ConfigStore. A log line
 * is a result code, a tab and a message, and success is 0 with an empty message. Job and value
 * names come from StringLookup.Get instead of literals.
 */
using System.IO;
using System.Text;
using Xunit;

/// <summary>
/// Each job through Program.exe, started as the loader starts it.
/// </summary>
public class JobTests
{
	private static readonly string ExportFile = StringLookup.Get(-2067585882);

	[Fact]
	public void StartWithAWrongPasswordEndsWithOneBeforeTheInstruction()
	{
		string folder = SampleData.NewFolder();

		// A refused login ends the process with 1 and logs only that line, so no job runs and no
		// export file appears.
		Assert.Equal(1, SampleData.Run(folder, StringLookup.Get(-2067585455), "wrong"));
		Assert.Equal(new[] { "-1\tMoney S3 refused the login." }, SampleData.Log(folder));
		Assert.False(File.Exists(Path.Combine(folder, ExportFile)));
	}

	[Fact]
	public void UnknownInstructionLogsMinusOneAfterTheLogin()
	{
		string folder = SampleData.NewFolder();

		// The instruction "-1" matches no job: the login succeeds and the process ends with 0, and
		// only the log carries -1.
		Assert.Equal(0, SampleData.Run(folder, "-1"));
		Assert.Equal(new[] { "-1\t" + StringLookup.Get(-2067585654) }, SampleData.Log(folder));
	}

	[Fact]
	public void MonthlyExportWritesTheAgendaRecordsAndKeepsItsFileAtClose()
	{
		string folder = SampleData.NewFolder();

		Assert.Equal(0, SampleData.Run(folder, StringLookup.Get(-2067585455)));

		Assert.Equal(new[] { "0\t" }, SampleData.Log(folder));
		// The monthly job stores the name of the file it wrote in the program's config section.
		Assert.Equal(ExportFile, SampleData.Store().GetValue(SampleData.Section, StringLookup.Get(-2067585835), string.Empty));
		string[] lines = File.ReadAllLines(Path.Combine(folder, ExportFile), Encoding.GetEncoding(1250));
		Assert.Equal(4, lines.Length);
		// Every field, header included, is followed by a comma, so 19 commas mean 19 columns.
		Assert.Equal(19, lines[0].Split(',').Length - 1);
		Assert.StartsWith("\"-2067585844\",\"-2067585801\",", lines[0]);
		Assert.StartsWith("\"1\",\"FV-001\",\"1\",\"Novák s.r.o.\",\"new Date(2026,12,01,00,00,00)\",", lines[1]);
		Assert.Contains(",\"1234.5\",", lines[1]);
		Assert.StartsWith("\"2\",\"FV-002\",\"2\",\"Dvořák a syn\",\"new Date(2026,12,03,14,30,00)\",", lines[2]);
		// The third row's name comes back quoted with its inner quotes doubled.
		Assert.StartsWith("\"3\",\"FV-003\",\"3\",\"Beta \"\"Plus\"\"\",", lines[3]);
	}

	[Fact]
	public void MonthlyExportWithoutLookupDataLogsMinusOne()
	{
		string folder = SampleData.NewFolder();
		// SQLite opens a zero-length AG01.db as an empty database with no tables, so the job's
		// lookups find nothing.
		File.WriteAllBytes(Path.Combine(folder, "AG01.db"), new byte[0]);

		Assert.Equal(0, SampleData.Run(folder, StringLookup.Get(-2067585455)));

		Assert.Equal(new[] { "-1\t" + StringLookup.Get(-2067585624) }, SampleData.Log(folder));
		Assert.False(File.Exists(Path.Combine(folder, ExportFile)));
	}

	[Fact]
	public void AdjustingExportWritesARowForEachListedId()
	{
		string folder = SampleData.NewFolder();
		// The list holds an item that isn't a number. The two rows checked below show it is
		// skipped and ids 1 and 2 are exported.
		SampleData.Store().SetValue(SampleData.Section, StringLookup.Get(-2067586194), "1;x;2");

		Assert.Equal(0, SampleData.Run(folder, StringLookup.Get(-2067585469)));

		Assert.Equal(new[] { "0\t" }, SampleData.Log(folder));
		string[] lines = File.ReadAllLines(Path.Combine(folder, ExportFile), Encoding.GetEncoding(1250));
		Assert.Equal(3, lines.Length);
		// 41 commas mean the adjusting export has 41 columns.
		Assert.Equal(41, lines[0].Split(',').Length - 1);
		Assert.StartsWith("\"1\",\"FV-001\",\"402-1\",", lines[1]);
		Assert.StartsWith("\"2\",\"FV-001\",\"402-1\",", lines[2]);
	}

	[Fact]
	public void SaveAgendaSettingsStoresTheIcAndTheConfigValues()
	{
		string folder = SampleData.NewFolder();

		Assert.Equal(0, SampleData.Run(folder, StringLookup.Get(-2067585436)));

		Assert.Equal(new[] { "0\t" }, SampleData.Log(folder));
		ConfigStore store = SampleData.Store();
		Assert.Equal("12345678", store.GetValue(SampleData.Section, StringLookup.Get(-2067586973), string.Empty));
		Assert.Equal("central", store.GetValue(SampleData.Section, StringLookup.Get(-2067583099), string.Empty));
		Assert.Equal("CZK", store.GetValue(SampleData.Section, StringLookup.Get(-2067583013), string.Empty));
	}

	[Fact]
	public void DisplayObjectLogsTheViewerErrorForAMissingObject()
	{
		string folder = SampleData.NewFolder();
		// The stored id 99 names no object, so the viewer's error is logged while the process
		// still ends with 0.
		SampleData.Store().SetValue(SampleData.Section, StringLookup.Get(-2067583005), "99");

		Assert.Equal(0, SampleData.Run(folder, StringLookup.Get(-2067585634)));

		Assert.Equal(new[] { "-1\tNo object of type 4 with id 99" }, SampleData.Log(folder));
	}
}
