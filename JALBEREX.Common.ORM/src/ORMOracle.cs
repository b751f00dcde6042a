/*
 * Runs SQL and stored procedures against Oracle through Dapper, behind the IORM contract. Each
 * query method builds OracleDynamicParameters from the caller's dictionary, adds ref-cursor,
 * output or LOB parameters, runs the command through the Connection property and maps the rows to
 * the requested types. The connection string is decrypted once and cached in static fields shared
 * by all instances. Unless a Transaction is set, the connection is disposed after every call and
 * reopened on the next one. Oracle error 20001 becomes a JALBEREXException holding only the
 * procedure's message lines; any other OracleException is rethrown.
 */
using Dapper;
using Dapper.Oracle;
using Oracle.ManagedDataAccess.Client;
using JALBEREX.Common.XML;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;

namespace JALBEREX.Common.ORM
{
	public sealed class ORMOracle : IORM, IDisposable
	{
		#region Fields
		/// <summary>
		/// These three statics are shared by every instance and thread, and only touched under
		/// connectionStringLock: the decrypted connection string plus the filial code and server it
		/// was built for, which decide whether the cache can be reused.
		/// </summary>
		static int? CodigoFilial;
		static string Server;
		static string connectionStringWithPwd;
		static readonly object connectionStringLock = new object();
		/// <summary>
		/// Dapper's type map is process-wide, so setting and resetting a map for a type is
		/// serialised here; otherwise one call could reset a map while another call is still
		/// mapping rows with it.
		/// </summary>
		static readonly object typeMapLock = new object();
		/// <summary>
		/// Command timeout in seconds, passed to every Dapper call.
		/// </summary>
		private int timeout = 120;
		private readonly DebugTimer debugTimer = new DebugTimer();
		private IDbConnection _connection;
		#endregion

		/// <summary>
		/// When set, connection strings are taken from this filial instead of the configured one;
		/// UnitOfWork.SetRemoteConnection sets it.
		/// </summary>
		public FilialXML FilialRemoteConnection { get; set; }
		#region Properties
		/// <summary>
		/// Reading this property opens the connection, creating it if needed, so any use of it
		/// talks to the database.
		/// </summary>
		public IDbConnection Connection { get => GetConnection(); set => _connection = value; }
		public IDbTransaction Transaction { get; set; }
		#endregion		

		#region Constructors
		static ORMOracle()
		{
			// ODP.NET 23 appends a help URL line to each message; HandleOracleException expects the
			// message without it, as earlier versions gave it.
			OracleConfiguration.SuppressErrorURL = true;
		}

		public ORMOracle()
		{
		}
		#endregion

		#region Methods

		#region Public
		public void Dispose()
		{
			try
			{
				// The field is cleared in finally even if Dispose throws, so the next Connection
				// read always builds a new connection.
				_connection?.Dispose();
			}
			finally
			{
				_connection = default;
			}
		}	
		#endregion

		#region Strings
		private IDbConnection GetConnection()
		{			
			// Inside a transaction the transaction's own connection must be used and must already
			// be open; opening a fresh one would run outside the transaction, so a closed one is
			// an error instead.
			if (Transaction != null)
			{
				this._connection = Transaction.Connection;
				if (this._connection.State != ConnectionState.Open)
					throw new Exception("Perda de conexão com o banco de dados.");
			}
			else
			{
				// Outside a transaction an existing connection object is kept, so a filial set
				// after a connection was made only takes effect once that connection is disposed.
				if (_connection == null)
					_connection = new OracleConnection(GetConnectionString());
			}
			OpenConnection();
			return _connection;
		}

