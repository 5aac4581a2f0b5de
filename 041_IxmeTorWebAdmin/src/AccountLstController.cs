/*
 * Creates a new account in two steps, with the session linking them. AccountChk stores the entered
 * number, name, note and data flag under acct* session keys and flags problems. AccountCreate then
 * reads those keys, asks the company service to create the account and clears them. AccountLst
 * renders the shared company list in pages of 5, and every action passes the security filter
 * first.
 */
using System;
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
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    [ControllerDetails(Area = "account")]
    public class AccountLstController : SmartDispatcherController
    {
        public void AccountLst()
        {
            PropertyBag["companylist"] = PaginationHelper.CreatePagination(new PublicCls().GetCompanyList(), 5);
            RenderSharedView("accountlst");
        }

        public void AccountNew() { }

        public void AccountChk(string number, string name, string note, bool needData)
        {
            Context.Session["acctnumber"] = number;
            Context.Session["acctname"] = name;
            Context.Session["acctnote"] = note;
            Context.Session["acctneeddata"] = needData;
            // Only empty strings match here, not null. errorLevel 2 marks missing input and
            // errorLevel 1 an existing database that creation would replace; no errorLevel means
            // the values passed.
            if (number == String.Empty || name == String.Empty)
            {
                PropertyBag.Add("errorLevel", 2);
                PropertyBag.Add("errorMsg", "账套代码或名称不存在,请返回!");
            }
            else
            {
                IWindsorContainer container = DefaultHttpApplication.Container;
                ICompanyService companyService = container.Resolve<ICompanyService>();
                if (companyService.IsExist(number))
                {
                    PropertyBag.Add("errorLevel", 1);
                    PropertyBag.Add("errorMsg", "数据库已经存在,是否继续?如果继续,将会删除原数据库!否则请返回上一步修改信息.");
                }
            }
        }

        public void AccountCreate()
        {
            try
            {
                IWindsorContainer container = DefaultHttpApplication.Container;
                ICompanyService companyService = container.Resolve<ICompanyService>();
                ILoggerFactory loggerFactory = container.Resolve<ILoggerFactory>();
                ILogger logger = loggerFactory.CreateLogger<HomeController>("Web");
                // If AccountChk has not run first, these session reads are null and ToString
                // throws. The catch below turns that, like any create failure, into the Flash
                // error text.
                logger.Debug(Session["acctnumber"].ToString() + " " + Session["acctname"].ToString() + " " + Session["acctnote"].ToString() + "  " + (bool)Session["acctneeddata"]);
                companyService.Create(Session["acctnumber"].ToString(),
                              Session["acctname"].ToString(),
                              Session["acctnote"].ToString(),
                              (bool)Session["acctneeddata"]);
            }
            catch (Exception ex)
            {
                Flash.Add("error", ex.ToString());
            }
            // The keys are cleared whether or not creation succeeded, so a retry needs AccountChk
            // again.
            Session.Remove("acctnumber");
            Session.Remove("acctname");
            Session.Remove("acctnote");
            Session.Remove("acctneeddata");
        }
    }
}
