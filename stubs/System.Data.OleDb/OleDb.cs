// Stand-in for System.Data.OleDb with the Microsoft Jet 4.0 provider, which only exist on Windows.
// It holds just the members the transform calls and hands the work to SQLite through
// Microsoft.Data.Sqlite: the connection string's Data Source names an SQLite database file.
using System;
using System.Collections;
using System.Data;
using System.Text;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// Keeps the connection string; each Fill opens the database read-only and closes it again,
	/// as OleDbDataAdapter does with a closed connection.
	/// </summary>
	public class OleDbConnection
	{
		private const string JetProvider = "Microsoft.Jet.OLEDB.4.0";
		private string connectionString;

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public void Close()
		{
		}

		/// <summary>
		/// Opens the file named by Data Source. Another provider fails as an unregistered one does,
		/// and Mode=ReadOnly makes a missing file fail as it does with Jet.
		/// </summary>
		internal SqliteConnection Open()
		{
			string provider = "";
			string dataSource = "";
			foreach (string part in connectionString.Split(';'))
			{
				int index = part.IndexOf('=');
				if (index < 0)
				{
					continue;
				}
				string key = part.Substring(0, index).Trim();
				if (string.Equals(key, "Provider", StringComparison.OrdinalIgnoreCase))
				{
					provider = part.Substring(index + 1).Trim();
				}
				else if (string.Equals(key, "Data Source", StringComparison.OrdinalIgnoreCase))
				{
					dataSource = part.Substring(index + 1).Trim();
				}
			}
			if (!string.Equals(provider, JetProvider, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidOperationException("The '" + provider + "' provider is not registered on the local machine.");
			}
			SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
			builder.DataSource = dataSource;
			builder.Mode = SqliteOpenMode.ReadOnly;
			SqliteConnection connection = new SqliteConnection(builder.ToString());
			connection.Open();
			return connection;
		}
	}

	public class OleDbParameterCollection
	{
		private ArrayList values = new ArrayList();

		/// <summary>
		/// OLE DB binds by position, so the name is not kept.
		/// </summary>
		public void AddWithValue(string parameterName, object value)
		{
			values.Add(value);
		}

		internal ArrayList Values
		{
			get { return values; }
		}
	}

	public class OleDbCommand
	{
		private string commandText;
		private OleDbConnection connection;
		private OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			this.commandText = commandText;
			this.connection = connection;
		}

		public OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}

		/// <summary>
		/// Runs the SQL as written, with each '?' outside a quoted literal named @p0, @p1, ...
		/// in order, since Microsoft.Data.Sqlite binds only named parameters.
		/// </summary>
		internal DataTable Execute(string tableName, CommandBehavior behavior)
		{
			StringBuilder sql = new StringBuilder();
			bool quoted = false;
			int position = 0;
			foreach (char c in commandText)
			{
				if (c == '\'')
				{
					quoted = !quoted;
				}
				if (c == '?' && !quoted)
				{
					sql.Append("@p" + position++);
				}
				else
				{
					sql.Append(c);
				}
			}
			using (SqliteConnection sqlite = connection.Open())
			{
				SqliteCommand command = sqlite.CreateCommand();
				command.CommandText = sql.ToString();
				for (int i = 0; i < parameters.Values.Count; i++)
				{
					command.Parameters.AddWithValue("@p" + i, parameters.Values[i] ?? DBNull.Value);
				}
				using (SqliteDataReader reader = command.ExecuteReader(behavior))
				{
					DataTable table = new DataTable(tableName);
					for (int i = 0; i < reader.FieldCount; i++)
					{
						table.Columns.Add(reader.GetName(i), columnType(reader.GetDataTypeName(i)));
					}
					while (reader.Read())
					{
						object[] values = new object[reader.FieldCount];
						for (int i = 0; i < reader.FieldCount; i++)
						{
							values[i] = reader.IsDBNull(i) ? DBNull.Value : Convert.ChangeType(reader.GetValue(i), table.Columns[i].DataType);
						}
						table.Rows.Add(values);
					}
					return table;
				}
			}
		}

		/// <summary>
		/// Integers come back as Int32, as Jet's Long Integer does.
		/// </summary>
		private static Type columnType(string declaredType)
		{
			string type = declaredType.ToUpperInvariant();
			if (type.Contains("INT"))
			{
				return typeof(int);
			}
			if (type.Contains("REAL") || type.Contains("FLOA") || type.Contains("DOUB"))
			{
				return typeof(double);
			}
			return typeof(string);
		}
	}

	public class OleDbDataAdapter
	{
		private OleDbCommand selectCommand;

		public OleDbDataAdapter()
		{
		}

		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			this.selectCommand = selectCommand;
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			DataTable table = selectCommand.Execute(srcTable, CommandBehavior.Default);
			dataSet.Tables.Add(table);
			return table.Rows.Count;
		}

		/// <summary>
		/// The source's columns go into a table named "Table", as ADO.NET names it when no table
		/// is given.
		/// </summary>
		public DataTable[] FillSchema(DataSet dataSet, SchemaType schemaType)
		{
			DataTable table = selectCommand.Execute("Table", CommandBehavior.SchemaOnly);
			dataSet.Tables.Add(table);
			return new DataTable[] { table };
		}
	}
}