		private string GetConnectionString()
		{
			// The remote branch always decrypts again and overwrites the shared cache with the
			// remote filial's code and server. For example, with configured filial 1 on server A
			// and a remote filial 2 on server B, the cache afterwards holds (2, B). The next call
			// without a remote filial compares 2 with 1, finds no match and decrypts the
			// configured string again.
			lock (connectionStringLock)
			{
				if (FilialRemoteConnection != null)
				{
					connectionStringWithPwd = DependencyContainer.Get<ICrypto>().Decrypt(FilialRemoteConnection.DsConexaoDB);
					CodigoFilial = FilialRemoteConnection.CdFilial;
					Server = FilialRemoteConnection.DsServerAplicacao;
				}
				else
				{
					// Cache hit only when a string is cached and both the filial code and the
					// server equal the current configuration; two null codes compare equal.
					if (connectionStringWithPwd != null && CodigoFilial == JALBEREXContext.Configuration?.FilialXML?.CdFilial && Server == JALBEREXContext.Configuration?.FilialXML?.DsServerAplicacao)
						return connectionStringWithPwd;

					connectionStringWithPwd = DependencyContainer.Get<ICrypto>().Decrypt(JALBEREXContext.Configuration.FilialXML.DsConexaoDB);
					CodigoFilial = JALBEREXContext.Configuration?.FilialXML?.CdFilial;
					Server = JALBEREXContext.Configuration?.FilialXML?.DsServerAplicacao;
				}

				return connectionStringWithPwd;
			}
		}
		

		#endregion

		#region OpenCloseConnection
		private void OpenConnection()
		{
			// Any state other than Open, not just Closed, leads to an Open call.
			if (_connection != null && _connection.State != ConnectionState.Open)
				_connection.Open();
		}

		private void CloseConnection()
		{
			// Inside a transaction the connection stays open so later calls share it; UnitOfWork
			// disposes it when it commits or rolls back.
			if (Transaction == null)
				Dispose();
		}
		#endregion

		#region SPs Messages
		/// <summary>
		/// Never returns normally, so the statements that follow a catch in the query methods are
		/// not reached by this path. Number 20001 is the user-defined error code raised by the
		/// procedures. Example: "ORA-20001: Stock not available" followed by a line "ORA-06512: at
		/// ..." loses the prefix, is split on CR and LF, drops blank lines and any line containing
		/// "ORA", and leaves "Stock not available". A message line that itself contains "ORA" in
		/// capitals is dropped as well.
		/// </summary>
		public void HandleOracleException(OracleException ex)
		{
			// Controle exceptions SP
			if (ex.Number == 20001)
			{
				string excSp_start_msg = "ORA-20001: ";
				List<string> err = ex.Message.Replace(excSp_start_msg, string.Empty).Split('\r', '\n').Where(x => !string.IsNullOrEmpty(x.Trim()) && !x.Contains("ORA")).ToList();
                throw new JALBEREXException(string.Join(Environment.NewLine, err));
            }

			throw ex;
		}
		#endregion

		#region Description Attribute
		/// <summary>
		/// Gives the Description text if present, else the member name, lowercased for comparison;
		/// inherited attributes are not looked at.
		/// </summary>
		private string GetDescriptionFromAttribute(MemberInfo member)
		{
			if (member == null) return null;

			var attrib = (DescriptionAttribute)Attribute.GetCustomAttribute(member, typeof(DescriptionAttribute), false);

			return (attrib?.Description ?? member.Name).ToLower();
		}
		#endregion

		#region Type Map (Configure column names from Description Attribute)
		private void SetTypeMap<T>()
		{
			// Matches a column to a property by lowercased name, so "CD_FILIAL" matches a property
			// whose Description is "cd_filial"; the lookup yields null when no property matches.
			var map = new CustomPropertyTypeMap(typeof(T),
				(type, columnName) =>
				{
					var ret = type.GetProperties().FirstOrDefault(prop => GetDescriptionFromAttribute(prop) == columnName.ToLower());

					return ret;
				});

			Dapper.SqlMapper.SetTypeMap(typeof(T), map);
		}

		private void ResetTypeMap<T>()
		{
			// Passing null removes the custom map, so other callers of T go back to Dapper's
			// default name matching.
			Dapper.SqlMapper.SetTypeMap(typeof(T), null);
		}
		#endregion

		#region Parameters

		private OracleDynamicParameters AddRefCursorParameter(string refCursorName, OracleDynamicParameters args)
		{
			// An empty name returns null without touching args; callers ignore the return value
			// and keep their own parameter object, so the command simply has no cursor parameter.
			if (string.IsNullOrEmpty(refCursorName))
				return null;

			return AddRefCursorParameter(new string[] { refCursorName }, args);
		}

