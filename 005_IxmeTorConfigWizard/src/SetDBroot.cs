/*
 * A wizard page where the user picks the database folder and the backup folder through a remote
 * directory dialog. The chosen paths are stored as dbPath and backupPath in the wizard's
 * Properties. The page prefills its boxes from those keys when shown and refuses to move to the
 * next page until both are filled.
 */
using Framework.Base.Gui;
using Framework.Kernel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxmeTor.ConfigWizard
{
    public class SetDBRoot : AbstractWizardPanel
    {
        private Properties properties = null;
        private RemoteDBDir dirForm = null;
        private System.Windows.Forms.Label dbRoot;
        private System.Windows.Forms.TextBox databaseRoot;
        private System.Windows.Forms.Label backupDbRoot;
        private System.Windows.Forms.TextBox tb_backupDBRoot;
        private System.Windows.Forms.Button getBackDBRoot;
        private System.Windows.Forms.Button getDBRoot;

        /// <summary>
        /// 获取使用的目录窗口，如果不存在会创建一个
        /// </summary>
        public RemoteDBDir DirForm
        {
            get
            {
                if (dirForm == null)
                {
                    // The dialog is created on first use with the connection string current at
                    // that moment, so later changes to SqlConnectionString are not picked up. Both
                    // browse buttons share this one dialog.
                    dirForm = new RemoteDBDir(properties.Get<string>("SqlConnectionString", string.Empty));
                }
                return dirForm;
            }
        }

        public SetDBRoot()
        {
            InitializeComponent();
            CustomizationObjectChanged += SetValues;
        }
        private void SetValues(object sender, EventArgs e)
        {
            // properties stays null until the wizard assigns its customization object, and
            // OnActive and the Next handling rely on that having happened.
            properties = (Properties)CustomizationObject;

        }

        public override bool ReceiveDialogMessage(Framework.Kernel.DialogMessage message)
        {
            // Every message other than Next passes unchecked.
            if (message != DialogMessage.Next)
                return true;

            if (!string.IsNullOrEmpty(databaseRoot.Text) && !string.IsNullOrEmpty(tb_backupDBRoot.Text))
            {
                properties.Set<string>("dbPath", databaseRoot.Text);
                properties.Set<string>("backupPath", tb_backupDBRoot.Text);
            }
            else
            {
                MessageService.ShowWarning("请设置数据库存放和备份");
            }
            // Returning false keeps the wizard on this page.
            return !string.IsNullOrEmpty(databaseRoot.Text) && !string.IsNullOrEmpty(tb_backupDBRoot.Text);
        }

        public override void OnActive()
        {
            base.OnActive();
            // Only empty boxes are filled, so a path chosen earlier survives a return to this
            // page.
            if (string.IsNullOrEmpty(databaseRoot.Text))
                databaseRoot.Text = properties.Get<string>("dbPath", string.Empty);
            if (string.IsNullOrEmpty(tb_backupDBRoot.Text))
                tb_backupDBRoot.Text = properties.Get<string>("backupPath", string.Empty);
        }

        #region designer
        private void InitializeComponent()
        {
            this.dbRoot = new Label();
            this.databaseRoot = new TextBox();
            this.backupDbRoot = new Label();
            this.tb_backupDBRoot = new TextBox();
            this.getBackDBRoot = new Button();
            this.getDBRoot = new Button();

            this.SuspendLayout();

            this.dbRoot.AutoSize = true;
            this.dbRoot.Location = new Point(25, 27);
            this.dbRoot.Name = "dbRoot";
            this.dbRoot.Size = new Size(89, 12);
            this.dbRoot.TabIndex = 0;
            this.dbRoot.Text = "数据库存放路径";

            this.databaseRoot.Location = new Point(27, 42);
            this.databaseRoot.Name = "databaseRoot";
            this.databaseRoot.ReadOnly = true;
            this.databaseRoot.Size = new Size(304, 21);
            this.databaseRoot.TabIndex = 1;

            this.backupDbRoot.AutoSize = true;
            this.backupDbRoot.Location = new Point(25, 73);
            this.backupDbRoot.Name = "backupDbRoot";
            this.backupDbRoot.Size = new Size(101, 12);
            this.backupDbRoot.TabIndex = 3;
            this.backupDbRoot.Text = "备份数据存放路径";

            this.tb_backupDBRoot.Location = new Point(27, 88);
            this.tb_backupDBRoot.Name = "tb_backupDBRoot";
            this.tb_backupDBRoot.ReadOnly = true;
            this.tb_backupDBRoot.Size = new Size(304, 21);
            this.tb_backupDBRoot.TabIndex = 4;

            this.getBackDBRoot.Location = new Point(337, 88);
            this.getBackDBRoot.Name = "getBackDBRoot";
            this.getBackDBRoot.Size = new Size(31, 23);
            this.getBackDBRoot.TabIndex = 5;
            this.getBackDBRoot.Text = "...";
            this.getBackDBRoot.UseVisualStyleBackColor = true;
            this.getBackDBRoot.Click += new EventHandler(getBackDBRoot_Click);

            this.getDBRoot.Location = new Point(337, 42);
            this.getDBRoot.Name = "getDBRoot";
            this.getDBRoot.Size = new Size(31, 23);
            this.getDBRoot.TabIndex = 6;
            this.getDBRoot.Text = "...";
            this.getDBRoot.UseVisualStyleBackColor = true;
            this.getDBRoot.Click += new EventHandler(getDBRoot_Click);

            // SetDBRoot
            // 
            this.Controls.Add(this.getDBRoot);
            this.Controls.Add(this.getBackDBRoot);
            this.Controls.Add(this.tb_backupDBRoot);
            this.Controls.Add(this.backupDbRoot);
            this.Controls.Add(this.databaseRoot);
            this.Controls.Add(this.dbRoot);
            this.Name = "SetDBRoot";
            this.Size = new Size(511, 204);
            this.ResumeLayout(false);
            this.PerformLayout();
           
        }
        private void getDBRoot_Click(object sender, EventArgs e)
        {
            if (DirForm != null&&DirForm.ShowDialog()==System.Windows.Forms.DialogResult.OK)
            {
                databaseRoot.Text = DirForm.FullPath;
            }
        }

        private void getBackDBRoot_Click(object sender, EventArgs e)
        {
            if (DirForm != null && DirForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tb_backupDBRoot.Text = DirForm.FullPath;
            }
        }
        #endregion
    }
}
