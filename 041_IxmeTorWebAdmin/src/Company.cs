/*
 * Holds one account set: number and name come through the constructor, and the other fields are
 * set afterwards. Dates and file paths are kept as plain strings, and Locked is the only
 * non-string field.
 */
namespace IxmeTor.Web.Admin
{
    /// <summary>
    /// 页面上显示的帐套信息，取自 ICompanyService 的 JSON。
    /// </summary>
    public class Company
    {
        public Company(string number, string name)
        {
            Number = number;
            Name = name;
        }

        public string Number { get; set; }
        public string Name { get; set; }
        public string Ver { get; set; }
        public string Note { get; set; }
        public string Create_on { get; set; }
        public string Visit_on { get; set; }
        public string Backup_on { get; set; }
        public string Data_file { get; set; }
        public string Log_file { get; set; }
        public bool Locked { get; set; }
    }
}