		private OracleDynamicParameters AddRefCursorParameter(string[] refCursorNames, OracleDynamicParameters args)
		{
			args = args ?? new OracleDynamicParameters();
			if (refCursorNames != null)
			{
				for (int i = 0; i < refCursorNames.Length; i++)
				{
					// Each name becomes an output RefCursor with no input value; Dapper reads the
					// returned cursors as result sets.
					args.Add(refCursorNames[i], null, OracleMappingType.RefCursor, ParameterDirection.Output);
				}
			}

			return args;
		}

		private OracleDynamicParameters AddLobParameter(Dictionary<string, object> parameters, OracleDynamicParameters args)
		{
			args = args ?? new OracleDynamicParameters();
			if (parameters != null)
			{
				foreach (var item in parameters)
				{
					// byte[] values are bound as Blob and every other value as Clob.
					if (item.Value.GetType().Equals(typeof(byte[])))
						args.Add(item.Key, value: item.Value, OracleMappingType.Blob);
					else
						args.Add(item.Key, value: item.Value, OracleMappingType.Clob);
				}
			}

			return args;
		}
		private OracleDynamicParameters AddOutputParameter(Dictionary<string, object> parameters, OracleDynamicParameters args)
		{
			args = args ?? new OracleDynamicParameters();
			if (parameters != null)
			{
				foreach (var item in parameters)
				{
					// Bound as InputOutput with no explicit type and a size of 2000, so the
					// caller's value is sent and the procedure's value can come back.
					args.Add(item.Key, value: item.Value, dbType: null, ParameterDirection.InputOutput, 2000);
				}
			}

			return args;
		}

		private void GetOutputParameter(Dictionary<string, object> parameters, OracleDynamicParameters oraParameters)
		{
			if (parameters != null)
			{
				// Walks every bound parameter but only overwrites keys the caller put in the
				// output dictionary, so results are returned in place in that dictionary.
				foreach (var item in oraParameters.ParameterNames)
				{
					if (parameters.ContainsKey(item))
						parameters[item] = oraParameters.Get<Object>(item);
				}
			}
		}

		#endregion

		private IEnumerable<T> Read<T>(SqlMapper.GridReader gridReader, bool mapByDescription, string refCursorName)
		{
			// The lock wraps the whole try/finally, so the map is removed before another thread
			// can take the lock.
			lock (typeMapLock)
			try
			{
				// A cursor whose status is not Success yields an empty list and the grid reader is
				// not read for it.
				var status = ((OracleParameter)gridReader.Command.Parameters[refCursorName]).Status;

				if ((status)== OracleParameterStatus.Success)
				{
					if (mapByDescription)
						SetTypeMap<T>();
					// GridReader.Read buffers by default, so all rows are mapped before the
					// finally removes the type map.
					var resp = gridReader.Read<T>();
					return resp;
				}
				else
					return new List<T>();
			}
			finally
			{
				if (mapByDescription)
					ResetTypeMap<T>();
			}
		}
		#endregion

		#region Query Methods
#pragma warning disable IDE1006 // Estilos de Nomenclatura
		#region Execute
		public void Execute(string sql)
		{
			// Without a command type, the text is run as a stored procedure name.
			Execute(sql, null, CommandType.StoredProcedure);
		}

		public void Execute(string sql, CommandType cmdType)
		{
			Execute(sql, null, cmdType);
		}

		public void Execute(string sql, Dictionary<string, object> parameters)
		{
			Execute(sql, parameters, CommandType.StoredProcedure);
		}

		public void Execute(string sql, Dictionary<string, object> parameters, CommandType cmdType)
		{
			Execute(sql, parameters, null, cmdType);
		}

		public void Execute(string sql, Dictionary<string, object> parameters, Dictionary<string, object> outParameters, CommandType cmdType)
		{
			Execute(sql, parameters, outParameters, null, cmdType);
		}
		public void Execute(string sql, Dictionary<string, object> parameters, Dictionary<string, object> outParameters, Dictionary<string, object> lobParameters, CommandType cmdType)
		{
			try
			{
				// Output parameters are added before LOB parameters, and both are added to the
				// same object that holds the caller's input values.
				var oraParameters = new OracleDynamicParameters(parameters);
				AddOutputParameter(outParameters, oraParameters);
				AddLobParameter(lobParameters, oraParameters);

				_ = Connection.Execute(sql, oraParameters, Transaction, timeout, cmdType);
				// Runs only after a successful execute, copying output values back into
				// outParameters.
				GetOutputParameter(outParameters, oraParameters);
			}
			catch (OracleException oraExc)
			{
				HandleOracleException(oraExc);
			}
			finally
			{
				// Runs on success and on failure, disposing the connection unless a transaction is
				// active.
				CloseConnection();
			}
		}

