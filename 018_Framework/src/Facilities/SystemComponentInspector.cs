/*
 * Hooks into the Castle MicroKernel's component model construction and hands every service type of
 * each component being modelled to the system service for inspection.
 */
using Castle.MicroKernel.ModelBuilder;
using Castle.Core;
using Castle.MicroKernel;
using Framework.Service;

namespace Framework.Facilities
{
    public class SystemComponentInspector : IContributeComponentModelConstruction
    {
        private ISystemService systemManager;

        public SystemComponentInspector(ISystemService systemManager)
        {
            this.systemManager = systemManager;
        }

        public void ProcessModel(IKernel kernel, ComponentModel model)
        {
            foreach (System.Type service in model.Services) systemManager.InspectService(service);
        }
    }
}
