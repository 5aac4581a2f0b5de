/*
 * Changes a company's locked state or deletes it through the company service, then redraws either
 * the single-account display or the paged company list. Lock and PageLock make the same service
 * call and differ only in what they render afterwards.
 */
using System;
using System.Web;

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
    public class AccountLockController : SmartDispatcherController
    {
        /// <summary>
        /// "dispCompany" is refreshed after the change so that the shared DisplayAccountInfo view
        /// shows the new locked state.
        /// </summary>
        public void Lock(string number)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();
            companyService.ChangeLockedState(number);
            Context.Session.Remove("dispCompany");
            Context.Session.Add("dispCompany", new PublicCls().GetCompanyInfo(number));
            RenderSharedView("DisplayAccountInfo");
        }
        public void PageLock(string number, int pageidx)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();
            companyService.ChangeLockedState(number);
            // pageidx keeps the user on the page they were viewing, and the list is re-read so the
            // row shows its new state.
            PropertyBag["companylist"] = PaginationHelper.CreatePagination(new PublicCls().GetCompanyList(),5,pageidx);
            RenderSharedView("accountlst");
        }
        /// <summary>
        /// Only hands the number and name to its view; nothing is deleted here.
        /// </summary>
        public void IsDele(string number,string name)
        {
            PropertyBag.Add("deleteNumber", number);
            PropertyBag.Add("deleteName", name);
        }
        public void Delete( string number)
        {
            try
            {
                IWindsorContainer container = DefaultHttpApplication.Container;
                ICompanyService companyService = container.Resolve<ICompanyService>();
                companyService.Delete(number);
                PropertyBag["companylist"] = PaginationHelper.CreatePagination(new PublicCls().GetCompanyList(), 5);
                
                // After a successful delete, the browser is sent to the account index, which
                // builds the list itself.
                Redirect("account", "Index");
            }
            catch (Exception err)
            {
                // Only the exception message is flashed here, not the full exception text.
                Flash.Add("errormsg", err.Message.ToString());
                
            }
        }


    }
}