		#endregion

		#region Escalar
		public T ExecuteScalar<T>(string sql)
		{
			return ExecuteScalar<T>(sql, null);
		}

		public T ExecuteScalar<T>(string sql, Dictionary<string, object> parameters)
		{
			try
			{
				// Uses plain DynamicParameters and always runs the text as SQL, not as a
				// procedure, whatever the text is.
				var oraParameters = new DynamicParameters(parameters);

				return Connection.ExecuteScalar<T>(sql, oraParameters, Transaction, timeout, CommandType.Text);
			}
			catch (OracleException oraExc)
			{
				HandleOracleException(oraExc);
			}
			finally
			{
				CloseConnection();
			}

			return default;
		}
		#endregion

		#region Load
		public T Load<T>(string sql, string refCursorName, bool mapByDescription)
		{
			return Load<T>(sql, null, refCursorName, mapByDescription);
		}

		public T Load<T>(string sql, Dictionary<string, object> parameters, string refCursorName, bool mapByDescription)
		{
			// Returns the first mapped row, or default(T) when the cursor is empty.
			return LoadList<T>(sql, parameters, refCursorName, mapByDescription).FirstOrDefault();
		}
		#endregion

		#region Load List
		public List<T> LoadList<T>(string sql, Dictionary<string, object> parameters, string refCursorName, bool mapByDescription)
		{
			// Defaults to running a stored procedure.
			return LoadList<T>(sql, parameters, refCursorName, mapByDescription, CommandType.StoredProcedure);
		}

		public List<T> LoadList<T>(string sql, Dictionary<string, object> parameters, string refCursorName, bool mapByDescription, CommandType cmdType)
		{
			// The lock is held for the whole database call, so all LoadList calls in the process
			// run one after another, whether or not they map by description.
			lock (typeMapLock)
			try
			{
				var oraParameters = new OracleDynamicParameters(parameters);
				_ = AddRefCursorParameter(refCursorName, oraParameters);

				if (mapByDescription)
					SetTypeMap<T>();

				// Query is buffered and turned into a list before the maps are reset, so every row
				// is mapped under the description map.
				var resp = Connection.Query<T>(sql, oraParameters, Transaction, true, timeout, cmdType).ToList();

				if (mapByDescription)
					ResetTypeMap<T>();

				return resp;
			}
			catch (OracleException oraExc)
			{
				HandleOracleException(oraExc);
			}
			finally
			{
				CloseConnection();
			}

			return default;
		}

        /// <summary>
        /// Maps each row to two objects, split at the column named in splitOn, and combines them
        /// with func; always runs a stored procedure.
        /// </summary>
        public List<TReturn> LoadList<TFirst, TSecond, TReturn>(string sql, Dictionary<string, object> parameters, string refCursorName, bool mapByDescription,
            Func<TFirst, TSecond, TReturn> func, string splitOn)
        {
            lock (typeMapLock)
            try
            {
                var oraParameters = new OracleDynamicParameters(parameters);
                _ = AddRefCursorParameter(refCursorName, oraParameters);

                if (mapByDescription)
                {
                    SetTypeMap<TFirst>();
                    SetTypeMap<TSecond>();
                }

                // Both type maps stay set while this buffered query builds the full list.
                var resp = Connection.Query(sql, func, oraParameters, Transaction, true, splitOn, timeout, CommandType.StoredProcedure).ToList();

                if (mapByDescription)
                {
                    ResetTypeMap<TFirst>();
                    ResetTypeMap<TSecond>();
                }

                return resp;
            }
            catch (OracleException oraExc)
            {
                HandleOracleException(oraExc);
            }
            finally
            {
                CloseConnection();
            }

            return null;
        }

