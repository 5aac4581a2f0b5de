/*
 * Serves the system area's landing page: index is an empty action, rendered inside the master
 * layout after the security filter.
 */
using Castle.Windsor;
using Castle.MonoRail.Framework;
using Castle.MonoRail.Framework.Helpers;
using Framework;
using Framework.CommunicationContext;
using Nii.JSON;
using Framework.Win32;

namespace IxmeTor.Web.Admin
{
    [Layout("master")]
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    public class SystemController : SmartDispatcherController
    {
        public void index() { }
    }
}
