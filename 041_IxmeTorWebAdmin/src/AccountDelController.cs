/*
 * Handles deleting an account. IsDele only passes the chosen number and name to its confirmation
 * view. Delete removes the account through the container's company service and then redirects to
 * the account index.
 */
using System;
using Castle.Windsor;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using Framework;
using Framework.CommunicationContext;
using Nii.JSON;
using Framework.Win32;

namespace IxmeTor.Web.Admin
{
    [ControllerDetails(Area = "account")]
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    public class AccountDelController : SmartDispatcherController
    {
        public void IsDele(string number, string name)
        {
            PropertyBag.Add("deleteNumber", number);
            PropertyBag.Add("deleteName", name);
        }

        /// <summary>
        /// An exception from the delete goes to the DeleteAccountError rescue view, so the redirect
        /// is reached only after a successful delete.
        /// </summary>
        [Rescue("DeleteAccountError")]
        public void Delete(string number)
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            ICompanyService companyService = container.Resolve<ICompanyService>();
            companyService.Delete(number);
            PropertyBag["companylist"] = PaginationHelper.CreatePagination(new PublicCls().GetCompanyList(), 5);
            Redirect("account", "Index");
        }
    }
}
