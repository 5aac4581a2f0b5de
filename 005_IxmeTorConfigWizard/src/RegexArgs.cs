/*
 * Parses the wizard's command-line switches into read-only flag and value properties, all inside
 * the constructor. Each switch matches case-insensitively with a - or / prefix. A flag must be the
 * whole token, while a value switch takes the text after its name and colon. IsRegex leaves the
 * matched value in the shared _temp field and ReturnArgs reads it straight afterwards, so those
 * two calls must stay paired. Conflicting switch combinations and other exceptions are shown in a
 * message box instead of being thrown to the caller.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxmeTor.ConfigWizard
{
    public class RegexArgs
    {
        private string[] _args;
        /// <summary>
        /// 获取或设置参数。
        /// </summary>
        public string[] Args
        {
            get { return _args; }
            // Only stores the array; assigning a new one does not parse it again or change any
            // parsed property.
            set { _args = value; }
        }

        #region 布尔变量

        /// <summary>
        /// Flags start false and stay false if parsing stops before they are reached.
        /// </summary>
        private bool _boolI = false;
        /// <summary>
        /// 获取参数 -I 状态。
        /// </summary>
        public bool BoolI
        {
            get { return _boolI; }
        }

        private bool _boolU = false;
        /// <summary>
        /// 获取参数 -U 状态。
        /// </summary>
        public bool BoolU
        {
            get { return _boolU; }
        }

        private bool _boolS = false;
        /// <summary>
        /// 获取参数 -S 状态。
        /// </summary>
        public bool BoolS
        {
            get { return _boolS; }
        }

        private bool _boolR = false;
        /// <summary>
        /// 获取参数 -R 状态。
        /// </summary>
        public bool BoolR
        {
            get { return _boolR; }
        }

        #endregion

        #region 字符串变量

        /// <summary>
        /// Scratch slot written by every IsRegex call: the matched switch's value, or empty when
        /// there is no match or the switch is a flag.
        /// </summary>
        private string _temp;

        /// <summary>
        /// Holds the text after -W:, or an empty string when the switch is absent. It stays null
        /// only when an exception ends parsing before this assignment.
        /// </summary>
        private string _stringW;
        /// <summary>
        /// 获取参数 -W 内容。
        /// </summary>
        public string StringW
        {
            get { return _stringW; }
        }

        private string _port;
        /// <summary>
        /// 获取参数 -P 内容。
        /// </summary>
        public string Port
        {
            get { return _port; }
        }

        private string _stringH;
        /// <summary>
        /// 获取参数 -H 内容。
        /// </summary>
        public string StringH
        {
            get { return _stringH; }
        }

        private string _wID;
        /// <summary>
        /// 获取参数 -WID 内容。
        /// </summary>
        public string WID
        {
            get { return _wID; }
        }

        private string _stringV;
        /// <summary>
        /// 获取参数 -V 内容。
        /// </summary>
        public string StringV
        {
            get { return _stringV; }
        }

        private string _stringVER;
        /// <summary>
        /// 获取参数 -VER 内容。
        /// </summary>
        public string StringVER
        {
            get { return _stringVER; }
        }

        private string _stringSERVER;
        /// <summary>
        /// 获取参数 -SERVER 内容。
        /// </summary>
        public string StringSERVER
        {
            get { return _stringSERVER; }
        }

        private string _stringUID;
        /// <summary>
        /// 获取参数 -UID 内容。
        /// </summary>
        public string StringUID
        {
            get { return _stringUID; }
        }

        private string _stringPWD;
        /// <summary>
        /// 获取参数 -PWD 内容。
        /// </summary>
        public string StringPWD
        {
            get { return _stringPWD; }
        }

        #endregion

        public RegexArgs(string[] args)
        {
            Args = args;

            try
            {
                _boolI = IsRegex(args, @"(^-i$|^/i$)");
                _boolU = IsRegex(args, @"(^-u$|^/u$)");
                _boolS = IsRegex(args, @"(^-s$|^/s$)");
                // The colon is part of each pattern, so "-w:" does not match "-wid:1", "-v:" does
                // not match "-ver:2.0" and "-p:" does not match "-pwd:x".
                _stringW = ReturnArgs(args, @"(^-w:|^/w:)(.+)");
                _port = ReturnArgs(args, @"(^-p:|^/p:)(.+)");
                _stringH = ReturnArgs(args, @"(^-h:|^/h:)(.+)");
                _wID = ReturnArgs(args, @"(^-wid:|^/wid:)(.+)");
                _stringV = ReturnArgs(args, @"(^-v:|^/v:)(.+)");
                _boolR = IsRegex(args, @"(^-r$|^/r$)");
                _stringVER = ReturnArgs(args, @"(^-ver:|^/ver:)(.+)");
                _stringSERVER = ReturnArgs(args, @"(^-server:|^/server:)(.+)");
                _stringUID = ReturnArgs(args, @"(^-uid:|^/uid:)(.+)");
                _stringPWD = ReturnArgs(args, @"(^-pwd:|^/pwd:)(.+)");
                // Help is shown, but parsing and the checks below still run.
                if (IsRegex(args, @"(^-\?$|^/\?$)"))
                {
                    MessageBox.Show(ShowHelp(), "Config Wizard");

                }

                // Install and uninstall cannot be asked for together, for example "-i /U".
                if (_boolI && _boolU)
                {
                    throw new ArgumentException();
                }

                // _wID is never null here because ReturnArgs returns _temp, which IsRegex resets
                // to empty. "-w:Shop -wid:2" is rejected.
                if (!String.IsNullOrEmpty(_stringW) && _wID.ToString().Length != 0)
                {
                    throw new ArgumentException();
                }

                // Rejected only when -WID, -V and -R all appear together.
                if (_wID.ToString().Length != 0 && !String.IsNullOrEmpty(_stringV) && _boolR)
                {
                    throw new ArgumentException();
                }
            }
            catch (ArgumentException)
            {
                // All values were assigned before the checks ran, so after this message the
                // instance still holds the conflicting switches.
                MessageBox.Show("Invalid Argument", "Config Wizard");
            }
            catch (Exception ex)
            {
                // A null args array ends up here, because the first foreach throws. Every property
                // then keeps its default.
                MessageBox.Show(ex.Message, "Config Wizard");
            }
        }

        /// <summary>
        /// Scans the tokens in order and stops at the first match, so "-w:a -w:b" yields "a". The
        /// break also stops _temp from being reset to empty by a later token that does not match.
        /// </summary>
        private bool IsRegex(string[] args, string arg)
        {
            bool isReg = false;

            _temp = string.Empty;

            // IgnoreCase lets "-I", "/i" and "-i" all match the same pattern.
            Regex reg = new Regex(arg, RegexOptions.IgnoreCase);

            foreach (string a in args)
            {
                Match m = reg.Match(a);
                isReg = m.Success;
                // Flag patterns have only one group, so Groups[2] is an unmatched group with an
                // empty Value and _temp becomes empty.
                _temp = (m.Success && !String.IsNullOrEmpty(m.Groups[2].Value)) ? m.Groups[2].Value : string.Empty;
                if (isReg)
                {
                    break;
                }

            }
            return isReg;
        }

        /// <summary>
        /// Returns the value IsRegex left in _temp, or empty when the switch is absent. Because the
        /// pattern requires ".+", "-w:" with nothing after it does not match and counts as absent.
        /// </summary>
        private string ReturnArgs(string[] args, string arg)
        {
            try
            {
                if (IsRegex(args, arg) && String.IsNullOrEmpty(_temp))
                {
                    throw new ArgumentException();
                }
            }
            catch (ArgumentException)
            {
                MessageBox.Show("Invalid Argument");
            }

            return _temp;
        }

        private bool InvalidArgs(bool arg1, bool arg2)
        {
            return ((arg1 == arg2));
        }

        /// <summary>
        /// Builds the usage text shown when -? or /? is given. Every line starts with a newline, so
        /// the message opens with blank lines.
        /// </summary>
        private string ShowHelp()
        {
            StringBuilder str = new StringBuilder();
            str.Append("\n");
            str.Append("\nUsed to configure IIS and SQL Server.");
            str.Append("\n");
            str.Append("\nCONFIG [-I|-U] [-S] [-W:website] [-VER:version] [-P:port] [-H:head]");
            str.Append("\nCONFIG [-I|-U] [-S] [-WID:websiteid] [-V:virtualdirectory] [-VER:version]");
            str.Append("\nCONFIG [-I|-U] [-S] [-WID:websiteid] [-R]");
            str.Append("\nCONFIG [-I] [-S] [-SERVER:sqlservername] [-UID:user] [-PWD:password]");
            str.Append("\n");
            str.Append("\n  -I              安装。此选项与 -U 选项只能使用其中一个。");
            str.Append("\n                  默认为此选项。");
            str.Append("\n  -U              反安装。此选项与 -I 选项只能使用其中一个。");
            str.Append("\n  -S              安静模式。默认为可视化安装或反安装模式，");
            str.Append("\n                  如果此选项与 -I 或 -U 选项一直使用，安装");
            str.Append("\n                  或反安装将不会显示任何界面。");
            str.Append("\n  -W              站点名称。安装或反安装一个站点。此选项只");
            str.Append("\n                  有在 IIS6 以上版本有效。默认为默认网站。");
            str.Append("\n                  此选项不能与 -WID 选项一起使用。");
            str.Append("\n  -P              站点端口。");
            str.Append("\n  -H              站点主机头名。");
            str.Append("\n  -WID            站点 ID。第一个站点 ID 为 1，第二个站点 ID");
            str.Append("\n                  为 2，以此类推。默认为 1。可与 -V 或 -R 和");
            str.Append("\n                  -VER 选项一起使用，表示在选择站点上安装");
            str.Append("\n                  虚拟目录或更改站点路径。");
            str.Append("\n  -V              虚拟目录名称。默认为 webserver。此选项不能");
            str.Append("\n                  与 -R 选项一起使用。");
            str.Append("\n  -R              更改站点路径。默认为本程序绝对路径。此选项不能");
            str.Append("\n                  与 -V 选项一起使用。");
            str.Append("\n  -VER            ASP.NET 版本。默认为 2.0。");
            str.Append("\n  -SERVER         数据库实例名称。默认为 local。");
            str.Append("\n  -UID            用户名。默认为空。如果为空，使用 Windows");
            str.Append("\n                  身份验证模式。");
            str.Append("\n  -PWD            口令。默认为空。");
            str.Append("\n");
            str.Append("\n  例子： ");
            str.Append("\n         CONFIG -I -S -WID:1 -V:webserver -VER:2.0");
            str.Append("\n         安静模式下在站点 1 上安装虚拟目录，ASP.NET 版本为 2.0。");
            str.Append("\n");
            return str.ToString();
        }

    }
}
