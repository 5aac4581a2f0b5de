/*
 * A card view for quality inspection bills that reacts to the scheme, sampling standard, quantity
 * and result controls and checks the bill before saving. Choosing a scheme on a new bill queries
 * that scheme's entries and adds one grid row per entry. Choosing a sampling standard finds the
 * lot-size row that covers the check quantity and writes AQL, accept, reject and sample quantities
 * to the header and to every grid row. The pass and not-pass handlers keep pass + not-pass +
 * sample break equal to the check quantity, and SaveRecord enforces this along with agreement
 * between the header result and the grid results. Header controls are reached by name through
 * xmlLoader.
 */
using System;
using System.Data;

using Framework.Kernel;
using Framework.Base;
using Framework.Filter;
using Framework.CommonLibrary;
using Framework.Script;
using Framework.ActiveRecord;
using Framework.Picklist;
using Framework.Rails.Gui.Controls;

namespace Framework.Rails.Gui
{
	/// <summary>
	/// 质量检验单CardView扩展类,主要用于取样方案、取样标准方法重写
	/// </summary>
	public class QCBillCardView:CardView
	{
        #region 构造函数
		public QCBillCardView()
		{

		}
        #endregion

        #region 事件
        /// <summary>
        /// 选择检验方案后，新增单据时按方案带出检验项目分录
        /// </summary>
        public void CheckScheme_OnTextChanged(object sender, System.EventArgs e)
        {
            DropDownControl ddcScheme = (DropDownControl)sender;
            string sSchemeName = ddcScheme.Text;
            string sSQL = string.Empty;
            // Entries are filled only while ModifyType is "New", so changing the scheme on an
            // existing bill leaves its grid untouched; an empty scheme name also does nothing.
            bool bIsNew = string.Equals(ModifyType, "New");
            if (string.IsNullOrEmpty(sSchemeName) || !bIsNew)
                return;

            // The isnull wrappers turn missing text into empty strings and missing numeric limits
            // into 0 before they are copied into the grid. Each subMessage join resolves one name
            // column, using a different subMesType_id.
            sSQL = " SELECT t.entryID,t.QCItem_id,s1.[name] as QCItem_name,t.analysisMethod_id, s2.[name] as analysisMethod_Name, ";
            sSQL += " t.QCMethod_id,s3.[name] as QCMethod_Name,t.QCInstrument_id,s4.[name] as QCInstrument_name, ";
            sSQL += " isnull(t.QCStdDesc,'') as QCStdDesc, isnull(t.unitName,'') as unitName,isnull(t.targetValue,0) as targetValue, ";
            sSQL += " isnull(t.lowerLimit,0) as lowerLimit,isnull(t.upperLimit,0) as upperLimit, ";
            sSQL += " isnull(t.lowerTolerance,0) as lowerTolerance,isnull(t.upperTolerance,0) as upperTolerance,t.emphasesCheck ";
            sSQL += " FROM ICQCSchemeEntry t ";
            sSQL += " left join ICQCScheme t1 ON(t1.id = t.parent_id) ";
            sSQL += " left join subMessage s1 ON(s1.id = t.QCItem_id and s1.subMesType_id = 10012) ";
            sSQL += " left join subMessage s2 ON(s2.id = t.analysisMethod_id and s2.subMesType_id = 10015) ";
            sSQL += " left join subMessage s3 ON(s3.id = t.QCMethod_id and s3.subMesType_id = 10013) ";
            sSQL += " left join subMessage s4 ON(s4.id = t.QCInstrument_id and s4.subMesType_id = 10014) ";
            // Single quotes in the scheme name are doubled so that the name stays inside the SQL
            // string literal.
            sSQL = sSQL + " where t1.[name] = '" + sSchemeName.Replace("'", "''") + "'";

            DataSet ds = ActiveRecordset.ExecuteDataSet(sSQL);
            if (ds == null)
                return;

            DataTable dt = ds.Tables[0];
            if (dt == null || dt.Rows.Count <= 0)
                return;

            try
            {
                // Runs once before any row is added; from here on, any exception is shown to the
                // user as an error message instead of being thrown.
                ResetGrid();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow drSource = dt.Rows[i];
                    DataRow drNew = SubViewNewRecord();
                    drNew["QCItem_id"] = drSource["QCItem_id"];
                    drNew["QCItem_name"] = drSource["QCItem_name"];
                    drNew["QCMethod_id"] = drSource["QCMethod_id"];
                    drNew["QCMethod_name"] = drSource["QCMethod_name"];
                    drNew["QCInstrument_id"] = drSource["QCInstrument_id"];
                    drNew["QCInstrument_name"] = drSource["QCInstrument_name"];
                    drNew["analysisMethod_id"] = drSource["analysisMethod_id"];
                    drNew["analysisMethod_name"] = drSource["analysisMethod_name"];
                    drNew["emphasesCheck"] = drSource["emphasesCheck"];
                    drNew["QCStdDesc"] = drSource["QCStdDesc"];
                    drNew["unitName"] = drSource["unitName"];
                    drNew["targetValue"] = drSource["targetValue"];
                    drNew["lowerLimit"] = drSource["lowerLimit"];
                    drNew["lowerTolerance"] = drSource["lowerTolerance"];
                    drNew["upperLimit"] = drSource["upperLimit"];
                    drNew["upperTolerance"] = drSource["upperTolerance"];
                    // Entry numbers are 1, 2, 3 in the order of the query result; the scheme's own
                    // entryID is selected but not copied.
                    drNew["entryID"] = i + 1;
                }
            }
            catch (Exception ex)
            {
                InformationService.Show(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 选择取样标准后，按检验数量带出AQL、接收数、拒收数及样本数量
        /// </summary>
        public void SampStd_OnTextChanged(object sender, System.EventArgs e)
        {
            try
            {
                DropDownControl ddcSampStd = (DropDownControl)sender;
                string sStdName = ddcSampStd.Text;
                string sSQL = string.Empty;
                // If no "checkQty" control is found, the null reference fails on the next line and
                // is reported through the status bar by the catch below.
                XCalcEdit xceCheckQty = xmlLoader.Get("checkQty") as XCalcEdit;
                decimal dCheckQty = xceCheckQty.Value;
                if (!string.IsNullOrEmpty(sStdName) && dCheckQty > 0)
                {
                    // TOP 1 with LotSize >= quantity and ORDER BY LotSize picks the smallest lot
                    // size that covers the check quantity. For example, with lot sizes 50, 90 and
                    // 150 and a check quantity of 80, the 90 row is chosen. A quantity above every
                    // lot size returns no row, and the fields stay unchanged.
                    sSQL = " SELECT TOP 1 t.[name] AS StdName, t.AQLValue,t1.entryID,t1.LotSize,t1.SampQty,t1.AcQty,t1.ReQty ";
                    sSQL += " FROM QMSampStd t LEFT JOIN QMSampStdEntry t1 ON(t1.parent_id = t.id) ";
                    sSQL += " WHERE t.[name] = '" + sStdName.Replace("'", "''") + "' AND t1.LotSize > = " + dCheckQty;
                    sSQL += " ORDER BY t1.LotSize  ";

                    DataSet ds = ActiveRecordset.ExecuteDataSet(sSQL);
                    if (ds != null)
                    {
                        DataTable dt = ds.Tables[0];
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // Each value is parsed from its string form, so a null database value
                            // becomes "" and throws; the catch below reports this.
                            xmlLoader.SetValue("AQL", "Value", decimal.Parse(dt.Rows[0]["AQLValue"].ToString()));
                            xmlLoader.SetValue("AcQty", "Value", decimal.Parse(dt.Rows[0]["AcQty"].ToString()));
                            xmlLoader.SetValue("ReQty", "Value", decimal.Parse(dt.Rows[0]["ReQty"].ToString()));
                            xmlLoader.SetValue("sampleQty", "Value", decimal.Parse(dt.Rows[0]["SampQty"].ToString()));
                            // The sample size from the chosen lot row is also written to every
                            // grid entry, but not to the lines of a bill as it is loaded.
                            if (!string.Equals(ModifyType, "View"))
                                BatchSetEntrySampleQty(decimal.Parse(dt.Rows[0]["SampQty"].ToString()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here go to the status bar, unlike the scheme handler, which shows an
                // error message.
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 批量设置分录的样本数量
        /// </summary>
        private void BatchSetEntrySampleQty(decimal dSampleQty)
        {
            // Row 0 is the grid's header row, so entries start at 1. Every entry gets both its
            // sample and sample-pass quantities set to the same size, so each line starts with all
            // of its samples passing.
            if (C1Grid != null)
            {
                for (int i = 1; i < C1Grid.Rows.Count; i++)
                {
                    C1Grid.SetData(i, "sampleQty", dSampleQty);
                    C1Grid.SetData(i, "samplePassQty", dSampleQty);
                }
            }
        }

        public void PassQty_OnTextChanged(object sender, System.EventArgs e)
        {
            XCalcEdit xcePassQty = (XCalcEdit)sender;
            decimal dPassQty = xcePassQty.Value;
            XCalcEdit xceCheckQty = xmlLoader.Get("checkQty") as XCalcEdit;
            XCalcEdit xceBreakQty = xmlLoader.Get("sampleBreakQty") as XCalcEdit;
            // For example, a check quantity of 100, a break quantity of 2 and a pass quantity of
            // 90 give a not-pass quantity of 8.
            decimal dNotPassQty = xceCheckQty.Value - xceBreakQty.Value - dPassQty;
            xmlLoader.SetValue("notPassQty", "Value", dNotPassQty);
        }

        public void NotPassQty_OnTextChanged(object sender, System.EventArgs e)
        {
            XCalcEdit xceNotPassQty = (XCalcEdit)sender;
            decimal dNotPassQty = xceNotPassQty.Value;
            XCalcEdit xceCheckQty = xmlLoader.Get("checkQty") as XCalcEdit;
            XCalcEdit xceBreakQty = xmlLoader.Get("sampleBreakQty") as XCalcEdit;
            // This mirrors PassQty_OnTextChanged: for example, 100 checked, 2 broken and 8 not
            // passed give 90 passed.
            decimal dPassQty = xceCheckQty.Value - xceBreakQty.Value - dNotPassQty;
            xmlLoader.SetValue("passQty", "Value", dPassQty);
        }

        public void CheckResult_OnTextChanged(object sender, System.EventArgs e)
        {
            DropDownControl ddcResult = (DropDownControl)sender;
            string sResult = ddcResult.Text;
            XCalcEdit xceCheckQty = xmlLoader.Get("checkQty") as XCalcEdit;
            XCalcEdit xceBreakQty = xmlLoader.Get("sampleBreakQty") as XCalcEdit;
            // Any text other than the two listed results, such as an empty selection, leaves the
            // quantities and their enabled states unchanged.
            switch (sResult)
            {
                case "合格":
                    // A passed result assigns everything not broken to passQty, for example 100 -
                    // 2 = 98, and leaves both fields editable.
                    decimal dPassQty = xceCheckQty.Value - xceBreakQty.Value;
                    xmlLoader.SetValue("passQty", "Value", dPassQty);
                    xmlLoader.SetValue("passQty", "Enabled", true);
                    xmlLoader.SetValue("notPassQty", "Value", 0);
                    xmlLoader.SetValue("notPassQty", "Enabled", true);
                    break;
                case "不合格":
                    // A failed result assigns everything not broken to notPassQty and disables
                    // both fields, so the split cannot then be edited by hand.
                    decimal dNotPassQty = xceCheckQty.Value - xceBreakQty.Value;
                    xmlLoader.SetValue("notPassQty", "Value", dNotPassQty);
                    xmlLoader.SetValue("notPassQty", "Enabled", false);
                    xmlLoader.SetValue("passQty", "Value", 0);
                    xmlLoader.SetValue("passQty", "Enabled", false);
                    break;
            }
        }
        #endregion

        #region 重写方法
        public override bool SaveRecord()
        {
            try
            {
                // The checks run in order, and the first one that fails shows a warning and
                // returns false without calling the base save.
                XCalcEdit xceCheckQty = xmlLoader.Get("checkQty") as XCalcEdit;
                if (xceCheckQty.Value <= 0)
                {
                    StatusBarService.SetMessage("保存失败！检验数量必须大于0,请检查！", MessageType.Warning);
                    return false;
                }

                XCalcEdit xcePassQty = xmlLoader.Get("passQty") as XCalcEdit;
                XCalcEdit xceNotPassQty = xmlLoader.Get("notPassQty") as XCalcEdit;
                XCalcEdit xceBreakQty = xmlLoader.Get("sampleBreakQty") as XCalcEdit;
                // The quantities must add up exactly, for example 90 + 8 + 2 = 100 for a check
                // quantity of 100.
                if (xcePassQty.Value + xceNotPassQty.Value + xceBreakQty.Value != xceCheckQty.Value)
                {
                    StatusBarService.SetMessage("保存失败！检验数量与合格数量+不合格数量+样本破坏数量之和不相等,请检查！", MessageType.Warning);
                    return false;
                }

                // A passed result needs strictly more passed than failed units, so a 50/50 split
                // is rejected.
                if (xmlLoader.GetValue("checkResult_id", "Text").ToString() == "合格" && xcePassQty.Value <= xceNotPassQty.Value)
                {
                    StatusBarService.SetMessage("保存失败！检验结果为合格时，合格数量必须大于不合格数量,请检查！", MessageType.Warning);
                    return false;
                }

                if (xmlLoader.GetValue("checkResult_id", "Text").ToString() == "不合格" && xceNotPassQty.Value == 0)
                {
                    StatusBarService.SetMessage("保存失败！检验结果为不合格时，不合格数量必须大于0,请检查！", MessageType.Warning);
                    return false;
                }

                bool bAllPass = true;
                bool bAllNotPass = true;
                // The header row is left out of the scan; with no rows scanned both flags stay
                // true.
                for (int i = 1; i < C1Grid.Rows.Count; i++)
                {
                    // A null result cell makes ToString throw; the exception is caught below and
                    // the save returns false.
                    if (C1Grid.GetData(i, "checkResult_name").ToString() != "合格")
                        bAllPass = false;
                    if (C1Grid.GetData(i, "checkResult_name").ToString() != "不合格")
                        bAllNotPass = false;
                }

                // Because both flags stay true when there are no entries, a bill with no grid rows
                // is rejected under either result and can only be saved with some other result
                // text.
                if (xmlLoader.GetValue("checkResult_id", "Text").ToString() == "合格" && bAllNotPass)
                {
                    StatusBarService.SetMessage("保存失败！分录所有检验项的检验结果都是不合格时,该物料不能判定为合格，请检查！", MessageType.Warning);
                    return false;
                }

                if (xmlLoader.GetValue("checkResult_id", "Text").ToString() == "不合格" && bAllPass)
                {
                    StatusBarService.SetMessage("保存失败！分录所有检验项的检验结果都是合格时,该物料不能判定为不合格，请检查！", MessageType.Warning);
                    return false;
                }

                // The base save runs only after every check above has passed.
                return base.SaveRecord();
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing control, is reported on the status bar and the
                // save counts as failed.
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                return false;
            }
        }
        #endregion

    }
}
