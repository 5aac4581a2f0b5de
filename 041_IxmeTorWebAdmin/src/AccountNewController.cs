/*
 * Creates a new company account in steps. KeyIn proposes a default number built from the current
 * time. Check stores the entered values in session and flashes a level with its message: 2 when
 * the number or name is empty, and 1 when the number already exists. Create takes the account data
 * only from session, asks the company service to create the company and shows the refreshed list,
 * so Check must run first in the same session.
 */
using System;
using System.Web;
using System.IO;

using Castle.Windsor;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;

using Framework;
using Framework.Service;
using Framework.CommunicationContext;
using Nii.JSON;

namespace IxmeTor.Web.Admin
{
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    [ControllerDetails(Area = "account")]
    public class AccountNewController : SmartDispatcherController
    {
        public void KeyIn()
        {
            string defaultNumber = null;
            DateTime dt = DateTime.Now;
            // Builds yyMMddHHmm: the last two digits of the year, then month, day, hour (0 to 23)
            // and minute. Each of these is given a leading "0" when it has one digit, so month 7
            // and minute 5 become "07" and "05", and the result is always ten digits.
            defaultNumber = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}", 
                                           dt.Year.ToString().Substring(2,2),
                                           dt.Month.ToString().Length == 1 ? "0" : "",
                                           dt.Month,
                                           dt.Day.ToString().Length == 1 ? "0" : "",
                                           dt.Day,
                                           dt.Hour.ToString().Length == 1 ? "0" : "",
                                           dt.Hour,
                                           dt.Minute.ToString().Length == 1 ? "0" : "",
                                           dt.Minute);
            PropertyBag.Add("defaultNumber", "CP" + defaultNumber);
        }
        public void Check(string number,string name,string note,bool needData)
        {
            try
            {
                // Values are saved before validation, so they reach Create even when the user goes
                // on past the "already exists" warning.
                Context.Session["acctnumber"] = number;
                Context.Session["acctname"] = name;
                Context.Session["acctnote"] = note;
                Context.Session["acctneeddata"] = needData;
                if (number == string.Empty  || name == string.Empty)
                {
                    Flash.Add("errorMsg", "账套代码或名称不存在,请返回!");
                    Flash.Add("errorLevel",2);
                    return;
                }
                IWindsorContainer container = DefaultHttpApplication.Container;
                ICompanyService companyService = container.Resolve<ICompanyService>();
                // An existing number is not refused. The level-1 message warns that continuing
                // deletes the old database and lets the user choose.
                if (companyService.IsExist(number))
                {
                    Flash.Add("errorLevel", 1);
                    Flash.Add("errorMsg","数据库已经存在,是否继续?如果继续,将会删除原数据库!否则请返回上一步修改信息.");
                    return;
                }
              
            }
            catch (Exception err)
            {
                Flash.Add("errorMsg",err.Message);
            }
            
        }
        public void Create(bool returnPage)
        {
            try
            {

                IWindsorContainer container = DefaultHttpApplication.Container;
                ICompanyService companyService = container.Resolve<ICompanyService>();
                // Each session value must be present. A missing one makes ToString or the bool
                // cast throw, and the catch turns that into an error flash.
                companyService.Create(Session["acctnumber"].ToString(), Session["acctname"].ToString(), Session["acctnote"].ToString(),(bool)Session["acctneeddata"]);
                PropertyBag["companylist"] = PaginationHelper.CreatePagination(new PublicCls().GetCompanyList(), 5);

                RenderSharedView("accountlst");
            }
            catch (Exception err)
            {
                // The catch returns before the cleanup below, so the stored values stay in session
                // and a retry can reuse them.
                Flash.Add("errormsg",err.ToString());
                return;
            }
            //清除临时变量
            Session.Remove("acctnumber");
            Session.Remove("acctname");
            Session.Remove("acctnote");
            Session.Remove("acctneeddata");
        }

    }
}