        /// <summary>
        /// Same as the two-type form, with a second split in splitOn for the third object.
        /// </summary>
        public List<TReturn> LoadList<TFirst, TSecond, TThird, TReturn>(string sql, Dictionary<string, object> parameters, string refCursorName, bool mapByDescription,
			Func<TFirst, TSecond, TThird, TReturn> func, string splitOn)
		{
			lock (typeMapLock)
			try
			{
				var oraParameters = new OracleDynamicParameters(parameters);
				_ = AddRefCursorParameter(refCursorName, oraParameters);

				if (mapByDescription)
				{
					SetTypeMap<TFirst>();
					SetTypeMap<TSecond>();
					SetTypeMap<TThird>();
				}

				var resp = Connection.Query(sql, func, oraParameters, Transaction, true, splitOn, timeout, CommandType.StoredProcedure).ToList();

				if (mapByDescription)
				{
					ResetTypeMap<TFirst>();
					ResetTypeMap<TSecond>();
					ResetTypeMap<TThird>();
				}

				return resp;
			}
			catch (OracleException oraExc)
			{
				HandleOracleException(oraExc);
			}
			finally
			{
				CloseConnection();
			}

			return null;
		}
		#endregion

		#region Load Multiple Types
		/// <summary>
		/// refCursorNames must hold at least two names, in the order the procedure returns its
		/// cursors; index 0 is read as TFirst and index 1 as TSecond. A null func gives null rather
		/// than the lists.
		/// </summary>
		public List<TReturn> LoadMultiple<TFirst, TSecond, TReturn>(string sql, Dictionary<string, object> parameters, string[] refCursorNames, bool mapByDescription,
			Func<List<TFirst>, List<TSecond>, List<TReturn>> func)
		{
			try
			{
				var oraParameters = new OracleDynamicParameters(parameters);
				_ = AddRefCursorParameter(refCursorNames, oraParameters);

				// Read takes typeMapLock itself, one cursor at a time, so this method needs no
				// lock of its own.
				var multi = Connection.QueryMultiple(sql, oraParameters, Transaction, timeout, CommandType.StoredProcedure);

				var list1 = Read<TFirst>(multi, mapByDescription, refCursorNames[0]).ToList();
				var list2 = Read<TSecond>(multi, mapByDescription, refCursorNames[1]).ToList();

				return func != null ? func(list1, list2) : null;
			}
			catch (OracleException oraExc)
			{
				HandleOracleException(oraExc);
			}
			finally
			{
				CloseConnection();
			}

			return null;
		}

		/// <summary>
		/// Three cursors, read in order from refCursorNames[0] to [2].
		/// </summary>
		public List<TReturn> LoadMultiple<TFirst, TSecond, TThird, TReturn>(string sql, Dictionary<string, object> parameters, string[] refCursorNames, bool mapByDescription,
			Func<List<TFirst>, List<TSecond>, List<TThird>, List<TReturn>> func)
		{
			try
			{
				var oraParameters = new OracleDynamicParameters(parameters);
				_ = AddRefCursorParameter(refCursorNames, oraParameters);

				var multi = Connection.QueryMultiple(sql, oraParameters, Transaction, timeout, CommandType.StoredProcedure);

				var list1 = Read<TFirst>(multi, mapByDescription, refCursorNames[0]).ToList();
				var list2 = Read<TSecond>(multi, mapByDescription, refCursorNames[1]).ToList();
				var list3 = Read<TThird>(multi, mapByDescription, refCursorNames[2]).ToList();

				return func != null ? func(list1, list2, list3) : null;
			}
			catch (OracleException oraExc)
			{
				HandleOracleException(oraExc);
			}
			finally
			{
				CloseConnection();
			}

			return null;
		}

		/// <summary>
		/// Four cursors, read in order from refCursorNames[0] to [3].
		/// </summary>
		public List<TReturn> LoadMultiple<TFirst, TSecond, TThird, TFourth, TReturn>(string sql, Dictionary<string, object> parameters, string[] refCursorNames, bool mapByDescription,
			Func<List<TFirst>, List<TSecond>, List<TThird>, List<TFourth>, List<TReturn>> func)
		{
			try
			{
				var oraParameters = new OracleDynamicParameters(parameters);
				_ = AddRefCursorParameter(refCursorNames, oraParameters);

				var multi = Connection.QueryMultiple(sql, oraParameters, Transaction, timeout, CommandType.StoredProcedure);

				var list1 = Read<TFirst>(multi, mapByDescription, refCursorNames[0]).ToList();
				var list2 = Read<TSecond>(multi, mapByDescription, refCursorNames[1]).ToList();
				var list3 = Read<TThird>(multi, mapByDescription, refCursorNames[2]).ToList();
				var list4 = Read<TFourth>(multi, mapByDescription, refCursorNames[3]).ToList();

				return func != null ? func(list1, list2, list3, list4) : null;
			}
			catch (OracleException oraExc)
			{
				HandleOracleException(oraExc);
			}
			finally
			{
				CloseConnection();
			}

			return null;
		}

