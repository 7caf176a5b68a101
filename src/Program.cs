using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using MonSqlServer;
using MonS3API;
using System.IO;

internal sealed class RecordStore
{
	/// <summary>
	/// What columns do we want to read from a particular table?
	/// </summary>
	private MonS3API.MonS3APIDataWhatList mWhat;

	/// <summary>
	/// What columns and on what where clauses do we want to use on a particular table?
	/// </summary>
	private MonS3API.MonS3APIDataWhereList mWhere;

	/// <summary>
	/// What columns and what values do we want to update or insert on a particular table?
	/// </summary>
	private MonS3API.MonS3APIDataValueList mValue;

	private MonS3API.MonS3APIDataBase mDataBase;
	public MonS3API.MonS3APIDataBase GetDatabase()
	{
		return mDataBase;
	}

	public void SetDatabase(MonS3API.MonS3APIDataBase paDB)
	{
		mDataBase = paDB;
	}

	/// <summary>
	/// What table holds the configuration rows we read from and write to?
	/// </summary>
	private string _mTableName;
	public string GetTableName()
	{
		return _mTableName;
	}

	public void SetTableName(string paTableName)
	{
		_mTableName = paTableName;
	}

	/// <summary>
	/// The app-id used as an additional filter on all read/write operations when it is not zero.
	/// </summary>
	private int _mAppId;
	public int GetAppId()
	{
		return _mAppId;
	}

	public void SetAppId(int paAppId)
	{
		_mAppId = paAppId;
	}

	/// <summary>
	/// Constructs this object.
	/// </summary>
	/// <param name="paDB">The database holding the configuration table.</param>
	/// <param name="paTableName">What's the name of the table containing the configuration rows?</param>
	/// <param name="paAppId">The app-id used as a filter; zero means no filter.</param>
	public RecordStore(MonS3API.MonS3APIDataBase paDB, string paTableName, int paAppId)
	{
		SetDatabase(paDB);
		SetTableName(paTableName);
		SetAppId(paAppId);

		mWhat = new MonS3API.MonS3APIDataWhatList();
		mWhat.AddAll();

		mWhere = new MonS3API.MonS3APIDataWhereList();

		mValue = new MonS3API.MonS3APIDataValueList();
	}

	/// <summary>
	/// Returns the value of the configuration key we are trying read, using the supplied module and property name as keys. If no value can be found, the default will be returned.
	/// </summary>
	/// <param name="paModule">Contains the name of the module which groups together related configuration values.</param>
	/// <param name="paPropertyName">What's the name of the key / property we are trying to read / retrive?</param>
	/// <param name="paDefaultValue">What value do we want to fall back onto if we fail to read the value from the configuration database?</param>
	public string LookupString(string paModule, string paPropertyName, string paDefaultValue)
	{
		string lvRetVal = paDefaultValue;

		// try read from database
		// what, where
		mWhere.Clear();
		// The where list is a shared field cleared and refilled on every call, so one instance
		// must serve one caller at a time. When the owner id is zero, no CONFIG_APPID filter is
		// added and rows of every app id match.
		mWhere.AddWhere("CONFIG_MODULE", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateString(paModule));
		mWhere.AddWhere("CONFIG_PROPERTYNAME", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateString(paPropertyName));
		if (GetAppId() != 0)
		{
			mWhere.AddWhere("CONFIG_APPID", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateInt(GetAppId()));
		}
		// read
		var lvRows = GetDatabase().GetRows(
			GetTableName(),
			mWhat,
			mWhere,
			null,
			0,
			-1);    // cache
		// When several rows match, only the first one returned is used.
		if (lvRows.Count > 0)
		{
			// take first value
			lvRows.Next();
			lvRetVal = lvRows.GetColByName("CONFIG_PROPERTYVALUE").AsString;
		}
		else
		{
			lvRetVal = paDefaultValue;
		}
		return lvRetVal;
	}

	public int LookupInt(string paModule, string paPropertyName, int paDefaultValue)
	{
		int lvRetVal = paDefaultValue;
		try
		{
			string lvValue = LookupString(paModule, paPropertyName, string.Empty);
			if (String.IsNullOrEmpty(lvValue) == false)
			{
				if (!int.TryParse(lvValue, out lvRetVal))
				{
					lvRetVal = paDefaultValue;
				}
			}
		}
		catch
		{
			lvRetVal = paDefaultValue;
		}
		return lvRetVal;
	}

