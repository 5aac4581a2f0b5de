/*
 * Holds one registered company's data and serializes it to JSON text through ToString. Number,
 * version and both file paths are fixed at construction, and createOn takes the local time of
 * construction. Name, note, the lock flag and the visit and backup times can change afterwards.
 * All dates are written as yyyy-MM-dd HH:mm:ss.
 */
using System;
using Nii.JSON;

namespace Framework
{
    /// <summary>
    /// 登记的帐套，存于对象数据库 "Company"。
    /// </summary>
    public class Company
    {
        private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
        private string number;
        private string ver;
        private string dataFile;
        private string logFile;
        private DateTime createOn;

        public Company(string number, string name, string note, string ver, string dataFile, string logFile)
        {
            this.number = number;
            Name = name;
            Note = note;
            this.ver = ver;
            this.dataFile = dataFile;
            this.logFile = logFile;
            // Local time with no setter, so every new instance records the moment it was built,
            // and ToString always writes it.
            createOn = DateTime.Now;
        }

        public string Number { get { return number; } }
        public string Name { get; set; }
        public string Note { get; set; }
        public string Ver { get { return ver; } }
        public bool Locked { get; set; }
        public DateTime? VisitOn { get; set; }
        public DateTime? BackupOn { get; set; }

        /// <summary>JSON 文本，键为 number、name、note、ver、create_on、visit_on、backup_on、locked、data_file、log_file。</summary>
        public override string ToString()
        {
            return new JSONObject()
                .put("number", number).put("name", Name).put("note", Note).put("ver", ver)
                .put("create_on", createOn.ToString(DATE_FORMAT))
                .put("visit_on", VisitOn.HasValue ? VisitOn.Value.ToString(DATE_FORMAT) : null)
                .put("backup_on", BackupOn.HasValue ? BackupOn.Value.ToString(DATE_FORMAT) : null)
                .put("locked", Locked).put("data_file", dataFile).put("log_file", logFile)
                .ToString();
        }
    }
}