		/// <summary>
		/// Five cursors, read in order from refCursorNames[0] to [4].
		/// </summary>
		public List<TReturn> LoadMultiple<TFirst, TSecond, TThird, TFourth, TFifth, TReturn>(string sql, Dictionary<string, object> parameters, string[] refCursorNames, bool mapByDescription,
			Func<List<TFirst>, List<TSecond>, List<TThird>, List<TFourth>, List<TFifth>, List<TReturn>> func)
		{
			try
			{
				var oraParameters = new OracleDynamicParameters(parameters);
				_ = AddRefCursorParameter(refCursorNames, oraParameters);

				var multi = Connection.QueryMultiple(sql, oraParameters, Transaction, timeout, CommandType.StoredProcedure);

				var list1 = Read<TFirst>(multi, mapByDescription, refCursorNames[0]).ToList();
				var list2 = Read<TSecond>(multi, mapByDescription, refCursorNames[1]).ToList();
				var list3 = Read<TThird>(multi, mapByDescription, refCursorNames[2]).ToList();
				var list4 = Read<TFourth>(multi, mapByDescription, refCursorNames[3]).ToList();
				var list5 = Read<TFifth>(multi, mapByDescription, refCursorNames[4]).ToList();

				return func != null ? func(list1, list2, list3, list4, list5) : null;
			}
			catch (OracleException oraExc)
			{
				HandleOracleException(oraExc);
			}
			finally
			{
				CloseConnection();
			}

			return null;
		}
		#endregion

		#region Load Dictionary
		/// <summary>
		/// Reads only the first row of the procedure's result and returns its columns as name and
		/// value pairs in column order, each value converted to T with Convert.ChangeType. With no
		/// row the list is empty.
		/// </summary>
		public List<KeyValuePair<string, T>> LoadDictionary<T>(string sql, Dictionary<string, object> parameters)
		{
			try
			{
				var dictionary = new Dictionary<string, T>();
				// The caller's dictionary goes to Dapper as is, without the Oracle parameter
				// wrapper or any cursor parameter.
				var table = Connection.ExecuteReader(sql, parameters, Transaction, timeout, CommandType.StoredProcedure);
				if (table.Read())
				for (int i = 0; i < table.FieldCount; i++)
				{
					// Unnamed columns get one-based names, so an unnamed third column becomes
					// "Column3"; two columns with the same name make Add throw.
					dictionary.Add(string.IsNullOrEmpty(table.GetName(i)) ? $"Column{i+1}" : table.GetName(i), (T)Convert.ChangeType(table.GetValue(i), typeof(T)));
				}

				return dictionary.ToList();
			}
			catch (OracleException oraExc)
			{
				HandleOracleException(oraExc);
			}
			finally
			{
				CloseConnection();
			}
			return null;
		}
		#endregion

        #region LoadDataSet
        /// <summary>
        /// Loads one DataTable per returned cursor, named from refCursorNames in the same order.
        /// </summary>
        public DataSet LoadDataSet(string sql, Dictionary<string, object> parameters, string[] refCursorNames)
        {
            try
            {
                var oraParameters = new OracleDynamicParameters(parameters);
                _ = AddRefCursorParameter(refCursorNames, oraParameters);

                var ds = new DataSet();
                var table = Connection.ExecuteReader(sql, oraParameters, Transaction, timeout, CommandType.StoredProcedure);
                ds.Load(table, LoadOption.OverwriteChanges, refCursorNames);
                // The reader is closed here, before the finally in this method disposes its
                // connection.
                table.Close();

                return ds;
            }
            catch (OracleException oraExc)
            {
                HandleOracleException(oraExc);
            }
            finally
            {
                CloseConnection();
            }

            return null;
        }
		#endregion
#pragma warning restore IDE1006 // Estilos de Nomenclatura
		#endregion

	}
}
