/*
 * Declares a command whose Run override does nothing when invoked.
 */
using Framework.ActiveRecord;
using Framework.Kernel;

namespace Ixmetor.BasicDataImport
{
	public class LoadCommand : AbstractCommand
	{
		public override void Run()
		{ 
            
		}

	}
}
