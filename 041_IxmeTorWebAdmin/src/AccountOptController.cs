/*
 * Serves the per-account operations page and its fragments: creating, listing, restoring and
 * deleting backups, deleting an account, and registering or unregistering an existing database as
 * an account. Each action that works on data resolves ICompanyService from the application's
 * Windsor container. Most call the service, rebuild a list in pages of 10 and render a view
 * without the master layout. The confirmation actions only copy their arguments into the
 * PropertyBag for a view. The session key dispCompany holds the company being shown and is
 * replaced after a backup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Castle.Windsor;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using Framework;
using Framework.CommunicationContext;
using Framework.Service;
using Nii.JSON;
using Framework.Win32;
using IxmeTor.Web.Admin.controllers;

namespace IxmeTor.Web.Admin
{
    [ControllerDetails(Area = "account")]
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    [Layout("master")]
    public class AccountOptController : SmartDispatcherController
    {
        public void Index()
        {
            // acctnumber must be present in the request; a missing value makes ToString throw
            // before anything is stored.
            string accountNumber = Request.Params["acctnumber"].ToString();
            // Removing before adding replaces the previous company under the same key.
            Context.Session.Remove("dispCompany");
            Context.Session.Add("dispCompany", new PublicCls().GetCompanyInfo(accountNumber));
            // A fresh ConnectController works here because GetConnectList takes its service from
            // the static container, not from controller state.
            PropertyBag["connectList"] = PaginationHelper.CreatePagination(new ConnectController().GetConnectList(accountNumber), 10);
            PropertyBag["backuplist"] = PaginationHelper.CreatePagination(GetBackupList(accountNumber), 10);
        }

        public void Backup(string number)
        {
            DateTime dt = DateTime.Now;
            // Builds BAK plus yyMMddHHmm on a 24-hour clock, padding single-digit parts with a
            // zero, so minute 7 becomes 07 and the name has 13 characters.
            string backupFile = "BAK" + dt.Year.ToString().Substring(2, 2) + (dt.Month.ToString().Length == 1 ? "0" : "") + dt.Month.ToString() + (dt.Day.ToString().Length == 1 ? "0" : "") + dt.Day.ToString() + (dt.Hour.ToString().Length == 1 ? "0" : "") + dt.Hour.ToString() + (dt.Minute.ToString().Length == 1 ? "0" : "") + dt.Minute.ToString();
            PropertyBag.Add("backupfile", backupFile);
            PropertyBag.Add("number", number);
            // The true argument renders the view without the master layout.
            RenderView("Backup", true);
        }

        public void BackupList(string number)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            PropertyBag["backuplist"] = PaginationHelper.CreatePagination(GetBackupList(number), 10);
            RenderView("backuplist", true);
        }

        public void BackupFile(string number, string backupFile, string note)
        {
            try
            {
                IWindsorContainer container = DefaultHttpApplication.Container;
                ICompanyService companyService = container.Resolve<ICompanyService>();
                // After a backup, the company info in the session is reloaded and the shared
                // account panel re-rendered. On failure, only the exception message goes to Flash
                // and an empty body is returned.
                companyService.Backup(number, backupFile, note);
                Context.Session.Remove("dispCompany");
                Context.Session.Add("dispCompany", new PublicCls().GetCompanyInfo(number));
                RenderSharedView("displayaccountinfo", true);
            }
            catch (Exception ex)
            {
                Flash.Add("errormsg", ex.Message);
                RenderText("");
            }
        }

        /// <summary>
        /// Turns the service's JSON reply into BackupInfo rows for paging. A non-empty number
        /// limits the reply to that account's backups and also exposes number to the view; null or
        /// empty asks for all backups. Each entry of the reply is read as a nested object, and any
        /// missing field becomes an empty string.
        /// </summary>
        public IList GetBackupList(string number)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();
            JSONObject info;
            if (!string.IsNullOrEmpty(number))
            {
                info = companyService.GetBackupFiles(number);
                PropertyBag.Add("number", number);
            }
            else
            {
                info = companyService.GetBackupFiles();
            }
            List<BackupInfo> data = new List<BackupInfo>();
            for (int i = 0; i < info.Count; i++)
            {
                JSONObject ack = info.getJSONObject(info[i]);
                BackupInfo backupInfo = new BackupInfo();
                backupInfo.Number = ack.optString("number", "");
                backupInfo.Name = ack.optString("name", "");
                backupInfo.Backupdatetime = ack.optString("backupdatetime", "");
                backupInfo.Ver = ack.optString("ver", "");
                backupInfo.Note = ack.optString("note", "");
                backupInfo.File = ack.optString("file", "");
                data.Add(backupInfo);
            }
            return data;
        }

        /// <summary>
        /// Only passes the account to the delete confirmation view.
        /// </summary>
        public void IsDele(string number, string name)
        {
            PropertyBag.Add("deleteNumber", number);
            PropertyBag.Add("deleteName", name);
        }

        /// <summary>
        /// Unlike the account area's Delete, failures here are caught, their message goes to Flash
        /// under errormsg, and no redirect follows.
        /// </summary>
        public void Delete(string number)
        {
            try
            {
                IWindsorContainer container = DefaultHttpApplication.Container;
                ICompanyService companyService = container.Resolve<ICompanyService>();
                companyService.Delete(number);
            }
            catch (Exception ex)
            {
                Flash.Add("errormsg", ex.Message.ToString());
            }
        }

        public void Restore(string file, string number, string name, string note)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();
            ILoggerFactory loggerFactory = container.Resolve<ILoggerFactory>();
            ILogger logger = loggerFactory.CreateLogger<HomeController>("Web");
            // Afterwards the backups of all accounts are listed, because GetBackupList gets an
            // empty number.
            companyService.Restore(file, number, name, note);
            PropertyBag["backuplist"] = PaginationHelper.CreatePagination(GetBackupList(""), 10);
            RenderView("backupList", true);
        }

        public void Keyin(string file, string name)
        {
            string defaultNumber = null;
            DateTime dt = DateTime.Now;
            // Same padded yyMMddHHmm stamp as in Backup; with the CP prefix it proposes a
            // 12-character account number.
            defaultNumber = dt.Year.ToString().Substring(2, 2) + (dt.Month.ToString().Length == 1 ? "0" : "") + dt.Month.ToString() + (dt.Day.ToString().Length == 1 ? "0" : "") + dt.Day.ToString() + (dt.Hour.ToString().Length == 1 ? "0" : "") + dt.Hour.ToString() + (dt.Minute.ToString().Length == 1 ? "0" : "") + dt.Minute.ToString();
            PropertyBag.Add("defaultNumber", "CP" + defaultNumber);
            PropertyBag.Add("name", name);
            PropertyBag.Add("file", file);

            RenderView("keyin", true);
        }

        public void DeleteBackup(string file)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            try
            {
                // A null or empty name is rejected by throwing, so it takes the same path as a
                // service failure. The full exception text goes to Flash and the deletebackup view
                // is shown instead of the list.
                if (string.IsNullOrEmpty(file))
                    throw new Exception("需要指定待删除的备份文件名.");
                ICompanyService companyService = container.Resolve<ICompanyService>();
                companyService.DeleteBackup(file);
                PropertyBag["backuplist"] = PaginationHelper.CreatePagination(GetBackupList(""), 10);
                RenderView("backupList", true);
            }
            catch (Exception ex)
            {
                Flash.Add("errormsg", ex.ToString());
                RenderView("deletebackup", true);
            }
        }

        public void AffrimDelBackup(string file, string number, string backupdate, string note)
        {
            PropertyBag.Add("file", file);
            PropertyBag.Add("number", number);
            PropertyBag.Add("backupdate", backupdate);
            PropertyBag.Add("note", note);
            RenderView("affrimdelbackup", true);
        }

        /// <summary>
        /// Collects the names of the databases the service reports; only DbName is filled. Any
        /// exception is swallowed, so the caller gets the entries read before it, possibly none.
        /// </summary>
        public IList GetDBList()
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();
            List<DBInfo> data = new List<DBInfo>();
            try
            {
                JSONArray info = companyService.GetDBList();
                for (int i = 0; i < info.Count; i++)
                {
                    JSONObject ack = info.getJSONObject(i);
                    DBInfo dbInfo = new DBInfo();
                    dbInfo.DbName = ack.optString("dbname", "");
                    data.Add(dbInfo);
                }
            }
            catch
            {
            }
            return data;
        }

        public void SelectDB()
        {
            PropertyBag.Add("dblist", GetDBList());
            RenderView("selectdb", true);
        }

        public void RegCompany(string dbName, string name, string note)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();
            try
            {
                // The database's file and log paths come from the service and go to Register along
                // with the entered name and note.
                JSONObject info = companyService.GetDBInfo(dbName);
                string dbFile = info.optString("dbfile", "");
                string logFile = info.optString("logfile", "");
                string version = info.optString("version", "");
                companyService.Register(dbName, name, note, dbFile, logFile);
                PropertyBag["companylist"] = PaginationHelper.CreatePagination(new PublicCls().GetCompanyList(), 5);
                // Re-renders the shared account list only on success. An exception falls into the
                // empty catch and adds nothing to Flash.
                RenderSharedView("accountlst", true);
            }
            catch
            {
            }
        }

        public void AffrimUnReg(string number)
        {
            PropertyBag.Add("number", number);
            RenderView("affrimunreg", true);
        }

        /// <summary>
        /// Unregisters through the service and redirects to the account index; exceptions are not
        /// caught here.
        /// </summary>
        public void UnRegCompany(string number)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();
            companyService.UnRegister(number);
            Redirect("Account", "Index");
        }
    }

    /// <summary>
    /// Holds one database entry for the selectdb view; GetDBList sets only DbName.
    /// </summary>
    internal class DBInfo
    {
        private string dbName;
        private string dbFile;
        private string dbLog;

        public string DbName { get { return dbName; } set { dbName = value; } }
        public string DbFile { get { return dbFile; } set { dbFile = value; } }
        public string DbLog { get { return dbLog; } set { dbLog = value; } }
    }
}
