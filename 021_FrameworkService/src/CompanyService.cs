/*
 * Manages accounting sets, each a SQL Server database paired with a Company record kept in the
 * object database "Company". The constructor reads the data and backup paths from the register
 * service, replaces ${root} with the server path, and then lets SetDBPath switch both to paths set
 * in Ioc.config. Create and Upgrade first initialise the rails definitions, then run the drop,
 * create, insert, alter and procedure statements from BuildSqlService through DaoServiceEx, and
 * write every statement run to a script file. Backup appends a JSON trailer with a five-byte
 * length marker to each .bak file, which GetBackupFiles reads back to list backups. Changes to
 * lock state and registration raise the two events, and the log methods split the rolling log
 * files into entries with a regular expression.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Data;

using Nii.JSON;
using Framework;

namespace Framework.Service
{
    /// <summary>
    /// 公司管理服务
    /// </summary>
    [Serializable]
    public class CompanyService : ICompanyService
    {
        /// <summary>帐套库名字</summary>
        private const string DatabaseName ="Company";

        /// <summary>
        /// Appended as the extension of every backup file that Backup writes, and used as the
        /// "*.bak" search pattern in GetBackupFiles; ExFile also uses it as the prefix of its
        /// temporary file name.
        /// </summary>
        private const string BACKUP_FILE_EXT = "bak";

        /// <summary>普通数据库路径及文件名</summary>
        private string dbPath = "company-data";

        /// <summary>备份数据路径及文件名</summary>
        private string backupPath = "backup-data";

        /// <summary>服务运行节点的备份目录</summary>
        private string backupPath_ex = string.Empty;

        /// <summary>数据库文件目录是否为Framwork 本地,Ioc中指定了其他的路径</summary>
        private bool isDBInLocal = true;

        /// <summary>服务运行节点的路径</summary>
        private string dbPath_ex = string.Empty;

        /// <summary>查看日志用途，日志文件年份名</summary>
        private string regexString = "(?<date>\\d{4}-\\d{2}-\\d{2} \\d{2}:\\d{2}:\\d{2},\\d{3}) (?<level>(ERROR)|(INFO)|(DEBUG)|(WARN))";
        /// <summary>
        /// Folder name relative to the server path; the constructor combines it into logFilePath.
        /// </summary>
        private string logPath = "log-data";   //日志文件目录
        /// <summary>
        /// GetLogFiles uses this as a regex pattern, so it matches anywhere in a file name and its
        /// "." matches any character. A file named exactly this is dated today; any other matching
        /// file must carry eight digits (year, month, day) right after it.
        /// </summary>
        private string logFileName = "rolling-log.txt";
        /// <summary>
        /// Full log folder, set once in the constructor; GetLogFiles lists it and GetLogs confines
        /// file names to it.
        /// </summary>
        private string logFilePath = string.Empty;

        /// <summary>
        /// Object store for Company records; every list, lookup, lock change, registration and
        /// backup timestamp is read from or saved to it.
        /// </summary>
        private IObjectDatabase odb;
        /// <summary>
        /// Created first in the constructor, so that later failures there can be logged in its
        /// catch.
        /// </summary>
        private ILogger logger;

        /// <summary>
        /// Runs SQL against either master or a company database, picked by the connection string
        /// that MakeConnectionString builds from a database name.
        /// </summary>
        private DaoServiceEx dao;
        /// <summary>
        /// Supplies the "table", "procedure" and "model" definitions as JSONObject; Create and
        /// Upgrade call InitializeRails before reading them.
        /// </summary>
        private IRailsService railsService;
        /// <summary>
        /// Produces the script for a single table or procedure name; an empty or null result means
        /// nothing is run or recorded for that step.
        /// </summary>
        private BuildSqlService builderService;

        /// <summary>锁定状态改变事件</summary>
        private EventHandler<CommonEventArgs<bool>> lockedStateChanged;
        /// <summary>帐套信息改变事件</summary>
        private EventHandler companyInfoChanged;


        /// <summary>
        /// Resolves the paths before SetDBPath runs, since SetDBPath copies dbPath and backupPath
        /// into the _ex fields and only overrides them from Ioc.config. Any exception is logged and
        /// rethrown, so no half-built service is returned.
        /// </summary>
        public CompanyService(
            ILoggerFactory log,
            IObjectDatabaseService dbService, 
            DaoServiceEx dao, 
            IRailsService railsService, 
            IRegisterService registerService,
            BuildSqlService builderService)
        {
            try
            {
                this.logger = log.CreateLogger<CompanyService>("Framework/Company");
                this.builderService = builderService;
                //读出数据库路径
                dbPath = registerService.GetNodeSubItemValue(@"/System/Services/CompanyService", "Path");
                //读出备份数据路径
                backupPath = registerService.GetNodeSubItemValue(@"/System/Services/CompanyService", "BackupPath");
                //替换root路径名称
                dbPath = dbPath.Replace("${root}", Framework.CommunicationContext.DefaultHttpApplication.ServerPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar); //服务器数据目录
                // Trimming the separator and adding exactly one keeps the join clean either way:
                // with a server path "C:\app" or "C:\app\", "${root}backup-data" becomes
                // "C:\app\backup-data". The same replacement was applied to dbPath just above.
                backupPath = backupPath.Replace("${root}", Framework.CommunicationContext.DefaultHttpApplication.ServerPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
                // Unlike the data paths, the log folder is not read from the register service; it
                // is always under the server path.
                logFilePath = Path.Combine(Framework.CommunicationContext.DefaultHttpApplication.ServerPath, logPath);
                // Must follow both replacements above, because the _ex fields start as copies of
                // the resolved paths.
                this.SetDBPath();
                this.dao = dao;
                this.railsService = railsService;
                // Every Company record lives in this one database; all later reads and saves go
                // through odb.
                this.odb = dbService.OpenDatabase(DatabaseName);
            }
            catch(Exception err)
            {
                // A failure at any step, including opening the object database, ends construction
                // here.
                logger.Error("初始化CompanyService错误",err);
                throw err;
            }
        }


             /// <summary>
        /// 设置数据库文件的存储路径
        /// </summary>
        private void SetDBPath()
        {
            // Ioc.config is looked up next to the application base directory. A non-empty dbPath
            // or backupPath parameter switches the service to the external paths. Setting either
            // one flips isDBInLocal for both, so database files and backups then use the _ex
            // fields, which start as the registered paths: the one not set stays where it was.
            this.dbPath_ex = this.dbPath;
            this.backupPath_ex = this.backupPath;
            string configurationPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ioc.config");
            XmlDocument configurationDoc = new XmlDocument();
            // With no resolver, the loader does not fetch external resources that Ioc.config might
            // reference.
            configurationDoc.XmlResolver = null;
            configurationDoc.Load(configurationPath);
            // Only the first component/parameters node in the document is read; parameters of any
            // later component are not seen.
            XmlNodeList parameter = configurationDoc.SelectSingleNode(@"configuration/components/component/parameters").ChildNodes;
            if (parameter != null)
            {
                foreach (XmlNode node in parameter)
                {
                    // An empty value is ignored, so an empty dbPath element leaves the registered
                    // path in use.
                    if (node.Name == "dbPath" && node.InnerText != string.Empty)
                    {
                        if (this.isDBInLocal) this.isDBInLocal = false;
                        this.dbPath_ex = node.InnerText;
                        this.logger.Info(string.Format("The dbPath has changed to {0}", this.dbPath_ex));
                    }
                    if (node.Name == "backupPath" && node.InnerText != string.Empty)
                    {
                        if (this.isDBInLocal) this.isDBInLocal = false;
                        this.backupPath_ex = node.InnerText;
                        this.logger.Info(string.Format("The backupPath has changed to {0}", this.backupPath_ex));
                    }
                }
            }
        }

        /// <summary>转义 SQL 字符串常量</summary>
        private static string SqlLiteral(string value)
        {
            // Doubles each single quote so that the value can sit inside a '...' literal: "a'b"
            // becomes "a''b". Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>转义 SQL 标识符</summary>
        private static string SqlIdentifier(string value)
        {
            // Doubles each closing bracket so that the value can sit inside [...]: "x]y" becomes
            // "[x]]y]" once bracketed.
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>组合目录与文件名，并确认结果位于该目录之内</summary>
        private static string CombineInFolder(string folder, string name)
        {
            // The plain combination is what gets returned; the full paths below are used only for
            // the check.
            string combined = Path.Combine(folder, name);
            // An empty folder is checked as the current directory.
            string folderFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops a sibling folder with the same prefix from passing:
            // without it, "C:\backup-data2\x.bak" would start with "C:\backup-data".
            if (!folderFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                folderFull += Path.DirectorySeparatorChar;
            // GetFullPath resolves "..", so a name such as "..\x.bak" resolves to the parent
            // folder and fails the check below; a rooted name also lands outside unless it points
            // into the folder.
            string fileFull = Path.GetFullPath(Path.Combine(folderFull, name));
            // Compared without case, as Windows paths are.
            if (!fileFull.StartsWith(folderFull, StringComparison.OrdinalIgnoreCase))
                throw new Exception("文件路径无效.");
            return combined;
        }


        #region  CompanyService Members

        /// <summary>
        /// 获取帐套列表
        /// </summary>
        /// <returns></returns>
        public JSONObject GetList()
        {
            // Locked companies are left out of this list.
            return GetList(false);
        }

        /// <summary>
        /// 获取帐套列表
        /// </summary>
        /// <param name="all">是否返回已经被锁定的帐套</param>
        /// <returns></returns>
        public JSONObject GetList(bool all)
        {
            // Keys are company numbers and values come from CompanyToJSONObject, e.g.
            // {"A01":{...},"B02":{...}}.
            JSONObject jsonObject = new JSONObject();
            Company[] companys = odb.Load<Company>();

            foreach (Company company in companys)
            {
                // A locked company is included only when all is true.
                if (!company.Locked || all)
                {
                    jsonObject.put(company.Number, CompanyToJSONObject(company));
                }
            }

            return jsonObject;
        }

        /// <summary>
        /// 获取帐套信息
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public JSONObject Get(string number)
        {
            // Returns null for an unregistered number rather than throwing.
            Company company = GetCompany(number);

            if (company != null)
            {
                return CompanyToJSONObject(company);
            }
            else
            {
                return null;
            }
        }

        private Company GetCompany(string number)
        {
            Company[] companys = odb.Load<Company>(
                delegate(Company match)
                {
                    // A number is matched ignoring case, as database names are. Only the first
                    // match is returned.
                    return string.Equals(match.Number, number, StringComparison.OrdinalIgnoreCase);
                }
                );

            // An empty result becomes null, which every caller here reads as "not registered".
            if (companys.Length > 0)
            {
                return companys[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary> 判断帐套是否已登记 </summary>
        private bool Exist(string number)
        {
            // Used by GetDBList to leave out databases that already have a Company record.
            return GetCompany(number) != null;
        }

        /// <summary> 锁定 </summary>
        public void Locked(string number)
        {
            // An unregistered number is a no-op: nothing is saved and no event is raised.
            Company company = GetCompany(number);

            if (null != company)
            {
                company.Locked = true;
                odb.Save(company);

                // The record is saved before either event fires, and both events are raised with a
                // null sender; handlers get only the new lock state.
                if (lockedStateChanged != null)
                    lockedStateChanged(null, new CommonEventArgs<bool>(true));

                if (companyInfoChanged != null)
                    companyInfoChanged(null, EventArgs.Empty);
            }
        }

        /// <summary> 解除锁定 </summary>
        public void UnLocked(string number)
        {
            // Same as Locked, with the state set to false: an unknown number is ignored and both
            // events fire after the save.
            Company company = GetCompany(number);

            if (null != company)
            {
                company.Locked = false;
                odb.Save(company);

                if (lockedStateChanged != null)
                    lockedStateChanged(null, new CommonEventArgs<bool>(false));

                if (companyInfoChanged != null)
                    companyInfoChanged(null, EventArgs.Empty);
            }
        }


        /// <summary> 状态切换 </summary>
        public bool ChangeLockedState(string number)
        {
            // Returns the new lock state; an unregistered number also returns false, the same as a
            // company that has just been unlocked.
            bool ret = false;

            Company company = this.GetCompany(number);

            if (null != company)
            {
                // E.g. a locked company gives ret = false, so it is saved unlocked and the event
                // carries false.
                ret = !company.Locked;
                company.Locked = ret;
                odb.Save(company);

                if (lockedStateChanged != null)
                    lockedStateChanged(null, new CommonEventArgs<bool>(ret));

                if (companyInfoChanged != null)
                    companyInfoChanged(null, EventArgs.Empty);
            }

            return ret;
        }

        /// <summary> 锁定解锁状态改变事件 </summary>
        public event EventHandler<CommonEventArgs<bool>> LockedStateChanged
        {
            // Synchronized on an instance accessor locks this, so concurrent add and remove calls
            // cannot lose each other's handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.lockedStateChanged = (EventHandler<CommonEventArgs<bool>>)Delegate.Combine(this.lockedStateChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.lockedStateChanged = (EventHandler<CommonEventArgs<bool>>)Delegate.Remove(this.lockedStateChanged, value);
            }
        }
        /// <summary>
        /// 登记公司
        /// </summary>
        /// <param name="number">数据库代码</param>
        /// <param name="name">名称</param>
        /// <param name="note">备注</param>
        public void Register(string number, string name, string note)
        {
            // Registers with empty file paths; the version still comes from the live database.
            Register(number, name, note, string.Empty, string.Empty);
        }

        public void Register(string number, string name, string note, string dataFile, string logFile)
        {
            // VersionOfDb queries the company database itself, so this overload needs that
            // database to exist and be reachable; Restore relies on this after restoring.
            Register(number, name, note, VersionOfDb(number), dataFile, logFile);
        }

        /// <summary>
        /// For an existing record, only name and note change; version and file paths stay as first
        /// registered.
        /// </summary>
        private void Register(string number, string name, string note, string version, string dataFile, string logFile)
        {
            Company company = GetCompany(number);

            if (null != company)
            {
                company.Name = name;
                company.Note = note;
            }
            else
            {
                // Backslashes become forward slashes: "D:\db\A01_Data.MDF" is stored as
                // "D:/db/A01_Data.MDF".
                company = new Company(number, name, note, version, dataFile.Replace(@"\", "/"), logFile.Replace(@"\", "/"));
            }

            // Saved and then announced, for new and updated records alike.
            odb.Save(company);

            if (companyInfoChanged != null)
                companyInfoChanged(null, EventArgs.Empty);
        }


        /// <summary>
        /// 取消登记公司
        /// </summary>
        /// <param name="number"></param>
        public void UnRegister(string number)
        {
            // Removes only the Company record; the database itself is left alone. Delete drops the
            // database first and then calls this.
            Company company = GetCompany(number);

            if (null != company)
            {
                odb.Delete(company);
                logger.DebugFormat("UnRegister Company [{0}] success.", number);

                if (companyInfoChanged != null)
                    companyInfoChanged(null, EventArgs.Empty);
            }
        }

        /// <summary> 帐套信息改变事件 </summary>
        public event EventHandler CompanyInfoChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Serialized on the instance lock, like the LockedStateChanged accessors.
                this.companyInfoChanged = (EventHandler)Delegate.Combine(this.companyInfoChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.companyInfoChanged = (EventHandler)Delegate.Remove(this.companyInfoChanged, value);
            }
        }

        /// <summary>
        /// 创建新公司
        /// </summary>
        /// <param name="number">数据库代码</param>
        /// <param name="name">名称</param>
        /// <param name="note">备注</param>
        /// <param name="demo">是否插入演示数据</param>
        public void Create(string number, string name, string note, bool demo)
        {
            // A number of spaces only is rejected as well.
            if (number == null || number.Trim() == string.Empty)
                throw new Exception("Company number couldn't be null or empty!");

            // The local dbPath is checked and holds the script file even when the database files
            // go to dbPath_ex.
            if (!Directory.Exists(dbPath))
                throw new Exception(string.Format("Path of {0} not exists!", dbPath));

            // E.g. number "A01" with model version 1.2.3 gives "SqlScript_A01_v1.2.3.sql" in
            // dbPath.
            string filename = Path.Combine(dbPath, string.Format("SqlScript_{0}_v{1}.sql", number, this.VersionOfModel()));

            // Collects every statement as it runs; the finally block writes it whether the run
            // succeeds or fails, so after a failure the file ends at the last statement run.
            StringBuilder sqlText = new StringBuilder();
            try
            {

                // 初始化 Rails
                railsService.InitializeRails();

                sqlText.AppendLine("/**************************************************/");
                sqlText.AppendLine("/****** 以下数据库脚本由新建账套向导程序生成 ******/");
                sqlText.AppendLine("/****** 版权所有 (C) Example Corp.  ******/");
                sqlText.AppendLine("/**************************************************/");
                sqlText.AppendLine("/* 为了防止任何可能出现的数据丢失问题，您应该先仔细检查此脚本，然后再在数据库设计器的上下文之外运行此脚本。*/");
                sqlText.AppendLine();
                sqlText.AppendFormat("/************* Create Company [{0}] , Version [{1}] ***************/", number, this.VersionOfModel());
                sqlText.AppendLine();
                sqlText.AppendLine();

                logger.DebugFormat("Create Company [{0}] Start", number);

                // An existing database is not recreated; its tables are dropped and rebuilt below,
                // so its data is lost.
                if (!IsExist(number))
                {
                    CreateDb(number);
                }
                else
                {
                    logger.WarnFormat("数据库[{0}]已经存在，系统将覆盖原来的数据.", number);
                }

                // Every statement from here on runs inside the company database, not master.
                string connectionString = dao.MakeConnectionString(number);

                string sql = string.Empty;

                // Indexing this object by position yields a table name, which is also the key of
                // that table's definition, as Upgrade's optJSONObject(tableName) shows.
                JSONObject jsonObject = railsService.Get("table");

                //删除表
                sqlText.AppendLine("/* 删除表 */");
                // Every table is dropped before any is created, so no create meets a leftover
                // table from an earlier run.
                for (int i = 0; i < jsonObject.Count; i++)
                {
                    string tableName = jsonObject[i];

                    sql = builderService.DropScripts(tableName);

                    if (!string.IsNullOrEmpty(sql))
                    {
                        sqlText.AppendLine(sql);
                        dao.ExecuteNonQuery(connectionString, sql);
                    }
                }

                //创建表
                sqlText.AppendLine("/* 创建表 */");
                // For each table, creation is followed at once by its insert script; demo is
                // handed to InsertScripts for sample rows.
                for (int i = 0; i < jsonObject.Count; i++)
                {
                    string tableName = jsonObject[i];

                    sql = builderService.CreationScripts(tableName);

                    if (!string.IsNullOrEmpty(sql))
                    {
                        sqlText.AppendLine(sql);
                        dao.ExecuteNonQuery(connectionString, sql);
                    }

                    sql = builderService.InsertScripts(tableName, demo);

                    if (!string.IsNullOrEmpty(sql))
                    {
                        sqlText.AppendLine(sql);
                        dao.ExecuteNonQuery(connectionString, sql);
                    }
                }

                //创建存储过程
                CreateProcedure(sqlText, connectionString);

                //更新数据库版本
                sqlText.AppendLine("/* 更新数据库版本 */");
                // Runs after the procedures are built. It relies on a Database.Version row in
                // config, and without one the update changes nothing.
                sql = string.Format("update config set val='{0}' where name='Database.Version'", VersionOfModel());
                sqlText.AppendLine(sql);
                dao.ExecuteNonQuery(connectionString, sql);

                // Paths are built the same way as CreateDb's FILENAME values, e.g. "D:\db" and
                // "A01" give "D:\db\A01_Data.MDF" and "D:\db\A01_Log.LDF". The version passed is
                // the model version just written to config.
                Register(number, name, note, VersionOfModel(), string.Concat(isDBInLocal ? dbPath : dbPath_ex, Path.DirectorySeparatorChar, number, "_Data.MDF"),
                    string.Concat(isDBInLocal ? dbPath : dbPath_ex, Path.DirectorySeparatorChar, number, "_Log.LDF"));

                logger.InfoFormat("Create Company [{0}] success.", number);
                sqlText.AppendLine();
                sqlText.AppendFormat("/************* Create Company [{0}] success *******************/", number);
                sqlText.AppendLine();

            }
            catch (Exception err)
            {
                // The message names the script file, which the finally block is about to write.
                logger.Error(string.Format("新建[{0}]的过程中发生错误，请查看数据库脚本文件[{1}].", number, filename), err);
                throw err;
            }
            finally
            {
                try
                {
                    // Written as UTF-16. A failure here is swallowed so that it cannot replace the
                    // exception from the try block.
                    File.WriteAllText(filename, sqlText.ToString(), System.Text.Encoding.Unicode);
                }
                catch { }
            }
        }

        /// <summary>
        /// 判断数据库是否存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsExist(string name)
        {
            // Checks master's sysdatabases, so it works before the company database exists; the
            // name is escaped for the literal.
            string sql = "select count(*) as value from sysdatabases where name='" + SqlLiteral(name) + "'";
            DataSet ds = dao.ExecuteDataSet(dao.MakeConnectionString(dao.DATABASE_MASTER), sql);
            // count(*) always returns one row, so the result is true exactly when a database with
            // that name exists.
            return int.Parse(ds.Tables[0].Rows[0]["value"].ToString()) > 0;
        }

        /// <summary>
        /// 创建数据库结构
        /// </summary>
        /// <param name="number">数据库名</param>
        private void CreateDb(string number)
        {
            // {0} is the bracketed database name, {1} the path prefix without suffix, {2} the
            // collation and {3} the logical name prefix. E.g. "A01" under "D:\db" gives files
            // "D:\db\A01_Data.MDF" (3072 KB, grows 1024 KB) and "D:\db\A01_Log.LDF" (1024 KB,
            // grows 10%).
            string sql = string.Format(" "
                    + "\r\nCREATE DATABASE [{0}] ON PRIMARY "
                    + "\r\n(NAME = N'{3}_Data', FILENAME = N'{1}_Data.MDF' , SIZE = 3072KB, FILEGROWTH = 1024KB) "
                    + "\r\nLOG ON (NAME = N'{3}_Log', FILENAME = N'{1}_Log.LDF' , SIZE = 1024KB, FILEGROWTH = 10%)  {2}",
                    SqlIdentifier(number), SqlLiteral(Path.Combine(isDBInLocal ? dbPath : dbPath_ex, number)), "COLLATE Chinese_PRC_CI_AS", SqlLiteral(number));

            // Runs on master, since the target database does not exist yet.
            dao.ExecuteNonQuery(
                dao.MakeConnectionString(dao.DATABASE_MASTER),
                sql);
        }

        /// <summary>
        /// 删除旧公司
        /// </summary>
        /// <param name="number"></param>
        public void Delete(string number)
        {
            // When no such database exists, nothing is dropped, but the registration is still
            // removed below.
            if (IsExist(number))
            {
                string connectionString = dao.MakeConnectionString(dao.DATABASE_MASTER);

                // were going to kill all users from the database just to be sure that we can
                // safely drop the database
                string loadProcesses = "SELECT spid FROM sysprocesses p INNER JOIN sysdatabases d ON d.[name] = '" + SqlLiteral(number) + "' AND p.dbid = d.dbid";

                DataSet ds = dao.ExecuteDataSet(connectionString, loadProcesses);

                // we need to kill everybody
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Every session on the database is ended so that DROP is not refused for open
                    // connections; this connection is on master and is not among them.
                    dao.ExecuteNonQuery(connectionString, "KILL " + row["spid"].ToString());
                }

                dao.ExecuteDataSet(connectionString, "DROP DATABASE [" + SqlIdentifier(number) + "]");
            }

            // Runs whether or not a database was dropped.
            UnRegister(number);
        }

        /// <summary>
        /// 设置当前连接的帐套
        /// </summary>
        /// <param name="number">数据库代码</param>
        public void Connect(string number)
        {
            // The DAO is switched first; VisitOn is then stamped only for registered companies.
            dao.Connect(number);

            Company company = GetCompany(number);
            if (null != company)
            {
                company.VisitOn = DateTime.Now;
                odb.Save(company);
            }
        }

        /// <summary>
        /// 获取版本信息
        /// </summary>
        /// <param name="number"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public string Versions(string number, VersionType type)
        {
            // VersionType.All joins both as "db|model", e.g. "1.0.5|1.1.0", the form that
            // CheckUpgrade and Upgrade split on '|'.
            if (VersionType.DB == type)
            {
                return VersionOfDb(number);
            }
            else if (VersionType.Model == type)
            {
                return VersionOfModel();
            }
            else
            {
                return string.Format("{0}|{1}", VersionOfDb(number), VersionOfModel());
            }
        }

        private string VersionOfModel()
        {
            // Missing parts take defaults: major 1, minor 0 and build 0, so an empty version
            // object gives "1.0.0".
            JSONObject property = railsService.Get("model", "property");
            JSONObject version = property.getJSONObject("version");
            return string.Format("{0}.{1}.{2}", version.optInt("major", 1), version.optInt("minor", 0), version.optInt("build", 0));
        }

        private string VersionOfDb(string number)
        {
            string sql = string.Format("select val from config where name='Database.Version'");
            object obj = dao.ExecuteScalar(dao.MakeConnectionString(number), sql);
            // A null scalar is reported as "1.0.0".
            return (obj == null) ? "1.0.0" : obj.ToString();
        }

        /// <summary>
        /// 检查是否需要升级
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public string[] CheckUpgrade(string number)
        {
            // versions[0] is the database version and versions[1] the model version. E.g.
            // "1.0.5|1.1.0" gives Compare("1.1.0", "1.0.5") = true and returns both; equal
            // versions give null.
            string[] versions = this.Versions(number, VersionType.All).Split('|');

            if (this.Compare(versions[1], versions[0]))
            {
                return versions;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 比较两个版本号
        /// </summary>
        /// <param name="v1">v1版本</param>
        /// <param name="v2">v2版本</param>
        /// <returns>v1是否大于v2</returns>
        private bool Compare(string v1, string v2)
        {
            // Compares numerically part by part from the left, and the first unequal part decides.
            // Parts missing from v2 count as 0, and parts of v2 beyond v1's length are never
            // looked at. E.g. "1.2" vs "1.10" is false (2 < 10), "1.2.1" vs "1.2" is true (1 > 0),
            // and "1.2" vs "1.2.1" is false. A part that is not a number throws FormatException.
            string[] v1s = v1.Split('.');
            string[] v2s = v2.Split('.');

            for (int i = 0; i < v1s.Length; i++)
            {
                if (int.Parse(v1s[i]) > ((i >= v2s.Length) ? 0 : int.Parse(v2s[i].ToString())))
                {
                    return true;
                }
                if (int.Parse(v1s[i]) < ((i >= v2s.Length) ? 0 : int.Parse(v2s[i])))
                    return false;
            }

            return false;
        }

        /// <summary>
        /// 自动升级
        /// </summary>
        /// <param name="number"></param>
        public string Upgrade(string number)
        {
            // Runs whatever the versions are; checking first is up to the caller, using
            // CheckUpgrade.
            if (!Directory.Exists(dbPath))
                throw new Exception(string.Format("Path of {0} not exists!", dbPath));

            string[] versions = this.Versions(number, VersionType.All).Split('|');

            // E.g. "UpgradeSqlScript_A01_1.0.5-1.1.0.sql" in dbPath, written in the finally block
            // like Create's script.
            string filename = Path.Combine(dbPath, string.Format("UpgradeSqlScript_{0}_{1}-{2}.sql", number, versions[0], versions[1]));

            StringBuilder sqlText = new StringBuilder();

            try
            {
                // 初始化 Rails
                railsService.InitializeRails();

                sqlText.AppendLine("/**************************************************/");
                sqlText.AppendLine("/****** 以下数据库脚本由自动升级账套向导程序生成 **/");
                sqlText.AppendLine("/****** 版权所有 (C) Sample Corp.  ******/");
                sqlText.AppendLine("/**************************************************/");
                sqlText.AppendLine("/* 为了防止任何可能出现的数据丢失问题，您应该先仔细检查此脚本，然后再在数据库设计器的上下文之外运行此脚本。*/");
                sqlText.AppendLine();
                sqlText.AppendFormat("/************* Upgrade Company [{0}] Form V{1} to V{2} ***************/", number, versions[0], versions[1]);
                sqlText.AppendLine();
                sqlText.AppendLine();

                string sql = string.Empty;

                string connectionString = dao.MakeConnectionString(number);

                logger.InfoFormat("Upgrade {0},from version {1}->{2}", number, versions[0], versions[1]);

                JSONObject jsonObject = railsService.Get("table");

                //对每个数据表进行创建或更新的操作
                for (int i = 0; i < jsonObject.Count; i++)
                {
                    string tableName = jsonObject[i];

                    // Counts user tables with this name in the company database; 0 means the table
                    // has to be created.
                    sql = string.Format("select count(*) from dbo.sysobjects where id = object_id(N'[{0}]') and OBJECTPROPERTY(id, N'IsUserTable') = 1", tableName);

                    // A missing table is created and filled with non-demo rows only, as Create
                    // does with demo set to false.
                    if (int.Parse(dao.ExecuteScalar(connectionString, sql).ToString()) == 0)
                    {
                        sql = builderService.CreationScripts(tableName);

                        if (!string.IsNullOrEmpty(sql))
                        {
                            sqlText.AppendLine(sql);
                            dao.ExecuteNonQuery(connectionString, sql);
                        }

                        sql = builderService.InsertScripts(tableName, false);

                        if (!string.IsNullOrEmpty(sql))
                        {
                            sqlText.AppendLine(sql);
                            dao.ExecuteNonQuery(connectionString, sql);
                        }
                    }
                    else
                    {
                        // For an existing table, each column in its definition is checked and only
                        // missing ones are added. Columns are never dropped or altered, and tables
                        // are never dropped.
                        JSONObject tableJSONObject = jsonObject.optJSONObject(tableName);
                        JSONObject columns = tableJSONObject.optJSONObject("columns");

                        for (int j = 0; j < columns.Count; j++)
                        {
                            string columnName = columns[j];

                            sql = string.Format("select count(*) from sysobjects o left join syscolumns c on (o.id=c.id) where o.id=object_id(N'[{0}]') and c.name='{1}'", tableName, columnName);

                            if (int.Parse(dao.ExecuteScalar(connectionString, sql).ToString()) == 0)
                            {
                                sql = builderService.AlterTableScripts(tableName, columnName);

                                if (!string.IsNullOrEmpty(sql))
                                {
                                    sqlText.AppendLine(sql);
                                    dao.ExecuteNonQuery(connectionString, sql);
                                }
                            }
                        }

                        // Existing tables use the three-argument InsertScripts overload, unlike
                        // new tables.
                        sql = builderService.InsertScripts(tableName, false, true);
                        if (!string.IsNullOrEmpty(sql))
                        {
                            sqlText.AppendLine(sql);
                            dao.ExecuteNonQuery(connectionString, sql);
                        }
                    }
                }

                //创建存储过程
                CreateProcedure(sqlText, connectionString);

                //更新数据库版本
                sql = string.Format("update config set val='{0}' where name='Database.Version'", versions[1]);
                // The database version becomes the model version, so CheckUpgrade returns null
                // afterwards.
                sqlText.AppendLine(sql);
                dao.ExecuteNonQuery(connectionString, sql);

                logger.InfoFormat("Upgrade Company [{0}] success.", number);
                sqlText.AppendLine();
                sqlText.AppendFormat("/************* Upgrade Company [{0}] success *******************/", number);
                sqlText.AppendLine();

            }
            catch (Exception err)
            {
                logger.Error(string.Format("升级[{0}]的过程中发生错误，请查看数据库脚本文件[{1}].", number, filename), err);
                
                throw err;
            }
            finally
            {
                try
                {
                    File.WriteAllText(filename, sqlText.ToString(), System.Text.Encoding.Unicode);
                }
                catch { }
            }

            // Returned only after success, since a failure rethrows before this.
            return versions[1];
        }

        /// <summary>
        /// 创建存储过程
        /// </summary>
        /// <param name="sqlText"></param>
        /// <param name="connectionString"></param>
        private void CreateProcedure(StringBuilder sqlText, string connectionString) 
        {
            string sql = string.Empty;
            // With no procedure definitions nothing is run and no section is written to the
            // script.
            JSONObject proceduresJSONArray = railsService.Get("procedure");
            if (proceduresJSONArray != null)
            {

                //删除存储过程
                sqlText.AppendLine("/* 删除存储过程 Delete the Procedures */");
                // All procedures are dropped before any is created, so a new procedure never meets
                // an old one with the same name.
                for (int i = 0; i < proceduresJSONArray.Count; i++)
                {
                    string procName = proceduresJSONArray[i];
                    // The procedure name is also written into the script, even when there is no
                    // drop statement for it.
                    sqlText.AppendLine("/* Delete Procedure Name: " + procName + " */");
                    sql = builderService.DropProcedureScripts(procName);

                    if (!string.IsNullOrEmpty(sql))
                    {
                        sqlText.AppendLine(sql);
                        dao.ExecuteNonQuery(connectionString, sql);
                    }
                }

                //创建存储过程
                sqlText.AppendLine("/* 创建存储过程  Create the Procedures */");
                for (int i = 0; i < proceduresJSONArray.Count; i++)
                {
                    string procName = proceduresJSONArray[i];
                    sqlText.AppendLine("/* Create Procedure Name: " + procName + " */");

                    sql = builderService.CreateProcedureScripts(procName);
                    if (!string.IsNullOrEmpty(sql))
                    {
                        sqlText.AppendLine(sql);
                        dao.ExecuteNonQuery(connectionString, sql);
                    }
                }
            }
        }

        /// <summary>
        /// 备份db到file文件
        /// </summary>
        /// <param name="number"></param>
        /// <param name="fileName"></param>
        /// <param name="note"></param>
        public void Backup(string number, string fileName, string note)
        {
            try
            {
                // Checked inside the try, so this exception is logged by the catch like any other.
                if (string.IsNullOrEmpty(number) || string.IsNullOrEmpty(fileName)) throw new Exception("帐套代码或备份文件名不允许为空.");

                //文件保存在备份目录下，加入扩展名和备份信息
                string file = CombineInFolder(isDBInLocal ? backupPath : backupPath_ex, string.Format("{0}.{1}", fileName, BACKUP_FILE_EXT));
                // Existing files are never overwritten, so every backup name must be new.
                if (File.Exists(file)) throw new Exception(string.Format("备份文件{0}已存在,请重新输入备份文件名.", fileName));

                Company company = this.GetCompany(number);
                // GetCompany returns null for an unregistered number, which throws here. That
                // exception is logged below and passed on to the caller.
                string dbName = company.Number;

                // The path goes to the SQL Server instance, which writes the file, so the backup
                // folder must be reachable from that server. WITH FORMAT starts a new media set in
                // the file.
                string sql = string.Format("BACKUP DATABASE [{0}] TO DISK='{1}' WITH FORMAT", SqlIdentifier(dbName), SqlLiteral(file));

                logger.Debug(sql);
                // BACKUP runs from master, not from the database being backed up.
                dao.ExecuteNonQuery(dao.MakeConnectionString("master"), sql);

                // Each entry is written as "key":"value" (quoted by JSONObject, so that a name or note
                // with '"' or '\\' reads back), with a trailing comma. The result is the unbraced JSON
                // body that GetBackupInfo later returns and GetBackupFiles wraps in braces.
                string backupInfo = new JSONObject().put("number", number).put("backupdatetime", DateTime.Now.ToString())
                    .put("name", company.Name).put("ver", company.Ver).put("note", note).ToString().Trim('{', '}') + ",";

                // The trailer is appended only after BACKUP has finished writing the file.
                WriteBackupInfo(file, backupInfo);

                // BackupOn is set only after both the backup and its trailer have been written.
                company.BackupOn = DateTime.Now;
                odb.Save(company);
            }
            catch (Exception err)
            {
                logger.Debug(err.ToString());
                throw err;
            }
        }

        /// <summary>
        /// 获取备份文件列表
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public JSONObject GetBackupFiles(string number)
        {
            // Entries are added as text and parsed as a whole at the end.
            string backupFiles = string.Empty;
            try
            {
                int j = 0;

                //从备份文件目录取出文件列表
                string[] files = Directory.GetFiles(isDBInLocal ? backupPath : backupPath_ex, string.Format("*.{0}", BACKUP_FILE_EXT));
                foreach (string file in files)
                {
                    string backupinfo;
                    // A null or empty number lists every backup file. Otherwise only files whose
                    // trailer number matches are listed. A file without a valid trailer is skipped.
                    try { backupinfo = GetBackupInfo(file); } catch (Exception err) { logger.Debug(err.ToString()); continue; }
                    // The trailer has no braces, so they are added here; a trailer that does not
                    // parse throws here and is caught below.
                    JSONObject info = new JSONObject("{" + backupinfo + "}");
                    if (info.optString("number", "") == number || string.IsNullOrEmpty(number))
                    {
                        // Builds entries keyed 0, 1, 2... Each entry is the trailer object with an
                        // extra file key holding the bare file name, quoted by JSONObject (a name may
                        // have ',' or '"').
                        backupFiles += string.Format("{0}:{1},", (j++).ToString(), info.put("file", Path.GetFileName(file)));
                    }
                }
            }
            catch (Exception err)
            {
                // Reached when the folder cannot be listed or an entry fails to parse; entries
                // gathered up to then are still returned.
                logger.Debug(err.ToString());
            }

            // E.g. {0:{"number":"A01",...,"file":"a.bak"},1:{...},}; with no matches the result is
            // an empty object.
            return new JSONObject("{" + backupFiles + "}");
        }

        /// <summary>
        /// 获备份文件列表
        /// </summary>
        /// <returns></returns>
        public JSONObject GetBackupFiles()
        {
            // A null number lists the backups of every company.
            return this.GetBackupFiles(null);
        }

        /// <summary>
        /// 恢复数据库
        /// </summary>
        /// <param name="file"></param>
        /// <param name="number"></param>
        /// <param name="name"></param>
        /// <param name="note"></param>
        public void Restore(string file, string number, string name, string note)
        {
            if (string.IsNullOrEmpty(number) || string.IsNullOrEmpty(name)) throw new Exception("帐套代码或名称不允许为空.");
            // Checked after number and name, so a call missing both reports the number and name
            // message.
            if (string.IsNullOrEmpty(file)) throw new Exception("请指定需要恢复的备份文件.");

            //文件列表在备份目录
            file = CombineInFolder(isDBInLocal ? backupPath : backupPath_ex, file);

            if (!File.Exists(file)) throw new Exception("指定的备份文件不存在.");

            //检查公司是否存在，存在就不恢复，需要先删除后恢复
            if (this.IsExist(number)) throw new Exception("帐套已存在.");

            // RESTORE runs from master, since the target database must not exist yet.
            string connectionString = dao.MakeConnectionString("master");

            // Returns one row for each file in the backup; row 0 is taken as the data file and row
            // 1 as the log file.
            string sql = "RESTORE FILELISTONLY FROM disk='" + SqlLiteral(file) + "' ";

            DataSet ds = dao.ExecuteDataSet(connectionString, sql);

            sql = "RESTORE DATABASE [{0}] FROM DISK = '{1}' WITH MOVE '{2}' TO '{3}', MOVE '{4}' TO '{5}'";

            // Each logical file is moved to the active data folder as number.mdf and number.ldf,
            // e.g. "D:\db\A01.mdf". This naming differs from Create's "_Data.MDF" and "_Log.LDF".
            sql = string.Format(sql, SqlIdentifier(number), SqlLiteral(file),
                SqlLiteral(ds.Tables[0].Rows[0]["LogicalName"].ToString()), SqlLiteral(Path.Combine(isDBInLocal ? dbPath : dbPath_ex, number + ".mdf")),
                SqlLiteral(ds.Tables[0].Rows[1]["LogicalName"].ToString()), SqlLiteral(Path.Combine(isDBInLocal ? dbPath : dbPath_ex, number + ".ldf")));

            dao.ExecuteNonQuery(connectionString, sql);

            // This overload reads the version from the restored database through VersionOfDb, so
            // it must run after RESTORE.
            this.Register(number, name, note, Path.Combine(isDBInLocal ? dbPath : dbPath_ex, number + ".mdf"), Path.Combine(isDBInLocal ? dbPath : dbPath_ex, number + ".ldf"));

        }

        /// <summary>
        /// 删除备份
        /// </summary>
        /// <param name="file"></param>
        public void DeleteBackup(string file)
        {
            // The name must resolve inside the active backup folder; the trailer is not checked,
            // so any file there can be removed.
            string filename = CombineInFolder(isDBInLocal ? backupPath : backupPath_ex, file);
            if (!File.Exists(filename)) throw new Exception("备份文件不存在.");

            File.Delete(filename);
        }

        /// <summary>
        /// 获取数据库列表
        /// </summary>
        /// <returns></returns>
        public JSONArray GetDBList()
        {
            string dbfiles = string.Empty;

            //备份数据库时将所有的数据库列出，还原时只列数据库不存在的
            try
            {
                // Lists every database on the server, system databases included, ordered by name.
                DataSet ds = dao.ExecuteDataSet(dao.MakeConnectionString("master"), "select * from sysdatabases order by name");

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string name = dr["name"].ToString();

                    // Only databases with no Company record are kept, for example to pick one to
                    // register.
                    if (!Exist(name))
                    {
                        // Each becomes {dbname:"x",}, and the whole list is wrapped in brackets at
                        // the end.
                        dbfiles += "{" + string.Format("dbname:\"{0}\",", name) + "},";
                    }
                }
            }
            catch (Exception err)
            {
                // On failure the databases gathered so far are still returned.
                logger.Debug("Get dblist fails." + err.ToString());
            }

            return new JSONArray("[" + dbfiles + "]");
        }

        /// <summary>
        /// 依数据库名称获得帐套信息
        /// </summary>
        /// <param name="name">帐套名称</param>
        /// <returns>帐套信息JSONObject</returns>
        public JSONObject GetDBInfo(string name)
        {
            // sp_helpfile runs inside the named database; row 0 is taken as the data file and row
            // 1 as the log file.
            DataSet ds = dao.ExecuteDataSet(dao.MakeConnectionString(name), "exec sp_helpfile");

            JSONObject ret = new JSONObject();
            // File names are trimmed, as sp_helpfile can return them padded.
            ret.put("dbname", name)
                .put("dbfile", ds.Tables[0].Rows[0]["filename"].ToString().Trim())
                .put("logfile", ds.Tables[0].Rows[1]["filename"].ToString().Trim())
                .put("version", VersionOfDb(name));

            return ret;
        }

        /// <summary>
        /// 获取日志文件列表
        /// </summary>
        /// <returns>dataRow["logFileName"].ToString()、dataRow["logFilePath"].ToString()、DateTime.Parse(dataRow["logDate"].ToString())</returns>
        public DataRow[] GetLogFiles()
        {
            DataTable tempTable = new DataTable();
            tempTable.Columns.Add("logFileName", typeof(string));
            tempTable.Columns.Add("logFilePath", typeof(string));
            tempTable.Columns.Add("logDate", typeof(DateTime));

            // Throws when the log folder does not exist; subfolders are not searched.
            string[] fileLogs = Directory.GetFiles(logFilePath);
            foreach (string fileLog in fileLogs)
            {
                string fileName = Path.GetFileName(fileLog);
                if (System.Text.RegularExpressions.Regex.Match(fileName, "(" + logFileName + ")").Success)
                {
                    DataRow row = tempTable.NewRow();
                    row["logFileName"] = fileName;
                    row["logFilePath"] = Path.GetFullPath(fileLog).TrimEnd(fileName.ToCharArray());
                    if (fileName == logFileName)
                    {
                        // The live file, still being written, is dated today.
                        row["logDate"] = DateTime.Now.Date;
                    }
                    else
                    {
                        // The eight characters after the base name are read as year (4), month (2)
                        // and day (2). A shorter name throws ArgumentOutOfRangeException, and
                        // non-digits throw FormatException.
                        string logDate = row["logFileName"].ToString().Substring(logFileName.Length, 8);
                        row["logDate"] = new DateTime(int.Parse(logDate.Substring(0, 4)), int.Parse(logDate.Substring(4, 2)), int.Parse(logDate.Substring(6, 2)));
                    }
                    tempTable.Rows.Add(row);
                }
            }

            // An empty filter keeps every row, sorted by date ascending.
            return tempTable.Select("", "logDate");
        }

        /// <summary>
        /// 获取服务器端日志记录
        /// </summary>
        /// <param name="fileName">日志文件名称</param>
        /// <param name="logLevel">日志级别</param>
        /// <returns>"date"、"logdate"、"loglevel"、"logmessage"</returns>
        public DataRow[] GetLogs(string fileName, string logLevel)
        {
            // startindex and regexlen record where each header begins and how long it is, so the
            // message text between headers can be cut out afterwards.
            DataTable tempTable = new DataTable();

            tempTable.Columns.Add("date", typeof(DateTime));
            tempTable.Columns.Add("logdate", typeof(string));
            tempTable.Columns.Add("loglevel", typeof(string));
            tempTable.Columns.Add("logmessage", typeof(string));
            tempTable.Columns.Add("startindex", typeof(int));
            tempTable.Columns.Add("regexlen", typeof(int));
            //在日志文件路径下拷贝出一份来供查看
            string fileLogPath = CombineInFolder(logFilePath, fileName);
            // Reads from a randomly named copy in the same folder rather than the live file; the
            // copy is deleted once read.
            string fileLogBakPath = Path.Combine(logFilePath, new Random().Next().ToString());
            File.Copy(fileLogPath, fileLogBakPath, true);

            // The pattern matches a header such as "yyyy-MM-dd HH:mm:ss,fff ERROR".
            // ExplicitCapture keeps only the named date and level groups.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(regexString, System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
            string logText = File.ReadAllText(fileLogBakPath, Encoding.Default);

            int logindex = 0;
            System.Text.RegularExpressions.Match match = regex.Match(logText, 0);
            while (match.Success)
            {
                DataRow row = tempTable.NewRow();
                // The date column keeps only the day, taken from the first ten characters.
                row["date"] = DateTime.Parse(match.Groups["date"].ToString().Substring(0, 10));
                row["logdate"] = match.Groups["date"].ToString();
                row["loglevel"] = match.Groups["level"].ToString();
                row["startindex"] = match.Index;
                row["regexlen"] = match.Length;
                // Each new header closes the previous entry, whose message is the text between the
                // end of its header and the start of this one. E.g. a header at 0 of length 29 and
                // the next at 120 give Substring(29, 91).
                logindex = tempTable.Rows.Count - 1;
                if (tempTable.Rows.Count > 0)//取上次正则匹配项目的内容
                    tempTable.Rows[logindex]["logmessage"] = logText.Substring(int.Parse(tempTable.Rows[logindex]["startindex"].ToString()) + int.Parse(tempTable.Rows[logindex]["regexLen"].ToString()), match.Index - int.Parse(tempTable.Rows[logindex]["startindex"].ToString()) - int.Parse(tempTable.Rows[logindex]["regexlen"].ToString()));
                tempTable.Rows.Add(row);
                // The next search starts one character after the end of this match.
                match = regex.Match(logText, match.Index + match.Length + 1);
            }
            logindex = tempTable.Rows.Count - 1;
            // The last entry runs to the end of the text. Text before the first header belongs to
            // no entry and is dropped.
            if (tempTable.Rows.Count > 0)//取最后一个正则匹配项目的内容
                tempTable.Rows[logindex]["logmessage"] = logText.Substring(int.Parse(tempTable.Rows[logindex]["startindex"].ToString()) + int.Parse(tempTable.Rows[logindex]["regexLen"].ToString()), logText.Length - int.Parse(tempTable.Rows[logindex]["startindex"].ToString()) - int.Parse(tempTable.Rows[logindex]["regexlen"].ToString()));
            File.Delete(fileLogBakPath);//删除临时文件

            // "ALL" keeps every entry. Sorting on the logdate string is chronological, because the
            // timestamp has fixed width.
            return tempTable.Select(logLevel == "ALL" ? "" : "loglevel='" + logLevel + "'", "logdate", DataViewRowState.CurrentRows);//按logdate排序
        }

        /// <summary>
        /// 读出备份信息长度
        /// </summary>
        /// <param name="fileStream"></param>
        /// <returns></returns>
        private int GetBackupInfoLength(FileStream fileStream)
        {
            // The trailer ends with five bytes: '@' followed by the info length in four digits.
            fileStream.Position = fileStream.Length - 5;

            byte[] bytesInt = new byte[5];
            fileStream.Read(bytesInt, 0, 5);

            string lenInfo = Encoding.UTF8.GetString(bytesInt);
            // A file without '@' there has no trailer; GetBackupFiles skips such files by catching
            // this exception.
            if (lenInfo.Substring(0, 1) != "@")
                throw new Exception("不是数据库备份文件");
            // Leaves the stream at the first byte of the info, so the caller reads exactly the
            // returned length. E.g. a file of 10000 bytes with "@0087" is left at 10000 - 5 - 87 =
            // 9908.
            fileStream.Position = fileStream.Length - 5 - int.Parse(lenInfo.Substring(1, 4));

            return int.Parse(lenInfo.Substring(1, 4));
        }

        /// <summary>
        /// 写备份文件信息
        /// </summary>
        /// <param name="file"></param>
        /// <param name="info"></param>
        private void WriteBackupInfo(string file, string info)
        {
            // Append mode writes after the backup data that SQL Server has produced, leaving that
            // data unchanged.
            using (FileStream fileStream = new FileStream(file, FileMode.Append, FileAccess.Write))
            {
                //写文件时在最后加入备份文件信息，便于查询
                byte[] bytesInfo = Encoding.UTF8.GetBytes(info);
                fileStream.Write(bytesInfo, 0, bytesInfo.Length);

                byte[] bytesInt = new byte[5];
                // The byte count is padded to four digits, then '@' goes in front: 87 bytes gives
                // "0087" and then "@0087".
                bytesInt = Encoding.UTF8.GetBytes(bytesInfo.Length.ToString().PadLeft(4, '0').PadLeft(5, '@'));
                fileStream.Write(bytesInt, 0, 5);

                fileStream.Close();
            }
        }

        /// <summary>
        /// 读出备份文件信息
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private string GetBackupInfo(string file)
        {
            using (FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.ReadWrite))
            {
                //读出在尾部加入的备份文件信息
                int len = GetBackupInfoLength(fileStream);
                byte[] bytesInfo = new byte[len];
                fileStream.Read(bytesInfo, 0, len);

                fileStream.Close();

                return Encoding.UTF8.GetString(bytesInfo);
            }
        }

        /// <summary>
        /// 抽出文件 bak
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private string ExFile(string file)
        {
            string path = Path.GetFullPath(file).TrimEnd(Path.GetFileName(file).ToCharArray());

            // The temporary file goes in the same folder as the source and is named by the
            // extension followed by a random number.
            string newfile = Path.Combine(path, BACKUP_FILE_EXT + new Random().Next().ToString());

            FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.ReadWrite);
            FileStream fileStreamEx = new FileStream(newfile, FileMode.Create, FileAccess.ReadWrite);

            int len = GetBackupInfoLength(fileStream);

            byte[] buffer = new byte[1024];

            fileStream.Position += len;
            fileStream.Read(buffer, 0, 1024);
            fileStreamEx.Write(buffer, 0, buffer.Length);

            while (fileStream.Position < fileStream.Length)
            {
                fileStream.Read(buffer, 0, 1024);
                fileStreamEx.Write(buffer, 0, buffer.Length);
            }

            fileStream.Close();
            fileStreamEx.Close();

            return newfile;
        }

        /// <summary>
        /// 将 Company 转换为 JSONObject
        /// </summary>
        private JSONObject CompanyToJSONObject(Company company)
        {
            // Parses the text that Company.ToString produces as JSON, so that text must be a valid
            // JSON object.
            return new JSONObject(company.ToString());
        }

        #endregion
    }
}