	public bool LookupBool(string paModule, string paPropertyName, bool paDefaultValue)
	{
		bool lvRetVal = paDefaultValue;
		try
		{
			string lvValue = LookupString(paModule, paPropertyName, string.Empty);
			if (String.IsNullOrEmpty(lvValue) == false)
			{
				// Any non-empty value other than "0" reads as true, so "false" or "no" would also
				// give true. A missing or empty value gives the default.
				lvRetVal = lvValue != "0";
			}
		}
		catch
		{
			lvRetVal = paDefaultValue;
		}
		return lvRetVal;
	}

	public decimal LookupDecimal(string paModule, string paPropertyName, decimal paDefaultValue)
	{
		decimal lvRetVal = paDefaultValue;
		try
		{
			string lvValue = LookupString(paModule, paPropertyName, string.Empty);
			if (String.IsNullOrEmpty(lvValue) == false)
			{
				if (!decimal.TryParse(lvValue, out lvRetVal))
				{
					lvRetVal = paDefaultValue;
				}
			}
		}
		catch
		{
			lvRetVal = paDefaultValue;
		}
		return lvRetVal;
	}

	#region Setters

	public bool SaveValue(string paModule, string paPropertyName, string paValue)
	{
		bool lvRetVal = false;
		try
		{
			// try read from database
			// what, where
			mWhere.Clear();
			mWhere.AddWhere("CONFIG_MODULE", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateString(paModule));
			mWhere.AddWhere("CONFIG_PROPERTYNAME", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateString(paPropertyName));
			if (GetAppId() != 0)
			{
				mWhere.AddWhere("CONFIG_APPID", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateInt(GetAppId()));
			}

			// check if it exists
			if (GetDatabase().GetRowExists(GetTableName(), mWhere) == true)
			{
				// update
				mValue.Clear();
				mValue.AddValue("CONFIG_PROPERTYVALUE", MonS3APIValue.CreateString(paValue));

				// The update reports success only when at least one row changed.
				lvRetVal = GetDatabase().UpdateRows(
					GetTableName(),
					mValue,
					mWhere) > 0;

			}
			else
			{
				// insert
				mValue.Clear();
				mValue.AddValue("CONFIG_MODULE", MonS3APIValue.CreateString(paModule));
				mValue.AddValue("CONFIG_PROPERTYNAME", MonS3APIValue.CreateString(paPropertyName));
				mValue.AddValue("CONFIG_PROPERTYVALUE", MonS3APIValue.CreateString(paValue));
				// With a zero owner id the app id column is left out of the insert, matching the
				// unfiltered lookup.
				if (GetAppId() != 0)
				{
					mValue.AddValue("CONFIG_APPID", MonS3APIValue.CreateInt(GetAppId()));
				}
				// add
				GetDatabase().AddRow(
					GetTableName(),
					mValue);

				// The insert is treated as successful unless AddRow throws. Any exception in this
				// method is swallowed and reported as false.
				lvRetVal = true;
			}
		}
		catch
		{

		}
		return lvRetVal;
	}

	public bool SaveInt(string paModule, string paPropertyName, int paValue)
	{
		return SaveValue(paModule, paPropertyName, paValue.ToString());
	}

	public bool SaveBool(string paModule, string paPropertyName, bool paValue)
	{
		return SaveValue(paModule, paPropertyName, paValue ? MonSqlValue.SQL_TRUE : MonSqlValue.SQL_FALSE);
	}

	public bool SaveDecimal(string paModule, string paPropertyName, decimal paValue)
	{
		// This uses the current culture, as does decimal.TryParse in LookupDecimal. Values
		// round-trip only while the culture stays the same: 1.5 may be stored as "1,5".
		return SaveValue(paModule, paPropertyName, paValue.ToString());
	}

	#endregion
}

/// <summary>
/// Builds quoted comma-separated text in memory, then writes it in one step. The buffer is never
/// cleared, so each instance should run Export only once.
/// </summary>
internal sealed class DataTableExporter
{
	/// <summary>
	/// Main class constructor which constructs this object.
	/// </summary>
	/// <param name="paTable">System.Data.DataTable which we want to export into a comma-separated CSV file.</param>
	/// <param name="paFilename">What is the full path name of where we want to save to on disk?</param>
	public DataTableExporter(DataTable paTable, string paFilename)
	{
		// The data source to export
		SetTable(paTable);

		// Load up where we want to save (so as to be able to write to disk later)
		SetFilePath(paFilename);

		// Initialize our StringBuilder to build up all the lines which make up our CSV file.
		mCsvText = new System.Text.StringBuilder();
	}

	/// <summary>
	/// A reference to our database table (source of data).
	/// </summary>
	private DataTable mTable;
	public DataTable GetTable()
	{
		return mTable;
	}

	public void SetTable(DataTable paTable)
	{
		mTable = paTable;
	}

	/// <summary>
	/// Where do we want to save ourselves to onto disk?
	/// </summary>
	private string mFilename;
	public string GetFilePath()
	{
		return mFilename;
	}

