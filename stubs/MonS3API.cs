// Stand-in for the Money S3 API, which no package registry serves. A small working replacement
// with only the members this program calls: it keeps the data in SQLite files in the data folder,
// program.db (users, their rights, the agendas and their accounting years) and <ext>.db with the
// tables of each agenda. See README.md, "Stand-ins".
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace MonS3API
{
	public sealed class MonS3APIException : Exception
	{
		public MonS3APIException(string message) : base(message)
		{
		}
	}

	public enum MonS3APIDataWhereOperator
	{
		Equal
	}

	/// <summary>
	/// One value read from or written to a table.
	/// </summary>
	public sealed class MonS3APIValue
	{
		internal MonS3APIValue(object value)
		{
			Raw = value;
		}

		internal object Raw { get; }

		public static MonS3APIValue CreateString(string value) => new MonS3APIValue(value);

		public static MonS3APIValue CreateInt(int value) => new MonS3APIValue(value);

		public int AsInt => Convert.ToInt32(Raw ?? 0, CultureInfo.InvariantCulture);

		public string AsString => Convert.ToString(Raw, CultureInfo.InvariantCulture);

		public decimal AsDecimal => Convert.ToDecimal(Raw ?? 0m, CultureInfo.InvariantCulture);

		public DateTime AsDate => Raw == null ? DateTime.MinValue : DateTime.Parse(AsString, CultureInfo.InvariantCulture);
	}

	public sealed class MonS3APIDataWhatList
	{
		internal string Columns { get; private set; } = "*";

		public void AddAll()
		{
			Columns = "*";
		}
	}

	/// <summary>
	/// Column names with their values, for the where and value lists.
	/// </summary>
	public abstract class MonS3APIColumnValues
	{
		internal List<KeyValuePair<string, MonS3APIValue>> Items { get; } = new List<KeyValuePair<string, MonS3APIValue>>();

		public void Clear()
		{
			Items.Clear();
		}
	}

	/// <summary>
	/// Conditions that must all hold; Equal is the one operator.
	/// </summary>
	public sealed class MonS3APIDataWhereList : MonS3APIColumnValues
	{
		public void AddWhere(string column, MonS3APIDataWhereOperator whereOperator, MonS3APIValue value)
		{
			Items.Add(new KeyValuePair<string, MonS3APIValue>(column, value));
		}
	}

	public sealed class MonS3APIDataValueList : MonS3APIColumnValues
	{
		public void AddValue(string column, MonS3APIValue value)
		{
			Items.Add(new KeyValuePair<string, MonS3APIValue>(column, value));
		}
	}

	/// <summary>
	/// The rows of a select, read before the first row; Next moves on and says whether there is a row.
	/// </summary>
	public sealed class MonS3APIDataSelectResult
	{
		private readonly List<string> mColumns = new List<string>();
		private readonly List<object[]> mRows = new List<object[]>();
		private int mRow = -1;

		internal MonS3APIDataSelectResult(SqliteDataReader reader)
		{
			for (int column = 0; column < reader.FieldCount; column++)
			{
				mColumns.Add(reader.GetName(column));
			}
			while (reader.Read())
			{
				object[] row = new object[reader.FieldCount];
				reader.GetValues(row);
				mRows.Add(row);
			}
		}

		public int Count => mRows.Count;

		public bool Next()
		{
			if (mRow < mRows.Count)
			{
				mRow++;
			}
			return mRow < mRows.Count;
		}

		public MonS3APIValue GetColByName(string column)
		{
			int index = mColumns.FindIndex(name => string.Equals(name, column, StringComparison.OrdinalIgnoreCase));
			if (index < 0)
			{
				throw new MonS3APIException("No column " + column);
			}
			object value = mRows[mRow][index];
			return new MonS3APIValue(value is DBNull ? null : value);
		}
	}

	public sealed class MonS3APITableList : List<string>
	{
	}

	/// <summary>
	/// One SQLite file of the data folder.
	/// </summary>
	public class MonS3APIDataBase
	{
		private readonly string mDataPath;
		private string mFileName;
		private SqliteConnection mConnection;

		internal MonS3APIDataBase(string dataPath, string fileName)
		{
			mDataPath = dataPath;
			mFileName = fileName;
		}

		protected void SetFileName(string fileName)
		{
			mFileName = fileName;
		}

		public void ConnectData()
		{
			SqliteConnectionStringBuilder connectionText = new SqliteConnectionStringBuilder();
			connectionText.DataSource = System.IO.Path.Combine(mDataPath, mFileName);
			connectionText.Mode = SqliteOpenMode.ReadWrite;
			mConnection = new SqliteConnection(connectionText.ToString());
			mConnection.Open();
		}

		internal void Disconnect()
		{
			mConnection?.Dispose();
			mConnection = null;
		}

		public MonS3APIDataSelectResult GetRows(string table, MonS3APIDataWhatList what, MonS3APIDataWhereList where, string sort, int from, int count)
		{
			return Select(table, what, Assignments(where.Items, 0, " AND "), sort, from, count, where.Items);
		}

		/// <summary>
		/// The where text is used as it stands.
		/// </summary>
		public MonS3APIDataSelectResult GetRows(string table, MonS3APIDataWhatList what, string where, string sort, int from, int count)
		{
			return Select(table, what, where, sort, from, count, new List<KeyValuePair<string, MonS3APIValue>>());
		}

		public bool GetRowExists(string table, MonS3APIDataWhereList where)
		{
			return GetRows(table, null, where, null, 0, 1).Count > 0;
		}

		public int UpdateRows(string table, MonS3APIDataValueList values, MonS3APIDataWhereList where)
		{
			string sql = "UPDATE " + Quote(table) + " SET " + Assignments(values.Items, 0, ", ") + " WHERE " + Assignments(where.Items, values.Items.Count, " AND ");
			using (SqliteCommand command = Command(sql, values.Items.Concat(where.Items).ToList()))
			{
				return command.ExecuteNonQuery();
			}
		}

		public void AddRow(string table, MonS3APIDataValueList values)
		{
			string columns = string.Join(", ", values.Items.Select(item => Quote(item.Key)));
			string marks = string.Join(", ", values.Items.Select((item, index) => "@p" + index));
			using (SqliteCommand command = Command("INSERT INTO " + Quote(table) + " (" + columns + ") VALUES (" + marks + ")", values.Items))
			{
				command.ExecuteNonQuery();
			}
		}

		public MonS3APITableList GetTableList()
		{
			MonS3APITableList tables = new MonS3APITableList();
			MonS3APIDataSelectResult rows = GetRows("sqlite_master", null, "type = 'table'", "name", 0, -1);
			while (rows.Next())
			{
				tables.Add(rows.GetColByName("name").AsString);
			}
			return tables;
		}

		private MonS3APIDataSelectResult Select(string table, MonS3APIDataWhatList what, string where, string sort, int from, int count, List<KeyValuePair<string, MonS3APIValue>> values)
		{
			string sql = "SELECT " + (what == null ? "*" : what.Columns) + " FROM " + Quote(table);
			if (!string.IsNullOrEmpty(where))
			{
				sql += " WHERE (" + where + ")";
			}
			if (!string.IsNullOrEmpty(sort))
			{
				sql += " ORDER BY " + sort;
			}
			using (SqliteCommand command = Command(sql + " LIMIT @count OFFSET @from", values))
			{
				command.Parameters.AddWithValue("@count", count);
				command.Parameters.AddWithValue("@from", from);
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					return new MonS3APIDataSelectResult(reader);
				}
			}
		}

		private SqliteCommand Command(string sql, List<KeyValuePair<string, MonS3APIValue>> values)
		{
			if (mConnection == null)
			{
				throw new MonS3APIException("Data not connected");
			}
			SqliteCommand command = mConnection.CreateCommand();
			command.CommandText = sql;
			for (int index = 0; index < values.Count; index++)
			{
				command.Parameters.AddWithValue("@p" + index, values[index].Value.Raw ?? DBNull.Value);
			}
			return command;
		}

		private static string Assignments(List<KeyValuePair<string, MonS3APIValue>> items, int firstParameter, string separator)
		{
			return string.Join(separator, items.Select((item, index) => Quote(item.Key) + " = @p" + (firstParameter + index)));
		}

		private static string Quote(string name)
		{
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}
	}

	public sealed class MonS3APIUserInfo
	{
		public int ID { get; set; }
		public string Jmeno { get; set; }
		public string ConfigName { get; set; }
		public string Poznamka { get; set; }
	}

	public sealed class MonS3APIUserRight
	{
		public string RightName { get; set; }
		public string RightValue { get; set; }
	}

	public sealed class MonS3APIAgendaInfo
	{
		public string Ext { get; set; }
		public string IC { get; set; }
		public bool Demo { get; set; }
	}

	public sealed class MonS3APIAgendaList : List<MonS3APIAgendaInfo>
	{
		public MonS3APIAgendaInfo GetFirstNoDemo()
		{
			return Find(agenda => !agenda.Demo) ?? throw new MonS3APIException("No agenda that is not a demo");
		}
	}

	public sealed class MonS3APIYear
	{
		public int Year { get; set; }
		public DateTime DateFrom { get; set; }
		public DateTime DateTo { get; set; }
	}

	public sealed class MonS3APIYearList : List<MonS3APIYear>
	{
		/// <summary>
		/// The year that holds today, else the latest.
		/// </summary>
		public MonS3APIYear GetActual()
		{
			return Find(year => year.DateFrom <= DateTime.Today && DateTime.Today <= year.DateTo) ?? this.OrderBy(year => year.Year).Last();
		}
	}

	/// <summary>
	/// program.db: the users, their rights and the agenda list.
	/// </summary>
	public sealed class MonS3APIDataProgram : MonS3APIDataBase
	{
		private int mUserId;

		internal MonS3APIDataProgram(string dataPath) : base(dataPath, "program.db")
		{
		}

		/// <summary>
		/// Stand-in for the sign-in dialog: it asks nothing and answers MONS3_PASSWORD.
		/// </summary>
		public string LoginDialog(IntPtr owner)
		{
			return Environment.GetEnvironmentVariable("MONS3_PASSWORD") ?? string.Empty;
		}

		/// <summary>
		/// True only for the user named by MONS3_USER with this password.
		/// </summary>
		public bool Login(string password)
		{
			MonS3APIDataWhereList where = new MonS3APIDataWhereList();
			where.AddWhere("name", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateString(Environment.GetEnvironmentVariable("MONS3_USER") ?? string.Empty));
			where.AddWhere("password", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateString(password));
			MonS3APIDataSelectResult user = GetRows("users", null, where, null, 0, 1);
			mUserId = user.Next() ? user.GetColByName("id").AsInt : 0;
			return mUserId != 0;
		}

		public MonS3APIUserInfo GetUserInfo()
		{
			MonS3APIDataSelectResult user = UserRows("users", "id");
			user.Next();
			MonS3APIUserInfo info = new MonS3APIUserInfo();
			info.ID = user.GetColByName("id").AsInt;
			info.Jmeno = user.GetColByName("name").AsString;
			info.ConfigName = user.GetColByName("config_name").AsString;
			info.Poznamka = user.GetColByName("note").AsString;
			return info;
		}

		public List<MonS3APIUserRight> GetUserRights()
		{
			List<MonS3APIUserRight> rights = new List<MonS3APIUserRight>();
			MonS3APIDataSelectResult rows = UserRows("user_rights", "user_id");
			while (rows.Next())
			{
				MonS3APIUserRight right = new MonS3APIUserRight();
				right.RightName = rows.GetColByName("name").AsString;
				right.RightValue = rows.GetColByName("value").AsString;
				rights.Add(right);
			}
			return rights;
		}

		public MonS3APIAgendaList GetListAgend()
		{
			MonS3APIAgendaList agendas = new MonS3APIAgendaList();
			MonS3APIDataSelectResult rows = GetRows("agendas", null, (string)null, null, 0, -1);
			while (rows.Next())
			{
				MonS3APIAgendaInfo agenda = new MonS3APIAgendaInfo();
				agenda.Ext = rows.GetColByName("ext").AsString;
				agenda.IC = rows.GetColByName("ic").AsString;
				agenda.Demo = rows.GetColByName("demo").AsInt != 0;
				agendas.Add(agenda);
			}
			return agendas;
		}

		internal MonS3APIYearList GetYearList(string ext)
		{
			MonS3APIYearList years = new MonS3APIYearList();
			MonS3APIDataWhereList where = new MonS3APIDataWhereList();
			where.AddWhere("ext", MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateString(ext));
			MonS3APIDataSelectResult rows = GetRows("years", null, where, null, 0, -1);
			while (rows.Next())
			{
				MonS3APIYear year = new MonS3APIYear();
				year.Year = rows.GetColByName("year").AsInt;
				year.DateFrom = rows.GetColByName("date_from").AsDate;
				year.DateTo = rows.GetColByName("date_to").AsDate;
				years.Add(year);
			}
			return years;
		}

		private MonS3APIDataSelectResult UserRows(string table, string userColumn)
		{
			if (mUserId == 0)
			{
				throw new MonS3APIException("No user is logged in");
			}
			MonS3APIDataWhereList where = new MonS3APIDataWhereList();
			where.AddWhere(userColumn, MonS3APIDataWhereOperator.Equal, MonS3APIValue.CreateInt(mUserId));
			return GetRows(table, null, where, null, 0, -1);
		}
	}

	/// <summary>
	/// &lt;ext&gt;.db: the tables of one agenda.
	/// </summary>
	public sealed class MonS3APIDataAgenda : MonS3APIDataBase
	{
		private readonly MonS3APIDataProgram mProgram;
		private string mExt;

		internal MonS3APIDataAgenda(string dataPath, MonS3APIDataProgram program) : base(dataPath, null)
		{
			mProgram = program;
		}

		public void SetAgenda(string ext)
		{
			mExt = ext;
			SetFileName(ext + ".db");
		}

		public MonS3APIAgendaInfo GetAgendaInfo()
		{
			return mProgram.GetListAgend().Find(agenda => agenda.Ext == mExt);
		}

		public MonS3APIYearList GetYearList()
		{
			return mProgram.GetYearList(mExt);
		}
	}

	public sealed class MonS3APIDataMain
	{
		private string mDataPath;
		private MonS3APIDataProgram mProgram;
		private readonly List<MonS3APIDataBase> mInstances = new List<MonS3APIDataBase>();

		/// <summary>
		/// The data folder named by MONS3_DATA.
		/// </summary>
		public string FindData()
		{
			string dataPath = Environment.GetEnvironmentVariable("MONS3_DATA");
			if (string.IsNullOrEmpty(dataPath) || !System.IO.Directory.Exists(dataPath))
			{
				throw new MonS3APIException("No Money S3 data folder (MONS3_DATA)");
			}
			return dataPath;
		}

		public void SetDataPath(string dataPath)
		{
			mDataPath = dataPath;
		}

		public MonS3APIDataProgram GetProgramInstance()
		{
			if (mProgram == null)
			{
				mProgram = new MonS3APIDataProgram(mDataPath);
				mInstances.Add(mProgram);
			}
			return mProgram;
		}

		public MonS3APIDataAgenda GetAgendaInstance()
		{
			MonS3APIDataAgenda agenda = new MonS3APIDataAgenda(mDataPath, GetProgramInstance());
			mInstances.Add(agenda);
			return agenda;
		}

		/// <summary>
		/// Closes every data file that this library opened.
		/// </summary>
		public void UnLoadDLL()
		{
			foreach (MonS3APIDataBase instance in mInstances)
			{
				instance.Disconnect();
			}
			mInstances.Clear();
			mProgram = null;
		}
	}
}

namespace MoneyS3
{
	public enum S3AccessRightsStatus
	{
		None,
		ReadOnly,
		FullAccess
	}
}

namespace MonSqlServer
{
	/// <summary>
	/// The texts that the data keeps for true and false.
	/// </summary>
	public static class MonSqlValue
	{
		public const string SQL_TRUE = "1";
		public const string SQL_FALSE = "0";
	}
}
