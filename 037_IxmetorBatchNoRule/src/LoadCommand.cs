/*
 * Command whose constructor and Run both do nothing.
 */
using Framework.Base.Gui;
using Framework.Kernel;

namespace Ixmetor.BatchNoRule
{
	public class LoadCommand : AbstractCommand
	{
		public LoadCommand()
		{
		}
		
		public override void Run()
        {
        }
	}
}
