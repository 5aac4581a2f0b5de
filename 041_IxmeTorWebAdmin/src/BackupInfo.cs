namespace IxmeTor.Web.Admin
{
    /// <summary>
    /// Holds one backup's details as plain strings. Every property simply reads or writes its
    /// backing field, with no validation, conversion or default, so any value never set stays null.
    /// </summary>
    class BackupInfo
    {
        string number;
        public string Number
        {
            get { return number; }
            set { number = value; }
        }

        /// <summary>
        /// Kept as text rather than a date type, so no date format is enforced here.
        /// </summary>
        string backupdatetime;
        public string Backupdatetime
        {
            get { return backupdatetime; }
            set { backupdatetime = value; }
        }

        string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        string ver;
        public string Ver
        {
            get { return ver; }
            set { ver = value; }
        }

        string note;
        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        string _file;
        public string File
        {
            get { return _file; }
            set { _file = value; }
        }
    }
}
