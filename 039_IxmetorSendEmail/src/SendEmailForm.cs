/*
 * Lets a user keep a per-user, per-bill-type email template and recipient list, fill the template
 * with the bill's data, and send the result over SMTP. Loading runs in a fixed order: the saved
 * scheme sets _iSchemeID and both templates, the recipient grid is then queried with that scheme
 * id, the field tree fills the two token dictionaries, and PreviewMail substitutes bill values
 * using those dictionaries. The form switches between a design layout, where templates are edited
 * and saved, and a preview layout, where substituted text is shown and can be sent. btnSend_Click
 * builds the Message and Sender fields and starts the MailSender worker, whose SendMail handler
 * sends with those same fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Data;

using Framework.Kernel;
using Framework.Rails;
using Framework.Rails.Gui;
using Framework.ActiveRecord;

using System.Net.Mail;
using System.Net;

namespace Ixmetor.SendEmail
{
    public partial class SendEmailForm : Form
    {
        #region 字段

        /// <summary>
        /// 邮件消息
        /// </summary>
        private MailMessage Message;

        /// <summary>
        /// Set in btnSend_Click together with Message and Credential, then read by SendMail on the
        /// BackgroundWorker thread, so both fields must be fully set up before RunWorkerAsync is
        /// called.
        /// </summary>
        private SmtpClient Sender;
        /// <summary>
        /// Email用户验证
        /// </summary>
        private NetworkCredential Credential;
        /// <summary>
        /// 附件
        /// </summary>
        private System.Windows.Forms.ListView _Attachments = new System.Windows.Forms.ListView();
        /// <summary>
        /// 单据数据
        /// </summary>
        private DataSet _dsBillData = null;

        // <summary>
        // 消息接收人列表
        // </summary>
        private DataTable _dtMessageDetail = null;
        /// <summary>
        /// 方案ID
        /// </summary>
        private int _iSchemeID = 0;

        /// <summary>
        /// 单据头表名
        /// </summary>
        private string _strHeadTableName = string.Empty;

        /// <summary>
        /// 单据体表名
        /// </summary>
        private string _strEntryTableName = string.Empty;

        //单据类别ID
        private int _iBillTypeID = 0;

        //用户ID
        private int _iUserID = 0;

        /// <summary>
        /// 帐单头字段集合
        /// </summary>
        private Dictionary<string, string> _dictHeadFields = new Dictionary<string, string>();

        /// <summary>
        /// 帐单体字段集合
        /// </summary>
        private Dictionary<string, string> _dictEntryFields = new Dictionary<string, string>();

        /// <summary>
        /// 标题模板
        /// </summary>
        private string _strTitleTemplate = string.Empty;

        /// <summary>
        /// 正文模板
        /// </summary>
        private string _strContentTemplate = string.Empty;

        #endregion

        #region 构造函数

        /// <summary>
        /// Runs the designer setup first so that every control exists before the icon is assigned;
        /// the bill constructor chains here before it stores its arguments.
        /// </summary>
        public SendEmailForm()
        {
            InitializeComponent();

            this.Icon = ResourceService.GetIcon("Icons.16x16.Main");
        }

        /// <summary>
        /// 构造消息发送对话框(依据单据信息)
        /// </summary>
        /// <param name="dsBillData">单据数据</param>
        /// <param name="iBillTypeID">单据类别ID</param>
        /// <param name="iUserID">编辑者ID【默认使用当前用户】</param>
        public SendEmailForm(DataSet dsBillData, int iBillTypeID, int iUserID, string strHeadTableName, string strEntryTableName)
            : this()
        {

            // These become the Name values of the two root nodes in InitBillFieldTree; the node
            // Text values, not these names, are what the rest of the form compares against.
            _strHeadTableName = strHeadTableName;
            _strEntryTableName = strEntryTableName;

            // The user id and bill type id together key the scheme lookup, the scheme save, the
            // field list query, and (user id only) the sender account lookup in btnSend_Click.
            _iBillTypeID = iBillTypeID;
            _iUserID = iUserID;
            // PreviewMail reads header values from the first row of Tables[0] and one output line
            // per row of Tables[1], so the data set is expected to hold the header table first and
            // the entry table second.
            _dsBillData = dsBillData;
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 初始化消息接收人列表
        /// </summary>
        private void InitMessageDetailGrid()
        {
            // Builds a single T-SQL batch that creates a temp table, copies the scheme's detail
            // rows into it, fills each row's name, phone and email from the supplier, organization
            // or user/employee tables according to its flag, and returns the result. It relies on
            // InitMailTitilContent having set _iSchemeID first; while the id is still 0 the query
            // filters on schemeID = 0.
            string strsql = "";
            // SET NOCOUNT ON keeps the INSERT and UPDATE statements in the batch from emitting
            // row-count messages, leaving the final SELECT as the batch's result.
            strsql += " SET NOCOUNT ON " + Environment.NewLine;
            // Dropping any leftover #MessageDetailData first keeps the CREATE TABLE from failing
            // when a temp table of that name already exists on the connection.
            strsql += " if OBJECT_ID('tempdb..#MessageDetailData') IS NOT NULL  " + Environment.NewLine;
            strsql += " DROP TABLE #MessageDetailData  " + Environment.NewLine;
            strsql += " CREATE TABLE #MessageDetailData " + Environment.NewLine;
            strsql += " ( " + Environment.NewLine;

            // The IDENTITY column numbers the inserted rows 1, 2, 3 and so on, which the WHILE
            // loop below uses as its row counter to visit each row by FID.
            strsql += " FID int IDENTITY, ";
            strsql += " FReceiveManFlag varchar(10), ";
            strsql += " FReceiveManType varchar(100), ";
            strsql += " FItemID int, ";
            strsql += " FName varchar(255), ";
            strsql += " FMobilePhone varchar(100), ";
            strsql += " FEmail varchar(255), ";
            strsql += " FIsSelect bit ";

            strsql += " ) " + Environment.NewLine;

            //插入数据
            strsql += " INSERT INTO #MessageDetailData(FReceiveManFlag,FReceiveManType,FItemID,FIsSelect) " + Environment.NewLine;
            strsql += " SELECT t.linkManType As FReceiveManFlag, " + Environment.NewLine;
            // Turns the stored S, C or E flag into the same display text as the cmbReceiveType
            // items; any other flag leaves FReceiveManType NULL.
            strsql += " (CASE t.linkManType WHEN 'S' THEN '供应商' WHEN 'C' THEN '客户' WHEN 'E' THEN '职员' END) AS FReceiveManType, " + Environment.NewLine;
            strsql += " t.linkManID as FItemID,isnull(t.isSelect,0) as FIsSelect " + Environment.NewLine;
            strsql += " FROM  t_MessageSchemeDetail t " + Environment.NewLine;

            strsql += " WHERE t.schemeID = " + _iSchemeID + Environment.NewLine;

            strsql += " DECLARE @FName varchar(255) " + Environment.NewLine;
            strsql += " DECLARE @FMobilePhone varchar(100) " + Environment.NewLine;
            strsql += " DECLARE @FEMail varchar(255) " + Environment.NewLine;
            strsql += " DECLARE @TypeFlag varchar(10) " + Environment.NewLine;
            strsql += " DECLARE @FItemID int " + Environment.NewLine;
            strsql += " DECLARE @RowNo int " + Environment.NewLine;
            strsql += " DECLARE @RowCount int " + Environment.NewLine;

            // Walks the rows one at a time: @RowNo runs from 1 to @RowCount, so with 3 detail rows
            // the lookup and UPDATE below run for FID 1, 2 and 3.
            strsql += " SELECT @RowCount = COUNT(*) FROM #MessageDetailData " + Environment.NewLine;
            strsql += " SET @RowNo  = 1 " + Environment.NewLine;
            strsql += " WHILE @RowNo <= @RowCount " + Environment.NewLine;
            strsql += " BEGIN " + Environment.NewLine;

            strsql += " SELECT @TypeFlag = 	FReceiveManFlag,@FItemID = FItemID FROM #MessageDetailData WHERE FID = @RowNo " + Environment.NewLine;

            //供应商
            strsql += " IF @TypeFlag = 'S'	 " + Environment.NewLine;
            strsql += " BEGIN " + Environment.NewLine;
            strsql += "   SELECT @FName = [name],@FMobilePhone = mobilePhone,@FEMail = email " + Environment.NewLine;
            strsql += "   FROM supplier WHERE id = @FItemID " + Environment.NewLine;
            strsql += " END  " + Environment.NewLine;

            //客户
            strsql += " ELSE IF  @TypeFlag = 'C'	 " + Environment.NewLine;
            strsql += " BEGIN   " + Environment.NewLine;
            strsql += "   SELECT @FName = [name],@FMobilePhone = mobilePhone,@FEMail = email " + Environment.NewLine;
            strsql += "   FROM organization WHERE id = @FItemID " + Environment.NewLine;
            strsql += " END " + Environment.NewLine;

            //员工
            strsql += " ELSE IF @TypeFlag = 'E' " + Environment.NewLine;
            strsql += " BEGIN " + Environment.NewLine;
            // Staff names come from the user table while phone and email come from the employee
            // row joined on user_id; the LEFT JOIN still yields the name when no employee row
            // exists, with NULL phone and email.
            strsql += "   SELECT @FName = t.[name],@FMobilePhone = t1.mobile,@FEMail = t1.email1 " + Environment.NewLine;
            strsql += "   FROM [user] t " + Environment.NewLine;
            strsql += "   LEFT JOIN employee t1 ON(t1.[user_id] = t.id) " + Environment.NewLine;
            strsql += "   WHERE t.[id] = @FItemID " + Environment.NewLine;
            strsql += " END  " + Environment.NewLine;

            //根据Id更新数据
            strsql += " UPDATE t SET t.FName = @FName,t.FMobilePhone = @FMobilePhone,t.FEmail = @FEMail  " + Environment.NewLine;
            strsql += " FROM #MessageDetailData t WHERE t.FID = @RowNo " + Environment.NewLine;
            strsql += " SET @RowNo = @RowNo + 1 " + Environment.NewLine;

            strsql += " END  " + Environment.NewLine;

            // The returned column names match the DataPropertyName of each grid column, so binding
            // this table fills the select, type, name, email, phone, hidden flag and hidden id
            // columns.
            strsql += " SELECT FReceiveManFlag,FReceiveManType,FItemID,FName,FMobilePhone,FEmail,FIsSelect FROM #MessageDetailData  " + Environment.NewLine;
            strsql += " DROP TABLE #MessageDetailData  " + Environment.NewLine;

            DataSet ds = ActiveRecordset.ExecuteDataSet(strsql);
            // Only the first result table is used; it becomes both the grid's data source and
            // _dtMessageDetail, which adding, deleting, saving and sending all work on. If no data
            // set comes back the field stays null and AddDetailMessageRow adds nothing.
            if (ds != null && ds.Tables[0] != null)
            {
                _dtMessageDetail = ds.Tables[0];
                dgvReceiveDetail.DataSource = _dtMessageDetail;
            }
        }

        /// <summary>
        /// 验证邮件内容模板中字段名称是否正确
        /// </summary>
        /// <returns></returns>
        private bool IsValiatedEmailText()
        {
            // Gathers every problem into one message and shows a single warning, returning false
            // if anything was found. The title may not mention entry fields and the content may
            // not mention header fields; each must have as many '[' as ']' and at least one
            // bracket.
            string strError = string.Empty;
            int iMarkl = 0;
            int iMarkr = 0;

            if (txtTitle.Text.Contains("单据体."))
            {
                strError = "邮件标题模板中不能含有单据体字段的内容！" + Environment.NewLine;
            }

            // Only the counts of '[' and ']' are compared; for example "[单据头.编号]-[单据头.日期]" counts
            // 2 and 2 and passes this check.
            foreach (var vMark in txtTitle.Text)
            {
                if (vMark.Equals('['))
                {
                    iMarkl += 1;
                }

                if (vMark.Equals(']'))
                {
                    iMarkr += 1;
                }
            }

            // The at-least-one-field check sits in the else branch, so a title with unbalanced
            // brackets reports only the unclosed-bracket message, never both.
            if (iMarkl != iMarkr)
            {
                strError += "邮件标题模板中存在未闭合的方括号！" + Environment.NewLine;
            }
            else
            {
                //至少包含一个起用单据头字段
                if (iMarkl == 0)
                {
                    strError += "邮件标题模板中至少需要一个单据头字段！" + Environment.NewLine;
                }
            }

            //邮件正文
            if (txtContent.Text.Contains("单据头."))
            {
                strError += "邮件正文模板中不能含有单据头字段的内容！" + Environment.NewLine;
            }

            // The counters are reset so the content text is counted on its own and not added on
            // top of the title's totals.
            iMarkl = 0;
            iMarkr = 0;

            foreach (var vMark in txtContent.Text)
            {
                if (vMark.Equals('['))
                {
                    iMarkl += 1;
                }

                if (vMark.Equals(']'))
                {
                    iMarkr += 1;
                }
            }

            if (iMarkl != iMarkr)
            {
                strError += "邮件正文模板中存在未闭合的方括号！" + Environment.NewLine;
            }
            else
            {
                //至少包含一个单据体字段
                if (iMarkl == 0)
                {
                    strError += "邮件正文模板中至少需要一个单据体字段！" + Environment.NewLine;
                }
            }

            // The closing line is appended only when some problem was recorded, so an empty
            // strError means every check passed.
            if (!string.IsNullOrEmpty(strError))
            {
                strError += "请检查！" + Environment.NewLine;
                MessageService.ShowWarning(strError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 初始化标题与内容的模板
        /// </summary>
        private void InitMailTitilContent()
        {
            // Loads the first scheme row for this user and bill type. When one exists, its id goes
            // into _iSchemeID and its title and content fill both the text boxes and the template
            // fields; when none exists, everything keeps its default of 0 or empty.
            string strsql = "";

            strsql = " SELECT TOP 1 [id] as FSchemeID,emailTitle as FEmailTitle,emailContent as FEmailContent FROM t_MessageScheme WHERE user_id = " + _iUserID + " AND billTypeID = " + _iBillTypeID;
            DataSet ds = ActiveRecordset.ExecuteDataSet(strsql);
            if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
            {
                _iSchemeID = (int)ds.Tables[0].Rows[0]["FSchemeID"];
                txtTitle.Text = ds.Tables[0].Rows[0]["FEmailTitle"].ToString();
                // The templates are kept apart from the text boxes because PreviewMail overwrites
                // the boxes with substituted values, and btnDesign_Click restores the boxes from
                // these fields.
                _strTitleTemplate = ds.Tables[0].Rows[0]["FEmailTitle"].ToString();
                txtContent.Text = ds.Tables[0].Rows[0]["FEmailContent"].ToString();
                _strContentTemplate = ds.Tables[0].Rows[0]["FEmailContent"].ToString();
            }
        }


        /// <summary>
        /// 加载接收人
        /// </summary>
        private void btnReceiveMan_Click(object sender, EventArgs e)
        {
            // The combo box is editable, so its current text decides the base data type; text that
            // matches none of the three items falls to the default case and adds nothing.
            string strType = cmbReceiveType.Text;
            string strNumber = string.Empty;

            SelectBaseData selBaseData = null;

            // In each case ReturnNumber is read right after the SelectBaseData object is
            // constructed, and a null or empty number adds no recipient.
            switch (strType)
            {
                case "供应商":
                    selBaseData = new SelectBaseData(BaseDataType.Supplier);
                    strNumber = selBaseData.ReturnNumber;
                    if (!string.IsNullOrEmpty(strNumber))
                    {
                        AddDetailMessageRow(strType, strNumber);
                    }
                    break;
                case "客户":
                    selBaseData = new SelectBaseData(BaseDataType.Organization);
                    strNumber = selBaseData.ReturnNumber;
                    if (!string.IsNullOrEmpty(strNumber))
                    {
                        AddDetailMessageRow(strType, strNumber);
                    }
                    break;
                case "职员":
                    selBaseData = new SelectBaseData(BaseDataType.Employee);
                    strNumber = selBaseData.ReturnNumber;
                    if (!string.IsNullOrEmpty(strNumber))
                    {
                        AddDetailMessageRow(strType, strNumber);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 添加消息接收人
        /// </summary>
        /// <param name="strReceiveManType">类型</param>
        /// <param name="strNumber">接收人编码</param>
        private void AddDetailMessageRow(string strReceiveManType, string strNumber)
        {
            //类型标识
            string strTypeID = string.Empty;

            //fitemID
            int FItemID = 0;

            //名称
            string strName = string.Empty;

            //手机号码
            string strMobilePhone = string.Empty;

            //邮箱
            string strEmail = string.Empty;

            //SQL脚本
            string strSQL = string.Empty;

            // Looks up the chosen number in the table for the recipient type and appends a ticked
            // row to the bound table. A number that is not found still adds a row, with FItemID 0
            // and an empty name, phone and email. Picking the same recipient twice adds two rows.
            DataSet ds = null;

            DataRow mrow = null;

            if (strNumber != null)
            {
                // The number is placed inside a quoted SQL literal, so each single quote is
                // doubled; for example A'1 becomes A''1.
                strNumber = strNumber.Replace("'", "''");
            }

            switch (strReceiveManType)
            {
                case "供应商":
                    // isnull turns a missing phone or email into an empty string, which the send
                    // loop then treats as having no address and skips.
                    strSQL = " SELECT [id] as FItemID,[name] as FName,isnull(mobilePhone,'') as FMobilePhone,isnull(email,'') as FEmail FROM supplier WHERE number = '" + strNumber + "'";
                    ds = ActiveRecordset.ExecuteDataSet(strSQL);
                    if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                    {
                        // The id is parsed through its string form, so any numeric column type of
                        // the id converts to int.
                        FItemID = int.Parse(ds.Tables[0].Rows[0]["FItemID"].ToString());
                        strName = ds.Tables[0].Rows[0]["FName"].ToString();
                        strMobilePhone = ds.Tables[0].Rows[0]["FMobilePhone"].ToString();
                        strEmail = ds.Tables[0].Rows[0]["FEmail"].ToString();
                    }
                    // These flag letters match the CASE in InitMessageDetailGrid and are what
                    // btnSave_Click writes to linkManType.
                    strTypeID = "S";
                    strReceiveManType = "供应商";
                    break;
                case "客户":
                    strSQL = " SELECT [id] as FItemID,[name] as FName,isnull(mobilePhone,'') as FMobilePhone,isnull(email,'') as FEmail FROM organization WHERE number = '" + strNumber + "'";
                    ds = ActiveRecordset.ExecuteDataSet(strSQL);
                    if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                    {
                        FItemID = int.Parse(ds.Tables[0].Rows[0]["FItemID"].ToString());
                        strName = ds.Tables[0].Rows[0]["FName"].ToString();
                        strMobilePhone = ds.Tables[0].Rows[0]["FMobilePhone"].ToString();
                        strEmail = ds.Tables[0].Rows[0]["FEmail"].ToString();
                    }
                    strTypeID = "C";
                    strReceiveManType = "客户";
                    break;
                case "职员":
                    // Staff are looked up by the user table's number, taking phone and email from
                    // any employee row linked through user_id.
                    strSQL = " SELECT t.[id] as FItemID,t.[name] as FName,isnull(t1.mobile,'') as FMobilePhone,isnull(t1.email1,'') as FEmail ";
                    strSQL += " FROM [user] t LEFT JOIN employee t1 ON(t.id = t1.[user_id]) ";
                    strSQL += " WHERE t.number = '" + strNumber + "'";
                    ds = ActiveRecordset.ExecuteDataSet(strSQL);
                    if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                    {
                        FItemID = int.Parse(ds.Tables[0].Rows[0]["FItemID"].ToString());
                        strName = ds.Tables[0].Rows[0]["FName"].ToString();
                        strMobilePhone = ds.Tables[0].Rows[0]["FMobilePhone"].ToString();
                        strEmail = ds.Tables[0].Rows[0]["FEmail"].ToString();
                    }
                    strTypeID = "E";
                    strReceiveManType = "职员";
                    break;
                default:
                    break;
            }

            // The new row is marked selected, so a newly picked recipient is included in the next
            // send unless the user unticks it.
            if (_dtMessageDetail != null)
            {
                mrow = _dtMessageDetail.NewRow();
                mrow["FReceiveManFlag"] = strTypeID;
                mrow["FReceiveManType"] = strReceiveManType;
                mrow["FItemID"] = FItemID;
                mrow["FName"] = strName;
                mrow["FMobilePhone"] = strMobilePhone;
                mrow["FEmail"] = strEmail;
                mrow["FIsSelect"] = true;
                _dtMessageDetail.Rows.Add(mrow);
            }
        }


        /// <summary>
        /// 删除消息接收人
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The selected grid rows' data rows are deleted from _dtMessageDetail, which the grid is
            // bound to. AcceptChanges then commits those deletions in the table.
            foreach (DataGridViewRow drow in dgvReceiveDetail.SelectedRows)
            {
                ((DataRowView)drow.DataBoundItem).Row.Delete();
            }
            //更新
            _dtMessageDetail.AcceptChanges();
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        private void SendEmailForm_Load(object sender, EventArgs e)
        {
            // The order matters: the scheme query sets _iSchemeID and the templates, the recipient
            // query uses that id, the field tree fills the token dictionaries, and PreviewMail
            // needs both templates and dictionaries; run before InitBillFieldTree it would leave
            // every token unreplaced.
            InitMailTitilContent();

            InitMessageDetailGrid();

            InitBillFieldTree();

            //初始化预览内容与标题
            PreviewMail();

            // Puts the form into preview layout at startup: the content group moves to (4,195) at
            // full width 719, and the field tree and arrow buttons are hidden. btnPreview_Click
            // uses the same values, while design mode uses the designer's (260,195) and width 463.
            Point p1 = new Point(4, 195);
            gpbContent.Location = p1;
            gpbContent.Width = 719;
            gpbContent.Height = 265;
            btnPreview.Enabled = false;
            btnDesign.Enabled = true;
            gpbSelectField.Visible = false;
            btnToContent.Visible = false;
            btnToTitle.Visible = false;


        }

        /// <summary>
        /// 邮件内容预览
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            // Nothing changes if the template text fails validation, so an invalid template stays
            // open for editing in design mode.
            if (!IsValiatedEmailText())
            {
                return;
            }

            Point p1 = new Point(4, 195);
            gpbContent.Location = p1;
            gpbContent.Width = 719;
            gpbContent.Height = 265;
            btnPreview.Enabled = false;
            btnDesign.Enabled = true;

            gpbSelectField.Visible = false;
            btnToContent.Visible = false;
            btnToTitle.Visible = false;

            // The edited text must be captured as templates before PreviewMail runs, because
            // PreviewMail replaces the text box contents with substituted values.
            _strTitleTemplate = txtTitle.Text;
            _strContentTemplate = txtContent.Text;

            PreviewMail();

            // In preview mode only sending is allowed; the save button is turned off, since the
            // boxes now hold substituted text rather than template text.
            btnSave.Enabled = false;
            btnSend.Enabled = true;
        }

        /// <summary>
        /// 设计
        /// </summary>
        private void btnDesign_Click(object sender, EventArgs e)
        {
            // Switches to design layout, narrowing the content group so the field tree and arrow
            // buttons fit to its left.
            Point p1 = new Point(260, 195);
            gpbContent.Location = p1;
            gpbContent.Width = 463;
            gpbContent.Height = 265;

            btnDesign.Enabled = false;
            btnPreview.Enabled = true;

            gpbSelectField.Visible = true;
            btnToContent.Visible = true;
            btnToTitle.Visible = true;

            // The templates are put back into the boxes, replacing the previewed text; an empty
            // template leaves whatever text the box currently holds.
            if (!string.IsNullOrEmpty(_strTitleTemplate))
            {
                txtTitle.Text = _strTitleTemplate;
            }
            if (!string.IsNullOrEmpty(_strContentTemplate))
            {
                txtContent.Text = _strContentTemplate;
            }
            // In design mode only saving is allowed; the send button is turned off so the raw
            // template text with its tokens cannot be sent.
            btnSave.Enabled = true;
            btnSend.Enabled = false;

        }


        /// <summary>
        /// 初始化帐单字段
        /// </summary>
        private void InitBillFieldTree()
        {
            // Builds a two-level tree: root nodes whose Text is 单据头 or 单据体, with child nodes for
            // each visible field of this bill type, where Text is fieldTitle and Name is
            // fieldName. Each field is also recorded in a dictionary that maps its bracketed token
            // to its column name.
            TreeNode titleNode = new TreeNode();
            titleNode.Text = "单据头";
            titleNode.Name = _strHeadTableName;
            tvBillFields.Nodes.Add(titleNode);

            TreeNode contentNode = new TreeNode();
            contentNode.Text = "单据体";
            contentNode.Name = _strEntryTableName;
            tvBillFields.Nodes.Add(contentNode);

            //单据头/体字段
            string sqlHead = "";
            string sqlEntry = "";
            DataSet dsBillField = null;

            sqlHead = " select fieldTitle,fieldName from t_BillDataSetDesc where isHeadTable = 1 and isShow = 1 and billTypeID = " + _iBillTypeID;

            dsBillField = ActiveRecordset.ExecuteDataSet(sqlHead);
            if (dsBillField != null && dsBillField.Tables[0] != null && dsBillField.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow mrow in dsBillField.Tables[0].Rows)
                {
                    TreeNode headNode = new TreeNode();
                    headNode.Text = mrow["fieldTitle"].ToString();
                    headNode.Name = mrow["fieldName"].ToString();

                    titleNode.Nodes.Add(headNode);

                    // The key has the same "[单据头.<title>]" form that the double-click and arrow
                    // handlers insert, so PreviewMail can map each token in the text back to a
                    // column name. Dictionary.Add throws ArgumentException if two visible header
                    // fields share a title.
                    _dictHeadFields.Add("[单据头." + mrow["fieldTitle"].ToString() + "]", mrow["fieldName"].ToString());

                }

            }

            sqlEntry = " select fieldTitle,fieldName from t_BillDataSetDesc where isHeadTable = 0 and isShow = 1 and billTypeID = " + _iBillTypeID;

            dsBillField = ActiveRecordset.ExecuteDataSet(sqlEntry);
            if (dsBillField != null && dsBillField.Tables[0] != null && dsBillField.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow mrow in dsBillField.Tables[0].Rows)
                {
                    TreeNode entryNode = new TreeNode();
                    entryNode.Text = mrow["fieldTitle"].ToString();
                    entryNode.Name = mrow["fieldName"].ToString();

                    contentNode.Nodes.Add(entryNode);

                    // Uses the same token form with the 单据体 prefix; the entry field dictionary is
                    // filled only with fields where isHeadTable = 0.
                    _dictEntryFields.Add("[单据体." + mrow["fieldTitle"].ToString() + "]", mrow["fieldName"].ToString());
                }
            }

            // Nodes[0] is the header root added first, so only the header field list starts
            // expanded.
            tvBillFields.Nodes[0].Expand();
        }

        /// <summary>
        /// 选定
        /// </summary>
        private void tvBillFields_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Root nodes are recognised by their text and ignored. A child node inserts "[<parent
            // text>.<node text>]" at the caret of the title box for header fields, or of the
            // content box for entry fields.
            string strFieldText = string.Empty;
            int iIndex = 0;

            if (e.Node.Text == "单据头" || e.Node.Text == "单据体")
            {
                return;
            }
            else
            {
                strFieldText = "[" + e.Node.Parent.Text + "." + e.Node.Text + "]";

                if (e.Node.Parent.Text == "单据头")
                {
                    iIndex = txtTitle.SelectionStart;
                    // The text is split at the caret and the token is placed between the two
                    // parts; for example, with the caret at 3 in "ABCDEF" the result is
                    // "ABC[单据头.编号]DEF". Setting Text moves the caret, so the caret is then set to
                    // 3 plus the token length.
                    txtTitle.Text = txtTitle.Text.Substring(0, iIndex) + strFieldText + txtTitle.Text.Substring(iIndex);
                    txtTitle.SelectionStart = iIndex + strFieldText.Length;
                    txtTitle.Focus();
                }
                else if (e.Node.Parent.Text == "单据体")
                {
                    iIndex = txtContent.SelectionStart;
                    txtContent.Text = txtContent.Text.Substring(0, iIndex) + strFieldText + txtContent.Text.Substring(iIndex);
                    txtContent.SelectionStart = iIndex + strFieldText.Length;
                    txtContent.Focus();
                }
            }
        }

        /// <summary>
        /// →上箭头
        /// </summary>
        private void btnToTitle_Click(object sender, EventArgs e)
        {
            // Only a selected header field child goes into the title; a root node, which has no
            // parent, or an entry field does nothing.
            string strFieldText = "";
            if (tvBillFields.SelectedNode != null && tvBillFields.SelectedNode.Parent != null && tvBillFields.SelectedNode.Parent.Text == "单据头")
            {
                strFieldText = "[" + tvBillFields.SelectedNode.Parent.Text + "." + tvBillFields.SelectedNode.Text + "]";
                int iIndex = txtTitle.SelectionStart;
                txtTitle.Text = txtTitle.Text.Substring(0, iIndex) + strFieldText + txtTitle.Text.Substring(iIndex);
                txtTitle.SelectionStart = iIndex + strFieldText.Length;
                txtTitle.Focus();
            }
        }

        /// <summary>
        /// →下箭头
        /// </summary>
        private void btnToContent_Click(object sender, EventArgs e)
        {
            string strFieldText = "";
            // This mirrors the title arrow for the content box and accepts only children of the
            // 单据体 root.
            if (tvBillFields.SelectedNode != null && tvBillFields.SelectedNode.Parent != null && tvBillFields.SelectedNode.Parent.Text == "单据体")
            {
                strFieldText = "[" + tvBillFields.SelectedNode.Parent.Text + "." + tvBillFields.SelectedNode.Text + "]";
                int iIndex = txtContent.SelectionStart;
                txtContent.Text = txtContent.Text.Substring(0, iIndex) + strFieldText + txtContent.Text.Substring(iIndex);
                txtContent.SelectionStart = iIndex + strFieldText.Length;
                txtContent.Focus();
            }
        }


        /// <summary>
        /// 预览发送内容与标题
        /// </summary>
        private void PreviewMail()
        {
            //存储字段
            StringBuilder sb = null;
            // Replaces the bracketed tokens in both templates with bill values and writes the
            // results into the text boxes. The title uses the first header row, and the content
            // repeats the template once per entry row, one line each.
            string valueField = "";
            string value = "";
            string[] strName = null;

            //标题
            if (!string.IsNullOrEmpty(_strTitleTemplate))
            {
                string str = _strTitleTemplate;

                sb = new StringBuilder("");

                //标题正则表达式匹配出[]中内容保存到str中
                MatchCollection mc = Regex.Matches(_strTitleTemplate, @"\[[^]]*?\]");
                // The pattern matches '[' then the fewest non-']' characters up to the next ']',
                // so "订单[单据头.编号]到货" yields "[单据头.编号]". The tokens are joined with commas so they
                // can be split back into an array.
                foreach (Match m in mc)
                {
                    sb.Append(m.Value + ",");
                }

                // This drops the trailing comma left after the last token; "[a],[b]," becomes
                // "[a],[b]" before the split.
                sb.Remove(sb.Length - 1, 1);

                strName = sb.ToString().Split(',');

                // Values are read only when the header table has a row; if it has none, the title
                // is written back with its tokens unchanged.
                if (_dsBillData != null && _dsBillData.Tables[0] != null && _dsBillData.Tables[0].Rows.Count > 0)
                {
                    //标题较少使用循环
                    for (int i = 0; i < strName.Length; i++)
                    {
                        // Each bracketed token in the title template is looked up in
                        // _dictHeadFields, in the form "[单据头.<fieldTitle>]" as built in
                        // InitBillFieldTree. Typed text that does not match a field title has no
                        // entry here and is left as typed.
                        if (!_dictHeadFields.TryGetValue(strName[i], out valueField)) continue;
                        // valueField is the column name that was mapped from the token in
                        // InitBillFieldTree, so the DataRow indexer reads that column from the
                        // first header row.
                        value = _dsBillData.Tables[0].Rows[0][valueField].ToString();

                        if (valueField == "bill_on")
                        {
                            // The bill_on column is parsed as a date and shown in the current
                            // culture's short date form, without its time part.
                            value = Convert.ToDateTime(value).ToShortDateString();
                        }

                        // string.Replace swaps every occurrence of the token, so a field used
                        // twice in the title is filled in both places.
                        str = str.Replace(strName[i], value);
                    }
                }

                txtTitle.Text = str;

            }

            if (!string.IsNullOrEmpty(_strContentTemplate))
            {
                string str = _strContentTemplate;
                string fstr = "";

                sb = new StringBuilder("");

                //正文正则表达式匹配出[]中内容保存到str中
                MatchCollection hmc = Regex.Matches(_strContentTemplate, @"\[[^]]*?\]");
                foreach (Match hm in hmc)
                {
                    sb.Append(hm.Value + ",");
                }

                sb.Remove(sb.Length - 1, 1);

                strName = sb.ToString().Split(',');

                // Each entry row yields one line; for example, a template of "[单据体.名称] x [单据体.数量]"
                // with two rows produces two lines with each row's own values.
                if (_dsBillData != null && _dsBillData.Tables[1] != null && _dsBillData.Tables[1].Rows.Count > 0)
                {
                    for (int j = 0; j < _dsBillData.Tables[1].Rows.Count; j++)
                    {
                        for (int i = 0; i < strName.Length; i++)
                        {
                            if (!_dictEntryFields.TryGetValue(strName[i], out valueField)) continue;
                            value = _dsBillData.Tables[1].Rows[j][valueField].ToString();

                            str = str.Replace(strName[i], value);
                        }
                        fstr += str + Environment.NewLine;
                        // str goes back to the template after each row, so the next row's
                        // substitutions start from the fresh tokens instead of the previous row's
                        // values.
                        str = _strContentTemplate;
                    }
                }

                // With no entry rows fstr stays empty and the template itself is shown, tokens
                // included.
                txtContent.Text = string.IsNullOrEmpty(fstr) ? _strContentTemplate : fstr;

            }

        }

        /// <summary>
        /// 保存方案
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Saving runs in design mode, where the boxes hold template text, so that text is
            // validated and taken as the new templates.
            if (!IsValiatedEmailText())
            {
                return;
            }

            #region 保存方案

            string strSchemeSQL = "";
            string strDetailSQL = "";

            string title = "";
            string content = "";
            DataSet ds = null;
            int itemID = 0;

            _strTitleTemplate = txtTitle.Text;
            _strContentTemplate = txtContent.Text;

            // Quotes are doubled because the templates are placed inside quoted SQL literals.
            title = _strTitleTemplate.Replace("'", "''");
            content = _strContentTemplate.Replace("'", "''");

            try
            {
                //先删除方案分录数据
                strSchemeSQL = " DELETE FROM t_MessageSchemeDetail WHERE schemeID IN (SELECT id FROM t_MessageScheme WHERE user_id = " + _iUserID + " AND billTypeID = " + _iBillTypeID + ")";

                //再删除方案数据
                strSchemeSQL = strSchemeSQL + " DELETE FROM t_MessageScheme WHERE user_id = " + _iUserID + " AND billTypeID = " + _iBillTypeID;

                //再插入方案数据
                strSchemeSQL += " INSERT INTO t_MessageScheme(user_id,billTypeID,emailTitle,emailContent,SMSContent,IMContent) ";
                // Any existing scheme and its details for this user and bill type are removed
                // first, so only one scheme row remains; the content text is written to the email,
                // SMS and IM content columns alike.
                strSchemeSQL += " VALUES(" + _iUserID + "," + _iBillTypeID + ",'" + title + "','" + content + "','" + content + "','" + content + "') ";

                //执行
                ActiveRecordset.ExecuteNonQuery(strSchemeSQL);

                //查询当前用户方案ID
                strSchemeSQL = " SELECT id FROM t_MessageScheme WHERE user_id = " + _iUserID + " AND billTypeID = " + _iBillTypeID;
                // The new id is read back by user and bill type, which finds only the row just
                // inserted because earlier ones were deleted; if nothing is found, itemID stays 0.
                ds = ActiveRecordset.ExecuteDataSet(strSchemeSQL);
                if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    itemID = (int)ds.Tables[0].Rows[0]["id"];
                }

                //插入方案明细
                strDetailSQL = "";
                int isSelect = 0;
                for (int i = 0; i < _dtMessageDetail.Rows.Count; i++)
                {
                    // FIsSelect holds a bool both for rows loaded from the bit column and for rows
                    // added in AddDetailMessageRow, so the cast gives 1 for ticked rows and 0
                    // otherwise.
                    isSelect = ((bool)_dtMessageDetail.Rows[i]["FIsSelect"]) ? 1 : 0;
                    strSchemeSQL = " INSERT INTO t_MessageSchemeDetail(schemeID,linkManType,linkManID,email,isSelect) ";
                    // Only the flag, item id, email and tick state are saved; names and phones are
                    // looked up again by InitMessageDetailGrid on the next load.
                    strSchemeSQL += " VALUES(" + itemID + ",'" + _dtMessageDetail.Rows[i]["FReceiveManFlag"].ToString().Replace("'", "''") + "',";
                    strSchemeSQL += (int)_dtMessageDetail.Rows[i]["FItemID"] + ",'" + _dtMessageDetail.Rows[i]["FEmail"].ToString().Replace("'", "''") + "'," + isSelect + ")";

                    strDetailSQL += strSchemeSQL;
                }

                // All detail inserts run as one batch; with no recipients there is none to run.
                if (strDetailSQL != "") ActiveRecordset.ExecuteNonQuery(strDetailSQL);

                MessageService.ShowMessage("方案保存成功！");

            }
            catch (Exception ex)
            {
                MessageService.ShowError("方案保存失败！原因为：" + ex.Message);
            }

            #endregion
        }

        /// <summary>
        /// 邮箱设置
        /// </summary>
        private void btnMailSetting_Click(object sender, EventArgs e)
        {
            // The settings dialog is modal, and btnSend_Click reads the account from the database
            // on each click, so any changes made there apply to the next send.
            var MailSetting = new MailSettingForm(_iUserID);
            MailSetting.ShowDialog();
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 邮件发送
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            // A new MailMessage is built on every click. The sender's address, password, server,
            // port and display name are read from the employee row for _iUserID, with the password
            // decrypted first. Every missing setting and an empty title or body are gathered into
            // one warning that stops the send.
            Message = new MailMessage();

            string strEmailAddress = string.Empty;
            string strPassword = string.Empty;
            string strMailServer = string.Empty;
            int iPortNumber = 0;
            string strDisplayName = string.Empty;

            try
            {
                //加载当前用户的邮箱账号信息
                string strsql = " SELECT isnull(email1,'') as FEmailAddress,isnull(mailPassword,'') as FPassword,isnull(mailServer,'') as FMailServer,";
                strsql += " isnull(mailPort,0) as FPortNumber,isnull(mailDisplayName,'') as FDisplayName FROM employee WHERE [user_id] = " + _iUserID;

                DataSet ds = ActiveRecordset.ExecuteDataSet(strsql);
                if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    strEmailAddress = ds.Tables[0].Rows[0]["FEmailAddress"].ToString();
                    strPassword = Framework.Stringencrypt.DecryptString(ds.Tables[0].Rows[0]["FPassword"].ToString());
                    strMailServer = ds.Tables[0].Rows[0]["FMailServer"].ToString();
                    // isnull turns a missing port into 0, and the value is unboxed straight to
                    // int, so the column has to hold an int.
                    iPortNumber = (int)ds.Tables[0].Rows[0]["FPortNumber"];
                    strDisplayName = ds.Tables[0].Rows[0]["FDisplayName"].ToString();
                }

                string strWarning = string.Empty;

                //如果为空则弹出警告并返回
                if (string.IsNullOrEmpty(strEmailAddress))
                {
                    strWarning += " 当前用户的Email地址为空，请点击【邮箱设置】按钮进行设置！ " + Environment.NewLine;
                }
                if (string.IsNullOrEmpty(strPassword))
                {
                    strWarning += " 当前用户的Email密码为空，请点击【邮箱设置】按钮进行设置！ " + Environment.NewLine;
                }
                if (string.IsNullOrEmpty(strMailServer))
                {
                    strWarning += " 当前用户的Email发送邮件服务器为空，请点击【邮箱设置】按钮进行设置！ " + Environment.NewLine;
                }
                // Valid TCP port numbers run from 0 to 65535, so anything outside that range is
                // reported.
                if (iPortNumber < 0 || iPortNumber > 65535)
                {
                    strWarning += " 当前用户的Email发送邮件服务器端口设置错误，请点击【邮箱设置】按钮进行设置！ " + Environment.NewLine;
                }
                if (string.IsNullOrEmpty(strDisplayName))
                {
                    strWarning += " 当前用户的Email显示名称为空，请点击【邮箱设置】按钮进行设置！ " + Environment.NewLine;
                }
                if (string.IsNullOrEmpty(this.txtTitle.Text))
                {
                    strWarning += " 邮件的标题内容不能为空，请检查！ " + Environment.NewLine;
                }
                if (string.IsNullOrEmpty(this.txtContent.Text))
                {
                    strWarning += " 邮件的正文内容不能为空，请检查！ " + Environment.NewLine;
                }

                if (!string.IsNullOrEmpty(strWarning))
                {
                    MessageService.ShowWarning(strWarning + "发送失败！");
                    return;
                }

                //发件人
                Message.From = new MailAddress(strEmailAddress, strDisplayName);

                //收件人
                for (int i = 0; i < _dtMessageDetail.Rows.Count; i++)
                {
                    // Every ticked row with a non-empty email becomes a recipient.
                    if ((bool)_dtMessageDetail.Rows[i]["FIsSelect"] && !string.IsNullOrEmpty(_dtMessageDetail.Rows[i]["FEmail"].ToString()))
                    {
                        // Only ticked rows with a non-empty address are added;
                        // MailAddressCollection.Add throws FormatException for a malformed
                        // address, and the catch below shows it as a send failure.
                        Message.To.Add(_dtMessageDetail.Rows[i]["FEmail"].ToString());
                    }
                }

                //要发送的邮件主题
                Message.Subject = this.txtTitle.Text;

                //内容
                Message.Body = this.txtContent.Text;

                //创建邮件连接
                Sender = new SmtpClient(strMailServer, iPortNumber);

                //验证发件人身份
                Credential = new NetworkCredential(strEmailAddress, strPassword);

                //是否为HTML
                Message.IsBodyHtml = false;

                //邮件重要性
                Message.Priority = MailPriority.High;

                //添加附件
                if (_Attachments.Items.Count > 0)
                {
                    // The text of each list item is used as a file path; the Attachment
                    // constructor opens the file, so a missing file throws here and the send does
                    // not start.
                    for (int i = 0; i < _Attachments.Items.Count; i++)
                    {
                        Message.Attachments.Add(new Attachment(_Attachments.Items[i].SubItems[0].Text));
                    }
                }

                // The explicit credentials built from the account's address and decrypted password
                // are used instead of the process's default Windows credentials.
                Sender.UseDefaultCredentials = false;
                //应用 UseDefaultCredentials 和 Credentials 属性的顺序是不固定的。
                //您可以以任何顺序设置这些属性，也可以在发送请求前改变其中任一个的值。
                Sender.Credentials = Credential;

                //控制客户端是否使用SSL进行加密连接，最终确定是否可以发送邮件
                Sender.EnableSsl = true;

                //创建异步发送邮件线程
                MailSender.RunWorkerAsync();

            }
            catch (Exception ex)
            {
                //提示错误信息
                MessageService.ShowError("邮件发送失败！错误信息:" + ex.Message);
            }
        }

        /// <summary>
        /// 执行邮件发送
        /// </summary>
        private void SendMail(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs as the MailSender DoWork handler on a worker thread and uses the Message and
            // Sender fields prepared by btnSend_Click. RunWorkerAsync throws
            // InvalidOperationException while a previous send is still running, and the catch in
            // btnSend_Click reports it.
            try
            {
                // SmtpClient.Send blocks until the server accepts or rejects the message, which is
                // why it runs on the worker rather than on the UI thread.
                Sender.Send(Message);

                MessageBox.Show("邮件发送成功！");

            }
            catch (Exception ex)
            {
                MessageService.ShowError("邮件发送失败！请检查是否已连接到网络并且Email地址与密码是否正确！ 错误信息：" + ex.Message);
            }
        }

        /// <summary>
        /// 查看附件
        /// </summary>
        private void btnAccessory_Click(object sender, EventArgs e)
        {
            // The dialog receives the current attachment list, and after it closes the field is
            // replaced by the dialog's AccachmentsList, which btnSend_Click then reads.
            var affrm = new frmAttachments(_Attachments);
            affrm.ShowDialog();
            _Attachments = affrm.AccachmentsList;
        }

        #endregion
    }
}
