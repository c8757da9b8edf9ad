// Stand-in for the outside Bravemex.Data libraries (the page database and its entities), which
// can't be had. Only the members that Engine.MultiThreading calls: DB runs its SQL on a SQLite
// file through Microsoft.Data.Sqlite.
using System;
using System.Data;
using Bravemex.Shared.Data_PagesPersisted;
using Microsoft.Data.Sqlite;

namespace Bravemex.Data.Common
{
	public static class CommonStorageFactory
	{
		/// <summary>
		/// The setting that says where the page database file lives.
		/// </summary>
		public static string DatabaseFileName = "pages.db";

		/// <summary>
		/// Gives the connection string of the page database; a null name means the setting.
		/// </summary>
		public static string CreateStorage(string fileName)
		{
			return new SqliteConnectionStringBuilder { DataSource = fileName ?? DatabaseFileName }.ToString();
		}
	}

	/// <summary>
	/// The page database. It holds the webpage table in its plainest form.
	/// </summary>
	public class DB : IDisposable
	{
		public enum CpuSwitcher
		{
			Off,
			On
		}

		private readonly SqliteConnection connection;

		public DB(string storage, bool isReadOnly, CpuSwitcher cpuSwitcher, object owner)
		{
			SQLitePCL.Batteries.Init();
			connection = new SqliteConnection(storage);
			connection.Open();
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = "CREATE TABLE IF NOT EXISTS webpage (uniqueName TEXT, RemoteUrl TEXT, RealRemoteUrl TEXT, HasNotOffLineLink BOOLEAN NOT NULL DEFAULT 0, IsInLinks BOOLEAN NOT NULL DEFAULT 0, NoFollow BOOLEAN NOT NULL DEFAULT 0, MetaNoFollow BOOLEAN NOT NULL DEFAULT 0, MetaRobots TEXT NOT NULL DEFAULT '', RemoteUrlHostFormId INTEGER NOT NULL DEFAULT 1)";
				command.ExecuteNonQuery();
			}
		}

		public DataTable SelectDataFromSql(string sql)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = sql;
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					DataTable table = new DataTable();
					for (int i = 0; i < reader.FieldCount; i++)
					{
						table.Columns.Add(reader.GetName(i), typeof(object));
					}
					while (reader.Read())
					{
						object[] values = new object[reader.FieldCount];
						reader.GetValues(values);
						table.Rows.Add(values);
					}
					return table;
				}
			}
		}

		public void Dispose()
		{
			connection.Dispose();
		}
	}

	public static class DataRowExtension
	{
		/// <summary>
		/// Reads a column by index or name as T; a missing or null value gives defaultValue.
		/// </summary>
		public static T GetValue<T>(this DataRow row, object column, T defaultValue = default(T))
		{
			object value = column is int ? row[(int)column] : row.Table.Columns.Contains((string)column) ? row[(string)column] : null;
			if (value == null || value is DBNull)
			{
				return defaultValue;
			}
			return (T)Convert.ChangeType(value, typeof(T));
		}
	}
}

namespace Bravemex.Data.Entities
{
	public class WebPageInfo
	{
		public Page RootPage;

		public static explicit operator WebPageInfo(Page.ParametersPersisted parameters)
		{
			return new WebPageInfo { RootPage = parameters.RootPage };
		}
	}
}

namespace Bravemex.Shared.Data_PagesPersisted
{
	public class Page
	{
		public string RemoteUrl;

		/// <summary>
		/// The persisted parameters of a session's pages, as kept in its SessionData.
		/// </summary>
		public class ParametersPersisted
		{
			public Page RootPage;
		}
	}
}
