/*
 * Works out production cost for a costing-slip card view. Per-fee totals are summed from the entry
 * grid into header spin edits, and those header totals are then spread back over the grid rows.
 * TotalEntryAmt writes the six header totals. SharingHeaderAmt reads them back, asks
 * GetSharingFactor for the share type chosen in the shareType combo and the matching column total,
 * and rewrites each row's fees, product cost and unit cost. The header controls are looked up by
 * name through xmlLoader and may be absent.
 */
using System;
using System.Windows.Forms;
using Framework.Kernel;
using Framework.Base;
using Framework.CommonLibrary;
using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;
using Framework.Script;
using Framework.Picklist;
using C1.Win.C1FlexGrid;
using Framework.Rails.Gui.Controls;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// Card view whose entry grid carries qty, materialCost, workTime, six fee columns, productCost
    /// and productUnitCost, with matching header total controls.
    /// </summary>
    [Serializable]
    public class FYFTDCardView : CardView
    {
        public FYFTDCardView()
        {
        }

        /// <summary>
        /// 计算合计值
        /// </summary>
        public void TotalEntryAmt()
        {
            // The six accumulators match the grid fee columns one to one and the header controls
            // one to one.
            decimal v_WorkFee = 0;
            decimal v_MakingFee = 0;
            decimal v_AuxMaterialFee = 0;
            decimal v_WaterElecFee = 0;
            decimal v_DepreciationFee = 0;
            decimal v_OtherFee = 0;
            int iRowCount = C1Grid.Rows.Count;
            try
            {
                // Only an empty grid is rejected here. With one or two rows the loop below does
                // nothing, and zeros are written to every total control present.
                if (iRowCount == 0)
                {
                    MessageService.ShowMessage("没有找到可合计的单据分录数据，请检查！");
                    return;
                }

                // Row 0 and the last row are left out of the sum. The same bounds are used in
                // SharingHeaderAmt and GetSharingFactor, so all three always work over the same
                // rows.
                for (int i = 1; i < C1Grid.Rows.Count - 1; i++)
                {
                    // An empty cell makes ToString or Parse throw. The catch below then reports
                    // it, and because totals are only written after the loop, no header control
                    // changes in that case.
                    v_WorkFee += decimal.Parse(C1Grid.GetData(i, "workFee").ToString());
                    v_MakingFee += decimal.Parse(C1Grid.GetData(i, "makingFee").ToString());
                    v_AuxMaterialFee += decimal.Parse(C1Grid.GetData(i, "auxMaterialFee").ToString());
                    v_WaterElecFee += decimal.Parse(C1Grid.GetData(i, "waterElecFee").ToString());
                    v_DepreciationFee += decimal.Parse(C1Grid.GetData(i, "depreciationFee").ToString());
                    v_OtherFee += decimal.Parse(C1Grid.GetData(i, "otherFee").ToString());
                }

                // Each total is written only if its control exists in the loaded layout. A missing
                // control silently drops that fee from the header.
                if (xmlLoader.Exist("totalWorkerFee"))
                {
                    XSpinEdit totalWorkerFee = xmlLoader.Get("totalWorkerFee") as XSpinEdit;
                    totalWorkerFee.Text = v_WorkFee.ToString();
                }

                if (xmlLoader.Exist("totalMakingFee"))
                {
                    XSpinEdit totalMakingFee = xmlLoader.Get("totalMakingFee") as XSpinEdit;
                    totalMakingFee.Text = v_MakingFee.ToString();
                }

                if (xmlLoader.Exist("totalAuxMaterialFee"))
                {
                    XSpinEdit totalAuxMaterialFee = xmlLoader.Get("totalAuxMaterialFee") as XSpinEdit;
                    totalAuxMaterialFee.Text = v_AuxMaterialFee.ToString();
                }

                if (xmlLoader.Exist("totalWaterElecFee"))
                {
                    XSpinEdit totalWaterElecFee = xmlLoader.Get("totalWaterElecFee") as XSpinEdit;
                    totalWaterElecFee.Text = v_WaterElecFee.ToString();
                }

                if (xmlLoader.Exist("totalDepreciationFee"))
                {
                    XSpinEdit totalDepreciationFee = xmlLoader.Get("totalDepreciationFee") as XSpinEdit;
                    totalDepreciationFee.Text = v_DepreciationFee.ToString();
                }

                if (xmlLoader.Exist("totalOtherFee"))
                {
                    XSpinEdit totalOtherFee = xmlLoader.Get("totalOtherFee") as XSpinEdit;
                    totalOtherFee.Text = v_OtherFee.ToString();
                }
            }
            catch (Exception ex)
            {
                // Parse or lookup failures are reported on the status bar rather than in a dialog,
                // and the method just stops.
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 分摊费用
        /// </summary>
        public void SharingHeaderAmt()
        {
            //计算合计费用
            int iRowCount = C1Grid.Rows.Count;
            // Fee totals default to 0, so a fee whose header control is absent adds nothing to any
            // row.
            decimal v_WorkFee = 0;
            decimal v_MakingFee = 0;
            decimal v_AuxMaterialFee = 0;
            decimal v_WaterElecFee = 0;
            decimal v_DepreciationFee = 0;
            decimal v_OtherFee = 0;
            decimal v_Factor = 0;
            int iShareType = 0;
            try
            {
                // Reads the header totals as they now stand, whether set by TotalEntryAmt or typed
                // by the user. Text that is not a decimal throws into the catch at the end.
                if (xmlLoader.Exist("totalWorkerFee"))
                {
                    XSpinEdit totalWorkerFee = xmlLoader.Get("totalWorkerFee") as XSpinEdit;
                    v_WorkFee = decimal.Parse(totalWorkerFee.Text);
                }

                if (xmlLoader.Exist("totalMakingFee"))
                {
                    XSpinEdit totalMakingFee = xmlLoader.Get("totalMakingFee") as XSpinEdit;
                    v_MakingFee = decimal.Parse(totalMakingFee.Text);
                }

                if (xmlLoader.Exist("totalAuxMaterialFee"))
                {
                    XSpinEdit totalAuxMaterialFee = xmlLoader.Get("totalAuxMaterialFee") as XSpinEdit;
                    v_AuxMaterialFee = decimal.Parse(totalAuxMaterialFee.Text);
                }

                if (xmlLoader.Exist("totalWaterElecFee"))
                {
                    XSpinEdit totalWaterElecFee = xmlLoader.Get("totalWaterElecFee") as XSpinEdit;
                    v_WaterElecFee = decimal.Parse(totalWaterElecFee.Text);
                }

                if (xmlLoader.Exist("totalDepreciationFee"))
                {
                    XSpinEdit totalDepreciationFee = xmlLoader.Get("totalDepreciationFee") as XSpinEdit;
                    v_DepreciationFee = decimal.Parse(totalDepreciationFee.Text);
                }

                if (xmlLoader.Exist("totalOtherFee"))
                {
                    XSpinEdit totalOtherFee = xmlLoader.Get("totalOtherFee") as XSpinEdit;
                    v_OtherFee = decimal.Parse(totalOtherFee.Text);
                }

                // Nothing is shared when the header totals add up to zero or less. A single
                // negative fee is still allowed if the sum is positive.
                if (v_WorkFee + v_MakingFee + v_AuxMaterialFee + v_WaterElecFee + v_DepreciationFee + v_OtherFee <= 0)
                {
                    MessageService.ShowMessage("没有找到可分摊的数据，请检查！");
                    return;

                }

                //根据分摊类型，取分摊基数
                v_Factor = GetSharingFactor(ref iShareType);

                // A zero factor covers both an unknown share type, returned as 0, and an all-zero
                // driver column. So the switch below is only reached with type 1, 2 or 3.
                if (v_Factor <= 0)
                {
                    MessageService.ShowMessage("用于分摊费用的基数必须大于0，请检查！");
                    return;
                }

                decimal v_Qty = 0;
                decimal v_MaterialCost = 0;
                decimal v_WorkTime = 0;
                decimal v_Fee1 = 0;
                decimal v_Fee2 = 0;
                decimal v_Fee3 = 0;
                decimal v_Fee4 = 0;
                decimal v_Fee5 = 0;
                decimal v_Fee6 = 0;
                decimal v_Amt = 0;
                decimal v_UnitCost = 0;

                // Each case applies row fee = row driver × header fee / factor. Because the factor
                // is the driver's column sum over these same rows, the row fees add back to the
                // header total, up to decimal rounding.
                switch (iShareType)
                {
                    case 1:
                        // Type 1 uses the row quantity as driver. Example: qty 2 out of a total of
                        // 5, header workFee 100, gives 2 × 100 / 5 = 40 in the row's workFee.
                        for (int i = 1; i < C1Grid.Rows.Count - 1; i++)
                        {
                            v_Qty = decimal.Parse(C1Grid.GetData(i, "qty").ToString());
                            v_MaterialCost = decimal.Parse(C1Grid.GetData(i, "materialCost").ToString());

                            v_Fee1 = v_Qty * v_WorkFee / v_Factor;
                            v_Fee2 = v_Qty * v_MakingFee / v_Factor;
                            v_Fee3 = v_Qty * v_AuxMaterialFee / v_Factor;
                            v_Fee4 = v_Qty * v_WaterElecFee / v_Factor;
                            v_Fee5 = v_Qty * v_DepreciationFee / v_Factor;
                            v_Fee6 = v_Qty * v_OtherFee / v_Factor;

                            // Product cost is the row's own material cost plus its six shared
                            // fees.
                            v_Amt = v_MaterialCost + v_Fee1 + v_Fee2 + v_Fee3 + v_Fee4 + v_Fee5 + v_Fee6;
                            // A zero or negative quantity gives a unit cost of 0 instead of a
                            // divide by zero.
                            if (v_Qty > 0) v_UnitCost = v_Amt / v_Qty;
                            else v_UnitCost = 0;

                            // These writes overwrite the fee columns that TotalEntryAmt sums. If a
                            // later row throws, earlier rows keep their new values.
                            C1Grid.SetData(i, "workFee", v_Fee1);
                            C1Grid.SetData(i, "makingFee", v_Fee2);
                            C1Grid.SetData(i, "auxMaterialFee", v_Fee3);
                            C1Grid.SetData(i, "waterElecFee", v_Fee4);
                            C1Grid.SetData(i, "depreciationFee", v_Fee5);
                            C1Grid.SetData(i, "otherFee", v_Fee6);
                            C1Grid.SetData(i, "productCost", v_Amt);
                            C1Grid.SetData(i, "productUnitCost", v_UnitCost);
                        }//end of for
                        break;

                    case 2:
                        for (int i = 1; i < C1Grid.Rows.Count - 1; i++)
                        {
                            v_Qty = decimal.Parse(C1Grid.GetData(i, "qty").ToString());
                            v_MaterialCost = decimal.Parse(C1Grid.GetData(i, "materialCost").ToString());

                            // Type 2 uses the row's material cost as driver. Example: materialCost
                            // 300 of a total of 1200 with header makingFee 80 gives 300 × 80 /
                            // 1200 = 20.
                            v_Fee1 = v_MaterialCost * v_WorkFee / v_Factor;
                            v_Fee2 = v_MaterialCost * v_MakingFee / v_Factor;
                            v_Fee3 = v_MaterialCost * v_AuxMaterialFee / v_Factor;
                            v_Fee4 = v_MaterialCost * v_WaterElecFee / v_Factor;
                            v_Fee5 = v_MaterialCost * v_DepreciationFee / v_Factor;
                            v_Fee6 = v_MaterialCost * v_OtherFee / v_Factor;

                            v_Amt = v_MaterialCost + v_Fee1 + v_Fee2 + v_Fee3 + v_Fee4 + v_Fee5 + v_Fee6;
                            if (v_Qty > 0) v_UnitCost = v_Amt / v_Qty;
                            else v_UnitCost = 0;
                            C1Grid.SetData(i, "workFee", v_Fee1);
                            C1Grid.SetData(i, "makingFee", v_Fee2);
                            C1Grid.SetData(i, "auxMaterialFee", v_Fee3);
                            C1Grid.SetData(i, "waterElecFee", v_Fee4);
                            C1Grid.SetData(i, "depreciationFee", v_Fee5);
                            C1Grid.SetData(i, "otherFee", v_Fee6);
                            C1Grid.SetData(i, "productCost", v_Amt);
                            C1Grid.SetData(i, "productUnitCost", v_UnitCost);
                        }//end of for

                        break;

                    case 3:
                        for (int i = 1; i < C1Grid.Rows.Count - 1; i++)
                        {
                            // Type 3 uses work time as driver. qty is still read because it is the
                            // divisor for the unit cost.
                            v_WorkTime = decimal.Parse(C1Grid.GetData(i, "workTime").ToString());
                            v_Qty = decimal.Parse(C1Grid.GetData(i, "qty").ToString());
                            v_MaterialCost = decimal.Parse(C1Grid.GetData(i, "materialCost").ToString());

                            // Example: workTime 4 of a total of 16 with header otherFee 64 gives 4
                            // × 64 / 16 = 16.
                            v_Fee1 = v_WorkTime * v_WorkFee / v_Factor;
                            v_Fee2 = v_WorkTime * v_MakingFee / v_Factor;
                            v_Fee3 = v_WorkTime * v_AuxMaterialFee / v_Factor;
                            v_Fee4 = v_WorkTime * v_WaterElecFee / v_Factor;
                            v_Fee5 = v_WorkTime * v_DepreciationFee / v_Factor;
                            v_Fee6 = v_WorkTime * v_OtherFee / v_Factor;

                            v_Amt = v_MaterialCost + v_Fee1 + v_Fee2 + v_Fee3 + v_Fee4 + v_Fee5 + v_Fee6;
                            if (v_Qty > 0) v_UnitCost = v_Amt / v_Qty;
                            else v_UnitCost = 0;

                            C1Grid.SetData(i, "workFee", v_Fee1);
                            C1Grid.SetData(i, "makingFee", v_Fee2);
                            C1Grid.SetData(i, "auxMaterialFee", v_Fee3);
                            C1Grid.SetData(i, "waterElecFee", v_Fee4);
                            C1Grid.SetData(i, "depreciationFee", v_Fee5);
                            C1Grid.SetData(i, "otherFee", v_Fee6);
                            C1Grid.SetData(i, "productCost", v_Amt);
                            C1Grid.SetData(i, "productUnitCost", v_UnitCost);
                        }//end of for
                        break;
                }//end of switch
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// Returns the sum of the driver column for the chosen share type and sets iShareType to 1,
        /// 2 or 3, or to 0 with a result of 0 when the combo text matches no option. Parse errors
        /// are not caught here; they reach the caller's catch.
        /// </summary>
        private decimal GetSharingFactor(ref int iShareType)
        {
            string shareTypeName = string.Empty;

            decimal v_Sum_Qty = 0;
            decimal v_Sum_MaterialCost = 0;
            decimal v_Sum_WorkTime = 0;

            // If the shareType combo is absent, the name stays empty and the result is type 0.
            if (xmlLoader.Exist("shareType"))
            {
                ComboBox shareType = xmlLoader.Get("shareType") as ComboBox;
                shareTypeName = shareType.Text;
            }

            //纵向合计
            for (int i = 1; i < C1Grid.Rows.Count - 1; i++)
            {
                // Quantity and material cost are summed for every share type. A bad cell in either
                // column fails the call even when that column is not the chosen driver.
                v_Sum_Qty += decimal.Parse(C1Grid.GetData(i,"qty").ToString());
                v_Sum_MaterialCost += decimal.Parse(C1Grid.GetData(i,"materialCost").ToString());
                // workTime is parsed only for the by-work-hours option, so that column may hold
                // empty cells under the other options.
                if (shareTypeName == "按工时")
                    v_Sum_WorkTime += decimal.Parse(C1Grid.GetData(i,"workTime").ToString());
            }

            // The combo text is compared exactly against the three option captions. Any other
            // text, including extra spaces, falls through to type 0.
            if (shareTypeName == "按产品数量")
            {
                iShareType = 1;
                return v_Sum_Qty;
            }
            else if (shareTypeName == "按产品材料成本")
            {
                iShareType = 2;
                return v_Sum_MaterialCost;
            }
            else if (shareTypeName == "按工时")
            {
                iShareType = 3;
                return v_Sum_WorkTime;
            }
            else
            {
                // Returning 0 here makes SharingHeaderAmt stop with its "base must be greater than
                // zero" message.
                iShareType = 0;
                return 0;
            }
        }
    }
}
