/*
 * Lets an administrator browse logs. Index asks the company service for log file rows and lists
 * them in pages of 20. LogList shows one file's entries for a chosen level in pages of 100,
 * without the master layout. Both read DataRow columns by name into LogFile and LogInfo objects
 * and reverse the service's row order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Castle.Windsor;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using Framework;
using Framework.CommunicationContext;
using Framework.Service;
using Nii.JSON;
using Framework.Win32;
using System.IO;
using System.Web.Services;

namespace IxmeTor.Web.Admin
{
    internal class LogFile
    {
        private string logDate;
        private string logFileName;
        private string logFilePath;

        public string LogDate { get { return logDate; } set { logDate = value; } }
        public string LogFileName { get { return logFileName; } set { logFileName = value; } }
        public string LogFilePath { get { return logFilePath; } set { logFilePath = value; } }
    }

    [Layout("master")]
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    [ControllerDetails("log", Area = "system")]
    public class LogController : SmartDispatcherController
    {
        /// <summary>
        /// These static fields are set once, when the type is initialized. The path joins the
        /// physical root of the request current at that moment with log-data\rolling-log.txt.
        /// </summary>
        private static WebService web = new WebService();
        private static string logFileName = "rolling-log.txt";
        private static string logFile = Path.Combine(web.Context.Request.PhysicalApplicationPath, "log-data\\" + logFileName);

        public void Index()
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();

            List<LogFile> data = new List<LogFile>();
            DataRow[] dbLogFiles = companyService.GetLogFiles();
            // Walking from the last row to the first reverses the service's order, so rows A, B, C
            // are shown as C, B, A. The local logFile hides the static field of the same name.
            for (int i = dbLogFiles.Length - 1; i >= 0; i--)
            {
                LogFile logFile = new LogFile();
                logFile.LogDate = dbLogFiles[i]["logDate"].ToString();
                logFile.LogFileName = dbLogFiles[i]["logFileName"].ToString();
                logFile.LogFilePath = dbLogFiles[i]["logFilePath"].ToString();
                data.Add(logFile);
            }

            PropertyBag["logFiles"] = PaginationHelper.CreatePagination(data, 20);
        }

        public void LogList(string file, string level)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();

            List<LogInfo> data = new List<LogInfo>();
            // The service does the filtering by file and level; both values are also put in the
            // PropertyBag below for the view.
            DataRow[] dbLogs = companyService.GetLogs(file, level);
            // Same reversal as in Index.
            for (int i = dbLogs.Length - 1; i >= 0; i--)
            {
                LogInfo log = new LogInfo();
                log.Date = dbLogs[i]["date"].ToString();
                log.Logdate = dbLogs[i]["logdate"].ToString();
                log.Loglevel = dbLogs[i]["loglevel"].ToString();
                log.Logmessage = dbLogs[i]["logmessage"].ToString();
                data.Add(log);
            }

            PropertyBag["logFileName"] = file;
            PropertyBag["logs"] = PaginationHelper.CreatePagination(data, 100);
            PropertyBag["level"] = level;
            RenderView("loglist", true);
        }
    }

    internal class LogInfo
    {
        private string date;
        private string logdate;
        private string loglevel;
        private string logmessage;

        public string Date { get { return date; } set { date = value; } }
        public string Logdate { get { return logdate; } set { logdate = value; } }
        public string Loglevel { get { return loglevel; } set { loglevel = value; } }
        public string Logmessage { get { return logmessage; } set { logmessage = value; } }
    }
}
