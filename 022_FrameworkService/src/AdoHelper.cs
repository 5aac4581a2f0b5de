using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Framework.Service
{
    /// <summary>
    /// Database Accessor ADO.NET
    /// </summary>
    [Serializable]
    public class AdoHelper
    {
        /// <summary>
        /// Stays null unless a subclass assigns it; the error paths test it before logging, so an
        /// instance without a logger still rethrows.
        /// </summary>
        protected ILogger logger;
        /// <summary>
        /// Every command, connection, adapter and parameter comes from this factory, so it must be
        /// set before any Execute method runs; the base class never assigns it.
        /// </summary>
        protected DbProviderFactory dbProvider = null;
        /// <summary>
        /// In seconds, copied onto each command in PrepareCommand; changing it affects only
        /// commands prepared afterwards.
        /// </summary>
        private int commandTimeout = 90;

        /// <summary>
        /// Attach array of IDbDataParameter to IDbCommand.
        /// This method will assign a value of DbNull to any parameter with a direction of
        /// InputOutput and a value of null.  
        /// This behavior will prevent default values from being used, but
        /// this will be the less common case than an intended pure output parameter (derived as InputOutput)
        /// where the user provided no input value.
        /// </summary>
        /// <param name="command">The command to which the parameters will be added</param>
        /// <param name="commandParameters">an array of IDataParameters to be added to command</param>
        private void AttachParameters(IDbCommand command, IDbDataParameter[] commandParameters)
        {
            // A null array is filtered out by PrepareCommand, but a null element inside the array
            // is not checked and fails on the Direction read.
            foreach (IDbDataParameter p in commandParameters)
            {
                //check for derived output value with no value assigned
                if ((p.Direction == ParameterDirection.InputOutput) && (p.Value == null))
                {
                    // Without this an InputOutput parameter with a null Value is sent with no
                    // value at all; DBNull makes it an explicit NULL input.
                    p.Value = DBNull.Value;
                }

                // The parameter object itself is added, so it stays attached to this command until
                // the caller's Parameters.Clear() runs.
                command.Parameters.Add(p);
            }
        }

        public int CommandTimeout
        {
            get { return commandTimeout; }
            set { commandTimeout = value; }
        }

        /// <summary>
        /// Prepare a command for execution
        /// </summary>
        /// <param name="command">IDbCommand object to be prepared</param>
        /// <param name="connection">IDbConnection to be used for the command</param>
        /// <param name="transaction">IDbTransaction which the command should participate in</param>
        /// <param name="commandText">Command text to use</param>
        /// <param name="commandParameters">Array of IDbDataParameters for the command</param>
        private void PrepareCommand(IDbCommand command, IDbConnection connection, IDbTransaction transaction, string commandText, IDbDataParameter[] commandParameters)
        {
            // Opens only when needed, so callers may pass a closed connection; an already open one
            // is reused as is.
            if (connection.State != ConnectionState.Open)
                connection.Open();

            command.Connection = connection;

            // Set per command because an IDbCommand does not inherit a timeout from the helper.
            command.CommandTimeout = commandTimeout;
            command.CommandText = commandText;

            //bind to the currently open transaction
            if (transaction != null)
            {
                // When a transaction is given it must belong to the connection passed in; callers
                // guarantee this by passing transaction.Connection.
                command.Transaction = transaction;
            }

            //bind any parameters that are passed in
            if (commandParameters != null)
            {
                AttachParameters(command, commandParameters);
            }
        }

        #region Static "ExecuteDataSet" helper metholds

        /// <summary>
        /// Execute a DbCommand (that returns a resultset) against the database specified in the connection string 
        /// and return the datatable. This function takes a connection string and assumes 
        /// All resultsets that are referred to by the output parameters of the function are associated with the same 
        /// datatable.
        /// </summary>
        /// <param name="connectionString">The connection string</param>
        /// <returns>An DataSet containing the results of the stored procedure</returns>
        public DataSet ExecuteDataSet(string connectionString, string commandText)
        {
            return ExecuteDataSet(connectionString, commandText, (IDbDataParameter[])null);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a resultset) against the database specified in the connection string 
        /// using the provided parameters. This function takes a connection string and assumes 
        /// All resultsets that are referred to by the output parameters of the function are associated with the same 
        /// datatable.
        /// </summary>
        /// <param name="connectionString">The connection string</param>
        /// <param name="commandParameters">DbParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>An DataSet containing the results of the command</returns>
        public DataSet ExecuteDataSet(string connectionString, string commandText, params IDbDataParameter[] commandParameters)
        {
            // The using block disposes the connection even when the query throws; the inner
            // overload also closes it on success.
            using (IDbConnection conn = dbProvider.CreateConnection())
            {
                conn.ConnectionString = connectionString;
                // Opened here although PrepareCommand would open it too; the state check there
                // makes the second open a no-op.
                conn.Open();
                return ExecuteDataSet(conn, commandText, commandParameters);
            }
        }

        /// <summary>
        /// Execute a DbCommand (that returns a resultset) against the database specified in the connection string 
        /// using the provided parameters. This function takes a connection string and assumes 
        /// All resultsets that are referred to by the output parameters of the function are associated with the same 
        /// datatable.
        /// </summary>
        /// <param name="connection">The coonection</param>
        /// <returns>An DataSet containing the results of the command</returns>
        public DataSet ExecuteDataSet(IDbConnection connection, string commandText)
        {
            return ExecuteDataSet(connection, commandText, (IDbDataParameter[])null);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a resultset) against the database specified in the connection string 
        /// using the provided parameters. This function takes a connection string and assumes 
        /// All resultsets that are referred to by the output parameters of the function are associated with the same 
        /// datatable.
        /// </summary>
        /// <param name="connection">The coonection</param>
        /// <param name="commandParameters">DbParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>An DataSet containing the results of the command</returns>
        public DataSet ExecuteDataSet(IDbConnection connection, string commandText, params IDbDataParameter[] commandParameters)
        {
            // A null DataSet and table name make the worker create a fresh DataSet with default
            // table names.
            return ExecuteDataSet(connection, commandText, (DataSet)null, (string)null, commandParameters);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a resultset) against a DataSet
        /// using the provided parameters. This function takes an existing DataSet 
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="commandText">Command Text or Stored Procedure Name</param>
        /// <param name="ds">an existing DataSet to use - submitting NULL will cause a new DataSet to be created</param>
        /// <param name="tableName">an optional name for the table that will be created"</param>
        /// <param name="commandParameters">DbParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>The DataSet that was passed as input filled with the results of the command</returns>
        public DataSet ExecuteDataSet(IDbConnection connection, string commandText, DataSet ds, string tableName, params IDbDataParameter[] commandParameters)
        {
            // create a command and prepare it for execution
            IDbCommand command = dbProvider.CreateCommand();
            // No transaction here, so this path cannot join one; use the IDbTransaction overload
            // for that.
            PrepareCommand(command, connection, (IDbTransaction)null, commandText, commandParameters);

            IDbDataAdapter da = dbProvider.CreateDataAdapter();
            da.SelectCommand = command;

            if (ds == (DataSet)null)
            {
                ds = new DataSet();
            }

            if (tableName != (string)null)
            {
                // Maps the adapter's default first table name "Table" to the caller's name;
                // further result sets keep the default names "Table1", "Table2" and so on.
                da.TableMappings.Add("Table", tableName);
            }

            // Fill adds to an existing DataSet rather than replacing it, so a reused ds gains rows
            // or tables.
            da.Fill(ds);
            // Detaches the parameters so the same parameter objects can be added to another
            // command without an "already contained" error.
            command.Parameters.Clear();

            // Closes the connection even if the caller passed it in open; it is not reached if
            // Fill throws.
            connection.Close();

            return ds;
        }

        public DataSet ExecuteDataSet(IDbConnection connection, string commandText, DataSet ds, string tableName)
        {
            return ExecuteDataSet(connection, commandText, ds, tableName, (IDbDataParameter[])null);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a resultset) using an existing transaction.
        /// </summary>
        /// <param name="transaction">The transaction to be used</param>
        /// <param name="commandText">Command Text or Stored Procedure Name</param>
        /// <returns>A DataSet containing the results of the command</returns>
        public DataSet ExecuteDataSet(IDbTransaction transaction, string commandText)
        {
            return ExecuteDataSet(transaction, commandText, (IDbDataParameter[])null);
        }

        public DataSet ExecuteDataSet(IDbTransaction transaction, string commandText, params IDbDataParameter[] commandParameters)
        {
            // create a command and prepare it for execution
            IDbCommand command = dbProvider.CreateCommand();
            // The connection is taken from the transaction and left open, because closing it would
            // end the transaction.
            PrepareCommand(command, transaction.Connection, transaction, commandText, commandParameters);

            // create the DataAdapter & DataSet
            IDbDataAdapter da = dbProvider.CreateDataAdapter();
            da.SelectCommand = command;

            DataSet ds = new DataSet();

            // fill the DataSet using default values for DataTable names, etc
            da.Fill(ds);

            // detach the DbParameters from the command object, so they can be used again			
            command.Parameters.Clear();

            return ds;
        }

        #endregion Static "ExecuteDataSet" helper metholds

        #region Static "ExecuteNonQuery" helper metholds

        /// <summary>
        /// Execute a DbCommand (that returns no resultset) against the database specified in the connection string.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <returns>An int representing the number of rows affected by the command</returns>
        public int ExecuteNonQuery(IDbConnection connection, string commandText)
        {
            return ExecuteNonQuery(connection, commandText, (IDbDataParameter[])null);
        }

        /// <summary>
        /// Execute a DbCommand (that returns no resultset) against the database specified in the connection string.
        /// using the provided parameters.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="commandParameters">DbParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>An int representing the number of rows affected by the command</returns>
        public int ExecuteNonQuery(IDbConnection connection, string commandText, params IDbDataParameter[] commandParameters)
        {
            int val = 0;
            try
            {
                IDbCommand cmd = dbProvider.CreateCommand();
                PrepareCommand(cmd, connection, (IDbTransaction)null, commandText, commandParameters);
                val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
            }
            catch (Exception ex)
            {
                // Clears the SqlClient pool for this connection string after any failure so broken
                // pooled connections are not reused; it assumes a SQL Server connection string
                // whatever the provider is.
                SqlServer.SqlServerConnection.ClearPool(connection);
                if (null != logger)
                {
                    // Copies the connection string without the password keys before logging it, so
                    // credentials are not written to the log.
                    DbConnectionStringBuilder safeBuilder = new DbConnectionStringBuilder();
                    safeBuilder.ConnectionString = connection.ConnectionString;
                    safeBuilder.Remove("password");
                    safeBuilder.Remove("pwd");
                    logger.InfoFormat("Current connection string is:{0}", safeBuilder.ConnectionString);
                    logger.Error(ex.Message, ex);
                }

                // Rethrows with the original stack after logging; the finally block still closes
                // the connection.
                throw;
            }
            finally
            {
                // Always closes, so the connection cannot be used for a later call on the same
                // open session.
                connection.Close();
            }
            return val;
        }

        /// <summary>
        /// Execute a DbCommand (that returns no resultset) using an existing SQL Transaction 
        /// using the provided parameters.
        /// </summary>
        /// <param name="transaction">An existing SQL Transaction</param>
        /// <returns>An int representing the number of rows affected by the command</returns>
        public int ExecuteNonQuery(IDbTransaction transaction, string commandText)
        {
            return ExecuteNonQuery(transaction, commandText, (IDbDataParameter[])null);
        }

        /// <summary>
        /// Execute a DbCommand (that returns no resultset) using an existing SQL Transaction 
        /// using the provided parameters.
        /// </summary>
        /// <param name="transaction">An existing SQL Transaction</param>
        /// <param name="commandText">The stored procedure name or T-SQL command</param>
        /// <param name="commandParameters">DbParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>An int representing the number of rows affected by the command</returns>
        public int ExecuteNonQuery(IDbTransaction transaction, string commandText, params IDbDataParameter[] commandParameters)
        {
            IDbCommand command = dbProvider.CreateCommand();
            PrepareCommand(command, transaction.Connection, transaction, commandText, commandParameters);
            // Leaves the connection open since the transaction still needs it; commit or rollback
            // is up to the caller.
            int val = command.ExecuteNonQuery();
            command.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// Execute a DbCommand (that returns no resultset) against the database specified in the connection string.
        /// </summary>
        /// <param name="connectionString">The connection string</param>
        /// <returns>An int representing the number of rows affected by the command</returns>
        public int ExecuteNonQuery(string connectionString, string commandText)
        {
            return ExecuteNonQuery(connectionString, commandText, (IDbDataParameter[])null);
        }

        /// <summary>
        /// Execute a DbCommand (that returns no resultset) against the database specified in the connection string.
        /// using the provided parameters.
        /// </summary>
        /// <param name="connectionString">The connection string</param>
        /// <param name="commandParameters">DbParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>An int representing the number of rows affected by the command</returns>
        public int ExecuteNonQuery(string connectionString, string commandText, params IDbDataParameter[] commandParameters)
        {
            using (IDbConnection conn = dbProvider.CreateConnection())
            {
                conn.ConnectionString = connectionString;
                conn.Open();
                return ExecuteNonQuery(conn, commandText, commandParameters);
            }
        }

        #endregion Static "ExecuteNonQuery" helper metholds

        #region Static "ExecuteReader" helper metholds

        /// <summary>
        /// Decides whether the returned reader closes the connection when it is closed.
        /// </summary>
        enum ConnectionOwnership
        {
            /// <summary>Connection is owned and managed by ADO.NET</summary>
            Internal,
            /// <summary>Connection is owned and managed by the caller</summary>
            External
        }

        // Create and prepare a IDbCommand, and call ExecuteReader with the appropriate CommandBehavior.
        private IDataReader ExecuteReader(IDbConnection connection, IDbTransaction transaction, string commandText, IDbDataParameter[] commandParameters, ConnectionOwnership connectionOwnership)
        {
            IDbCommand cmd = dbProvider.CreateCommand();
            PrepareCommand(cmd, connection, transaction, commandText, commandParameters);
            IDataReader dataReader;

            if (connectionOwnership == ConnectionOwnership.External)
            {
                // A caller-owned connection stays open after the reader closes; the caller must
                // close it.
                dataReader = cmd.ExecuteReader();
            }
            else
            {
                // The helper created this connection, so closing the reader is the only way it
                // gets closed.
                dataReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }

            // Clearing parameters while the reader is open does not affect it, but output
            // parameter values are only filled in once the reader is closed, so they stay attached.
            if (commandParameters == null || Array.TrueForAll(commandParameters, p => p.Direction == ParameterDirection.Input))
                cmd.Parameters.Clear();

            return dataReader;
        }

        public IDataReader ExecuteReader(string connectionString, string commandText)
        {
            return ExecuteReader(connectionString, commandText, (IDbDataParameter[])null);
        }

        public IDataReader ExecuteReader(string connectionString, string commandText, params IDbDataParameter[] commandParameters)
        {
            // Not in a using block: the connection must outlive this method and is closed through
            // the returned reader.
            IDbConnection conn = dbProvider.CreateConnection();
            conn.ConnectionString = connectionString;
            conn.Open();
            try
            {
                return ExecuteReader(conn, (IDbTransaction)null, commandText, commandParameters, ConnectionOwnership.Internal);
            }
            catch
            {
                // If we fail to return the IDataReader, we need to close the connection ourselves
                conn.Close();
                // On success ownership passes to the reader, so only the failure path closes the
                // connection here.
                throw;
            }
        }

        public IDataReader ExecuteReader(IDbConnection connection, string commandText)
        {
            return ExecuteReader(connection, commandText, (IDbDataParameter[])null);
        }

        public IDataReader ExecuteReader(IDbConnection connection, string commandText, params IDbDataParameter[] commandParameters)
        {
            // External because the caller supplied the connection and decides its lifetime.
            return ExecuteReader(connection, (IDbTransaction)null, commandText, commandParameters, ConnectionOwnership.External);
        }

        public IDataReader ExecuteReader(IDbTransaction transaction, string commandText)
        {
            return ExecuteReader(transaction, commandText, (IDbDataParameter[])null);
        }

        public IDataReader ExecuteReader(IDbTransaction transaction, string commandText, params IDbDataParameter[] commandParameters)
        {
            // External because closing the connection would end the caller's transaction.
            return ExecuteReader(transaction.Connection, transaction, commandText, commandParameters, ConnectionOwnership.External);
        }

        #endregion Static "ExecuteReader" helper metholds

        #region Static "ExecuteScalar" helper metholds

        /// <summary>
        /// Execute a DbCommand (that returns a 1x1 resultset) against the database specified in the connection string.
        /// </summary>
        /// <param name="connectionString">The connection string</param>
        /// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
        public object ExecuteScalar(string connectionString, string commandText)
        {
            return ExecuteScalar(connectionString, commandText, (IDbDataParameter[])null);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a 1x1 resultset) against the database specified in the connection string
        /// using the provided parameters.
        /// </summary>
        /// <param name="connectionString">The connection string</param>
        /// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
        public object ExecuteScalar(string connectionString, string commandText, params IDbDataParameter[] commandParameters)
        {
            // Disposed on exit; the inner overload also closes it in its finally block.
            using (IDbConnection conn = dbProvider.CreateConnection())
            {
                conn.ConnectionString = connectionString;
                conn.Open();
                return ExecuteScalar(conn, commandText, commandParameters);
            }
        }

        /// <summary>
        /// Execute a DbCommand (that returns a 1x1 resultset) against the database specified in the connection string.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
        public object ExecuteScalar(IDbConnection connection, string commandText)
        {
            return ExecuteScalar(connection, commandText, (IDbDataParameter[])null);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a 1x1 resultset) against the database specified in the connection string.
        /// using the provided parameters.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
        public object ExecuteScalar(IDbConnection connection, string commandText, params IDbDataParameter[] commandParameters)
        {
            object val = null;
            try
            {
                IDbCommand cmd = dbProvider.CreateCommand();
                PrepareCommand(cmd, connection, (IDbTransaction)null, commandText, commandParameters);
                val = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
            }
            catch (Exception ex)
            {
                // Same pool reset as ExecuteNonQuery, but here the connection string is not
                // logged.
                SqlServer.SqlServerConnection.ClearPool(connection);
                if (null != logger)
                    logger.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                connection.Close();
            }
            return val;
        }

        /// <summary>
        /// Execute a DbCommand (that returns a 1x1 resultset) against the specified IDbTransaction
        /// using the provided parameters.
        /// </summary>
        /// <param name="transaction">A IDbTransaction to use for the command</param>
        /// <param name="commandText">The stored procedure name or T-SQL command</param>
        /// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
        public object ExecuteScalar(IDbTransaction transaction, string commandText)
        {
            return ExecuteScalar(transaction, commandText, (IDbDataParameter[])null);
        }

        /// <summary>
        /// Execute a DbCommand (that returns a 1x1 resultset) against the specified IDbTransaction
        /// using the provided parameters.
        /// </summary>
        /// <param name="transaction">A IDbTransaction to use for the command</param>
        /// <param name="commandText">The stored procedure name or T-SQL command</param>
        /// <param name="commandParameters">DbParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
        public object ExecuteScalar(IDbTransaction transaction, string commandText, params IDbDataParameter[] commandParameters)
        {
            IDbCommand cmd = dbProvider.CreateCommand();
            PrepareCommand(cmd, transaction.Connection, transaction, commandText, commandParameters);
            // Returns null when there is no row and DBNull when the first column is NULL, so
            // callers should check both before converting.
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        #endregion Static "ExecuteScalar" helper metholds
    }  
}
