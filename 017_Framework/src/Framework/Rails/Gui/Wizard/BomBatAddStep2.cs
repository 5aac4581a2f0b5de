/*
 * A wizard step that lists the parent items found by BomBatAddStep1 and reports which of them the
 * user ticked.
 */
using System;
using System.Windows.Forms;

using TSWizards;

namespace Framework.Rails.Gui.Wizard {
	public partial class BomBatAddStep2 : BaseStep {
		public BomBatAddStep2() {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		//返回选中的BomID的List集合
		public System.Collections.Generic.List<int> GetGridBomIds() {
			int gridCount=this.c1FlexGridMain.Rows.Count-1;
			System.Collections.Generic.List<int>  gridBomIds=new System.Collections.Generic.List<int>();
			
			// Rows 1 through Rows.Count - 1 are scanned, skipping row 0. A row counts as ticked
			// when its selection column's text is "True", and its FBomID is then parsed as an int.
			for(int i=1;i<=gridCount;i++){
				if(this.c1FlexGridMain.GetData(i,"选择")!=null){
					if(string.Equals("True",this.c1FlexGridMain.GetData(i,"选择").ToString())){
						gridBomIds.Add(int.Parse(this.c1FlexGridMain.Rows[i]["FBomID"].ToString()));
					}
				}
			}
			return gridBomIds;
		}
		
		void BomBatAddStep2_ShowStep(object sender, ShowStepEventArgs e) {
			// The grid is rebound each time the step is shown, so it reflects step 1's current
			// data, and column 2 is hidden again after binding.
			BomBatAddStep1 step1=(this.Wizard.GetStep("BomBatAddStep1") as BomBatAddStep1);
			if(step1!=null){
				this.c1FlexGridMain.DataSource = step1.GetCanAddParentItemData().Tables[0];
				this.c1FlexGridMain.Cols[2].Visible=false;
				}
		}
	}
}
