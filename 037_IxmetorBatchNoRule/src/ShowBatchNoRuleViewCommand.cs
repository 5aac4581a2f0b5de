/*
 * Command whose Run builds a new BatchNoRuleMainForm and shows it modally, returning only after
 * that form closes.
 */
using Framework.Base;
using Framework.Kernel;
using Framework.ActiveRecord;

namespace Ixmetor.BatchNoRule
{
	public class ShowBatchNoRuleViewCommand : AbstractCommand
	{
		public ShowBatchNoRuleViewCommand()
		{
		}
		
		public override void Run()
		{            
            BatchNoRuleMainForm frmBatchNoRule = new BatchNoRuleMainForm();
            frmBatchNoRule.ShowDialog();
		}

	}
}
