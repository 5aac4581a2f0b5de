/*
 * Edits the mail account of one user. The constructor lays out five labelled inputs, and
 * LoadSetting fills them from that user's employee row. The OK button runs Save, which writes all
 * five back to the same row keyed by user_id. The password passes through Framework.Stringencrypt
 * both ways: it is decrypted on load and encrypted on save, so this form only ever writes the
 * encrypted form to the column.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Framework.ActiveRecord;

namespace Ixmetor.SendEmail
{
    /// <summary>邮箱设置: the mail account of one user, kept on the user's employee row (read by SendEmailForm.btnSend_Click).</summary>
    public class MailSettingForm : Form
    {
        /// <summary>
        /// Key of the employee row that is read and written; it is fixed for the form's lifetime.
        /// </summary>
        readonly int userID;
        readonly TextBox txtAddress = new TextBox(), txtPassword = new TextBox { UseSystemPasswordChar = true },
            txtServer = new TextBox(), txtDisplayName = new TextBox();
        /// <summary>
        /// Minimum stays at the control's default of 0, so the accepted port range is 0 to 65535.
        /// </summary>
        readonly NumericUpDown numPort = new NumericUpDown { Maximum = 65535 };

        public MailSettingForm(int iUserID)
        {
            userID = iUserID;
            Text = "邮箱设置";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(340, 200);
            var labels = new[] { "Email地址", "Email密码", "发送邮件服务器", "端口", "显示名称" };
            var boxes = new Control[] { txtAddress, txtPassword, txtServer, numPort, txtDisplayName };
            for (int i = 0; i < boxes.Length; i++)
            {
                // Rows are 30 px apart, and each label sits 3 px below its box so the texts line
                // up; for example, the fifth row (i = 4) has its label at 135 and its box at 132.
                Controls.Add(new Label { Text = labels[i], Left = 12, Top = 15 + i * 30, Width = 100 });
                boxes[i].SetBounds(120, 12 + i * 30, 200, 22);
                Controls.Add(boxes[i]);
            }
            var ok = new Button { Text = "确定", Left = 160, Top = 165 };
            var cancel = new Button { Text = "取消", Left = 245, Top = 165, DialogResult = DialogResult.Cancel };
            // Save runs before DialogResult is set, so an exception from the update leaves the
            // dialog open and nothing is marked OK.
            ok.Click += delegate { Save(); DialogResult = DialogResult.OK; };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            // Runs last so that every control it fills already exists.
            LoadSetting();
        }

        void LoadSetting()
        {
            // isnull turns each missing column into an empty string or 0, so the reads below never
            // meet DBNull.
            DataSet ds = ActiveRecordset.ExecuteDataSet("SELECT isnull(email1,'') as FEmailAddress,isnull(mailPassword,'') as FPassword,isnull(mailServer,'') as FMailServer,"
                + "isnull(mailPort,0) as FPortNumber,isnull(mailDisplayName,'') as FDisplayName FROM employee WHERE [user_id] = @user_id", Framework.Rails.Gui.CalcProductCostForm.Param("@user_id", userID));
            // With no employee row the inputs stay blank and the port stays 0.
            if (ds == null || ds.Tables[0].Rows.Count == 0) return;
            DataRow row = ds.Tables[0].Rows[0];
            txtAddress.Text = row["FEmailAddress"].ToString();
            txtPassword.Text = Framework.Stringencrypt.DecryptString(row["FPassword"].ToString());
            txtServer.Text = row["FMailServer"].ToString();
            // A stored port above 65535 makes this assignment throw ArgumentOutOfRangeException,
            // because of numPort's Maximum.
            numPort.Value = Convert.ToInt32(row["FPortNumber"]);
            txtDisplayName.Text = row["FDisplayName"].ToString();
        }

        void Save()
        {
            // All five columns are overwritten on every save, empty ones included, and the port's
            // decimal value is cast to int; if no row matches user_id, the update changes nothing.
            ActiveRecordset.ExecuteNonQuery("UPDATE employee SET email1 = @email1, mailPassword = @mailPassword, mailServer = @mailServer,"
                + " mailPort = @mailPort, mailDisplayName = @mailDisplayName WHERE [user_id] = @user_id",
                Framework.Rails.Gui.CalcProductCostForm.Param("@email1", txtAddress.Text), Framework.Rails.Gui.CalcProductCostForm.Param("@mailPassword", Framework.Stringencrypt.EncryptString(txtPassword.Text)),
                Framework.Rails.Gui.CalcProductCostForm.Param("@mailServer", txtServer.Text), Framework.Rails.Gui.CalcProductCostForm.Param("@mailPort", (int)numPort.Value),
                Framework.Rails.Gui.CalcProductCostForm.Param("@mailDisplayName", txtDisplayName.Text), Framework.Rails.Gui.CalcProductCostForm.Param("@user_id", userID));
        }
    }
}