	public void SetFilePath(string paFilename)
	{
		mFilename = paFilename;
	}

	/// <summary>
	/// Place holder for errors. (Allows for users of this object to determine if any problems were encountered.)
	/// </summary>
	private string mError;
	public string GetErrorMessage()
	{
		return mError;
	}

	private void SetErrorMessage(string paError)
	{
		mError = paError;
	}

	/// <summary>
	/// Builds the CSV content in the buffer and writes it to the file.
	/// </summary>
	/// <returns></returns>
	public bool Export()
	{
		bool lv = false;
		// The header must be appended before the rows, because both go into the same buffer in
		// order.
		if (SaveStr_Header())
		{
			if (SaveStr_Content())
			{
				if (SaveToFile())
				{
					lv = true;
				}
			}
		}
		return lv;
	}

	/// <summary>
	/// A StringBuilder for our CSV file.
	/// </summary>
	StringBuilder mCsvText;

	/// <summary>
	/// Saves the buffer to disk using code page 1250.
	/// </summary>
	/// <returns></returns>
	private bool SaveToFile()
	{
		try
		{
			// This overwrites any existing file. Characters that code page 1250 cannot represent
			// are not kept as written.
			File.WriteAllText(GetFilePath(), mCsvText.ToString(), Encoding.GetEncoding(1250));
		}
		catch (Exception e)
		{
			SetErrorMessage(string.Format("Error save to file name '{0}', error description {1}", GetFilePath(), e.Message));
			return false;
		}
		return true;
	}

	/// <summary>
	/// Takes the rows of the table (System.Data.DataTable) and writes them to the StringBuilder.
	/// </summary>
	/// <returns></returns>
	private bool SaveStr_Content()
	{
		string str = string.Empty;
		foreach (DataRow r in GetTable().Rows)
		{
			str = string.Empty;
			foreach (DataColumn c in GetTable().Columns)
			{
				// Every field, including the last, is followed by a comma, so each line ends with
				// a trailing comma. The header does the same, which keeps the field counts equal.
				str += String.Format(@"""{0}"",", GetStr(r, c));
			}
			mCsvText.AppendLine(str);
		}
		return true;
	}

	/// <summary>
	/// Returns the value of a particular row and column in String format.
	/// </summary>
	/// <param name="r"></param>
	/// <param name="c"></param>
	/// <returns></returns>
	private string GetStr(DataRow r, DataColumn c)
	{
		string str = string.Empty;
		if (r.IsNull(c))
		{
			// A null value of any type is written as an empty field.
			str = string.Empty;
		}
		else
			if (c.DataType == typeof(int))
		{
			str = r[c.ColumnName].ToString();
		}
		else
			if (c.DataType == typeof(decimal))
		{
			// Invariant culture always gives a dot separator, so 1234.5 is written as "1234.5"
			// whatever the machine culture.
			str = Convert.ToString((decimal)r[c.ColumnName], CultureInfo.InvariantCulture);
		}
		else
			if (c.DataType == typeof(bool))
		{
			str = (bool)r[c.ColumnName] ? "true" : "false";
		}
		else
				if (c.DataType == typeof(DateTime))
		{
			DateTime dt = (DateTime)r[c.ColumnName];
			str = String.Format(@"new Date({0},{1},{2},{3},{4},{5})", dt.ToString("yyyy"), dt.ToString("MM"), dt.ToString("dd"), dt.ToString("HH"), dt.ToString("mm"), dt.ToString("ss"));
		}
		else
		{
			// Embedded quotes are doubled to stay inside the quoted field. Each line break
			// (CR LF, a lone LF or a lone CR) is replaced with "~~" so each row stays on one line.
			str = r[c.ColumnName].ToString().Replace("\"", "\"\"");
			str = str.Replace("\r\n", "~~").Replace("\n", "~~").Replace("\r", "~~");
		}

		return str;
	}

	/// <summary>
	/// Takes the column names of the table and writes them to the StringBuilder.
	/// </summary>
	/// <returns></returns>
	private bool SaveStr_Header()
	{
		string str = string.Empty;
		foreach (DataColumn c in GetTable().Columns)
		{
			str += String.Format(@"""{0}"",", c.ColumnName);
		}
		mCsvText.AppendLine(str);
		return true;
	}
}

internal static class Program
{
	/// <summary>
	/// The main entry point for the application.
	/// </summary>
	[STAThread]
	static void Main()
	{
		Application.EnableVisualStyles();
		// This has to be called before any window is created.
		Application.SetCompatibleTextRenderingDefault(false);
		Application.Run(new MainForm(new AppContext()));
	}
}
