// Stand-in for Dot.StreamObject, the maker's data access, which can't be had: entities mapped to
// tables by attribute, and a context that runs parameterised SQL on SQLite (Mono.Data.Sqlite).
using System;
using System.Configuration;
using System.Data;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string TableName { set; get; }
		public string ColumnName { set; get; }
	}

	public class EntityObject
	{
		/// <summary>The properties whose AttributeMapping names the table, in declared order.</summary>
		public PropertyInfo[] Mapped(string cTable)
		{
			return Array.FindAll(GetType().GetProperties(), p =>
			{
				AttributeMapping a = (AttributeMapping)Attribute.GetCustomAttribute(p, typeof(AttributeMapping));
				return a != null && a.TableName == cTable;
			});
		}
	}

	/// <summary>
	/// One connection to the connection string named dbName, opened by the first command. When
	/// Writeable, commands run in a transaction that Commit keeps and RollBack, or Close without a
	/// commit, undoes; a command after a commit begins the next one.
	/// </summary>
	public class StreamContext
	{
		private SqliteConnection _Conn;
		private SqliteTransaction _Tx;
		public bool Writeable { set; get; }

		public StreamContext(string dbName)
		{
			_Conn = new SqliteConnection(ConfigurationManager.ConnectionStrings[dbName].ConnectionString);
		}

		private SqliteCommand Command(string sql, object[] values)
		{
			if (_Conn.State != ConnectionState.Open) _Conn.Open();
			if (Writeable && _Tx == null) _Tx = _Conn.BeginTransaction();
			SqliteCommand cmd = new SqliteCommand(sql, _Conn, _Tx);
			for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
			return cmd;
		}

		/// <summary>Runs sql with values as @p0, @p1, ... and returns the rows it reads.</summary>
		public DataTable Query(string sql, params object[] values)
		{
			DataTable dt = new DataTable();
			using (SqliteCommand cmd = Command(sql, values))
			using (IDataReader r = cmd.ExecuteReader()) dt.Load(r);
			return dt;
		}

		/// <summary>Runs sql with values as @p0, @p1, ... and returns the count of rows changed.</summary>
		public int Execute(string sql, params object[] values)
		{
			using (SqliteCommand cmd = Command(sql, values)) return cmd.ExecuteNonQuery();
		}

		public void Commit()
		{
			if (_Tx != null) _Tx.Commit();
			_Tx = null;
		}

		public void RollBack()
		{
			if (_Tx != null) _Tx.Rollback();
			_Tx = null;
		}

		public void Close()
		{
			RollBack();
			_Conn.Close();
		}
	}
}
