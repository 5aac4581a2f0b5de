//附件管理
using System.Web;


using Castle.Windsor;
using Castle.MonoRail.Framework;

using Framework.Service;
using Framework.CommunicationContext;
using Nii.JSON;

namespace IxmeTor.Web.Admin
{
    /// <summary>
    /// Actions here run only when SecurityFilter finds a logged-in user in session. Otherwise the
    /// request is redirected to the login page and the action is skipped.
    /// </summary>
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    [ControllerDetails("addin", Area = "system")]
    public class AddinController : SmartDispatcherController
    {
        public void index()
        {
            IWindsorContainer container = DefaultHttpApplication.Container;
            IMembershipService membershipService = container.Resolve<IMembershipService>();
        }

	}
}
