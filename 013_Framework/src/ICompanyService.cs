/*
 * Declares management of account sets (company databases), each addressed by its number: listing
 * them, locking and unlocking, registering existing data and log files or creating a new set with
 * or without demo data, connecting, version checks and upgrades, and backup and restore.
 * GetLogFiles and GetLogs return DataRow arrays, while most other queries return JSON objects.
 */
using System.Data;
using Nii.JSON;

namespace Framework
{
    /// <summary>
    /// 帐套（公司数据库）管理服务。
    /// </summary>
    public interface ICompanyService
    {
        JSONObject GetList();
        JSONObject GetList(bool all);
        JSONObject Get(string number);
        void Locked(string number);
        void UnLocked(string number);
        bool ChangeLockedState(string number);
        void Register(string number, string name, string note);
        void Register(string number, string name, string note, string dataFile, string logFile);
        void UnRegister(string number);
        void Create(string number, string name, string note, bool demo);
        bool IsExist(string name);
        void Delete(string number);
        void Connect(string number);
        string Versions(string number, VersionType type);
        string[] CheckUpgrade(string number);
        string Upgrade(string number);
        void Backup(string number, string fileName, string note);
        JSONObject GetBackupFiles(string number);
        JSONObject GetBackupFiles();
        void Restore(string file, string number, string name, string note);
        void DeleteBackup(string file);
        JSONArray GetDBList();
        JSONObject GetDBInfo(string name);
        DataRow[] GetLogFiles();
        DataRow[] GetLogs(string fileName, string logLevel);
    }

    /// <summary>版本的来源：数据库、模型或两者（"db|model"）。</summary>
    public enum VersionType
    {
        DB,
        Model,
        All
    }
}
