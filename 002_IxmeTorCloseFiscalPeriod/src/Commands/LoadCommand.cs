/*
 * Command whose Run method does no work when invoked.
 */
using Framework.Base.Gui;
using Framework.Kernel;
using System.Windows.Forms;

namespace IxmeTor.CloseFiscalPeriod.Commands {
    public class LoadCommand : AbstractCommand {
        public override void Run() {
        }
    }
}
