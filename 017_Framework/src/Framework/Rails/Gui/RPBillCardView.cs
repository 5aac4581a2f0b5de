/*
 * Adds amount handling to a bill card view whose entry rows sit in C1Grid and whose header fields
 * are found by name through xmlLoader. The entries' open amounts can be totalled into the header,
 * or the header FAmount spread back over the rows. Two change handlers keep the receive, discount
 * and ...For fields in step with FAmount and FDiscountRate. Saving first passes a currency check
 * and an amount check and only then reaches the base save. Each ...For value is the matching
 * amount times the exchangeRate box, which counts as 1 when empty.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Data;
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.ActiveRecord;
using Nii.JSON;
using Framework.Rails.Gui.Controls;
using System.Collections.Generic;
namespace Framework.Rails.Gui
{
    [Serializable]
    public class RPBillCardView : CardView
    {
        public RPBillCardView() : base()
        {
        }

        /// <summary>
        /// 总合计立帐金额
        /// </summary>
        public void TotalEntryAmt()
        {
            // Adds up the entries' open amounts into FAmount and FReceiveAmount, and writes the
            // same total times the exchange rate into FAmountFor and FReceiveAmountFor.
            decimal totalAmount = 0;
            int rowCount = C1Grid.Rows.Count;
            decimal exchangeRateValue = 0;
            try
            {
                if(rowCount == 0)
                {
                    MessageService.ShowMessage("没有找到可合计的单据分录数据，请检查！");
                    return;
                }
                if (xmlLoader.Exist("exchangeRate"))
                {
                    TextBox exchangeRate = xmlLoader.Get("exchangeRate") as TextBox;
                    // An empty rate counts as 1; a non-numeric rate throws here and the catch below
                    // only shows the message in the status bar, so no amount field is updated.
                    exchangeRateValue = string.IsNullOrEmpty(exchangeRate.Text) ? 1 : decimal.Parse(exchangeRate.Text);
                }
                // Only rows 1 to Count-2 are summed, so row 0 and the last row are left out; every
                // grid loop in this class uses the same range. Example: open amounts 100 and 50
                // with rate 6.5 give FAmount 150 and FAmountFor 975.
                for(int i=1;i<C1Grid.Rows.Count-1;i++)
                {
                    // A blank or non-numeric open amount throws here and ends the method in the
                    // catch before any header field is written.
                    totalAmount += decimal.Parse(C1Grid.GetData(i,"FSrcUnCheckAmount").ToString());
                }
                if (xmlLoader.Exist("FAmount"))
                {
                    XSpinEdit xsp = xmlLoader.Get("FAmount") as XSpinEdit;
                    xsp.Text = totalAmount.ToString();
                }
                if (xmlLoader.Exist("FAmountFor"))
                {
                    XSpinEdit xsp = xmlLoader.Get("FAmountFor") as XSpinEdit;
                    xsp.Text = (totalAmount * exchangeRateValue).ToString();
                }
                //收款金额等于立帐金额
                if (xmlLoader.Exist("FReceiveAmount"))
                {
                    XSpinEdit xsp = xmlLoader.Get("FReceiveAmount") as XSpinEdit;
                    xsp.Text = totalAmount.ToString();
                }
                if (xmlLoader.Exist("FReceiveAmountFor"))
                {
                    XSpinEdit xsp = xmlLoader.Get("FReceiveAmountFor") as XSpinEdit;
                    xsp.Text = (totalAmount * exchangeRateValue).ToString();
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 根据金额分摊至分录的本次核销金额
        /// </summary>
        public void SharingHeaderAmt()
        {
            // Spreads FAmount over the entry rows. The rows with the smallest open amount are
            // filled first, each up to its full open amount, until FAmount is used up.
            int entryID = 0;//聚合ID
            decimal CheckAmount = 0;//未核销金额
            decimal Amount = 0;//总金额
            decimal exchangeRateValue = 0;
            // Keyed by grid row number, so each entry row keeps its own open amount.
            Dictionary<int, decimal> MyDictionary = new Dictionary<int, decimal>();
            List<decimal> AmountList = new List<decimal>();
            int rowCount = C1Grid.Rows.Count;
            try
            {
                if (xmlLoader.Exist("FAmount"))
                {
                    XSpinEdit xsp = xmlLoader.Get("FAmount") as XSpinEdit;
                    Amount = decimal.Parse(xsp.Text);
                }
                else
                {
                    return;
                }
                if (xmlLoader.Exist("exchangeRate"))
                {
                    TextBox exchangeRate = xmlLoader.Get("exchangeRate") as TextBox;
                    exchangeRateValue = string.IsNullOrEmpty(exchangeRate.Text) ? 1 : decimal.Parse(exchangeRate.Text);
                }
                if(Amount<=0)
                {
                    MessageService.ShowMessage("用于分摊的金额必须大于0，请检查！");
                    return;
                }
                if (rowCount == 0)
                {
                    MessageService.ShowMessage("没有找到可分摊的单据分录数据，请检查！");
                    return;
                }
                // Every row's current check amounts are reset to 0 first, so rows the amount never
                // reaches end at 0 rather than keeping an earlier share.
                for (int i = 1; i < C1Grid.Rows.Count - 1; i++)
                {
                    C1Grid.SetData(i, "FCurrentCheckAmount", 0);
                    C1Grid.SetData(i, "FCurrentCheckAmountFor", 0);
                    entryID = int.Parse(C1Grid.GetData(i, "entryID").ToString());
                    CheckAmount = decimal.Parse(C1Grid.GetData(i, "FSrcUnCheckAmount").ToString());
                    AmountList.Add(CheckAmount);
                    MyDictionary.Add(i, CheckAmount);
                }
                // Sorting the copied amounts gives the fill order, while MyDictionary still
                // records which row each amount belongs to.
                AmountList.Sort();//根据金额从小到大排序(未核销金额)
                // Example: FAmount 150 with open amounts 100, 30 and 80 on rows 1 to 3. Row 2
                // takes 30 (120 left), row 3 takes 80 (40 left), and row 1 takes the remaining 40.
                for (var i = 0; i < AmountList.Count;i++ )
                {
                    foreach (KeyValuePair<int, decimal> myKV in MyDictionary)
                    {
                        // Each sorted value is matched to the first row still holding that amount.
                        // Once Amount reaches 0 the test fails, so all later rows keep the 0 set
                        // above.
                        if (myKV.Value == AmountList[i] && Amount > 0)//根据未核时金额升序分摊本次核销金额值至分录指
                        {
                            // The dictionary key is the grid row index of the entry.
                            decimal curAmt = decimal.Parse(C1Grid.GetData(myKV.Key, "FSrcUnCheckAmount").ToString());
                            // A row whose open amount fits in what remains is settled in full; the
                            // first row that exceeds it gets only the rest.
                            if (Amount >= curAmt)
                            {
                                C1Grid.SetData(myKV.Key, "FCurrentCheckAmount",curAmt);
                                C1Grid.SetData(myKV.Key, "FCurrentCheckAmountFor", curAmt * exchangeRateValue);
                                Amount = Amount - curAmt;
                            }
                            else
                            {
                                C1Grid.SetData(myKV.Key, "FCurrentCheckAmount", Amount);
                                C1Grid.SetData(myKV.Key, "FCurrentCheckAmountFor", Amount * exchangeRateValue);
                                Amount = 0;
                            }
                            // Zeroing the matched entry keeps a second row with the same open
                            // amount from being matched twice. The break leaves the enumeration
                            // right after the dictionary was written to.
                            MyDictionary[myKV.Key] = 0;//已合计行归零
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 立帐金额 --- 感染控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected  void FDiscountRate_OnTextChanged(object sender, EventArgs e)
        { 
            // Runs when the discount rate changes. FAmount is split into a received part of rate
            // percent and a discount part of the rest, so the two always add up to FAmount.
            decimal receiveAmt=0;
            decimal discountAmt=0;
            decimal amount=0,exchangeRateValue=0;
            try
            {
                if (xmlLoader.Exist("exchangeRate"))
                {
                    TextBox exchangeRate = xmlLoader.Get("exchangeRate") as TextBox;
                    exchangeRateValue = string.IsNullOrEmpty(exchangeRate.Text) ? 1 : decimal.Parse(exchangeRate.Text);
                }
                // The handler must be attached to an XSpinEdit; any other sender throws, and the
                // failure only reaches the status bar.
                XSpinEdit fDiscountRate = (XSpinEdit)sender;
                if (xmlLoader.Exist("FAmount"))
                {
                    XSpinEdit xsp = xmlLoader.Get("FAmount") as XSpinEdit;
                    amount = xsp.Value; // a new bill's empty amount is 0
                }
                // Example: FAmount 200 and rate 90 give 180 received and 20 discount; with an
                // exchange rate of 7 the ...For fields get 1260 and 140.
                receiveAmt = amount * fDiscountRate.Value / 100;
                discountAmt = amount * (1 - fDiscountRate.Value/100);
                xmlLoader.SetValue("FReceiveAmount", "Text", receiveAmt);
                xmlLoader.SetValue("FReceiveAmountFor", "Text", receiveAmt * exchangeRateValue);
                xmlLoader.SetValue("FDiscountAmount", "Text", discountAmt);
                xmlLoader.SetValue("FDiscountAmountFor", "Text", discountAmt * exchangeRateValue);
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// 销金额 --- 感染控制、折本比、实际核销金额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected  void FAmount_OnTextChanged(object sender, EventArgs e)
        {
            // Runs when FAmount changes and repeats the rate split of FDiscountRate_OnTextChanged,
            // here also writing FAmountFor. The sender is the amount box, and the rate is read
            // from FDiscountRate.
            decimal receiveAmount = 0,discountAmt=0,discountRate=0,exchangeRate=0;
            decimal amountFor=0;
            decimal ReceiveAmountFor = 0;
            decimal DiscountAmountFor = 0;
            try
            {
                XSpinEdit fAmount = (XSpinEdit)sender;
                if (xmlLoader.Exist("FDiscountRate"))
                {
                    XSpinEdit xsp = xmlLoader.Get("FDiscountRate") as XSpinEdit;
                    discountRate = xsp.Value; // an empty rate is 0
                }
                // With no FDiscountRate control the rate stays 0, so FReceiveAmount becomes 0 and
                // the whole amount goes to FDiscountAmount.
                receiveAmount = fAmount.Value * discountRate / 100;
                discountAmt = fAmount.Value * (1 - discountRate / 100);
                if (xmlLoader.Exist("exchangeRate"))
                {
                    TextBox exchangeRateT = xmlLoader.Get("exchangeRate") as TextBox;
                    exchangeRate = string.IsNullOrEmpty(exchangeRateT.Text) ? 1 : decimal.Parse(exchangeRateT.Text);
                }
                amountFor = fAmount.Value * exchangeRate;
                ReceiveAmountFor = receiveAmount * exchangeRate;
                DiscountAmountFor = discountAmt * exchangeRate;
                xmlLoader.SetValue("FReceiveAmount", "Text", receiveAmount);
                xmlLoader.SetValue("FDiscountAmount", "Text", discountAmt);
                xmlLoader.SetValue("FAmountFor", "Text", amountFor);
                xmlLoader.SetValue("FReceiveAmountFor", "Text", ReceiveAmountFor);
                xmlLoader.SetValue("FDiscountAmountFor", "Text", DiscountAmountFor);
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
            }
        }
        /// <summary>
        /// 检查核销金额的合法性
        /// </summary>
        /// <returns></returns>
        bool IsValidCheckAmount()
        {
            // Checks run in a fixed order: no amount entered, then header and rows out of balance,
            // then rows above their open amount. Only the first failing check is reported.
            decimal TotalCheckAmount = 0;
            decimal CheckAmount = 0;
            string unValidRow = string.Empty;
            // Without an FAmount control CheckAmount stays 0, so any entered row amount fails the
            // balance check below.
            if (xmlLoader.Exist("FAmount"))
            {
                XSpinEdit xsp = xmlLoader.Get("FAmount") as XSpinEdit;
                CheckAmount = decimal.Parse(xsp.Text);
            }
            // Parse failures here are not caught locally; they reach the catch in SaveRecord.
            for (int i = 1; i < C1Grid.Rows.Count - 1; i++)
            {
              //本次核销金额必须小于等于未核销金额，否则下载提示
                if(decimal.Parse(C1Grid.GetData(i,"FCurrentCheckAmount").ToString())>decimal.Parse(C1Grid.GetData(i,"FSrcUnCheckAmount").ToString()))
                {
                    // Offending row numbers are gathered as text with a trailing comma, for
                    // example "2,5,", and appended to the message.
                    unValidRow = unValidRow + i.ToString() + ",";
                }
                TotalCheckAmount += decimal.Parse(C1Grid.GetData(i, "FCurrentCheckAmount").ToString());
            }
            if(TotalCheckAmount==0)
            {
                MessageService.ShowMessage("保存失败！分录表体中未录入本次核销金额，请检查！");
                return false;
            }
            if (TotalCheckAmount != CheckAmount) //金额不平
            {
                MessageService.ShowMessage("保存失败！分录表体中本次核销金额的合计数与表头的核销金额不相等，请检查！");
                return false;
            }
            if (!string.IsNullOrEmpty(unValidRow))
            {
                string message = "保存失败！分录表体中以下行号的记录的本次核销金额必须小于等于未核销金额，请检查！"+Environment.NewLine;
                message += unValidRow;
                MessageService.ShowMessage(message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 检查单据的币别与单据分录的币别是否一致
        /// </summary>
        /// <returns></returns>
        bool IsPassCheckCurreny()
        {
            // Every entry row's InvCry_id must equal the header currency_id as text. An empty
            // header currency fails before any row is looked at.
            string unvalidrow = string.Empty;
            // An emptied box (its empty list clicked) holds null: asked for like a box never picked.
            string fCurryId = Convert.ToString(xmlLoader.GetValue("currency_id", "EditValue"));
            if (string.IsNullOrEmpty(fCurryId))
            {
                MessageService.ShowMessage("保存失败！表头币别不能为空，请检查！");
                return false;
            }
            for (int i = 1; i < C1Grid.Rows.Count - 1; i++)
            {
                // The compare is on the ToString texts, so the values must match exactly. A null
                // cell throws here, and SaveRecord catches it.
                if (C1Grid.GetData(i, "InvCry_id").ToString() != fCurryId)//分录的币别与不单据表头币别不匹配
                {
                    unvalidrow = unvalidrow + i.ToString() + ",";
                }
            }
            if (!string.IsNullOrEmpty(unvalidrow))
            {
                string message = "保存失败！分录表体中以下行号的记录的币别与表头的币别不同，请检查！"+Environment.NewLine;
                message += unvalidrow;
                MessageService.ShowMessage(message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 保存单据
        /// </summary>
        /// <returns></returns>
        public override bool SaveRecord()
        {
            try
            {
                // The currency check runs first, and by short-circuit the amount check runs only
                // when it passes, so each save shows at most one message. base.SaveRecord runs
                // only when both checks pass.
                if (!IsPassCheckCurreny() || !IsValidCheckAmount())
                {
                    return false;
                }
                else
                {
                    return base.SaveRecord();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks or the base save is shown in the status bar, and
                // the save is reported as failed.
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                return false;
            }
        }
    }
}
