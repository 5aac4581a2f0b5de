/*
 * Registers the system service in the Castle kernel at start-up, then adds an inspector holding
 * that service to the component model builder.
 */
using Castle.MicroKernel;
using Castle.MicroKernel.Facilities;
using Framework.Service;

namespace Framework.Facilities
{
    /// <summary>
    /// 服务端系统设施，用于完成服务器端的应用虚拟系统内的控件服务基础架构。
    /// </summary>
    public class SystemFacility : AbstractFacility
    {
        protected override void Init()
        {
            Kernel.Register(Castle.MicroKernel.Registration.Component.For<ISystemService>().ImplementedBy<SystemService>().Named("SystemService"));
            // Resolve works here only because the registration above runs first.
            SystemComponentInspector inspector = new SystemComponentInspector(Kernel.Resolve<ISystemService>());
            Kernel.ComponentModelBuilder.AddContributor(inspector);
        }
    }
}
