using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Data.Sqlite;
using Xunit;

// The jobs share the registry section of ConfigStore, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A data folder made from the sample SQL of stubs/data, and Program.exe started in it as the loader does.
/// </summary>
internal static class SampleData
{
	public static readonly string Section = StringLookup.Get(-2067585915);

	public static string NewFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		foreach (string sqlFile in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), "*.sql"))
		{
			Execute(Path.Combine(folder, Path.GetFileNameWithoutExtension(sqlFile) + ".db"), File.ReadAllText(sqlFile));
		}
		return folder;
	}

	public static void Execute(string dataFile, string sql)
	{
		using (SqliteConnection connection = new SqliteConnection("Data Source=" + dataFile))
		{
			connection.Open();
			SqliteCommand command = connection.CreateCommand();
			command.CommandText = sql;
			command.ExecuteNonQuery();
		}
	}

	public static ConfigStore Store()
	{
		return new ConfigStore(new AppContext().PasswordAES256());
	}

	/// <summary>
	/// Runs the instruction with the folder as data folder and working directory; gives the exit code.
	/// </summary>
	public static int Run(string folder, string instruction, string password = "secret")
	{
		ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.exe") + "\" " + instruction);
		start.UseShellExecute = false;
		start.WorkingDirectory = folder;
		start.EnvironmentVariables["MONS3_DATA"] = folder;
		start.EnvironmentVariables["MONS3_USER"] = "novak";
		start.EnvironmentVariables["MONS3_PASSWORD"] = password;
		using (Process program = Process.Start(start))
		{
			Assert.True(program.WaitForExit(60000), "Program.exe did not close");
			return program.ExitCode;
		}
	}

	/// <summary>
	/// The code and message of each Program.log line.
	/// </summary>
	public static string[] Log(string folder)
	{
		string[] lines = File.ReadAllLines(Path.Combine(folder, "Program.log"));
		return Array.ConvertAll(lines, line => line.Substring(line.IndexOf('\t') + 1));
	}
}
