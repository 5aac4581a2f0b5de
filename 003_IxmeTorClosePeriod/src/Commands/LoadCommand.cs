/*
 * Provides a command whose Run does nothing when invoked.
 */
using Framework.Kernel;

namespace IxmeTor.ClosePeriod.Commands
{
    /// <summary>
    /// 结账命令
    /// </summary>
    public class LoadCommand : AbstractCommand
    {
        public override void Run()
        {
        }
    }
}
