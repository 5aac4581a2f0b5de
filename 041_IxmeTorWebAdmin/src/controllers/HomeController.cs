/*
 * Shows the home page inside the master layout, once the security filter has run, with the company
 * list from PublicCls split into pages of 5.
 */
using System;
using Castle.Windsor;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using Framework;
using Framework.CommunicationContext;
using Nii.JSON;
using Framework.Win32;
using IxmeTor.Web.Admin;

namespace IxmeTor.Web.Admin.controllers
{
    [Layout("master")]
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    public class HomeController : SmartDispatcherController
    {
        public void Index()
        {
            PropertyBag["companylist"] = PaginationHelper.CreatePagination(new PublicCls().GetCompanyList(), 5);
        }
    }
}
