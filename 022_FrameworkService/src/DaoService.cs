using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Framework.Service
{
    /// <summary>
    /// Adds a provider factory, a fixed server and login, and a current connection string, so the
    /// methods here need only the command text.
    /// </summary>
    [Serializable]
    public class DaoService : AdoHelper
    {
        private string connectionString;
        /// <summary>
        /// The name of the server's system database, for callers that want to connect to it.
        /// </summary>
        readonly public string DATABASE_MASTER = "master";
        private string dbServer = "(local)";
        private string uid = "sa";
        private string pwd = "";
        private bool integrated = true;

        public DaoService(ILoggerFactory log, string provider, string server, bool integrated, string uid, string pwd)
        {
            // This assignment is what enables error logging in AdoHelper; a null factory throws
            // here.
            logger = log.CreateLogger<DaoService>("Framework/DataAccess");
            this.integrated = integrated;
            dbServer = server;
            // "*" picks the SqlClient provider; any other name must be registered with
            // DbProviderFactories or GetFactory throws.
            dbProvider = DbProviderFactories.GetFactory(provider == "*" ? "System.Data.SqlClient" : provider);
            this.uid = uid;
            // "*" means an empty password; any other value is used as given.
            this.pwd = pwd != "*" ? pwd : string.Empty;
        }

        #region basic thing...

        /// <summary>
        /// Creates a database command for the inner dbprovider.
        /// </summary>
        /// <returns>A DbCommand</returns>
        public DbCommand CreateCommand()
        {
            // The constructor always sets dbProvider or throws, so a null here is only possible if
            // a subclass clears it.
            if (dbProvider != null)
            { 
                return dbProvider.CreateCommand(); 
            }
            else
            { 
                return null; 
            }
        }

        /// <summary>
        /// Creates a data adapter for the inner dbprovider.
        /// </summary>
        /// <returns>A DataAdapter</returns>
        public DbDataAdapter CreateDataAdapter()
        {
            if (dbProvider != null)
            { 
                return dbProvider.CreateDataAdapter(); 
            }
            else
            { 
                return null; 
            }
        }

        /// <summary>
        /// Creates a command builder for the inner dbprovider.
        /// </summary>
        /// <returns>A DbCommandBuilder</returns>
        public DbCommandBuilder CreateCommandBuilder()
        {
            if (dbProvider != null)
            { 
                return dbProvider.CreateCommandBuilder(); 
            }
            else
            { 
                return null; 
            }
        }

        /// <summary>
        /// Creates a database parameter for the inner dbprovider.
        /// </summary>
        /// <returns>A DbParameter.</returns>
        public IDbDataParameter CreateParameter()
        {
            if (dbProvider != null)
            { 
                return dbProvider.CreateParameter(); 
            }
            else
            { 
                return null; 
            }
        }

        #endregion 

        #region DealWithConnectionString

        /// <summary>
        /// Create a string suitable for using for connecting to specified database.
        /// </summary>
        /// <param name="server">The name of the server where the database is</param>
        /// <param name="uid">the login name</param>
        /// <param name="pwd">the password</param>
        /// <param name="database">The database/catalog to use</param>
        /// <returns>A connectionstring.</returns>
        public string MakeConnectionString(string server, string uid, string pwd, string database)
        {
            // The login is required even with integrated security, where it is not used; the
            // exception carries no parameter name.
            if (string.IsNullOrEmpty(server) || string.IsNullOrEmpty(database) || string.IsNullOrEmpty(uid)) { throw new ArgumentNullException(); }

            if (dbProvider != null)
            {
                DbConnectionStringBuilder bulder = dbProvider.CreateConnectionStringBuilder();

                // Key names follow SQL Server syntax; a provider whose builder rejects them will
                // throw here.
                bulder.Add("Initial Catalog", database);
                bulder.Add("Data Source", server);

                if (integrated)
                {
                    // With integrated security the uid and pwd arguments are ignored.
                    bulder.Add("Integrated Security", true);
                }
                else
                {
                    bulder.Add("User ID", uid);
                    bulder.Add("password", pwd);
                }

                // Connection Reset false skips the session reset when a pooled connection is
                // reused, so leftover session settings can carry over.
                bulder.Add("Connection Reset", false);
                // Pooled connections older than 5 seconds are dropped when returned to the pool.
                bulder.Add("Connection Lifetime", 5);
                bulder.Add("Max Pool Size", 300);

                return bulder.ConnectionString;
            }
            else
            { 
                return null; 
            }
        }

        /// <summary>
        /// Create a string suitable for using for connecting to specified database with preconfigured
        /// server, uid and pwd.
        /// </summary>
        /// <param name="database">The database/catalog to use</param>
        /// <returns>A connectionstring.</returns>
        public string MakeConnectionString(string database)
        {
            // Uses the server and login from the constructor, so only the database changes between
            // calls.
            return MakeConnectionString(dbServer, uid, pwd, database);
        }

        /// <summary>
        /// Connect to the specified database.
        /// </summary>
        /// <param name="database">The database to connect to.</param>
        public void Connect(string database)
        {
            // Only stores the string; no connection is opened until a query runs.
            ConnectionString = MakeConnectionString(database);
        }

        /// <summary>
        /// Gets or sets the current connection string.
        /// </summary>
        virtual internal string ConnectionString
        {
            get
            { return connectionString; }
            set
            { connectionString = value; }
        }

        #endregion

        #region Get IDbConnection.
        /// <summary>
        /// Gets a IDbConnection corresponding to the ConnectionString.
        /// </summary>
        /// <returns>The IDbConnection corresponding to the ConnectionString</returns>
        public IDbConnection GetConnection()
        {
            // Returns a closed, unowned connection; the base Execute methods open it and close it
            // when done.
            IDbConnection conn = dbProvider.CreateConnection();
            conn.ConnectionString = ConnectionString;
            return conn;
        }

        #endregion

        #region ExecuteDataSet

        /// <summary>
        /// Execute a DbCommand (that returns a resultset) and return the datatable. This
        /// function uses the current ConnectionString to define where to run the command.
        /// All resultsets that are referred to by the output parameters of the function are associated with the same
        /// datatable.
        /// </summary>
        /// <param name="commandText">The command text</param>
        /// <returns>An DataSet containing the results of the stored procedure</returns>
        new public DataSet ExecuteDataSet(string commandText)
        {
            // The new connection is closed by the base method but never disposed.
            return base.ExecuteDataSet(GetConnection(), commandText);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a resultset) against a DataSet. This function uses the current ConnectionString to define where to run the command.
        /// </summary>
        /// <param name="commandText">Command Text</param>
        /// <param name="ds">an existing DataSet to use - submitting NULL will cause a new DataSet to be created</param>
        /// <param name="tableName">an optional name for the table that will be created"</param>
        /// <returns>The DataSet that was passed as input filled with the results of the command</returns>
        new public DataSet ExecuteDataSet(string commandText, DataSet ds, string tableName)
        {
            return base.ExecuteDataSet(GetConnection(), commandText, ds, tableName);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a resultset) and return the datatable. This
        /// function uses the current ConnectionString to define where to run the command.
        /// All resultsets that are referred to by the output parameters of the function are associated with the same
        /// datatable.
        /// </summary>
        /// <param name="commandText">The command text</param>
        /// <param name="commandParameters">The parameters for the stored procedure.</param>
        /// <returns>An DataSet containing the results of the stored procedure</returns>
        public DataSet ExecuteDataSet(string commandText, params IDbDataParameter[] commandParameters)
        {
            return base.ExecuteDataSet(GetConnection(), commandText, commandParameters);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a resultset) against a DataSet. This function uses the current ConnectionString to define where to run the command.
        /// </summary>
        /// <param name="commandText">Command Text or Stored Procedure Name</param>
        /// <param name="ds">an existing DataSet to use - submitting NULL will cause a new DataSet to be created</param>
        /// <param name="tableName">an optional name for the table that will be created"</param>
        /// <param name="commandParameters">The query's parameters.</param>
        /// <returns>The DataSet that was passed as input filled with the results of the command</returns>
        public DataSet ExecuteDataSet(string commandText, DataSet ds, string tableName, params IDbDataParameter[] commandParameters)
        {
            return base.ExecuteDataSet(GetConnection(), commandText, ds, tableName, commandParameters);
        }

        #endregion

        #region ExecuteNonQuery

        /// <summary>
        /// Execute a DbCommand (that returns no resultset).
        /// </summary>
        /// <param name="commandText">The command text</param>
        /// <returns>An int representing the number of rows affected by the command</returns>
        new public int ExecuteNonQuery(string commandText)
        {
            return base.ExecuteNonQuery(GetConnection(), commandText);
        }

        /// <summary>
        /// Execute a DbCommand (that returns no resultset).
        /// </summary>
        /// <param name="commandText">The command text</param>
        /// <param name="commandParameters">The SQL parameters.</param>
        /// <returns>An int representing the number of rows affected by the command</returns>
        public int ExecuteNonQuery(string commandText, params IDbDataParameter[] commandParameters)
        {
            return base.ExecuteNonQuery(GetConnection(), commandText, commandParameters);
        }

        #endregion

        #region ExecuteReader
        /// <summary>
        /// Execute a DbCommand (that returns a resultset).
        /// </summary>
        /// <returns>A IDataReader.</returns>
        new public IDataReader ExecuteReader(string commandText)
        {
            // Passes the string rather than a connection, so the reader owns its connection and
            // closing it releases the connection.
            return base.ExecuteReader(ConnectionString, commandText);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a resultset).
        /// </summary>
        /// <param name="commandText">The command text.</param>
        /// <param name="commandParameters">The query's parameter.</param>
        /// <returns>A IDataReader.</returns>
        public IDataReader ExecuteReader(string commandText, params IDbDataParameter[] commandParameters)
        {
            return base.ExecuteReader(ConnectionString, commandText, commandParameters);
        }
        #endregion ExecuteReader

        #region ExecuteScalar

        /// <summary>
        /// Execute a DbCommand (that returns a 1x1 resultset).
        /// </summary>
        /// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
        new public object ExecuteScalar(string commandText)
        {
            return base.ExecuteScalar(GetConnection(), commandText);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a 1x1 resultset).
        /// </summary>
        /// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
        public object ExecuteScalar(string commandText, params IDbDataParameter[] commandParameters)
        {
            return base.ExecuteScalar(GetConnection(), commandText, commandParameters);
        }

        #endregion

        #region Parameter
        /// <summary>
        /// Initializes a new instance of the IDbDataParameter class.
        /// </summary>
        /// <param name="parameterName">Name of the IDbDataParameter.</param>
        /// <param name="dbType">One of the DbType values.</param>
        /// <returns>DbParameter object.</returns>
        public IDbDataParameter CreateParameter(string parameterName, DbType dbType)
        {
            // A size of -1 means the size is left to the provider, because only positive sizes are
            // set.
            return CreateParameter(parameterName, dbType, -1, null);
        }

        /// <summary>
        /// Initializes a new instance of the IDbDataParameter class.
        /// </summary>
        /// <param name="parameterName">Name of the IDbDataParameter.</param>
        /// <param name="dbType">One of the DbType values.</param>
        /// <param name="sourceColumn">The name of the source column.</param>		
        /// <returns>IDbDataParameter object.</returns>
        public IDbDataParameter CreateParameter(string parameterName, DbType dbType, string sourceColumn)
        {
            return CreateParameter(parameterName, dbType, -1, sourceColumn);
        }

        /// <summary>
        /// Initializes a new instance of the IDbDataParameter class.
        /// </summary>
        /// <param name="parameterName">Name of the IDbDataParameter.</param>
        /// <param name="dbType">One of the DbType values.</param>
        /// <param name="size">The length of the parameter.</param>
        /// <returns>IDbDataParameter object.</returns>
        public IDbDataParameter CreateParameter(string parameterName, DbType dbType, int size)
        {
            return CreateParameter(parameterName, dbType, size, null);
        }

        /// <summary>
        /// Initializes a new instance of the IDbDataParameter class.
        /// </summary>
        /// <param name="parameterName">Name of the IDbDataParameter.</param>
        /// <param name="dbType">One of the DbType values.</param>
        /// <param name="size">The length of the parameter.</param>
        /// <param name="sourceColumn">The name of the source column.</param>
        /// <returns>IDbDataParameter object.</returns>
        public IDbDataParameter CreateParameter(string parameterName, DbType dbType, int size, string sourceColumn)
        {
            return CreateParameter(parameterName, dbType, size, sourceColumn, ParameterDirection.Input);
        }

        /// <summary>
        /// Initializes a new instance of the IDbDataParameter class.
        /// </summary>
        /// <param name="parameterName">Name of the IDbDataParameter.</param>
        /// <param name="dbType">One of the DbType values.</param>
        /// <param name="size">The length of the parameter.</param>
        /// <param name="sourceColumn">The name of the source column.</param>
        /// <param name="direction">One of the ParameterDirection values.</param>
        /// <returns>IDbDataParameter object.</returns>
        public IDbDataParameter CreateParameter(string parameterName, DbType dbType, int size, string sourceColumn, ParameterDirection direction)
        {
            // A null from CreateParameter would throw on the next line.
            IDbDataParameter param = CreateParameter();

            param.ParameterName = parameterName;
            param.DbType = dbType;
            // A zero or negative size keeps the provider default.
            if (size > 0) param.Size = size;

            if (sourceColumn != null) param.SourceColumn = sourceColumn;

            param.Direction = direction;

            return param;
        }

        #endregion

    }
}
