// Stand-in for Mono's Mono.Data.Sqlite ADO.NET provider (SqliteConnection, SqliteCommand, SqliteParameter): it hands
// every call on to System.Data.SQLite, copying the parameters to the System.Data.SQLite command when it runs.
using System.Collections;
using System.Data;
using System.Data.SQLite;

namespace Mono.Data.Sqlite
{
	public class SqliteParameter
	{
		public SqliteParameter(string parameterName) { ParameterName = parameterName; }
		public SqliteParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }

		public string ParameterName { get; set; }
		public object Value { get; set; }
	}

	public class SqliteParameterCollection : ArrayList, IDataParameterCollection
	{
		public object this[string parameterName]
		{
			get => this[IndexOf(parameterName)];
			set => this[IndexOf(parameterName)] = value;
		}

		public bool Contains(string parameterName) => IndexOf(parameterName) >= 0;

		public int IndexOf(string parameterName)
		{
			for (int i = 0; i < Count; i++)
				if (((SqliteParameter)this[i]).ParameterName == parameterName)
					return i;
			return -1;
		}

		public void RemoveAt(string parameterName) => RemoveAt(IndexOf(parameterName));
	}

	public class SqliteCommand : IDbCommand
	{
		readonly SQLiteCommand command;
		IDbConnection connection;

		internal SqliteCommand(SQLiteCommand command, IDbConnection connection)
		{
			this.command = command;
			this.connection = connection;
		}

		/// <summary>
		/// Setting this changes only what the getter returns; the command still runs on the
		/// System.Data.SQLite connection it was made from, whereas in Mono the command runs on the
		/// connection set here.
		/// </summary>
		public IDbConnection Connection { get => connection; set => connection = value; }
		public IDbTransaction Transaction { get => command.Transaction; set => command.Transaction = (SQLiteTransaction)value; }
		public string CommandText { get => command.CommandText; set => command.CommandText = value; }
		public int CommandTimeout { get => command.CommandTimeout; set => command.CommandTimeout = value; }
		public CommandType CommandType { get => command.CommandType; set => command.CommandType = value; }
		public UpdateRowSource UpdatedRowSource { get => command.UpdatedRowSource; set => command.UpdatedRowSource = value; }
		public SqliteParameterCollection Parameters { get; } = new SqliteParameterCollection();
		IDataParameterCollection IDbCommand.Parameters => Parameters;

		/// <summary>Gives the System.Data.SQLite command the current parameters.</summary>
		SQLiteCommand Bind()
		{
			command.Parameters.Clear();
			foreach (SqliteParameter p in Parameters)
				command.Parameters.Add(new SQLiteParameter(p.ParameterName, p.Value));
			return command;
		}

		public void Cancel() => command.Cancel();
		/// <summary>
		/// Gives a System.Data.SQLite parameter, not one of this namespace's SqliteParameter, which
		/// Mono's command returns.
		/// </summary>
		public IDbDataParameter CreateParameter() => command.CreateParameter();
		public int ExecuteNonQuery() => Bind().ExecuteNonQuery();
		public IDataReader ExecuteReader() => Bind().ExecuteReader();
		public IDataReader ExecuteReader(CommandBehavior behavior) => Bind().ExecuteReader(behavior);
		public object ExecuteScalar() => Bind().ExecuteScalar();
		public void Prepare() => command.Prepare();
		public void Dispose() => command.Dispose();
	}

	public class SqliteConnection : IDbConnection
	{
		readonly SQLiteConnection connection;

		public SqliteConnection(string connectionString) { connection = new SQLiteConnection(connectionString); }

		public string ConnectionString { get => connection.ConnectionString; set => connection.ConnectionString = value; }
		public int ConnectionTimeout => connection.ConnectionTimeout;
		public string Database => connection.Database;
		public ConnectionState State => connection.State;

		public IDbTransaction BeginTransaction() => connection.BeginTransaction();
		public IDbTransaction BeginTransaction(IsolationLevel il) => connection.BeginTransaction(il);
		public void ChangeDatabase(string databaseName) => connection.ChangeDatabase(databaseName);
		public void Close() => connection.Close();
		public IDbCommand CreateCommand() => new SqliteCommand(connection.CreateCommand(), this);
		public void Open() => connection.Open();
		public void Dispose() => connection.Dispose();
	}
}
