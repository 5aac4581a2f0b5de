/*
 * Static helpers that the configuration actions use to inspect and prepare a SQL Server: listing
 * instances, checking whether an instance, database or user exists, creating and dropping
 * databases, creating logins and granting them database and server roles, and testing a connection
 * string. Each database method opens its own connections from the string it is given, so calls
 * share no state. Several calls run system stored procedures, tolerate a few specific SqlException
 * numbers and rethrow the rest.
 */
using System.Data;
using System.IO;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Windows.Forms;
using ConfigWizard.Properties;

namespace IxmeTor.ConfigWizard.Helpers
{
    //辅助类：在配置时，用于向SQLServer数据库添加操作用户
    public class SqlConfig
    {
        //列出所有可用的SQLServer实例
        public static System.Collections.ArrayList ListSqlServerName()
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();

            // Each row gives ServerName alone for a default instance or ServerName\InstanceName
            // for a named one, for example PC1\SQLEXPRESS.
            using (DataTable table = System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources())
            {
                if (table != null)
                {

                    foreach (DataRow row in table.Rows)
                    {
                        string InstanceName = row["InstanceName"].ToString();
                        if (string.IsNullOrEmpty(InstanceName))
                            list.Add(row["ServerName"].ToString());
                        else
                            list.Add(row["ServerName"].ToString() + "\\" + InstanceName);
                    }
                }
            }
            // Returns null rather than an empty list when nothing is found, so callers must check
            // for null.
            return (list.Count > 0) ? list : null;
        }

        //检查输入的SQLServer实例是否存在

        public static bool CheckSqlServerNameExists(string sqlserverName)
        {
            // Once re becomes true, the !re guards skip the remaining names, so the first match
            // decides the result.
            bool re = false;
            // Only reads the local registry, so remote servers are never reported as existing; if
            // SQL Server is not installed the key is missing and this returns false.
            Microsoft.Win32.RegistryKey localkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server");
            if (localkey == null)
                return false;
            // InstalledInstances holds the local instance names, for example MSSQLSERVER for the
            // default instance.
            string[] names = (string[])localkey.GetValue("InstalledInstances");

            if (names.Length > 0)
            {
                foreach (string name in names)
                {
                    // The default instance MSSQLSERVER matches only the bare machine name or
                    // "(local)"; named instances must be "MACHINE\name" or ".\name". Comparison is
                    // case-sensitive.
                    if (!re && name == "MSSQLSERVER")
                        re = (System.Environment.MachineName == sqlserverName || sqlserverName == "(local)");
                    else if (!re &&
                        (sqlserverName == System.Environment.MachineName + "\\" + name ||
                        sqlserverName == ".\\" + name))
                    {
                        re = true;
                    }
                }
            }
            return re;
        }

