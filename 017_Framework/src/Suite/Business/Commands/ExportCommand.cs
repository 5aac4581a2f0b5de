/*
 * Exports the active panel: the command asks ViewContentHelper for the active panel as IExportable
 * and calls Export only when one is returned, otherwise doing nothing.
 */
using Framework.Base.Gui;
using Framework.Kernel;

namespace Suite.Business.Commands
{
    /// <summary>
    /// Description of ExportCommand.
    /// </summary>
    public class ExportCommand : AbstractCommand
    {
        public override void Run()
        {
            IExportable view=ViewContentHelper.GetActivePanel<IExportable>();
            if (view != null)
            {
                view.Export();
            }
        }
    }
}
