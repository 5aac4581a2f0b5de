/*
 * Shows one record laid out by the view model (ModelView), with its controls found by name through
 * xmlLoader and extra rules for bills. OnInitialized fixes the card's kind and lays out a bill's
 * entry grid. Show reads the opening parameters, loads the record through RefreshData or starts a
 * new or copied one, and sets the tool states. The id field and the navBillIds list drive paging,
 * which reloads the card and resets its status mark and lock. SaveRecord runs OnSaving, validation
 * and AR.Save and adds new ids to the list; CheckBill and UnCheckBill move a saved bill between
 * open and checked.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using IxmeTor.Message;
using Ixmetor.SendEmail;
using Nii.JSON;
using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;
using Framework.Base;
using Framework.CommonLibrary;
using Framework.Kernel;
using Framework.Rails;
using Framework.Base.Gui;
using Framework.Print;
using Framework.Picklist;
using Framework.Filter;
using Framework.WinControls;
using Framework.WinControls.C1;
using Framework.WinControls.PaneControl;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// Represents a single record to be viewed and manipulated.
    /// </summary>
    [Serializable]
    public class CardView : Framework.Rails.Gui.DefaultView , Framework.Base.Gui.INoticeable, Framework.Base.Gui.INavigationable
    {
        /// <summary>
        /// Picks which entry of the navigation id list GetNavigationBillId returns: the first, the
        /// one before the current id, the one after it, or the last.
        /// </summary>
        public enum BillNavigationType
        {
            StartBill,      // 首张单据
            PreBill,        // 上一张单据
            NextBill,       // 下一张单据
            EndBill         // 尾张单据
        }
        /// <summary>
        /// The kind of record the card shows. It starts as BasicData and OnInitialized may switch
        /// it. The methods compare only against Bill and BasicData, so a SubBasicData or
        /// BusinessData card goes wherever those tests fail, for instance to BasicDataNewRecord
        /// when Show opens a new record.
        /// </summary>
        private enum CardViewType
        {
            Bill,               // 单据
            BasicData,          // 基础资料
            SubBasicData,       // 二级基础资料
            BusinessData        // 业务资料
        }

        #region 字段定义

        /// <summary>
        /// Backing field of Activerecordor, kept apart from AR. RefreshData replaces AR on every
        /// load, while this record set stays for the card's life once made, and CheckBill and
        /// UnCheckBill re-read and save the head row through it.
        /// </summary>
        private ActiveRecordor _activerecordor;

        /// <summary>
        /// The record id as this card holds it: int.MinValue before Show, -1 when Show was handed a
        /// DataSet, 0 for a new or deleted record, otherwise the id of the row last loaded or
        /// saved.
        /// </summary>
        public int Id
        {
            get { return id; }
        }

        public Framework.Rails.Gui.Controls.FlexGrid C1Grid
        {
            get { return c1Grid; }
        }

        public ActiveRecordor Activerecordor
        {
            // Built on first read from the model's "dataset" name and then reused, so every later
            // caller works on the same record set and on the data its last Find left in it.
            get
            {
                if (_activerecordor == null)
                {
                    _activerecordor = new ActiveRecordset(ModelView.optString("dataset"));
                }
                return _activerecordor;
            }
        }

        /// <summary>
        /// Drives what the card loads and how the tools behave. RefreshData finds this id, the
        /// navigation moves replace it from navBillIds, and SaveRecord(bool) sets it from the saved
        /// head row. ChangeUiState enables check, delete and print only when it is above 0.
        /// </summary>
        protected int id = int.MinValue;
        /// <summary>
        /// Ids of the list the card was opened from ("JournalBillIds"), in that list's order.
        /// Paging walks it, SaveRecord(bool) creates it when missing and appends new ids, and
        /// DeleteRecord takes deleted ids out. While it is null, the record tool bar's moves do
        /// nothing.
        /// </summary>
        protected JSONArray navBillIds = null;
        /// <summary>
        /// Per-bill journal data from the opening parameters, keyed by the id as a string; each
        /// entry holds BillStatus and IsRedBill, and SetAfterNavBillStatus reads it for the bill it
        /// pages to.
        /// </summary>
        private JSONObject listAllBillsInfo = null;
        private CardViewType currentCardViewType = CardViewType.BasicData;
        /// <summary>
        /// The parent class of a base-data record: its full number, full name and group id.
        /// NewRecord writes them into new rows, OnSaving builds the record's own full number and
        /// name on them, and ResetBasicDataFullNumberName puts them back into the boxes after a
        /// failed save.
        /// </summary>
        private string _strBasicDataClassFullNumber = string.Empty;
        private string _strBasicDataClassFullName = string.Empty;
        private int _BasicDataItemGroupID = 0;
        /// <summary>
        /// The bill's entry grid. It is set only on cards that OnInitialized treats as bills with a
        /// tranType, and is null on every other card.
        /// </summary>
        protected Framework.Rails.Gui.Controls.FlexGrid c1Grid = null;
        #endregion

        #region 构造,初始化方法
        public CardView() : base(){
            
		}
        /// <summary>
        /// Decides the card's kind before any data is shown. The model's "cardViewType" is read
        /// first; then a "default" tranType above 0, or one of four type codes, forces Bill. A bill
        /// with a tranType also gets its entry grid's frozen columns and column layout from the
        /// settings tables here, and takes over the shared head controls.
        /// </summary>
        protected override void OnInitialized(object sender, EventArgs e)
        {
            base.OnInitialized(sender, e);
            string strCardViewType = ModelView.optString("cardViewType");
            if (strCardViewType == "SubBasicData")
            {
                currentCardViewType = CardViewType.SubBasicData;
            }
            if (strCardViewType == "BusinessData")
            {
                currentCardViewType = CardViewType.BusinessData;
            }
            JSONObject def = ModelView.optJSONObject("default"); // 默认模式
            if (def != null)
            {
                // tranType stays 0 when the default model has none. Then only the type codes below
                // can make the card a bill, and that happens without the grid setup.
                int tranType = def.optInt("tranType", 0);
                int iCols = 0;
                if (tranType > 0)               // 带TranType则表示单据       //首先判断是基础资料还是单据，单据又有不同
                {
                    currentCardViewType = CardViewType.Bill;
                    // The grid named "List" becomes c1Grid, the grid that the line methods (row
                    // numbers, costs, stocks, pick-up) all write to.
                    c1Grid = xmlLoader.Get("List") as Framework.Rails.Gui.Controls.FlexGrid;     // 表体
                    // 冻结列数
                    c1Grid.Cols.Frozen = GetFrozenColsValue(tranType,1);
                    SetEntryColVisible();
                    // These header controls are stored in static DefaultView fields shared by all
                    // views, so the bill last opened or worked on owns them.
                    OwnHeadControls();
                }
                string strType = def.optString("type").ToUpper();
                if (strType == "ICMO" || strType == "ECNRQ" || strType == "QMRJT" || strType=="GXZYD")
                {
                    currentCardViewType = CardViewType.Bill;
                }
            }
        }

        /// <summary>
        ///  从冻结列设置表C1GridSetInfo中读取当前设置
        /// </summary>
        /// <param name="iTranType"></param>
        /// <param name="iFType"></param>
        /// <returns></returns>
        private int GetFrozenColsValue(int iTranType, int iFType)
        {
            // Reads the frozen column count for a tranType and grid kind from C1GridSetInfo,
            // taking the first row the query returns. No row gives 0, so nothing is frozen; a row
            // with frozenCols 2 fixes the first two columns while the rest scroll.
            DataSet newDS = null;
            string strSql = "SELECT frozenCols FROM C1GridSetInfo WHERE tranType = " + iTranType + " AND FType = " + iFType + Environment.NewLine;
            newDS = ActiveRecordset.ExecuteDataSet(strSql);
            if(newDS != null && newDS.Tables[0].Rows.Count > 0)
            {
                return Convert.ToInt32(newDS.Tables[0].Rows[0]["frozenCols"]);
            }
            else
            {
                return 0;
            }
        }

        #endregion

        #region 打开显示对象(AR查找)
        /// <summary>
        /// 打开显示参数中指定的对象
        /// </summary>
        public override void Show(string name, JSONObject parameter)
        {
            // Opens without a DataSet, so an id of 0 or a missing id starts a new record.
            this.Show(name, parameter, null);
        }

        /// <summary>
        /// 打开显示参数中指定的对象
        /// </summary>
        public override void Show(string name, JSONObject parameter, DataSet ds)
        {
            // The steps run in a fixed order. base.Show comes first, then the paging list, the
            // lock and the status marks from the parameters, then the id and, for base data, its
            // class. RefreshData follows, and only after it the branch for a copy, a new record or
            // a passed DataSet, which replaces what RefreshData loaded. A null parameter returns
            // before any of this and leaves the card as it was.
            if (parameter == null)
                return;

            base.Show(name, parameter, ds);

            navBillIds = parameter.optJSONArray("JournalBillIds");
            listAllBillsInfo = parameter.optJSONObject("allBillsInfo");
            // "View" locks the card and "Edit" unlocks it; an absent or other value leaves
            // ReadOnly as it stood.
            string openType = parameter.optString("OpenType", string.Empty);
            if (!string.IsNullOrEmpty(openType))
            {
                switch (openType)
                {
                    case "View":
                        ReadOnly = true;
                        break;
                    case "Edit":
                        ReadOnly = false;
                        break;
                }
            }

            if (currentCardViewType == CardViewType.Bill)
            {
                // A bill's title gets its status mark and red-bill mark straight from the
                // parameters. RefreshData below then replaces the status mark with the loaded
                // row's status when the head has a status column.
                string strBillStatus = parameter.optString("BillStatus", string.Empty);
                SetBillStatusImage(strBillStatus);
                SetRedBillImageVisible(parameter.optBoolean("IsRedBill", false));
            }

            // A missing id reads as 0, which the branches below treat as a new record.
            id = parameter.optInt( "id", 0);
                                               //如果id>0就是表明已经有单据
            // 当查看基础资料时,保存上一级的类别编码和类别名称以便在保存时进行自动设置
            if (currentCardViewType == CardViewType.BasicData && id > 0)
            {
                // Only a stored base-data record keeps its class here; a new one gets it through
                // BasicDataNewRecord from the same parameters.
                _strBasicDataClassFullNumber = parameter.optString("FClassFullNumber");
                _strBasicDataClassFullName = parameter.optString("FClassFullName");
                _BasicDataItemGroupID = parameter.optInt("FClassID");
            }

            // Loads the record for id into a fresh AR and resets ModifyType to "View"; the copy
            // and new-record branches below work on that AR.
            RefreshData();

            // 复制
            if (parameter.optBoolean("duplicate", false))
            {
                // The copy is made from the id in the parameters. Its first head row gets the
                // defaults of a new record before it is bound to the card.
                AR.Duplicate(parameter.optInt("id", 0));
                InitDefaultValue(AR.DataSet.Tables[0].Rows[0]);   // a new record's defaults (an open bill), as the card's 复制 gives
                DataSource = AR.DataSet;
            }
            else if (id == 0 && ds == null)
            {
                // An id of 0 with no DataSet passed in opens a new record: a new bill's card (unlocked, no status mark)
                // also when an open card is reused, basic data under the class given in the parameters.
                if (currentCardViewType == CardViewType.Bill)
                    NewRecord();
                else
                    BasicDataNewRecord(parameter.optString("FClassFullNumber"), parameter.optString("FClassFullName"), parameter.optString("FClassID"));
            }
            else if (id == -1)                // id == -1 the dataset must not be null
            {
                DataSource = AR.DataSet = ds;
            }

            // ModifyType takes the OpenType string when there is one; without it, the value stays
            // as the steps above left it.
            ModifyType = parameter.optString("OpenType", ModifyType);

            // Button and tool states come last, once id, ModifyType and ReadOnly all hold their
            // final values for this opening.
            SetNavBtnEnableStatus();            // 设置单据工具栏的前后按钮是否可用
            ChangeUiState();
        }
            

        /// <summary>
        /// Maps a status code to the title's status image: an open bill's image is set but hidden,
        /// while checked, suspended and closed bills show theirs. An empty or unknown code leaves
        /// the title as it was.
        /// </summary>
        private void SetBillStatusImage(string billStatus)
        {
            if (!string.IsNullOrEmpty(billStatus))
            {
                switch (billStatus)
                {
                    case "OP":                              // 打开
                        SetBillStatusImage(StatusImageType.StatusOpen, false);
                        break;
                    case "CK":                              // 审核
                        SetBillStatusImage(StatusImageType.StatusChecked, true);
                        break;
                    case "CE":                              // 暂停
                        SetBillStatusImage(StatusImageType.StatusSuspended, true);
                        break;
                    case "CO":                              // 结案
                        SetBillStatusImage(StatusImageType.StatusFinish, true);
                        break;
                }
            }
        }
        /// <summary>
        /// 得到导航单据的ID
        /// </summary>
        /// <param name="navBillIds">单据的ID集合</param>
        /// <param name="currentBillId">当前单据的ID</param>
        /// <param name="billNavType"></param>
        /// <returns></returns>
        public int GetNavigationBillId(JSONArray navBillIds, int currentBillId, BillNavigationType billNavType)
        {
            // Returns the neighbour of currentBillId in navBillIds, or 0 when none is found. With
            // the list [5, 8, 12] and current 8, StartBill gives 5, PreBill 5, NextBill 12 and
            // EndBill 12. A positive current id not in the list makes PreBill and NextBill give 0.
            // PreBill with a current id of 0 or below gives the last id, 12. The list must not be
            // null.
            int iBillID = 0;
            switch (billNavType)
            {
                case BillNavigationType.StartBill:
                    iBillID = navBillIds.optInt(0);
                    break;
                case BillNavigationType.EndBill:
                    iBillID = navBillIds.optInt(navBillIds.Count - 1);
                    break;
                case BillNavigationType.PreBill:
                    if(currentBillId>0)
                    {
                        for (int i = 0; i < navBillIds.Count; i++)
                        {
                            if (navBillIds.optInt(i, 0) == currentBillId)
                            {
                                iBillID = navBillIds.optInt(i - 1, 0);
                                break;
                            }
                        }
                    }
                    else
                    {
                        iBillID = navBillIds.optInt( (navBillIds.Count - 1));
                    }
                    break;
                case BillNavigationType.NextBill:
                    for (int j = 0; j < navBillIds.Count; j++)
                    {
                        if (navBillIds.optInt(j, 0) == currentBillId)
                        {
                            iBillID = navBillIds.optInt(j + 1, 0);
                            break;
                        }
                    }
                    break;
            }
            return iBillID;
        }
        /// <summary>
        ///设置打开单据后，单据的状态显示，状态图片，编辑模式
        /// </summary>
        /// <param name="iBillID"></param>
        private void SetAfterNavBillStatus(int iBillID)
        {
            // Sets the lock, the status and red marks and the tool states for a bill just paged
            // to. RefreshData must already have loaded iBillID, since the loaded head row is read
            // first.
            string billStatus = string.Empty;
            // the bill's status as loaded (as RefreshData's mark): the journal's may predate a check made since
            string loaded = DataSet.Tables[0].Rows.Count > 0 && DataSet.Tables[0].Columns.Contains("status") ? DataSet.Tables[0].Rows[0]["status"].ToString().Trim() : null;
            // A bill listed in the journal data takes its red mark from there; a bill without an
            // entry, such as one saved on this card, keeps whatever red mark the title showed.
            if (listAllBillsInfo != null && listAllBillsInfo.optJSONObject(iBillID.ToString()) != null)
            {
                billStatus = loaded ?? listAllBillsInfo.optJSONObject(iBillID.ToString()).optString("BillStatus");
                SetBillStatusImage(billStatus);
                SetRedBillImageVisible(listAllBillsInfo.optJSONObject(iBillID.ToString()).optBoolean("IsRedBill", false));
                // Only open bills are editable after paging, and only on a card not opened to view (as
                // its opening locks it). Checked, suspended and closed bills become read-only.
                if (billStatus.ToUpper() == "OP")//打开没审核的允许编辑单据
                {
                    ReadOnly = Parameter.optString("OpenType") == "View";
                }
                else
                {
                    ReadOnly = true;
                }
            }
            else
            {
                // a card opened by 新增 pages through the bills it saved: each as loaded, locked unless open
                billStatus = loaded ?? "OP";
                SetBillStatusImage(billStatus);
                ReadOnly = billStatus.ToUpper() != "OP";
            }
            SetNavBtnEnableStatus();
            ChangeUiState();                    // the bill's tools (审核, 反审核, ...) as opening it sets them
        }
        /// <summary>
        /// 当前是单据，并且是首张单据。
        /// </summary>
        public void OpenStartBill()
        {
            // Moves to the first listed id unless the card already shows it, reloading through
            // RefreshData. Only bills get their status, lock and tools reset afterwards.
            // navBillIds must not be null.
            int i;
            i = GetNavigationBillId(navBillIds, this.id, BillNavigationType.StartBill);
            if (i == id)
            {

                StatusBarService.SetMessage("当前单据已是首张单据！", MessageType.Warning);
            }
            else
            {
                this.id = i;
                RefreshData();
                if (currentCardViewType == CardViewType.Bill)
                {
                    SetAfterNavBillStatus(i);
                }
            }
        }

        /// <summary>
        /// 当前是单据，并且是尾张单据。
        /// </summary>
        public void OpenEndBill()
        {
            // Mirror of OpenStartBill for the last listed id: equal to the current id gives the
            // warning, otherwise the card reloads on it.
            int i;
            i = GetNavigationBillId(navBillIds, id, BillNavigationType.EndBill);
            if (i == id)
            {
                StatusBarService.SetMessage("当前单据已是最后一张单据！", MessageType.Warning);
            }
            else
            {
                id = i;
                RefreshData();
                if (currentCardViewType == CardViewType.Bill)
                {
                    SetAfterNavBillStatus(i);
                }
            }
        }
        /// <summary>
        /// 当前是单据，并且是上一张单据,或者是新增单据的情情况下，打开首先单据。
        /// </summary>
        public void OpenPreviousBill()
        {
            // Compares with the first id rather than looking for a previous one, so the first bill
            // gets the warning. With [5, 8, 12], the card loads 5 from 8, warns from 5, and loads
            // 12, the last id, from a new card (id 0).
            int iStartBillID = GetNavigationBillId(navBillIds, id, BillNavigationType.StartBill);
            if (iStartBillID == id)
            {
                StatusBarService.SetMessage("当前单据已是首张单据！", MessageType.Warning);
            }
            else
            {
                int i = GetNavigationBillId(navBillIds, id, BillNavigationType.PreBill);
                id = i;
                RefreshData();
                if (currentCardViewType == CardViewType.Bill)
                {
                    SetAfterNavBillStatus(i);
                }
            }
        }
        /// <summary>
        /// 当前是单据，并且是下一张单据,或者是新增单据的情情况下，打开尾张单据。
        /// </summary>
        public void OpenNextBill()
        {
            // With [5, 8, 12], the card loads 12 from 8 and warns from 12, since the check is made
            // against the last id before the next one is looked up.
            int iEndBillID = GetNavigationBillId(navBillIds, id, BillNavigationType.EndBill);
            if (iEndBillID == id)
            {
                StatusBarService.SetMessage("当前单据已是最后一张单据！", MessageType.Warning);
            }
            else
            {
                int i = GetNavigationBillId(navBillIds, id, BillNavigationType.NextBill);
                id = i;
                RefreshData();
                if (currentCardViewType == CardViewType.Bill)
                {
                    SetAfterNavBillStatus(i);
                }
            }
        }
        // The record tool bar's Move commands page through the ids of the list the card was opened
        // from, as the card's own Goto buttons do; without such ids those buttons stay disabled.
        void INavigationable.MoveFirst() { if (navBillIds != null) OpenStartBill(); }
        void INavigationable.MovePrevious() { if (navBillIds != null) OpenPreviousBill(); }
        void INavigationable.MoveNext() { if (navBillIds != null) OpenNextBill(); }
        void INavigationable.MoveLast() { if (navBillIds != null) OpenEndBill(); }

        /// <summary>
        /// 站内邮件
        /// </summary>
        public void SendMessage()
        {
            // Opens the internal message dialog modally; it receives nothing from the record
            // shown.
            MessageDialog md = new MessageDialog();
            md.ShowDialog();
        }
        #endregion

        #region 邮件
        /// <summary>
        /// E_Mail
        /// </summary>
        public void SendEMail()
        {
            // Mails the stored version of the record. It is found again by id through a new record
            // set, so unsaved edits on the card are not in it. The user id comes from the
            // "${UserId}" property, parsed as an int, and the model's head and entry table names
            // tell the form which tables to use. Without a "dataset" name, nothing happens.
            string dataset = ModelView.optString("dataset");
            if (!string.IsNullOrEmpty(dataset))
            {
                DataSet ds = new ActiveRecordset(dataset).Find(this.id);
                string maintablename = ModelView.optString("billMainTable");
                string entrytablename = ModelView.optString("billEntryTable");
                int defaultTranType = 0;
                JSONObject def = ModelView.optJSONObject("default"); // 默认模式
                if (def != null)
                {
                    defaultTranType = def.optInt("tranType", 0);
                }
                int UserId = int.Parse(StringParser.Parse("${UserId}"));
                SendEmailForm sefrom = new SendEmailForm(ds, defaultTranType, UserId, maintablename, entrytablename);
                sefrom.ShowDialog();
            }
        }
        #endregion
        /// <summary>
        /// Reloads the record for id. Each call makes a new AR, so whatever the previous record set
        /// held is dropped. ModifyType goes back to "View", which makes IsCheckedBill look up the
        /// stored status again. The wait cursor shows until the load ends.
        /// </summary>
        public override void RefreshData()
        {
            using (WaitCursor wc = new WaitCursor())
            {
                ModifyType = "View";
                string dataset = ModelView.optString("dataset");
                if (!string.IsNullOrEmpty(dataset))
                {
                    AR = new ActiveRecordset(dataset);
                    DataSource = AR.Find(this.id);
                    // the title's mark follows the bill's status as loaded (after the journal's 结案, on 刷新)
                    if (currentCardViewType == CardViewType.Bill && DataSet.Tables[0].Rows.Count > 0 && DataSet.Tables[0].Columns.Contains("status"))
                        SetBillStatusImage(DataSet.Tables[0].Rows[0]["status"].ToString().Trim());
                }
            }
        }

        #region 刷新数据
        /// <summary>
        /// 刷新指定id的数据
        /// </summary>
        public override void RefreshData(int id)
        {
            // Switches the card to another id and reloads it; the paging buttons, the lock and the
            // status tools are left as they were.
            this.id = id;
            RefreshData();
        }
        #endregion

        #region SetGridFormat
        /// <summary>
        /// 设置表体字段格式
        /// </summary>
        private void SetEntryColVisible()
        {
            // Applies the stored column settings for this bill's tranType (FType 1, the entry
            // grid). Each grid column whose FieldName matches a row's fieldName takes that row's
            // visibility and width, and the first match wins; columns without a row keep the
            // view's layout. A row ("qty", 80, false) hides the qty column and sets its width to
            // 80. An error, such as a null FVisible, is shown in the status bar, the remaining
            // columns keep their layout, and the card still opens.
            try
            {
                if (xmlLoader.Exist("List"))
                {
                    FlexGrid newGrid = xmlLoader.Get("List") as FlexGrid;
                    JSONObject def = ModelView.optJSONObject("default");
                    // The default model exists here, since OnInitialized calls this only inside
                    // its check for it.
                    int tranType = def.optInt("tranType", 0);
                    int iRowCount = 0;
                    string ColName = string.Empty ;
                    string dbField = string.Empty ;
                    DataSet ds = null;
                    DataTable dt = null;
                    string strSql = "SELECT fieldName,colWidth, FVisible FROM ICEntryColSet WHERE FType = 1 AND classType_id = " + tranType;
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds != null)
                    {
                        dt = ds.Tables[0];
                        iRowCount = dt.Rows.Count;
                        if (iRowCount > 0)
                        {
                            for (int i = 0; i < newGrid.Columns.Count; i++)
                            {
                                ColName = newGrid.Columns[i].FieldName;
                                foreach (DataRow row in dt.Rows)
                                {
                                    dbField = (string)row["fieldName"];
                                    if (String.Equals(ColName,dbField))
                                    {
                                        newGrid.Columns[i].Visible = (bool)row["FVisible"];
                                        newGrid.Columns[i].Width = Convert.ToInt32(row["colWidth"].ToString());
                                        break;
                                    }
                                }
                            }
                        }
                    }                    
                }
            }
            catch (Exception err)
            {
                StatusBarService.SetMessage(err.Message, MessageType.Error);
            }
            return ;
        }
        #endregion

        #region SetNavBtnEnableStatus(设置导航按纽可用状态)
        /// <summary>
        /// Enables the first/previous/next/last buttons from where id sits in navBillIds, and only
        /// when all four buttons exist. With [5, 8, 12], id 5 turns first and previous off, id 8
        /// turns all on, and id 12 turns next and last off. An id of 0 or below also turns next and
        /// last off, so a new bill can page back. A list of one entry equal to id turns all off,
        /// and an id in no place of the list turns all on. With no list, id 0 turns all off and any
        /// other id leaves the buttons untouched.
        /// </summary>
        private void SetNavBtnEnableStatus()
        {
            ToolStripButton btn1 = xmlLoader.Get("ToolStripGotoStartBill") as ToolStripButton;
            ToolStripButton btn2 = xmlLoader.Get("ToolStripGotoPreBill") as ToolStripButton;
            ToolStripButton btn3 = xmlLoader.Get("ToolStripGotoNextBill") as ToolStripButton;
            ToolStripButton btn4 = xmlLoader.Get("ToolStripGotoEndBill") as ToolStripButton;
            if (btn1 != null && btn2 != null && btn3 != null && btn4 != null)
            {
                if (navBillIds != null && navBillIds.Count > 0)
                {
                    bool blnIsStartBill = navBillIds.getInt(0) == id ? true : false;//判断集合中的第一张单据是不是等于当前单据
                    bool blnIsEndBill = false;
                    if (id > 0)
                    {
                        blnIsEndBill = navBillIds.getInt(navBillIds.Count - 1) == id ? true : false;
                    }//单据id大于零时，判断集合中的最后一张单据是不是等于当前单据
                    else
                    {
                        btn3.Enabled = false;
                        btn4.Enabled = false;
                        btn2.Enabled = true;
                        btn1.Enabled = true;

                        return;
                    }
                    if (blnIsStartBill == false && blnIsEndBill == false)
                    {
                        btn1.Enabled = true;
                        btn2.Enabled = true;
                        btn3.Enabled = true;
                        btn4.Enabled = true;
                        return;
                    }
                    if (blnIsStartBill && blnIsEndBill == false)
                    {
                        btn1.Enabled = false;
                        btn2.Enabled = false;
                        btn3.Enabled = true;
                        btn4.Enabled = true;
                        return;
                    }
                    if (blnIsEndBill && blnIsStartBill == false)//尾张单据
                    {
                        btn3.Enabled = false;
                        btn4.Enabled = false;
                        btn2.Enabled = true;
                        btn1.Enabled = true;
                        return;
                    }
                    if (blnIsEndBill && blnIsStartBill)//只有一张单据
                    {
                        btn1.Enabled = false;
                        btn2.Enabled = false;
                        btn3.Enabled = false;
                        btn4.Enabled = false;
                        return;
                    }

                }
                else//数组为空时
                {
                    if (id == 0)//id == 0
                    {
                        btn1.Enabled = false;
                        btn2.Enabled = false;
                        btn3.Enabled = false;
                        btn4.Enabled = false;
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion


        #region UpdateUI
        /// <summary>
        /// 更新UI状态
        /// </summary>
        public void ChangeUiState()
        {
            // Sets the bill tools from ModifyType, ReadOnly and Id, and skips any tool the view
            // lacks. For a new bill (id 0) being edited, check, uncheck, delete, preview and print
            // are off, while deleting lines stays on. For a stored bill opened with OpenType
            // "Edit" all are on. For one opened to view and locked, all but preview and print are
            // off.
            ToolStripMenuItem newBillMenu = xmlLoader.Get("ToolStripDuplicateRecord") as ToolStripMenuItem;
            ToolStripSplitButton saveBillBth = xmlLoader.Get("ToolStripSaveRecord") as ToolStripSplitButton;
            ToolStripButton checkBillButton = xmlLoader.Get("ToolStripCheckBill") as ToolStripButton;
            ToolStripButton unCheckBillButton = xmlLoader.Get("ToolStripUnCheckBill") as ToolStripButton;
            ToolStripButton deleteBill = xmlLoader.Get("ToolStripDeleteRecord") as ToolStripButton;
            ToolStripButton deleteRow = xmlLoader.Get("ToolStripDeleteOneRowData") as ToolStripButton;
            ToolStripButton checkPrice = xmlLoader.Get("ToolStripCheckPrice") as ToolStripButton;
            ToolStripSplitButton btnPreview = xmlLoader.Get("ToolStripPreview") as ToolStripSplitButton;
            ToolStripMenuItem btnPreviewSet = xmlLoader.Get("ToolStripPreviewDialog") as ToolStripMenuItem;
            ToolStripSplitButton btnPrint = xmlLoader.Get("ToolStripPrint") as ToolStripSplitButton;
            ToolStripMenuItem btnPrintSet = xmlLoader.Get("ToolStripPrintDialog") as ToolStripMenuItem;

            // A bill opened to view (read-only) disables check, uncheck and delete; one saved and still
            // editable keeps them. Print and preview depend only on the record having been saved (id > 0).
            bool boolView = string.Equals(this.ModifyType, "View") && ReadOnly;
            if (checkBillButton != null)
            {
                if (boolView)
                {
                    checkBillButton.Enabled = false;
                }
                else
                {
                    checkBillButton.Enabled = (this.Id > 0);
                }
            }

            if (unCheckBillButton != null)
            {
                if (boolView)
                {
                    unCheckBillButton.Enabled = false;
                }
                else
                {
                    unCheckBillButton.Enabled = (this.Id > 0);
                }
            }

            if (deleteBill != null)
            {
                if (boolView)
                {
                    deleteBill.Enabled = false;
                }
                else
                {
                    deleteBill.Enabled = (this.Id > 0);
                }
            }

            if (deleteRow != null)
            {
                if (boolView)
                {
                    deleteRow.Enabled = false;
                }
                else
                {
                    deleteRow.Enabled = true;
                }
            }
            if (btnPreview != null)
            {
                btnPreview.Enabled = (this.Id > 0);
            }
            if (btnPreviewSet != null)
            {
                btnPreviewSet.Enabled = (this.Id > 0);
            }
            if (btnPrint != null)
            {
                btnPrint.Enabled = (this.Id > 0);
            }
            if (btnPrintSet != null)
            {
                btnPrintSet.Enabled = (this.Id > 0);
            }
        }
        #endregion

        #region Grid Functions


        /// <summary>
        /// 删除表体所选择的行事件
        /// </summary>
        public void DeleteSelectedRows()
        {
            // Refuses only when IsCheckedBill says so, which can happen only while ModifyType is
            // "View". The grid stops painting while the chosen rows go and paints once afterwards,
            // and the remaining lines are then renumbered from 1.
            if (!IsCheckedBill())                   // 还没有审核，可以进行删除
            {
                if (c1Grid != null)
                {
                    if (MessageService.AskQuestion("是否删除当前选中的行？"))
                    {
                        c1Grid.Redraw = false;
                        foreach (C1.Win.C1FlexGrid.Row eachRow in c1Grid.Rows.Selected )
                            c1Grid.Rows.Remove(eachRow.Index);
						c1Grid.Redraw = true;
                        this.ReSetEntryRowNumber();
                    }
                }
            }
            else
            {
                StatusBarService.SetMessage("删行失败！单据已经审核，必须先反审核才能删除单据的数据行。", MessageType.Warning);
            }
        }

        /// <summary>
        /// 重新设置表体的当前行号
        /// </summary>
        public void ReSetEntryRowNumber()
        {
            // Numbers the data rows 1, 2, 3 ... in grid order, skipping row 0, the fixed header
            // row; when the second of three lines is removed, the former third becomes 2. Unlike
            // the loops that stop at Rows.Count - 1, this one reaches the grid's last row.
            for (int i = 1; i < c1Grid.Rows.Count; i++)
            {
                c1Grid.Rows[i]["entryID"] = i;
            }
        }
        #endregion

        #region CRUD Functions

        /// <summary>
        /// Returns true, with a warning naming the row, when any head row is marked in a "systemic"
        /// column. Tables without that column, and rows with a null value there, do not block the
        /// delete.
        /// </summary>
        private bool CancleDelete()
        {
            DataTable dt = AR.DataSet.Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                if (dt.Columns.Contains("systemic") && dr["systemic"] != DBNull.Value && (bool)dr["systemic"])
                {
                    if (dr["name"] != null)
                        StatusBarService.SetMessage(string.Format("{0}是系统预设对象，不能删除", dr["name"].ToString()), MessageType.Warning);
                    else
                        StatusBarService.SetMessage("${res:MainWindow.StatusBar.SystemObjectDeleteMessage}", MessageType.Warning);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the bill as stored, not as shown. The head row is found again through
        /// Activerecordor by the id on the card, so edits made since the last save are not part of
        /// it; OnStatusChanging saves first for that reason. The steps are: refuse a bill in a
        /// closed period, refuse any status but "OP", set the checked status, run the type's extra
        /// statements, save with checkStatus true, reload, mark and lock. Any exception is logged
        /// and shown in a message box.
        /// </summary>
        public virtual void CheckBill()
        {
            try
            {

                //验证单据是否过账期
                int id = (int)AR.DataSet.Tables[ModelView.optString("billMainTable")].Rows[0]["id"];
                // The head table name comes from the model's "billMainTable"; with row index 0, a
                // missing row throws and ends in the catch below.
                DataRow dr = Activerecordor.Find(id).Tables[ModelView.optString("billMainTable")].Rows[0];
                int UserId = int.Parse(StringParser.Parse("${UserId}"));
                string strSql = "";
                int iRows = 0;                

                // bill_on is parsed from its text form. A null date gives an empty string, which
                // DateTime.Parse rejects, and the catch reports it.
                DateTime dBillDate = DateTime.Parse(dr["bill_on"].ToString());
                bool blnIsClosedPeriod = IsClosedPeriodBill(dBillDate);
                if (blnIsClosedPeriod)
                {
                    StatusBarService.SetMessage("审核单据失败，不能审核已结账期间的单据！", MessageType.Warning);
                    return;
                }

                
                if (dr["status"].ToString().Trim() == "OP")
                {
                    dr["status"] = "CK";
                    dr["checkStatus"] = 1;
                    if (dr["type"].ToString() == "WWORD")    //如果单据类型是委外加工单则执行存储过程p_WWORDMakePPBom，WWORDENTRY对应ppbom和ppbomEntry表
                    {
                        // 审核成功后，将表头信息和表体信息写入排产表中
                        strSql = " EXEC p_WWORDMakePPBom " + id + "," + UserId + Environment.NewLine;
                        // These statements run against the database at once, before the head row
                        // is saved below.
                        iRows = ActiveRecordset.ExecuteNonQuery(strSql);
                    }
                    if(dr["type"].ToString() == "JOBPY")
                    {
                        // 计件工资单审核，将对应的用户自定义表shprocrptentry表的serial设置为1
                        strSql = " Update t1  set serial=1  from SHProcRptEntry t1  " + Environment.NewLine;
                        strSql = strSql + " left join ICJobPayEntry t2 on t1.parent_id=t2.procRtp_id and t1.entryID=t2.procRtpEntryID  " + Environment.NewLine;
                        strSql = strSql + " Where t2.parent_id = " + id;
                        iRows = ActiveRecordset.ExecuteNonQuery(strSql);
                    }
                }
                else
                {
                    StatusBarService.SetMessage("审核单据失败，只能审核处于“打开”状态的单据！", MessageType.Positive);
                    return;
                }


                // A refused save is reported as "error" in the returned DataSet's extended
                // properties; turning it into an exception sends it to the catch below.
                DataSet ds = Activerecordor.Save(true);
                if (ds.ExtendedProperties.Contains("error"))
                    throw new Exception(ds.ExtendedProperties["error"].ToString());

                // The reload shows the checked row through a new AR and puts ModifyType back to
                // "View", so IsCheckedBill now looks up the stored check status.
                RefreshData();
                SetBillStatusImage("CK");
                // 状态改变，应该转为只读
                ReadOnly = true;
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.CheckSuccessfulMessage}", MessageType.Positive);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                MessageService.ShowMessage(ex.Message);
            }
        }

        public virtual void UnCheckBill()
        {
            try
            {
                // Works on the stored head row like CheckBill. It refuses, in this order: a closed
                // period, a bill that other bills are linked to ("children"), a BOM still in use,
                // an issue bill whose source task is closed, and any status but "CK". The type's
                // extra clean-up then runs, and the row is saved with checkStatus true, reloaded,
                // marked open and unlocked.
                int id = (int)AR.DataSet.Tables[ModelView.optString("billMainTable")].Rows[0]["id"];
                DataRow dr = Activerecordor.Find(id).Tables[ModelView.optString("billMainTable")].Rows[0];
                string strSql = "";
                string strBillNo = "";
                int UserId = int.Parse(StringParser.Parse("${UserId}"));
                int iRows = 0;

                DateTime dBillDate = DateTime.Parse(dr["bill_on"].ToString());
                bool blnIsClosedPeriod = IsClosedPeriodBill(dBillDate);
                if (blnIsClosedPeriod)
                {
                    StatusBarService.SetMessage("反审核单据失败，不能反审核已结账期间的单据！", MessageType.Warning);
                    return;
                }

                // The flags are cast straight to bool, so a null value throws, and the catch shows
                // the error instead of a refusal.
                if ((bool)dr["children"] == true)
                {
                    StatusBarService.SetMessage("反审核单据失败！所选单据中包含已被关联的单据。", MessageType.Warning);
                    return;
                }

                if (dr["type"].ToString() == "ICBOM")
                {
                    if ((bool)dr["useStatus"] == true)
                    {
                        StatusBarService.SetMessage("反审核单据失败！必须先反使用所选的BOM单，才能执行反审核操作！", MessageType.Warning);
                        return;
                    }
                }

                // 对领料单作特殊处理，如果对应的MO已经结案，则禁止领料单的反审核。
                if (dr["type"].ToString() == "SCOUT" && int.Parse(dr["selTranType_id"].ToString()) == 85 && !string.IsNullOrEmpty(dr["selBillNo"].ToString()))
                {
                    // The number is matched with its quotes doubled, and the first row's FStatus
                    // decides. A number with no task row makes the row index throw into the catch.
                    strSql = "SELECT FStatus FROM ICMO WHERE number = '" + dr["selBillNo"].ToString().Replace("'", "''") + "'";
                    DataSet ds = ActiveRecordset.ExecuteDataSet(strSql);
                    int iStatus = int.Parse(ds.Tables[0].Rows[0]["FStatus"].ToString());
                    if (iStatus == 4)   // ICMO已经执行结案
                    {
                        StatusBarService.SetMessage("反审核单据失败！生产领料单对应的生产任务单已经结案！", MessageType.Warning);
                        return;
                    }

                }

                if (dr["status"].ToString().Trim() == "CK")
                {
                    dr["status"] = "OP";
                    dr["checkStatus"] = 0;
                    #region 委外订单反审核
                    if (dr["type"].ToString() == "WWORD")    //如果单据类型是委外加工单
                    {
                        strBillNo = dr["number"].ToString();
                        strSql = "";
                        // Refused while stock bills of that tranType still name this order. The
                        // row was already set to "OP" above, but returning before
                        // Activerecordor.Save keeps the stored bill checked.
                        strSql = strSql + " SELECT 1 FROM ICStockBill WHERE tranType = 28 AND WWORDNo = '" + strBillNo.Replace("'", "''") + "'";
                        DataSet dsStock = ActiveRecordset.ExecuteDataSet(strSql);
                        if (dsStock != null && dsStock.Tables[0].Rows.Count > 0)
                        {
                            StatusBarService.SetMessage("反审核委外订单失败，还存在关联的委外加工出库单！", MessageType.Warning);
                            return ;
                        }

                        // 反审核成功后，将表头信息和表体信息在排产表里反审核，将对应的单据数据删掉
                        strSql = "";
                        // One batch finds the ppbom made for this order by WWORD_id, deletes its
                        // entries and then its head. When none exists, the variable stays null and
                        // both deletes match nothing.
                        strSql = strSql + " DECLARE @PPBOMID INT " + Environment.NewLine;
                        strSql = strSql + " SELECT @PPBOMID = [id] FROM ppbom WHERE WWORD_id = " + id + Environment.NewLine;
                        strSql = strSql + " DELETE FROM PPBOMEntry WHERE parent_id = @PPBOMID " + Environment.NewLine;
                        strSql = strSql + " DELETE FROM PPBOM WHERE id = @PPBOMID " + Environment.NewLine;
                        iRows = ActiveRecordset.ExecuteNonQuery(strSql);
                    }
                    #endregion

                    if (dr["type"].ToString() == "JOBPY")
                    {
                        // 计件工资单反审核，将对应的用户自定义表shprocrptentry表的serial设置为0
                        strSql = " Update t1  set serial=0  from SHProcRptEntry t1  " + Environment.NewLine;
                        strSql = strSql + " left join ICJobPayEntry t2 on t1.parent_id=t2.procRtp_id and t1.entryID=t2.procRtpEntryID  " + Environment.NewLine;
                        strSql = strSql + " Where t2.parent_id = " + id;
                        iRows = ActiveRecordset.ExecuteNonQuery(strSql);
                    }
                }
                else
                {
                    StatusBarService.SetMessage("反审核单据失败，只能反审核处于“审核”状态的单据！", MessageType.Positive);
                    return;
                }


                DataSet ds1 = Activerecordor.Save(true);
                if (ds1.ExtendedProperties.Contains("error"))
                    throw new Exception(ds1.ExtendedProperties["error"].ToString());

                RefreshData();
                SetBillStatusImage("OP");
                ReadOnly = false;
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.UnCheckSuccessfulMessage}", MessageType.Positive);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                MessageService.ShowMessage(ex.Message);
            }


        }

        /// <summary>
        /// 判断所选择的单据日期是否位于已结账期间（年、月）内
        /// </summary>
        /// <param name="dBillDate">单据日期</param>
        /// <returns></returns>
        public bool IsClosedPeriodBill(DateTime dBillDate)
        {

            // 会计年度
            string strSql = "SELECT val As FYear FROM config WHERE [name] = 'period.currentYear'";
            // A date falls in a closed period when it is before day 1 of the current year and
            // period held in config, with the period read as a calendar month. With year Y and
            // period 3, a bill dated on the last day of month 2 of Y is closed and one on day 1 of
            // month 3 is not. A missing config row throws from the row index, and the callers'
            // catch blocks report it.
            DataSet ds = ActiveRecordset.ExecuteDataSet(strSql);
            int iFYear = int.Parse(ds.Tables[0].Rows[0]["FYear"].ToString());

            // 会计期间
            strSql = "SELECT val As FPeriod FROM config WHERE [name] = 'period.currentPeriod'";
            ds = ActiveRecordset.ExecuteDataSet(strSql);
            int iFPeriod = int.Parse(ds.Tables[0].Rows[0]["FPeriod"].ToString());
            // 0-0 is no current period yet (before 结束初始化, which checks the bills before the start period): nothing is closed.
            if (iFYear == 0 && iFPeriod == 0) return false;

            // The date is built as the text "year-period-1" and parsed, so a period outside 1 to
            // 12 fails to parse rather than rolling over.
            if (dBillDate < DateTime.Parse(iFYear + "-" + iFPeriod + "-1"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 删除当前的记录
        /// </summary>
        public override bool DeleteRecord()
        {
            // The order is: refuse a checked bill, ask, refuse a systemic row, let Deleting
            // handlers cancel, then mark every head row deleted and save. Only a successful save
            // removes the id from the paging list, raises Deleted and starts a new record. A
            // failed save rejects the changes, so the card shows the bill again.
            // base.DeleteRecord's result is returned on every path except the checked-bill
            // refusal, whether or not anything was deleted.
            if (!IsCheckedBill())                   // 还没有审核，可以进行删除
            {
                if (MessageService.AskQuestion("${res:MainWindow.DeleteMessage}"))
                {
                    bool cancle = CancleDelete();
                    if (!cancle)
                    {
                        // A handler cancels the delete by setting Cancle on the args.
                        ViewEventArgs args = new ViewEventArgs(DataSet, cancle);
                        OnDeleting(this, args);
                        if (!args.Cancle)
                        {
                            DataTable dt = AR.DataSet.Tables[0];
                            foreach (DataRow dr in dt.Rows)
                            {
                                dr.Delete();
                            }
                            // The id is kept before the save because SaveRecord(bool) sets id to 0
                            // once no head row is left. Walking the list from the end lets
                            // RemoveAt drop every copy of the id without skipping one: [5, 8, 12]
                            // with 8 deleted becomes [5, 12].
                            int deletedId = id;
                            if (SaveRecord())
                            {
                                // the deleted bill leaves the list the move buttons page through
                                for (int i = navBillIds == null ? -1 : navBillIds.Count - 1; i >= 0; i--)
                                    if (navBillIds.optInt(i) == deletedId) navBillIds.List.RemoveAt(i);
                                OnDeleted(this, new ViewEventArgs(DataSet));
                                NewRecord();
                                StatusBarService.SetMessage("${res:MainWindow.StatusBar.DeleteSuccess}", MessageType.Positive);
                            }
                            else
                            {
                                DataSet.RejectChanges();
                            }
                        }
                    }
                }
                return base.DeleteRecord();
            }
            else
            {
                StatusBarService.SetMessage("删单失败！单据已经审核，必须先反审核才能删除单据。", MessageType.Warning);
                return false;
            }
        }

        /// <summary>
        /// 新建记录
        /// </summary>
        public override void NewRecord()
        {
            // Offers to save unsaved changes first, then clears the record set and adds one row
            // with default values, so the card holds a single new head row and id becomes 0. When
            // AR is null, nothing happens after Adding. For bills, the tools, paging buttons, lock
            // and marks are then reset to those of an open, unsaved bill.
            CheckDirty();
            OnAdding(this, new ViewEventArgs(DataSet));
            if (AR != null)
            {
                AR.DataSet.Clear();
                DataRow dr = AR.New();
                AR.Add(dr);
                InitDefaultValue(dr);
                // 增加二级基础资料新增时默认为类别编码
                if (currentCardViewType == CardViewType.BasicData)
                {
                    // The DS_NUMBERING data set gets only the group id. Every other base-data set
                    // also gets the class's full number and name, which OnSaving later extends
                    // with the record's own number and name.
                    string strDataSetName = ModelView.optString("dataset");
                    if (strDataSetName.ToUpper() != "DS_NUMBERING")
                    {
                        dr["fullNumber"] = _strBasicDataClassFullNumber;
                        dr["fullName"] = _strBasicDataClassFullName;
                        dr["itemGroup_id"] = _BasicDataItemGroupID;
                    }
                    else
                    {
                        dr["itemGroup_id"] = _BasicDataItemGroupID;
                    }
                }
                DataSet = AR.DataSet;
                OnAdded(this, new ViewEventArgs(dr));
                id = 0;                             // 新增后的 id = 0
                base.NewRecord();

                if (currentCardViewType == CardViewType.Bill)
                {
                    ChangeUiState();
                    SetNavBtnEnableStatus();
                    if (ReadOnly == true)
                    {
                        ReadOnly = false;
                    }
                    // the head boxes 选单 disabled for the bill before (e.g. a task's 物料) are open again, their lists no longer limited to its source
                    JSONObject controls = ModelView.optJSONObject("controls");
                    // controls[i] is the i-th control name; it reads the control's model entry and
                    // finds the control itself. Only controls bound to a field are touched.
                    for (int i = 0; controls != null && i < controls.Count; i++)
                        if (!string.IsNullOrEmpty(controls.optJSONObject(controls[i]).optString("field")) && xmlLoader.Get(controls[i]) is Control c)
                        {
                            c.Enabled = true;
                            if (c is DropDownControl ddc && !string.IsNullOrEmpty(ddc.LogicCondition)) ddc.LogicCondition = string.Empty;
                        }
                    SetBillStatusImage(StatusImageType.StatusOpen, false);
                    SetRedBillImageVisible(false);
                }
            }

        }
        /// <summary>
        /// 基础资料新增方法
        /// </summary>
        public void BasicDataNewRecord(string strClassFullNumber, string strClassFullName, string strClassID)
        {
            // Like NewRecord without the bill steps, except that the class comes in as arguments.
            // Except for DS_NUMBERING, the class is remembered in the class fields for the saves
            // and new records that follow. strClassID must be an integer string, as int.Parse
            // reads it whenever the card is BasicData.
            CheckDirty();
            OnAdding(this, new ViewEventArgs(DataSet));
            if (AR != null)
            {
                AR.DataSet.Clear();
                DataRow dr = AR.New();
                AR.Add(dr);
                InitDefaultValue(dr);
                // 增加二级基础资料新增时默认为类别编码
                if (currentCardViewType == CardViewType.BasicData)
                {
                    string dataSetName = ModelView.optString("dataset");
                    if (dataSetName.ToUpper() != "DS_NUMBERING")
                    {
                        dr["fullNumber"] = strClassFullNumber;
                        dr["fullName"] = strClassFullName;
                        dr["itemGroup_id"] = int.Parse(strClassID);
                        _strBasicDataClassFullNumber = strClassFullNumber;
                        _strBasicDataClassFullName = strClassFullName;
                        _BasicDataItemGroupID = int.Parse(strClassID);
                    }
                    else
                    {
                        dr["itemGroup_id"] = int.Parse(strClassID);
                    }
                }
                DataSet = AR.DataSet;
                OnAdded(this, new ViewEventArgs(dr));
                id = 0;                             // 新增后的 id = 0
                base.NewRecord();
            }

        }

        /// <summary>
        /// 复制当前的记录
        /// </summary>
        public override void DuplicateRecord()
        {
            // Refused for a checked bill. The copy is made by the record set stored in the
            // DataSet's "ActiveRecord" extended property; its first head row gets new-record
            // defaults and id becomes 0, so the next save stores it as a new record. When that
            // property is missing, Adding has been raised but nothing is copied.
            if (IsCheckedBill() == true)
            {
                StatusBarService.SetMessage("复制单据失败！只能复制处于“打开”状态的单据，请检查！", MessageType.Warning);
                return;
            }
            CheckDirty();

            // 当复制时若是复制基础资料单据，则将单据的类别编号与类别名称，分别回到初始名称
            if (currentCardViewType == CardViewType.BasicData)
            {
                // The boxes go back to the class values. OnSaving rebuilds them only while they
                // equal those values, so it builds them anew when the copy is saved.
                ResetBasicDataFullNumberName();
            }

            OnAdding(this, new ViewEventArgs(DataSet));
            ActiveRecordset ar = DataSet.ExtendedProperties["ActiveRecord"] as ActiveRecordset;
            if (ar != null)
            {
                ar.Duplicate();
                DataRow dr = DataSet.Tables[0].Rows[0];
                InitDefaultValue(dr);
                OnAdded(this, new ViewEventArgs(dr));
                id = 0;
                base.DuplicateRecord();
                if (currentCardViewType == CardViewType.Bill) ChangeUiState();   // the copy is unsaved: its tools as a new bill's
            }
        }

        /// <summary>
        /// 保存当前记录并新增一张新单据
        /// </summary>
        public override void SaveAndNewRecord()
        {
            // Starts a new record only when the save succeeded. When the config value
            // Bill.SaveAndNew is true, SaveRecord has already started one, and NewRecord here
            // replaces it with another empty record.
            if (IsCheckedBill() == false)               //保存并新增，当单据状态不是审核状态时才保存并新增，否则提示不能再保存
            {
                if (SaveRecord()) NewRecord();
            }
            else
            {
                StatusBarService.SetMessage("保存失败！单据已经审核，必须先反审核才能修改单据。", MessageType.Warning);
            }
        }

        #region on saving event handler
        protected override void OnSaving(object sender, ViewEventArgs e)
        {
            // Raised first in both save paths, and the base gets fresh arguments on the card's
            // DataSet, not the ones passed in. A base-data record's full number and name are built
            // only while the boxes still hold the class values. Bill totals, line task numbers and
            // line costs are then filled in that order, before validation reads the rows.
            base.OnSaving(this, new ViewEventArgs(DataSet));
            if (currentCardViewType == CardViewType.BasicData)
            {
                string strFullNumber = string.Empty;
                string strFullName = string.Empty;
                string strDataSetName = ModelView.optString("dataset");
                // For DS_NUMBERING both strings stay empty, so the names are built only when the
                // class fields are empty too.
                if (strDataSetName.ToUpper() != "DS_NUMBERING")
                {
                    strFullNumber = xmlLoader.GetValue("TextboxFullNumber","Text").ToString();
                    strFullName = xmlLoader.GetValue("TextboxFullName", "Text").ToString();
                }
                // Suppose the class is "01"/"Parts", the boxes still show those values, the number
                // is "003" and the name is "Bolt". The boxes then become "01.003" and
                // "Parts_Bolt". Once changed they no longer match, so a second save does not
                // prefix them again.
                if (strFullNumber == _strBasicDataClassFullNumber && strFullName == _strBasicDataClassFullName)
                {
                    SetFullNumberAndFullName();
                }
            }
            SetBillTotalFieldVal();
            SetEntryBillNo();
            BatchSetEntryCostFieldVal();
        }

        // 设置 委外订单的工艺流转单
        private void SetEntryBillNo()
        {
            
            // Applies only to tranType 502. Every line but the grid's last gets the type's next
            // number joined to its entryID: with next number "GX0012", the line with entryID 3
            // gets "GX0012_3". The number is only read here, not advanced.
            int iTranType = 0;
            string strBillType = string.Empty;
            string streEntryBillNo=string.Empty;
            string strentryID=string.Empty;
            JSONObject def = ModelView.optJSONObject("default");
            if (def != null)
            {
                iTranType = def.optInt("tranType", 0);
                strBillType = def.optString("type", string.Empty);
            }

            if (iTranType == 502)   //委外订单
            {
                string strGXZYDNumber = GetNewBillNo(strBillType);
                for (int i = 1; i < c1Grid.Rows.Count - 1; i++)
                {
                    strentryID = c1Grid.GetData(i, "entryID").ToString();                    
                    streEntryBillNo = strGXZYDNumber + "_" + strentryID;
                    c1Grid.SetData(i, "taskDispBillNo", streEntryBillNo);
                }
            }
        }

        // 批量设置表体行的成本相关字段的值
        private void BatchSetEntryCostFieldVal()
        {
            // Runs only when the grid has all six columns. A line whose costPrice is 0 takes its
            // item's unitCost, with costAuxPrice = unitCost × auxCoefficient and costAmount =
            // unitCost × qty. A unit cost of 2.5 with coefficient 12 and quantity 4 gives 30 and
            // 10. Lines with a cost, and items without a row, keep their values. An unreadable
            // cell stops the loop and its error is shown, leaving later lines unchanged.
            int iTranType = 0;
            string strBillType = string.Empty;
            JSONObject def = ModelView.optJSONObject("default");
            if (def != null)
            {
                iTranType = def.optInt("tranType", 0);
                strBillType = def.optString("type", string.Empty);
            }
            try
            {
                if (c1Grid != null)
                {
                    if (c1Grid.Cols.Contains("item_id") && c1Grid.Cols.Contains("qty") && c1Grid.Cols.Contains("auxCoefficient") && c1Grid.Cols.Contains("costPrice") && c1Grid.Cols.Contains("costAuxPrice") && c1Grid.Cols.Contains("costAmount"))
                    {
                        string fieldValue = "";
                        // 成本
                        DataSet newDs = null;
                        decimal decCostPrice = 0;               // 单位成本
                        decimal decCostAuxPrice = 0;            // 辅助计量单位成本
                        decimal decCostAmount = 0;              // 成本金额
                        int itemId = 0;
                        for (int i = 1; i < c1Grid.Rows.Count - 1; i++)
                        {
                            decCostPrice = decimal.Parse(c1Grid.GetData(i, "costPrice").ToString());
                            if (decCostPrice == 0)  // 如果单位成本为0，则从存货的基本信息中取得单位成本
                            {
                                itemId =  int.Parse(c1Grid.GetData(i, "item_id").ToString());
                                fieldValue = " select isnull(unitCost,0) as FUnitCost from item where id = " + itemId;
                                newDs = ActiveRecordset.ExecuteDataSet(fieldValue);
                                if (newDs != null && newDs.Tables[0].Rows.Count > 0)
                                {
                                    decCostPrice = decimal.Parse(newDs.Tables[0].Rows[0]["FUnitCost"].ToString());
                                    decCostAuxPrice = decCostPrice * decimal.Parse(c1Grid.GetData(i, "auxCoefficient").ToString());
                                    decCostAmount = decCostPrice * decimal.Parse(c1Grid.GetData(i, "qty").ToString());
                                    c1Grid.SetData(i, "costPrice", decCostPrice);
                                    c1Grid.SetData(i, "costAuxPrice", decCostAuxPrice);
                                    c1Grid.SetData(i, "costAmount", decCostAmount);
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                MessageService.ShowError(ex.Message);
            }
            
        }

        /// <summary>Makes this bill's head controls the shared ones of DefaultView that the head's stock and the lines' rules read.</summary>
        public void OwnHeadControls()
        {
            DefaultView.oSupply = (DropDownControl)xmlLoader.Get("supplier_id");                        //这个是表头
            DefaultView.oOrganization = (DropDownControl)xmlLoader.Get("organization_id");
            DefaultView.oCurrency = (DropDownControl)xmlLoader.Get("currency_id");
            DefaultView.oDCStock = (DropDownControl)xmlLoader.Get("DCStock_id");
            DefaultView.oSCStock = (DropDownControl)xmlLoader.Get("SCStock_id");
            DefaultView.oStock = (DropDownControl)xmlLoader.Get("stock_id");
            DefaultView.oDepartment = (DropDownControl)xmlLoader.Get("department_id");
            DefaultView.oBillDate = (DateTimePicker)xmlLoader.Get("DocDate");
        }

        /// <summary>
        /// 单据表头带出的相关仓库文本框中的文本改变事件
        /// </summary>
        public void SCStock_OnTextChanged(object sender, EventArgs e)
        {
            // Takes the head controls back first, since another open card may own the shared
            // fields, and BatchSetSCStockToEntry reads the box through them. The stock is pushed
            // to the lines only when config Bill.SelectStockInTheHeader reads "true" in any letter
            // case. A missing config row throws from the row index.
            OwnHeadControls();
            // 检查是否允许单据表头相关仓库可选，如果是，才执行
            string strSql = "SELECT val FROM config WHERE [name]= 'Bill.SelectStockInTheHeader'";
            DataSet dataSet = ActiveRecordset.ExecuteDataSet(strSql);
            bool enable = string.Equals(dataSet.Tables[0].Rows[0]["val"].ToString().ToLower(), "true");
            if (enable)
            {
                BatchSetSCStockToEntry();
            }            
        }


        public void DCStock_OnTextChanged(object sender, EventArgs e)
        {
            // Same steps as SCStock_OnTextChanged, for the DCStock box and its line fields.
            OwnHeadControls();
            // 检查是否允许单据表头相关仓库可选，如果是，才执行
            string strSql = "SELECT val FROM config WHERE [name]= 'Bill.SelectStockInTheHeader'";
            DataSet dataSet = ActiveRecordset.ExecuteDataSet(strSql);
            bool enable = string.Equals(dataSet.Tables[0].Rows[0]["val"].ToString().ToLower(), "true");
            if (enable)
            {
                BatchSetDCStockToEntry();
            }
        }

        /// <summary>A field of the bill's lines that the grid shows in no column of its own (the stock's id beside its name).</summary>
        bool IsEntryField(string name)
        {
            // False when there is no DataSet or the model's entry table is not in it.
            DataTable entry = DataSet == null ? null : DataSet.Tables[ModelView.optString("billEntryTable")];
            return entry != null && entry.Columns.Contains(name);
        }

        public void BatchSetSCStockToEntry()
        {
            // Looks the stock up by the name in the shared SCStock box and writes its id and name
            // into every line but the grid's last. An empty box, or a name no stock has, leaves
            // the lines as they are. When several stocks share a name, the first row the query
            // returns wins. Errors are shown, not thrown.
            int iStockID = 0;

            try
            {
                if ((DropDownControl)DefaultView.oSCStock != null)
                {
                    if (!string.IsNullOrEmpty(((DropDownControl)DefaultView.oSCStock).Text))
                    {
                        string strSql = " SELECT id as FStockID FROM stock WHERE [name] = '" + ((DropDownControl)DefaultView.oSCStock).Text.Replace("'", "''") + "'";
                        DataSet dataSet = ActiveRecordset.ExecuteDataSet(strSql);
                        if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
                        {
                            iStockID = (int)dataSet.Tables[0].Rows[0]["FStockID"];

                            for (int i = 1; i < c1Grid.Rows.Count - 1; i++)     //为表体的仓库行赋值
                            {
                                // The id goes in even when the grid has no SCStock_id column, as
                                // long as the bound entry table has one.
                                if (c1Grid.Cols.Contains("SCStock_id") || IsEntryField("SCStock_id"))
                                {
                                    c1Grid.SetData(i, "SCStock_id", iStockID);
                                }
                                if (c1Grid.Cols.Contains("SCStock_name"))
                                {
                                    c1Grid.SetData(i, "SCStock_name", ((DropDownControl)DefaultView.oSCStock).Text );
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageService.ShowError(ex.Message);
            }
        }

        public void BatchSetDCStockToEntry()
        {
            // Same steps as BatchSetSCStockToEntry, driven by the DCStock box and writing the
            // DCStock line fields.
            int iStockID = 0;

            try
            {
                if ((DropDownControl)DefaultView.oDCStock != null)
                {
                    if (!string.IsNullOrEmpty(((DropDownControl)DefaultView.oDCStock).Text))
                    {
                        string strSql = " SELECT id as FStockID FROM stock WHERE [name] = '" + ((DropDownControl)DefaultView.oDCStock).Text.Replace("'", "''") + "'";
                        DataSet dataSet = ActiveRecordset.ExecuteDataSet(strSql);
                        if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
                        {
                            iStockID = (int)dataSet.Tables[0].Rows[0]["FStockID"];

                            for (int i = 1; i < c1Grid.Rows.Count - 1; i++)     //为表体的仓库行赋值
                            {
                                if (c1Grid.Cols.Contains("DCStock_id") || IsEntryField("DCStock_id"))
                                {
                                    c1Grid.SetData(i, "DCStock_id", iStockID);
                                }
                                if (c1Grid.Cols.Contains("DCStock_name"))
                                {
                                    c1Grid.SetData(i, "DCStock_name", ((DropDownControl)DefaultView.oDCStock).Text );
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// 取得新的单据编号
        /// </summary>
        /// <param name="strBillType"></param>
        /// <returns></returns>
        private string GetNewBillNo(string strBillType)
        {
            // Builds the type's next number without advancing it, as prefix + zeros up to length +
            // next: prefix "GX", length 4 and next "12" give "GX0012". No numbering row for the
            // type, or a next longer than the length, yields NULL, because REPLICATE with a
            // negative count returns NULL in SQL Server. NULL reads as an empty string here.
            DataSet newDS = null;
            DataTable newDT = null;
            string strSql = " DECLARE @GXZYDNumber   varchar(255) ";
            strSql = strSql + " DECLARE @GXZYDPrefix   varchar(100) ";
            strSql = strSql + " DECLARE @Length\t\t   int ";
            strSql = strSql + " DECLARE @nextNo\t\t   varchar(100) ";
            strSql = strSql + " DECLARE @nextNoLen\t   int ";
            strSql = strSql + " SELECT @GXZYDPrefix = prefix,@Length = [length], @nextNo = [next],@nextNoLen = Len([next])  FROM numbering WHERE [type] = '"+strBillType.Replace("'", "''")+"' ";
            strSql = strSql + " SET  @GXZYDNumber = @GXZYDPrefix + REPLICATE('0', @Length-@nextNoLen) + @nextNo  ";
            strSql = strSql + " SELECT @GXZYDNumber AS FNewBillNo  ";
            newDS = ActiveRecordset.ExecuteDataSet(strSql);
            if (newDS != null)
            {
                return newDS.Tables[0].Rows[0]["FNewBillNo"].ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 设置单据中的合计值
        /// </summary>
        private void SetBillTotalFieldVal()
        {

            // Acts only for the four tranTypes listed below, and only when the sum box holds 0, so
            // a total already entered is kept. Otherwise it adds up the lines' allAmount and
            // allAmountFor over every line but the grid's last, and gives the remaining-amount
            // boxes the same totals. Lines of 100 and 50 give 150 in both the sum box and the
            // remaining box.
            int itran_type = 0;
            JSONObject def = ModelView.optJSONObject("default");
            if (def != null)
            {
                itran_type = def.optInt("tranType", 0);
            }
            switch (itran_type) {
                case 75:
                case 76:
                case 80:
                case 86:
                    break;
                default:
                    //非委外加工申请单 | 委外加工领料申请单 | 委外订单 | BOM单 可以直接返回
                    return ;
            }

            decimal iTotalBillAmount = decimal.Parse(xmlLoader.GetValue("TextboxSumAmount", "Value").ToString());
            if (iTotalBillAmount == 0)          // if total bill amount not placed, will change the data
            {
                decimal iTotalBillRowsAmount = 0;       // 本位币金额合计
                decimal iTotalBillRowsAmountFor = 0;    // 原币金额合计
                for (int i = 1; i < c1Grid.Rows.Count - 1; i++)
                {
                    iTotalBillRowsAmount = iTotalBillRowsAmount + decimal.Parse(c1Grid.GetData(i, "allAmount").ToString());
                    iTotalBillRowsAmountFor = iTotalBillRowsAmountFor + decimal.Parse(c1Grid.GetData(i, "allAmountFor").ToString());
                }
                xmlLoader.SetValue("TextboxSumAmount", "Value", iTotalBillRowsAmount);
                xmlLoader.SetValue("TextboxSumAmountFor", "Value", iTotalBillRowsAmountFor);
                xmlLoader.SetValue("TextboxSumRemainAmount", "Value", iTotalBillRowsAmount);
                xmlLoader.SetValue("TextboxSumRemainAmountFor", "Value", iTotalBillRowsAmountFor);



            }
        }
        /// <summary>
        /// An empty number box takes the next number from p_GetBillOrBasicDataNextNumber for the
        /// model's type, but only the full number shows it; the number box itself stays empty. The
        /// full number joins class and number with ".", and the full name joins class and name with
        /// "_".
        /// </summary>
        private void SetFullNumberAndFullName()
        {
            string strDataSetName=ModelView.optString("dataset");
            if (strDataSetName.ToUpper() != "DS_NUMBERING")
            {
                string strNumber = xmlLoader.GetValue("TextboxNumber", "Text").ToString();
                string strName = xmlLoader.GetValue("TextboxName", "Text").ToString();
                if (string.IsNullOrEmpty(strNumber))
                {
                    string strTypeName = string.Empty;

                    JSONObject def = ModelView.optJSONObject("default");
                    if (def != null)
                    {
                        strTypeName = def.optString("type");
                    }

                    DataSet newDs = null;
                    string sqlStr = " EXEC p_GetBillOrBasicDataNextNumber '" + strTypeName.Replace("'", "''") + "' "; //调用计算
                    newDs = ActiveRecordset.ExecuteDataSet(sqlStr);

                    if (newDs != null)
                    {
                        if (newDs.Tables[0].Rows.Count > 0)
                        {
                            strNumber = newDs.Tables[0].Rows[0]["FNewNumber"].ToString();
                        }
                    }
                }
                xmlLoader.SetValue("TextboxFullNumber", "Text", _strBasicDataClassFullNumber + "." + strNumber);
                xmlLoader.SetValue("TextboxFullName", "Text", _strBasicDataClassFullName + "_" + strName);
            }               
        }
        /// <summary>
        /// 保存当前记录
        /// </summary>
        public override bool SaveRecord()
        {
            // The checks run before any saving. An unregistered copy refuses a bill (tranType
            // above 0) once the head table holds more than 100 rows, so a save with 100 stored
            // rows goes ahead and one with 101 does not. A checked bill is refused. The save then
            // runs with checkStatus false. When Bill.SaveAndNew is "true", a new record follows: a
            // base-data one under the remembered class, otherwise NewRecord.
            int itranType=0;
            JSONObject def = ModelView.optJSONObject("default");
            if (def != null)
            {
                itranType = def.optInt("tranType", 0);
            }
            // 检查是否已经注册，未注册的版本单据最多只能录入100张单据
            bool blnIsRegistered = RegisterInfo.IsRegisteredVersion();
            if (!blnIsRegistered)
            {
                string strTableName = ModelView.optString("billMainTable");
                if (!string.IsNullOrEmpty(strTableName))
                {
                    // The count runs for base data too, but only a tranType above 0 can refuse the
                    // save.
                    string strSql = "SELECT COUNT(*) AS FBillNums FROM " + strTableName ;
                    DataSet ds = ActiveRecordset.ExecuteDataSet(strSql);
                    
                    if (itranType > 0 && int.Parse(ds.Tables[0].Rows[0]["FBillNums"].ToString()) > 100)
                    {
                        MessageBox.Show("对不起！未注册版最多只能录入100张单据，保存失败！");
                        return false;
                    }
                }
            }
             

            bool blnIsCheckedBill = IsCheckedBill();                  //单据状态不是审核状态时才保存，否则提示不能保存
            if (blnIsCheckedBill == false)
            {
                // check the config value of 'Bill.SaveAndNew'
                string strSql = "SELECT val FROM config WHERE [name]= 'Bill.SaveAndNew'";
                DataSet dataSet = ActiveRecordset.ExecuteDataSet(strSql);
                bool blnSaveAndNew;
                // Only the text "true", in any letter case, turns on save-and-new; any other value
                // just saves.
                blnSaveAndNew = string.Equals(dataSet.Tables[0].Rows[0]["val"].ToString().ToLower(), "true");
                if (blnSaveAndNew)
                {
                    if (SaveRecord(false))
                    {
                        if (currentCardViewType == CardViewType.BasicData)
                        {
                            BasicDataNewRecord(_strBasicDataClassFullNumber, _strBasicDataClassFullName, _BasicDataItemGroupID.ToString());
                        }
                        else
                        {
                            NewRecord();
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return SaveRecord(false);
                }
            }               
            else
            {
                StatusBarService.SetMessage("保存失败！单据已经审核，必须先反审核才能修改单据。", MessageType.Warning);
                return false;
            }
        }


        /// <summary>
        /// Refreshes the tools after every successful save. id is already set by then, so a bill
        /// saved for the first time gets check, delete and print enabled.
        /// </summary>
        protected override void OnSaved(object sender, ViewEventArgs e)
        {
            base.OnSaved(this, new ViewEventArgs(DataSet));
            ChangeUiState();
        }
        #endregion
        #region on checking event handler
        /// <summary>
        /// A card opened as a copy first saves its unsaved changes through SaveRecord(), with its
        /// registration and checked-bill tests. The second save always follows and goes straight to
        /// SaveRecord(true) without those tests.
        /// </summary>
        public override void CheckRecord(object sender, EventArgs e)
        {
            if (Parameter.optBoolean("duplicate", false))
            {
                if (SetDirty)
                {
                    SaveRecord();
                }
            }
            SaveRecord(true);
        }

        /// <summary>
        /// 审核/反审核 chosen in the status control run as the card's 审核/反审核 (closed period, checkStatus, the bill type's
        /// posting, the title's mark, the lock) on the bill as saved: an open bill's edits are saved first, under its old
        /// status. The other moves (关闭, 作废, ...) save as the base does.
        /// </summary>
        protected override void OnStatusChanging(object sender, StatusEventArgs e)
        {
            string from = Convert.ToString(e.OldStatus), to = Convert.ToString(e.NewStatus);
            // A bill's OP-to-CO move, for example, goes to the base and then shows the new mark;
            // OP to CK on a bill goes down the path below.
            if (currentCardViewType != CardViewType.Bill || !(from == "OP" && to == "CK" || from == "CK" && to == "OP"))
            {
                base.OnStatusChanging(sender, e);
                if (!e.Cancel && currentCardViewType == CardViewType.Bill) SetBillStatusImage(to);
                return;
            }
            DataTable head = DataSet.Tables[ModelView.optString("billMainTable")];
            // The head row is given the old status so that the save below stores the edits under
            // it, and the move itself is left to CheckBill or UnCheckBill with their guards.
            head.Rows[0]["status"] = from;
            // Only an open bill is saved first, and a failed save cancels the move; a checked bill
            // goes straight to UnCheckBill.
            if (from == "OP" && !SaveRecord())
            {
                e.Cancel = true;
                return;
            }
            if (to == "CK") CheckBill(); else UnCheckBill();
            // CheckBill and UnCheckBill report failures themselves and leave the status as it was,
            // so the move is cancelled unless the reloaded head row now holds the target. For OP
            // to CK on a bill in a closed period, CheckBill returns early, the row still says OP,
            // and the change is cancelled.
            e.Cancel = DataSet.Tables[ModelView.optString("billMainTable")].Rows[0]["status"].ToString().Trim() != to;
        }
        #endregion
        /// <summary>
        /// Every save of a bill ends here. In order it runs OnSaving, refuses to delete a head row
        /// whose original status was not open, and validates each bound model table and commits its
        /// pending edits. Then come AR.Save, the id from the saved head row, the paging list, the
        /// clean flag, Saved, the open mark and the paging buttons. Any failure resets the
        /// base-data boxes and returns false.
        /// </summary>
        protected bool SaveRecord(bool checkStatus)
        {
            try
            {
                using (WaitCursor wc = new WaitCursor())
                {
                    OnSaving(this, new ViewEventArgs(DataSet));

                    // The model's tables in their order; the first is taken as the head, whose
                    // status guards deletion.
                    JSONObject tables = ModelDataSet.optJSONObject("tables");
                    for (int i = 0; i < tables.Count; i++)
                    {
                        string tablename = tables[i];
                        // Only the head table's first row is checked. Its status is read from the
                        // Original version, since ADO.NET does not let the current values of a
                        // deleted row be read.
                        if (i == 0 && DataSet.Tables[tablename].Columns.Contains("status"))
                        {
                            //父表删除但状态不正确
                            if (DataSet.Tables[tablename].Rows[0].RowState == DataRowState.Deleted
                                && DataSet.Tables[tablename].Rows[0]["status", DataRowVersion.Original].ToString() != "OP")
                            {
                                StatusBarService.SetMessage("${res:MainWindow.StatusBar.FailToDeleteMessage}", MessageType.Error);
                                return false;
                            }
                        }
                        if (DataSet.Tables.Contains(tablename))
                        {
                            if (BindingContext.Contains(DataSet.Tables[tablename]))
                            {
                                foreach (DataRow row in DataSet.Tables[tablename].Rows)
                                {
                                    if (row.RowState != DataRowState.Deleted)
                                        DefaultView.Validation(row);
                                }

                                // Commits the edit in progress on the table's binding, so a value
                                // still being typed reaches the row before AR.Save; this comes
                                // after the rows were validated.
                                BindingContext[DataSet.Tables[tablename]].EndCurrentEdit();
                            }
                        }
                    }

                    // The DataSet that AR.Save returns is bound to the card, and the checks below
                    // read it rather than what was edited.
                    DataSource = AR.Save(checkStatus);

                    // A refused save leaves the card's edits unsaved: it stays changed, as before the save.
                    if (DataSet.ExtendedProperties.Contains("error"))
                    {
                        SetDirty = true;
                        throw new Exception(DataSet.ExtendedProperties["error"].ToString());
                    }

                    // No head row left means the record was deleted, so id becomes 0; this is why
                    // DeleteRecord keeps the old id before saving.
                    if (DataSet.Tables[0].Rows.Count == 0)
                    {
                        this.id = 0;
                    }
                    else
                    {
                        // A new bill's id joins the end of the paging list, even on a card opened
                        // without one. On a card opened by 新增, saving two new bills that get ids
                        // 13 and 14 gives [13, 14]. Saving bill 8 of [5, 8, 12] again leaves the
                        // list as it is.
                        this.id = (int)DataSet.Tables[0].Rows[0]["id"];
                        // A base-data card shows the record as stored, with the texts its look-up boxes read (loadedfield).
                        if (currentCardViewType == CardViewType.BasicData) DataSource = AR.Find(this.id);

                        // 作为保存并新增后，应该可以导航的单据规则
                        if (navBillIds == null)
                        {
                            navBillIds = new JSONArray();
                        }
                        // a new bill's id joins the list; a bill listed already keeps its place
                        if (!navBillIds.List.Contains(this.id)) navBillIds.put(this.id);
                    }
                    SetDirty = false;
                    OnSaved(this, new ViewEventArgs(DataSet));
                    // 保存后，单据为打开状态
                    SetBillStatusImage(StatusImageType.StatusOpen, false);
                    // Once the list may have grown, the paging buttons are worked out again
                    // against the new id.
                    SetNavBtnEnableStatus();
                }
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.SaveSuccessMessage}", MessageType.Positive);
                // The caller gets whatever base.SaveRecord returns once this save has succeeded.
                return base.SaveRecord();
            }
            catch (ValidationException vex)
            {
                // Each message gets a running number: two errors read "1.first" and, on a new
                // line, "2.second".
                StringBuilder message = new StringBuilder();
                int i = 0;
                foreach (string exceptionStr in vex.ValidationErrorMessages)
                {
                    message.AppendFormat("{0}{1}.{2}", string.IsNullOrEmpty(message.ToString()) ? "" : "\r\n", ++i, exceptionStr);
                }

                StatusBarService.SetMessage(message.ToString(), MessageType.Warning);
                // OnSaving may already have rebuilt the full number and name boxes. Putting the
                // class values back lets the next attempt rebuild them instead of adding the class
                // a second time.
                ResetBasicDataFullNumberName();
                return false;
            }
            catch (Exception ex)
            {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                ResetBasicDataFullNumberName();
                return false;
            }
        }

        /// <summary>
        /// 重置基础数据单据页面中相关的类别编号和类别名称，将其设回上级类别的信息
        /// </summary>
        private void ResetBasicDataFullNumberName ()
        {
            // An empty class value leaves its box as it is, and a DS_NUMBERING card has neither
            // box touched.
            string strDataSetName = ModelView.optString("dataset");
            if (strDataSetName.ToUpper() != "DS_NUMBERING")
            {
                if( ! string.IsNullOrEmpty( _strBasicDataClassFullNumber))
                {
                    xmlLoader.SetValue("TextboxFullNumber", "Text", _strBasicDataClassFullNumber);
                }
                if (!string.IsNullOrEmpty(_strBasicDataClassFullName))
                {
                    xmlLoader.SetValue("TextboxFullName", "Text", _strBasicDataClassFullName);
                }
            }   
        }
        /// <summary>
        /// 判断当前单据是否已经审核,
        /// </summary>
        /// <returns></returns>
        private bool IsCheckedBill()
        {

            // Can be true only while ModifyType is "View" and the view has a BillNumber control.
            // The number is then read from TextboxNumber with surrounding quotes trimmed, and a
            // stored head row with that number decides through its checkStatus. A card in edit
            // mode, or with an empty number, is never treated as checked. A viewed bill whose
            // stored checkStatus is 1 counts as checked; the same bill opened with OpenType "Edit"
            // does not.
            if (this.ModifyType == "View")          //查看单据状态时才判断
            {
                if (xmlLoader.Exist("BillNumber"))  // 存在单据编号时（排除表身数据的FlexGridControl）
                {
                    string strNumber = xmlLoader.GetValue("TextboxNumber", "Text").ToString().Trim("'".ToCharArray()); //去掉字符串两端的单引号  
                    if (!string.IsNullOrEmpty(strNumber))
                    {
                        string dataset = ModelView.optString("billMainTable");
                        // A null checkStatus is read as 0, and the head table name comes from
                        // "billMainTable".
                        string strSql = "SELECT TOP 1 ISNULL(checkStatus,0) AS checkStatus FROM " + dataset + " WHERE number = '" + strNumber.Replace("'", "''") + "'";
                        DataSet ds = ActiveRecordset.ExecuteDataSet(strSql);
                        // A number no stored bill has (changed in the box, not yet saved) is no checked bill.
                        return ds.Tables[0].Rows.Count > 0 && int.Parse(ds.Tables[0].Rows[0]["checkStatus"].ToString()) == 1;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false; ;
                }               
            }
            else
            {
                return false; ;
            }
        }
        /// <summary>
        /// 设置单据页中单据状态图片是否隐藏和单据状态类型
        /// </summary>
        /// <param name="status"></param>
        /// <param name="isVisible"></param>
        public void SetBillStatusImage(StatusImageType status,bool isVisible)
        {
            // A view without a Title pane ignores the call.
            TitlePane titlePane = xmlLoader.Get("Title") as TitlePane;
            if (titlePane != null)
            {
                titlePane.StatusImage = status;
                titlePane.ShowStatusImage = isVisible;
            }           
        }
        /// <summary>
        /// Shows or hides the title's red-bill mark; the view must have a Title pane.
        /// </summary>
        public void SetRedBillImageVisible(bool isVisible)
        {
            TitlePane tp = xmlLoader.Get("Title") as TitlePane;
            tp.ShowRedBillImage = isVisible;
        }

        #region 保存基础资料时增加对序列号的处理
        /// <summary>
        /// 保存基础资料当前记录
        /// </summary>
        public bool SaveBaseDataRecord(bool checkStatus)
        {
            // Follows the same steps as SaveRecord(bool) up to the id, but saves through
            // AR.SaveBaseData. It does not reload the record or touch the paging list, the status
            // mark or the buttons. Errors other than validation go to a message box rather than
            // the status bar, and the full number and name boxes are not reset.
            try
            {
                using (WaitCursor wc = new WaitCursor())
                {
                    OnSaving(this, new ViewEventArgs(DataSet));

                    JSONObject tables = ModelDataSet.optJSONObject("tables");
                    for (int i = 0; i < tables.Count; i++)
                    {
                        string tablename = tables[i];
                        if (i == 0 && DataSet.Tables[tablename].Columns.Contains("status"))
                        {
                            //父表删除但状态不正确
                            if (DataSet.Tables[tablename].Rows[0].RowState == DataRowState.Deleted
                                && DataSet.Tables[tablename].Rows[0]["status", DataRowVersion.Original].ToString() != "OP")
                            {
                                StatusBarService.SetMessage("${res:MainWindow.StatusBar.FailToDeleteMessage}", MessageType.Error);
                                return false;
                            }
                        }
                        if (DataSet.Tables.Contains(tablename))
                        {
                            if (BindingContext.Contains(DataSet.Tables[tablename]))
                            {
                                foreach (DataRow row in DataSet.Tables[tablename].Rows)
                                {
                                    if (row.RowState != DataRowState.Deleted)
                                        DefaultView.Validation(row);
                                }

                                BindingContext[DataSet.Tables[tablename]].EndCurrentEdit();
                            }
                        }
                    }
                    DataSource = AR.SaveBaseData(checkStatus);
                    // A refused save leaves the card's edits unsaved: it stays changed, as before the save.
                    if (DataSet.ExtendedProperties.Contains("error"))
                    {
                        SetDirty = true;
                        throw new Exception(DataSet.ExtendedProperties["error"].ToString());
                    }

                    if (DataSet.Tables[0].Rows.Count == 0)
                    {
                        this.id = 0;
                    }
                    else
                    {
                        this.id = (int)DataSet.Tables[0].Rows[0]["id"];
                    }
                    SetDirty = false;
                    OnSaved(this, new ViewEventArgs(DataSet));
                }
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.SaveSuccessMessage}", MessageType.Positive);
                return base.SaveRecord();
            }
            catch (ValidationException vex)
            {
                StringBuilder message = new StringBuilder();
                int i = 0;
                foreach (string exceptionStr in vex.ValidationErrorMessages)
                {
                    message.AppendFormat("{0}{1}.{2}", string.IsNullOrEmpty(message.ToString()) ? "" : "\r\n", ++i, exceptionStr);
                }

                StatusBarService.SetMessage(message.ToString(), MessageType.Warning);
                return false;
            }
            catch (Exception ex)
            {
                MessageService.ShowError(ex.Message);
                return false;
            }
        }

        #endregion

        public override void EditRecord()
        {
            base.EditRecord();
            
        }

        /// <summary>
        /// Fills the bill from source bills the user picks. The destination type is the model's
        /// tranType, replaced by a fixed value for the ICMO and QMRJT types; the source type comes
        /// from the selTranType_id box and must be chosen. ICSelBillsView gives the list view, its
        /// condition and its order for the pair, and icselbills gives the field mapping. It goes on
        /// only when the view has a filter definition: the filter dialog, then the pick-up list,
        /// then SetValueToDstBill, then the head stocks pushed into the new lines.
        /// </summary>
        public override void PickUpBill(object sender, EventArgs e)
        {
            string strViewName = string.Empty;
            string strViewCondition = string.Empty;
            string strViewOrder = string.Empty;
            DataSet newDs = null;
            DataTable newDt = null;
            try
            {
                JSONObject control = Get(sender);                   // 获取单据的拾取按钮所有的属性
                if (control != null)
                {
                    
                    JSONObject def = ModelView.optJSONObject("default");        // 获取当前应被拾取的单据类型
                    int tranType = def.optInt("tranType", 0);
                    if (def.optString("type", string.Empty) == "ICMO")
                    {
                        tranType = 85;
                    }
                    if (def.optString("type", string.Empty) == "QMRJT")
                    {
                        tranType = 1018;
                    }
                    int iSelectedTranType = 0;
                    DropDownControl selectTranType = xmlLoader.Get("selTranType_id") as DropDownControl;    // 源单类型
                    if (!string.IsNullOrEmpty(selectTranType.EditValue.ToString()))
                    {
                        iSelectedTranType = (int)selectTranType.EditValue;
                    }
                    else
                    {
                        MessageBox.Show("请先选择源单类型,再取单！", "威凯提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    string strSql = "SELECT TOP 1 viewName,viewCondition,viewOrder FROM ICSelBillsView WHERE sourClassType_id = " + iSelectedTranType + " AND destClassType_id = " + tranType;
                    newDs = ActiveRecordset.ExecuteDataSet(strSql);
                    if (newDs != null)
                    {
                        newDt = newDs.Tables[0];
                        // When no view row exists for the pair, the row index throws and the catch
                        // puts the exception text in the status bar.
                        strViewName = newDt.Rows[0]["viewName"].ToString();
                        strViewCondition = newDt.Rows[0]["viewCondition"].ToString();
                        strViewOrder = newDt.Rows[0]["viewOrder"].ToString();
                    }

                    strSql = "SELECT FProperty,FValue,FEditable,FIsBillHeader,FControl,FControlType,FCondition FROM icselbills WHERE sourClassType_id = " + iSelectedTranType + " AND destClassType_id = " + tranType;
                    newDs = ActiveRecordset.ExecuteDataSet(strSql);

                    if (newDs != null)
                    {
                        newDt = newDs.Tables[0];
                    }

                    if (!string.IsNullOrEmpty(strViewName))
                    {
                        string strBillNumber = xmlLoader.GetValue("BillNumber", "Text").ToString().Trim("'".ToCharArray());
                        if(!string.IsNullOrEmpty(strViewName))
                        {
                            JSONObject v = RailsService.Get("view", strViewName);
                        
                            if (v != null && !string.IsNullOrEmpty(v.optString("filter", string.Empty) ) )
                            {
                                //显示过滤窗口
                                Framework.Filter.FilterDialog df = new Framework.Filter.FilterDialog(strViewName);
                                if (df.ShowDialog() == DialogResult.OK)
                                {
                                    StringBuilder sb = new StringBuilder();
                                    // The filter and view condition are joined with " AND " only when
                                    // both are present.
                                    sb.Append(df.SqlWhere);
                                    if (!string.IsNullOrEmpty(df.SqlWhere) && !string.IsNullOrEmpty(strViewCondition))
                                    {
                                        sb.Append(" AND ");
                                    }
                                    sb.Append(strViewCondition);
                                    // With a filter "a = 1" and a view condition "b = 2", the list
                                    // gets "a = 1 AND b = 2"; with only one of them, that one
                                    // alone.
                                    PickupNotice pickupNotice = new PickupNotice(strViewName, sb.ToString().Trim() , strViewOrder);
                                    if (pickupNotice != null)
                                    {
                                        if (pickupNotice.ShowDialog() == DialogResult.OK)
                                        {
                                            SetValueToDstBill(control, pickupNotice.SelectedRows, newDt);
                                            DCStock_OnTextChanged(this, EventArgs.Empty);   // the head's stock reaches the picked lines
                                            SCStock_OnTextChanged(this, EventArgs.Empty);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                StatusBarService.SetMessage(e1.ToString(), MessageType.Error);
            }
        }

        //被拾取单据赋值给当前单据
        protected void SetValueToDstBill(JSONObject control, DataRowCollection dataRows, DataTable icselbills)
        {
            // The local id is the line counter, not the card's id. The grid is cleared, then each
            // picked source row makes one entry row. Every mapping row copies a source column
            // (FValue) to a property (FProperty) and also sets whether the target can be edited.
            // Lines are numbered 1, 2, 3 ... in pick order. An error stops the remaining rows and
            // is shown.
            int id = 1;                     // 行号
            if (dataRows != null && icselbills != null)
            {
                try
                {
                    ResetGrid();                // 1 清除当前已选择的行
                    foreach (DataRow srcDataRow in dataRows)
                    {
                        DataRow row = null;
                        if (c1Grid != null)
                        {
                            row = SubViewNewRecord();           // 2 创建表身新行记录 
                        }
                        for (int j = 0; j < icselbills.Rows.Count; j++)                 //单据拾取设置拾取的可以编辑与否，以及格式等
                        {
                            bool blnIsHeader = (bool)icselbills.Rows[j]["FIsBillHeader"];       //定义一个变量来储存当前布尔值
                            string strControlType = string.Empty;
                            if (blnIsHeader)
                            {
                                // Head fields are taken from the first picked row only; later rows
                                // fill lines alone.
                                if (id == 1)
                                {
                                    xmlLoader.SetValue(icselbills.Rows[j]["FProperty"].ToString(), srcDataRow[icselbills.Rows[j]["FValue"].ToString()]);
                                    strControlType = icselbills.Rows[j]["FControlType"].ToString();
                                    switch (strControlType)
                                    {

                                        case "TextBox":                                                                                     //单据设置TextBox 和DropDownControl 和 DateTimePicker
                                            TextBox txt = xmlLoader.Get(icselbills.Rows[j]["FControl"].ToString()) as TextBox;
                                            if (txt != null)
                                            {
                                                txt.Enabled = (bool)icselbills.Rows[j]["FEditable"];
                                            }
                                            break;
                                        case "DropDownControl":
                                            DropDownControl ddc = xmlLoader.Get(icselbills.Rows[j]["FControl"].ToString()) as DropDownControl;
                                            if (ddc != null && srcDataRow[icselbills.Rows[j]["FValue"].ToString()] != DBNull.Value)   // a source with no party (an order saved without its supplier) leaves the box as it is
                                            {
                                                // FCondition is a format string with the source
                                                // value as {0}. "supplier_id = {0}" with value 7
                                                // becomes "supplier_id = 7", which limits what the
                                                // box offers; NewRecord clears these limits again.
                                                ddc.LogicCondition = string.Format(icselbills.Rows[j]["FCondition"].ToString(), srcDataRow[icselbills.Rows[j]["FValue"].ToString()]);
                                                if (ddc.SelectRow != null) ddc.Value = ddc.SelectRow[ddc.DisplayMember];   // the source's party shows by name
                                                ddc.Enabled = (bool)icselbills.Rows[j]["FEditable"];
                                            }
                                            break;
                                        case "XSpinEdit":
                                            Framework.Rails.Gui.Controls.XSpinEdit xse = xmlLoader.Get(icselbills.Rows[j]["FControl"].ToString()) as Framework.Rails.Gui.Controls.XSpinEdit;
                                            if (xse != null)
                                            {
                                                xse.Enabled = (bool)icselbills.Rows[j]["FEditable"];
                                            }
                                            break;
                                        case "XCalcEdit":
                                            Framework.Rails.Gui.Controls.XCalcEdit xce = xmlLoader.Get(icselbills.Rows[j]["FControl"].ToString()) as Framework.Rails.Gui.Controls.XCalcEdit;
                                            if (xce != null)
                                            {
                                                xce.Enabled = (bool)icselbills.Rows[j]["FEditable"];
                                            }
                                            break;
                                        case "DateTimePicker":
                                            DateTimePicker dtp = xmlLoader.Get(icselbills.Rows[j]["FControl"].ToString()) as DateTimePicker;
                                            if (dtp != null)
                                            {
                                                dtp.Enabled = (bool)icselbills.Rows[j]["FEditable"];
                                            }
                                            break;
                                    }
                                }
                            }
                            else
                            {                        // 3 设置表体
                                // Line mappings need the grid, as row stays null without it. A
                                // mapped property that is also a grid column sets that column's
                                // editing for all lines.
                                row[icselbills.Rows[j]["FProperty"].ToString()] = srcDataRow[icselbills.Rows[j]["FValue"].ToString()];
                                if (c1Grid.Cols.Contains(icselbills.Rows[j]["FProperty"].ToString()))
                                {
                                    c1Grid.Cols[icselbills.Rows[j]["FProperty"].ToString()].AllowEditing = (bool)icselbills.Rows[j]["FEditable"];
                                }

                            }
                        }

                        if (c1Grid != null)
                        {
                            row["entryID"] = id;
                            id = id + 1;
                        }
                    }
                }
                catch(Exception e)
                {
                    InformationService.Show(e.Message, MessageType.Error);
                }
            }

        }

        /// <summary>
        /// Removes rows from the last one up, so indices still to be visited do not shift; row 0 is
        /// kept.
        /// </summary>
        protected void ResetGrid()
        {
            if (c1Grid != null)
            {
                c1Grid.Focus();                                     // 获取焦点
                for (int row = c1Grid.Rows.Count - 1; row > 0; row--)
                {
                    c1Grid.RemoveItem(row);                         // 从最后一行开始删除
                }
            }
        }

        /// <summary>
        /// The first row only serves to find the parent through the entry table's first parent
        /// relation; when that finds none, the first head row is taken. The real line is then
        /// created under that parent by the record set in the DataSet's "ActiveRecord" property and
        /// added to the entry table. A head row must exist.
        /// </summary>
        protected DataRow SubViewNewRecord()
        {
            DataRow row = DataSet.Tables[ModelView.optString("billEntryTable")].NewRow();
            ActiveRecordor ar = DataSet.ExtendedProperties["ActiveRecord"] as ActiveRecordor;
            DataRelation dr = DataSet.Tables[ModelView.optString("billEntryTable")].ParentRelations[0];
            DataRow parentRow = row.GetParentRow(dr);
            if (parentRow == null)
                parentRow = dr.ParentTable.Rows[0];
            row = ar.New(parentRow, ModelView.optString("billEntryTable"));
            DataSet.Tables[ModelView.optString("billEntryTable")].Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription however often the card
        /// loads. Only an entry table with a parent relation gets it.
        /// </summary>
        protected override void OnLoaded(object sender, ViewEventArgs e)
        {
            base.OnLoaded(sender, e);
            DataTable entry = DataSet == null ? null : DataSet.Tables[ModelView.optString("billEntryTable")];
            if (entry != null && entry.ParentRelations.Count > 0)
            {
                entry.TableNewRow -= OnEntryNewRow;
                entry.TableNewRow += OnEntryNewRow;
            }
        }

        // A line the user adds in the entry grid belongs to the head and is numbered, as a picked-up line.
        private void OnEntryNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // Runs when a line is created, before it is added. The parent key values are copied
            // from the first head row, and entryID becomes the count of current lines plus one.
            // With three lines of which one is deleted, Select() returns the two current ones and
            // the new line gets 3. With no head row, the line is left as it is.
            DataRelation relation = e.Row.Table.ParentRelations[0];
            if (relation.ParentTable.Rows.Count == 0) return;
            for (int i = 0; i < relation.ChildColumns.Length; i++)
                e.Row[relation.ChildColumns[i]] = relation.ParentTable.Rows[0][relation.ParentColumns[i]];
            if (e.Row.Table.Columns.Contains("entryID"))
                e.Row["entryID"] = e.Row.Table.Select().Length + 1;
        }

        /// <summary>
        /// Same steps as SubViewNewRecord, for the fixed checkInventoryEntry table.
        /// </summary>
        protected DataRow SubViewNewRecordForChkInv()
        {
            DataRow row = DataSet.Tables["checkInventoryEntry"].NewRow();
            ActiveRecordor ar = DataSet.ExtendedProperties["ActiveRecord"] as ActiveRecordor;
            DataRelation dr = DataSet.Tables["checkInventoryEntry"].ParentRelations[0];
            DataRow parentRow = row.GetParentRow(dr);
            if (parentRow == null)
                parentRow = dr.ParentTable.Rows[0];
            row = ar.New(parentRow, "checkInventoryEntry");
            DataSet.Tables["checkInventoryEntry"].Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Adds qty and amount over the billEntry rows that are not deleted and have both values; a
        /// row missing either adds nothing to both totals. Each box is set only when the view has
        /// it.
        /// </summary>
        private void SetSumValue()
        {

            double qty = 0;
            double amount = 0;
            foreach (DataRow row in DataSet.Tables["billEntry"].Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (row["qty"] != DBNull.Value && row["amount"] != DBNull.Value)
                    {
                        qty = qty + Convert.ToDouble(row["qty"]);
                        amount = amount + Convert.ToDouble(row["amount"]);
                    }
                }
            }
            if (xmlLoader.Exist("TextboxQtyTotal"))
            xmlLoader.SetValue("TextboxQtyTotal", "Text", qty);
            if (xmlLoader.Exist("TextboxSubTotal"))
            xmlLoader.SetValue("TextboxSubTotal", "Value", amount);
        }
        #region 把当前FormView中的数据保存
        /// <summary>
        /// Asks only when there are unsaved changes; declining lets the caller go on and replace
        /// the data unsaved.
        /// </summary>
        protected virtual void CheckDirty()
        {
            if (IsDirty)
                if (MessageService.AskQuestion("${res:MainWindow.SaveChangesMessage}"))
                {
                    SaveRecord();
                }
        }
        #endregion

        internal void ShowItemQtyMessage()
        {
            // The stock in hand of the item on the grid's current line, per stock and in all.
            object item = c1Grid == null || c1Grid.Row < 1 ? null : c1Grid.Rows[c1Grid.Row]["item_id"];
            // Needs a current data row with an item; the grid's row 0 is the header, so a current
            // row below 1 counts as none.
            if (item == null || item == DBNull.Value)
            {
                StatusBarService.SetMessage("请先选择有物料的分录行！", MessageType.Warning);
                return;
            }
            // The query groups stock in hand per stock with outer joins. An item with no inventory
            // comes back as one row without a stock, which is skipped and leaves the total at 0.
            // Stocks A with 10 and B with 5 list both, with a total of 15. The item is passed as a
            // parameter, not spliced into the SQL text.
            DataTable stocks = ActiveRecordset.ExecuteDataSet("SELECT i.[number], i.[name], s.[name] AS [stock], SUM(v.[qty]) AS [qty] FROM [item] i LEFT JOIN [inventory] v ON v.[item_id] = i.[id] "
                + "LEFT JOIN [stock] s ON s.[id] = v.[stock_id] WHERE i.[id] = @item GROUP BY i.[number], i.[name], s.[name]", CalcProductCostForm.Param("@item", item)).Tables[0];
            if (stocks.Rows.Count == 0) return;
            StringBuilder text = new StringBuilder(string.Format("物料 {0} {1} 的库存数量：", stocks.Rows[0]["number"], stocks.Rows[0]["name"]));
            double total = 0;
            foreach (DataRow row in stocks.Rows)
            {
                if (row["stock"] == DBNull.Value) continue;
                text.AppendFormat("{0}{1}: {2}", Environment.NewLine, row["stock"], Convert.ToDouble(row["qty"]));
                total += Convert.ToDouble(row["qty"]);
            }
            MessageService.ShowMessage(text.AppendFormat("{0}合计: {1}", Environment.NewLine, total).ToString());
        }
        #endregion
        #region 打印方法
        /// <summary>
        /// The bill type as printing sees it.
        /// </summary>
        public string Type
        {
            get
            {
                
                return TypeForPrint;
            }
        }
        /// <summary>
        /// The default model's type wins whenever that model exists, even when it has no type and
        /// the result is empty. Only without that model is the head row's type column used,
        /// trimmed.
        /// </summary>
        protected override string TypeForPrint
        {
            get
            {
                JSONObject def = ModelView.optJSONObject("default");
                if (def != null)
                {
                    return def.optString("type", string.Empty);
                }
                else
                {
                    if (DataSet != null && DataSet.Tables[0].Columns.Contains("type") && !string.IsNullOrEmpty(DataSet.Tables[0].Rows[0]["type"].ToString()))
                    {
                        return DataSet.Tables[0].Rows[0]["type"].ToString().Trim();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Prints the stored record: "print_dataset", or "dataset" when it is absent, is loaded
        /// again by id, so unsaved edits do not appear. An empty name gives null, and the assert
        /// fires only in debug builds.
        /// </summary>
        protected override DataSet DataSetForPrint
        {

            get
            {
                
                string strDataSetForPrint = ModelView.optString("print_dataset", ModelView.optString("dataset", string.Empty) );

                System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(strDataSetForPrint));

                DataSet ds = null;
                if (!string.IsNullOrEmpty(strDataSetForPrint))
                {
                    ActiveRecordset asrPrint = new ActiveRecordset(strDataSetForPrint);
                    ds = asrPrint.Find(id);
                }
                return ds;
                
            }

        }

        /// <summary>
        /// All print commands pass through here with the mode they need; an error is logged and
        /// reported on the status bar, not thrown.
        /// </summary>
        void ExecutePrint(PrintMode mode)
        {
            try
            {
                PrintService.Show(mode, DataSetForPrint, TypeForPrint);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.PrintingExceptionMessage}", MessageType.Error);
            }
        }


        /// <summary>
        /// 打印预览
        /// </summary>
        public override void Preview()
        {
            ExecutePrint(PrintMode.Preview);
        }
        public override void PreviewDialog()
        {
            ExecutePrint(PrintMode.PreviewDialog);
        }
        public override void Print()
        {
            ExecutePrint(PrintMode.Print);
        }
        public override void PrintDialog()
        {
            ExecutePrint(PrintMode.PrintDialog);
        }
        public override void PrintOptions()
        {
            ExecutePrint(PrintMode.PrintOptions);
        }

        public override void Design()
		{
			ExecutePrint(PrintMode.Design);
		}
        #endregion

        #region  设置表身
        /// <summary>
        /// 设置表身的格式
        /// </summary>
        public void SetGrid()
        {
            // Opens the column settings for this tranType with FType 1, the same key
            // SetEntryColVisible reads. That runs only in OnInitialized, so saved settings show on
            // cards opened afterwards. The form is modeless and owned by the workbench.
            string caption = ModelView.optString("caption", "");
            JSONObject def = ModelView.optJSONObject("default");
            int tranType = def.optInt("tranType", 0);
            
            EntryColSetFrom from = new EntryColSetFrom(tranType,1,caption,"单据分录");
            from.Owner = (Form)(object)WorkbenchSingleton.Workbench;
            from.Show(WorkbenchSingleton.MainForm);

            
        }


        #endregion


        #region 核算价格
        /// <summary>
        /// 核算入库单的领料成本
        /// </summary>
        public void CheckPrice()
        {
            // Works only for CIN and WWIN bills. For each grid line, the PPBOMEntry rows of its
            // source are found and sum = Σ unitCost × qtyScrap over them; lines without rows are
            // skipped. avg = sum / auxCoefficient when that is above 0, and amount = avg × auxQty.
            // Components of 2 × 5 and 3 × 4 give 22; with coefficient 2 and auxQty 3, that makes
            // 11 and 33. A WWIN line adds processing: with processCostPrice 1.5 and processCost
            // 4.5, its costs become 25, 12.5 and 37.5.
            try
            {
                ActiveRecordor ar = new ActiveRecordset("PPBOMEntry");
                DataTable dt = null;
                ActiveRecordor ar2 = new ActiveRecordset("item");
                DataTable dt2 = null;
                double sSumAmount = 0;
                double sAvgPrice = 0;
                double auxQty = 0;
                double AvgAmount = 0;
                int iItem = 0;
                JSONObject def = ModelView.optJSONObject("default");
                string billType = def.optString("type", string.Empty);

                if (billType.ToUpper() != "CIN" && billType.ToUpper() != "WWIN")
                {
                    return;
                }

                for (int i = 1; i < c1Grid.Rows.Count; i++)
                {
                    if (billType.ToUpper() == "CIN")
                    {
                        int iInterID = c1Grid.Rows[i]["ICMOInterID"] == DBNull.Value ? 0 : Convert.ToInt32(c1Grid.Rows[i]["ICMOInterID"]);
                        dt = ar.Find(String.Format("[ICMOInterID]={0} AND [sourceTranType] = 85", iInterID)).Tables[0];
                    }

                    if (billType.ToUpper() == "WWIN")
                    {
                        int iInterID = c1Grid.Rows[i]["sourceInterID"] == DBNull.Value ? 0 : Convert.ToInt32(c1Grid.Rows[i]["sourceInterID"]);
                        dt = ar.Find(String.Format("[sourceInterID]={0} AND [sourceTranType] = 1021", iInterID)).Tables[0];
                    }
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            iItem = Convert.ToInt32(dr["item_id"]);
                            dt2 = ar2.Find(String.Format("id={0}", iItem)).Tables[0];

                            double unitCost = Convert.ToDouble(dt2.Rows[0]["unitCost"]);

                            double qtyScrap = Convert.ToDouble(dr["qtyScrap"]) ;
                            double amountpc = unitCost * qtyScrap;      //每个item_id的合计
                            sSumAmount = sSumAmount + amountpc;     // 总计
                        }
                    }
                    else
                    {
                        continue;
                    }

                    auxQty = Convert.ToDouble(c1Grid.Rows[i]["auxCoefficient"]);                 //weight
                    if (auxQty > 0)
                    {
                        sAvgPrice = sSumAmount / auxQty;                // 计算出sAvgPrice 
                    }

                    AvgAmount = sAvgPrice * Convert.ToDouble(c1Grid.Rows[i]["auxQty"]);                           // 计算出AvgAmount

                    c1Grid.SetData(i, "avgPurPrice", sSumAmount);
                    c1Grid.SetData(i, "auxAvgPurPrice", sAvgPrice);
                    c1Grid.SetData(i, "avgPurAmount", AvgAmount);

                    if (billType.ToUpper() == "WWIN")
                    {
                        // 计算出委外入库单的成本单价和成本相关列的值                        
                        // 委外加工费用
                        double dProcessCostPrice = Convert.ToDouble(c1Grid.Rows[i]["processCostPrice"]);                    // 单位加工费用
                        double dProcessCost = Convert.ToDouble(c1Grid.Rows[i]["processCost"]);                              // 加工费用
                        double decCostFee = dProcessCostPrice * auxQty;                

                        // 委外加工总成本=领料成本结转+委外加工费用
                        double decCostPrice = sSumAmount + decCostFee;                                                      //单位加工总成本
                        double decCostAuxPrice = sAvgPrice + dProcessCostPrice;                                             //辅助成本单价
                        double decCostAmount = AvgAmount + dProcessCost;

                        c1Grid.SetData(i, "costPrice", decCostPrice);
                        c1Grid.SetData(i, "costAuxPrice", decCostAuxPrice);
                        c1Grid.SetData(i, "costAmount", decCostAmount);
                    }


                    // Both sums start from zero for each line. Without resetting sAvgPrice, a line
                    // whose coefficient is 0 would reuse the previous line's average.
                    sSumAmount = 0;
                    sAvgPrice = 0;
                }


                MessageService.ShowMessage("核算完成!", "威凯提示");
            }
            catch (Exception e)
            {
                LoggingService.Error(e);
                StatusBarService.SetMessage(e.Message, MessageType.Error);
            }
        }
        #endregion
        #region 选择了rubric时将RedBillImageVisible设为true否则将起设为 false
        /// <summary>
        /// The sender must be a CheckBox. Its checked state shows or hides the red-bill mark, and
        /// nothing else about the bill changes.
        /// </summary>
        protected void rubric_OnClick(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;                   // 红字复选框
            bool blnRedRubric = cb.Checked;   // 选中状态返回true

            if (blnRedRubric)
            {
                SetRedBillImageVisible(true);       // 显示红字单据
            }
            else
            {
                SetRedBillImageVisible(false);
            }
        }

        #endregion
        #region INoticeable 成员

        /// <summary>
        /// Does nothing here, as Send below also does; both are virtual, so a derived card can give
        /// them behaviour.
        /// </summary>
        public virtual void Notice()
        {
            ;
        }

        #endregion

        #region INoticeable 成员

        public virtual void Send()
        {
        }

        #endregion
        #region 基础资料联动处理
        /// <summary>
        /// 物料分组选择及取值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        protected void ItemGroup_ValueChanged(object sender, EventArgs e)
        {
            // Acts only when the box has both text and a value. The group's number and full name
            // fill the full number and name boxes and become the class values, so OnSaving builds
            // the record's own full number and name on the new group. A non-numeric value or a
            // query error is shown as an error.
            try
            {
                DropDownControl ddlSelect = (DropDownControl)sender;
                if (ddlSelect != null && !string.IsNullOrEmpty(ddlSelect.Text))
                {
                    if (ddlSelect.EditValue != null && !string.IsNullOrEmpty(ddlSelect.EditValue.ToString()))
                    {
                        int iItemGroupID = int.Parse(ddlSelect.EditValue.ToString());
                        string strSelectedItemText = ddlSelect.Text;
                        DataSet newDs = null;
                        string strSql = " SELECT isnull(number,'') as FFullNumber,isnull(fullName,'') as FFullName FROM ItemGroup WHERE [id] = " + iItemGroupID;

                        newDs = ActiveRecordset.ExecuteDataSet(strSql);
                        if (newDs != null)
                        {
                            if (newDs.Tables[0].Rows.Count > 0)
                            {
                                string strFullNumber = newDs.Tables[0].Rows[0]["FFullNumber"].ToString();
                                string strFullName = newDs.Tables[0].Rows[0]["FFullName"].ToString();
                                xmlLoader.SetValue("TextboxFullNumber", "Text", strFullNumber);
                                xmlLoader.SetValue("TextboxFullName", "Text", strFullName);
                                _strBasicDataClassFullNumber = strFullNumber;
                                _strBasicDataClassFullName = strFullName;

                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageService.ShowError(ex.Message);
            }
        }

        protected void BatchSetEntryDCStock(object sender, EventArgs e)
        {
        }

        #region 选择基础资料回传一个供应商
        /// <summary>
        /// 选择基础资料回传一个供应商
        /// </summary>
        public void TestSelectBaseData()
        {
            // Shows, joined by a comma, whatever ReturnNumber and ReturnName the supplier
            // selection holds.
            SelectBaseData sbd = new SelectBaseData(BaseDataType.Supplier);
            MessageBox.Show(sbd.ReturnNumber + "," + sbd.ReturnName);
        }
        #endregion
        #endregion	
        
    }
}