        //检查输入数据库是否存在
        public static bool CheckDatabaseExists(string databaseName, string connectionString)
        {
            // A null name is reported as absent without opening a connection.
            if (databaseName == null)
            {
                return false;
            }

            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                // Closing brackets are doubled so the name stays inside the [ ] delimiters; for
                // example, a]b becomes [a]]b].
                SqlCommand cmd = new SqlCommand(string.Format("exec sp_helpdb [{0}]", databaseName.Replace("]", "]]")), con);
                string str = string.Empty;

                con.Open();
                try
                {
                    // sp_helpdb returns the database name in the first column of its first result
                    // set, and ExecuteScalar reads that value.
                    str = (string)cmd.ExecuteScalar();
                }
                catch (SqlException exception)
                {
                    if (exception.Number != 15010) // not found
                    {
                        throw exception;
                    }
                }
                con.Close();

                // The comparison ignores case, so Sales matches a returned SALES. On error 15010
                // str stays empty, and the result is false.
                return str != null && str.ToLower() == databaseName.ToLower();
            }
            finally
            {
                if (con != null) ((System.IDisposable)con).Dispose();
            }
        }

        //检查登录账户是否存在
        public static bool CheckUserExists(string userName, string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand("sp_helpuser", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // sp_helpuser returns the user name in the first column, and ExecuteScalar reads
                // it.
                cmd.Parameters.Add("@name_in_db", SqlDbType.NVarChar, 128).Value = userName;
                string str = string.Empty;
                conn.Open();
                try
                {
                    str = (string)cmd.ExecuteScalar();
                }
                catch (SqlException exception)
                {
                    // Errors 15008 and 15198 leave str empty, so the method reports false; any
                    // other SqlException propagates.
                    if ((exception.Number != 15008) && (exception.Number != 15198))
                    {
                        throw exception;
                    }
                }
                conn.Close();
                // Unlike CheckDatabaseExists, this comparison is case-sensitive, so Admin does not
                // match a returned admin.
                return (str == userName);
            }
        }

        //创建数据
        public static void CreateDatabase(string databaseName, string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                // Brackets are escaped the same way as in CheckDatabaseExists. With no file
                // clause, the server places the database files in its default locations.
                SqlCommand command = new SqlCommand(string.Format("create database [{0}]", databaseName.Replace("]", "]]")), con);
                con.Open();
                command.ExecuteNonQuery();
                con.Close();
            }
        }

        //向SQLServer数据库添加标准登录账户
        public static void CreateStandardLoginAccount(string connectionString, string userName, string password, string defaultDb)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand("sp_addlogin", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlCommand cmd2 = new SqlCommand("sp_grantdbaccess", conn);
                cmd2.CommandType = CommandType.StoredProcedure;
                SqlCommand cmd3 = new SqlCommand("sp_addrolemember", conn);
                cmd3.CommandType = CommandType.StoredProcedure;
                SqlCommand cmd4 = new SqlCommand("sp_addsrvrolemember", conn);
                cmd4.CommandType = CommandType.StoredProcedure;
                // The four procedures run in order on one connection: create the login with the
                // given default database and us_english, map it into the connection's current
                // database, make it db_owner there, then add it to sysadmin. No transaction is
                // used, so a failure at any step stops the rest and keeps the earlier steps.
                conn.Open();
                cmd.Parameters.Add("@loginame", SqlDbType.NVarChar, 0x80).Value = userName;
                cmd.Parameters.Add("@passwd", SqlDbType.NVarChar, 0x80).Value = password;
                cmd.Parameters.Add("@defdb", SqlDbType.NVarChar, 0x80).Value = defaultDb;
                cmd.Parameters.Add("@deflanguage", SqlDbType.NVarChar, 0x80).Value = "us_english";
                cmd2.Parameters.Add("@loginame", SqlDbType.NVarChar, 0x80).Value = userName;
                cmd2.Parameters.Add("@name_in_db", SqlDbType.NVarChar, 0x80).Value = userName;
                cmd3.Parameters.Add("@rolename", SqlDbType.NVarChar, 0x80).Value = "db_owner";
                cmd3.Parameters.Add("@membername", SqlDbType.NVarChar, 0x80).Value = userName;
                cmd4.Parameters.Add("@loginame", SqlDbType.NVarChar, 0x80).Value = userName;
                cmd4.Parameters.Add("@rolename", SqlDbType.NVarChar, 0x80).Value = "sysadmin";
                try
                {
                    cmd.ExecuteNonQuery();
                    cmd2.ExecuteNonQuery();
                    cmd3.ExecuteNonQuery();
                    cmd4.ExecuteNonQuery();
                }
                catch (SqlException exception)
                {
                    throw exception;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        //向SQLServer数据库添加当前Windows账户
        public static void CreateTrustedLoginAccount(string connectionString, string userName)
        {
            // Grants a Windows account a login, then database access, sysadmin and db_owner, each
            // on a fresh connection. The sp_grantlogin step has no catch, so a SqlException there
            // ends the method. The later steps each tolerate one error number and continue.
            string sqlUserName = userName;
            SqlConnection myConnArguments = new SqlConnection(connectionString);
            // One command object is reused for all four calls. Parameters.Clear is needed before
            // each reuse because the procedures take different parameter names.
            SqlCommand myCommand = new SqlCommand("sp_grantlogin", myConnArguments); myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add("@loginame", SqlDbType.NVarChar, 128).Value = userName;
            myConnArguments.Open();
            myCommand.ExecuteNonQuery();
            myConnArguments.Close();

            try
            {
                myConnArguments = new SqlConnection(connectionString);
                myConnArguments.Open();
                myCommand.Connection = myConnArguments;
                myCommand.Parameters.Clear();
                myCommand.CommandText = "sp_grantdbaccess";
                myCommand.Parameters.Add("@loginame", SqlDbType.NVarChar, 128).Value = userName;
                myCommand.Parameters.Add("@name_in_db", SqlDbType.NVarChar, 128).Value = sqlUserName;
                myCommand.ExecuteNonQuery();
                myConnArguments.Close();
            }
            catch (SqlException ex)
            {
                // Error 15023 is ignored and the method goes on to the role grants; any other
                // SqlException ends it.
                if (ex.Number != 15023)
                    throw ex;
            }
            try
            {
                myConnArguments = new SqlConnection(connectionString);
                myConnArguments.Open();
                myCommand.Connection = myConnArguments;
                myCommand.Parameters.Clear();
                myCommand.CommandText = "sp_addsrvrolemember";
                myCommand.Parameters.Add("@rolename", SqlDbType.NVarChar, 128).Value = "sysadmin";
                myCommand.Parameters.Add("@loginame", SqlDbType.NVarChar, 128).Value = sqlUserName;
                myCommand.ExecuteNonQuery();
                myConnArguments.Close();
            }
            catch (SqlException ex)
            {
                // Error 15410 is ignored here and also in the db_owner step below.
                if (ex.Number != 15410)
                    throw ex;
            }
            try
            {
                myConnArguments = new SqlConnection(connectionString);
                myConnArguments.Open();
                myCommand.Connection = myConnArguments;
                myCommand.Parameters.Clear();
                myCommand.CommandText = "sp_addrolemember";
                myCommand.Parameters.Add("@rolename", SqlDbType.NVarChar, 128).Value = "db_owner";
                myCommand.Parameters.Add("@membername", SqlDbType.NVarChar, 128).Value = sqlUserName;
                myCommand.ExecuteNonQuery();
                myConnArguments.Close();
            }
            catch (SqlException ex)
            {
                if (ex.Number != 15410)
                    throw ex;
            }

        }

        //向目标数据库添加用户
        public static void CreateUserInDb(string connectionString, string userName)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand("sp_adduser", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                cmd.Parameters.Add("@loginame", SqlDbType.NVarChar, 0x80).Value = userName;
                cmd.Parameters.Add("@name_in_db", SqlDbType.NVarChar, 0x80).Value = userName;
                // The new user is placed in db_owner through @grpname. Error 15405 is ignored, and
                // any other SqlException is rethrown.
                cmd.Parameters.Add("@grpname", SqlDbType.NVarChar, 0x80).Value = "db_owner";
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException exception)
                {
                    if (exception.Number != 15405)
                    {
                        throw exception;
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        //删除数据库
        public static void DropDatabase(string databaseName, string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // Uses the same bracket escaping as CreateDatabase. The server refuses the drop
                // while other sessions are using the database.
                SqlCommand cmd = new SqlCommand(string.Format("drop database [{0}]", databaseName.Replace("]", "]]")), conn);
                conn.Open();
                cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        //执行查询语句
        public static void ExecuteSql(string SqlConnectionString, string sql)
        {
            Stream stream = null;
            StreamReader reader = null;
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(SqlConnectionString);
                SqlCommand cmd = new SqlCommand();
                conn.Open();

                cmd.Connection = conn;
                cmd.CommandType = CommandType.Text;
                // The whole string is sent as one batch. A script with GO lines would first need
                // splitting into batches, as ReadNextStatementFromStream does.
                cmd.CommandText = sql;

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        // 判断登录是否是dbo登录
        public static bool IsLoginDbo(string loginName, string connectionString)
        {
            // Any exception, including a failed connection, is swallowed and the method returns
            // false, so false also means the check could not be made.
            bool isExists = false;
            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                    // sa counts as dbo without a query, and the lowercase comparison lets SA match
                    // too.
                    if (loginName.ToLower() != "sa")
                    {
                        SqlCommand cmd = new SqlCommand("sp_helpuser", connection);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@name_in_db", SqlDbType.NVarChar, 128)).Value = loginName;
                        SqlDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            // Column 1 of the sp_helpuser result is the role name, and the user
                            // counts as dbo if any of its rows names db_owner.
                            if (reader.GetString(1) == "db_owner")
                            {
                                isExists = true;
                            }
                        }
                    }
                    else
                        isExists = true;
                    connection.Close();
                    return isExists;
                }
            }
            catch (System.Exception)
            {
            }
            return isExists;
        }

        /// <summary>
        /// Reads lines until one that is only GO (any case, surrounding spaces ignored) or until
        /// end of input, and returns the lines joined with CRLF without the GO line. At end of
        /// input with nothing gathered it returns null, while a GO with nothing before it returns
        /// an empty string. Example: the lines create table t, go, select 1 give the first
        /// statement on one call, select 1 on the next, then null.
        /// </summary>
        private static string ReadNextStatementFromStream(StreamReader reader)
        {
            try
            {
                string sql;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                while (true)
                {
                    sql = reader.ReadLine(); //读取一行
                    if (sql == null)
                    {//读到最后一行

                        //返回读取的字符
                        if (sb.Length > 0) //判断是否读取到字符
                        {
                            return sb.ToString();
                        }
                        else
                        {
                            return null;
                        }

                    }

                    if (sql.Trim().ToUpper() == "GO")
                    {//读取到GO命令后返回命令
                        break;
                    }

                    sb.AppendFormat("{0}\r\n", sql);//当前行数据加到末尾，用于返回。

                }
                return sb.ToString();
            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e.Message);
                // A read error is shown in a message box and returned as null, which callers
                // cannot tell apart from end of input.
                MessageBox.Show("Error reading next statement from input file.", "Error");
            }
            return null;
        }

        //测试数据库链接是否正确
        public static void TestConnection(string connectionString)
        {
            // Through the SQL Server provider the program's config registers as "SqlServer".
            using (DbConnection conn = DbProviderFactories.GetFactory("SqlServer").CreateConnection())
            {
                conn.ConnectionString = connectionString;
                DbCommand cmd = conn.CreateCommand();
                // Running SELECT @@VERSION only proves that the server answers this login. A bad
                // connection string or a refused login throws from Open.
                cmd.CommandText = "SELECT @@VERSION";
                conn.Open();
                cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        // 创建数据库系统用户
        public static void CreateUser(string connectionString, string userName, string password, string defaultDb)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {

                // Creates only the server login with its default database and us_english; unlike
                // CreateStandardLoginAccount it grants no database access or roles.
                SqlCommand cmd = new SqlCommand("sp_addlogin", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                cmd.Parameters.Add("@loginame", SqlDbType.NVarChar, 128).Value = userName;
                cmd.Parameters.Add("@passwd", SqlDbType.NVarChar, 128).Value = password;
                cmd.Parameters.Add("@defdb", SqlDbType.NVarChar, 128).Value = defaultDb;
                cmd.Parameters.Add("@deflanguage", SqlDbType.NVarChar, 128).Value = "us_english";


                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException exception)
                {
                    throw exception;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

    }
}
