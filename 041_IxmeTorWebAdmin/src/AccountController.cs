/*
 * Shows the company list from PublicCls in pages of five on the index view. NoLayoutIndex renders
 * the same view without the master layout. SecurityFilter runs before each action and sends
 * requests that have no logged-in session to the login page.
 */
using System.Web;

using Castle.Windsor;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;

using Framework.Service;
using Framework.CommunicationContext;
using Nii.JSON;

namespace IxmeTor.Web.Admin
{
	[Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
	[Layout("master")]
    public class AccountController : SmartDispatcherController
	{        
        public void index()
        {   
            PropertyBag["companylist"] = PaginationHelper.CreatePagination(new PublicCls().GetCompanyList(),5);           
        }
        public void NoLayoutIndex()
        {
            PropertyBag["companylist"] = PaginationHelper.CreatePagination(new PublicCls().GetCompanyList(), 5);
            RenderView("index", true);
        }
    }
}
