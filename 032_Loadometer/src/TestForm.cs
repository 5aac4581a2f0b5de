/*
 * Test harness for a LoadometerReader. The combo boxes push the scale model, port and baud rate
 * into the reader. Its DataReceived callback, registered on form load, copies the reader's
 * settings and latest reading into read-only text boxes and shows the raw bytes as hex. The user
 * types the true weight, and Save appends every field plus a timestamp to TestResults.txt, then
 * clears the result boxes.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Loadometer
{
    public partial class TestForm : Form
    {
        private LoadometerReader loadometerReader;

        public TestForm()
        {
            InitializeComponent();
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Setting each SelectedIndex from -1 to 0 fires its SelectedIndexChanged handler, so the
        /// reader starts on COM1, 1200 baud and Toledo before the callback is registered.
        /// </summary>
        private void TestForm_Load(object sender, EventArgs e)
        {
			// 设置端口
			comboBoxPort.SelectedIndex = 0;
			// 设置波特率
			comboBoxRate.SelectedIndex = 0;
			// 设置地磅类型
			comboBoxType.SelectedIndex = 0;
			// 读取地磅数据时的回调函数，此行代码必须存在，窗体加载时进行注册
			this.loadometerReader.DataReceived += (d, f) =>
			{
				//计量型号
				this.textBoxType.Text = this.loadometerReader.LoadometerType == LoadometerType.Toledo ? "梅特勒-托利多" : "济南金钟";
				//读取模式
				this.textBoxMode.Text = this.loadometerReader.DataMode == DataMode.Hex ? "16进制数值" : "文本";
				//读取端口
				this.textBoxPort.Text = this.loadometerReader.PortName;
				//波特率
				this.textBoxRate.Text = this.loadometerReader.BaudRate.ToString();
				//检测是否读取到数据
				if (this.loadometerReader.FullData != null)
				{
					//计量数据
					this.textBoxData.Text = this.loadometerReader.Data;
					//字节数
					this.textBoxBytes.Text = this.loadometerReader.BytesToRead.ToString();
					//将Byte[]类型的数据转换为16进制数值文本
					StringBuilder stringBuilder = new StringBuilder();
					byte[] byteValue = this.loadometerReader.FullData;
					// Each byte becomes two uppercase hex digits, e.g. bytes 0x02, 0x30 give
					// "0230".
					for(int i=0; i < byteValue.Length;++i)
					{
						stringBuilder.Append(byteValue[i].ToString("X2"));
					}
					//完整数据
					this.textBoxFullData.Text = stringBuilder.ToString();
				}

			};
        }

        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
			// Index 0 means Toledo because that model is listed first in the combo box; reordering
			// the items means changing this mapping.
			this.loadometerReader.LoadometerType = this.comboBoxType.SelectedIndex == 0 ? LoadometerType.Toledo : LoadometerType.JinZhong;
        }

        private void comboBoxPort_SelectedIndexChanged(object sender, EventArgs e)
        {
			// Any index other than 0, including -1, maps to COM2.
			this.loadometerReader.PortName = this.comboBoxPort.SelectedIndex == 0 ? "COM1" : "COM2";
        }

        private void comboBoxRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is used as a power of two, e.g. index 2 gives 1200 * 4 = 4800; this only
            // matches the items while each one doubles the last.
            this.loadometerReader.BaudRate = 1200 * Convert.ToInt32(Math.Pow(2, this.comboBoxRate.SelectedIndex));
        }

        private void labelResultPort_Click(object sender, EventArgs e)
        {

        }

		private void buttonClear_Click(object sender, EventArgs e)
		{
			// Only TextBox children are emptied, including the hand-typed true weight.
			foreach(var control in this.groupBoxResult.Controls)
			{
				if (control is TextBox)
				{
					((TextBox)control).Text = string.Empty;
				}
			}
		}

		private void buttonReadme_Click(object sender, EventArgs e)
		{
			if (File.Exists("readme.txt"))
			{
				Process.Start("readme.txt");
			}
			else
			{
				MessageBox.Show("没有找到对应的文件");
			}
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			// textBoxType is filled only by the DataReceived callback, so an empty value means no
			// reading has arrived since the last clear.
			if (string.IsNullOrEmpty(this.textBoxType.Text) || string.IsNullOrEmpty(this.textBoxRealData.Text))
			{
				MessageBox.Show("请读取地磅数据并手工填入真实数据");
				return;
			}
			string strFormat = @"
#########################################################################
地磅类型：  {0}
读取模式：  {1}
端口名称：  {2}
  波特率：  {3}

数据长度：  {4}
显示数据：  {5}
所有数据：  {6}
真实数据：  {7}
测试时间：  {8}
#########################################################################

";
			string saveData = string.Format(strFormat, this.textBoxType.Text,this.textBoxMode.Text,this.textBoxPort.Text,this.textBoxRate.Text,
							this.textBoxBytes.Text,this.textBoxData.Text,this.textBoxFullData.Text,this.textBoxRealData.Text,DateTime.Now);

			// The relative path resolves against the working directory; the file is created if
			// absent and each record is appended.
			File.AppendAllText("TestResults.txt", saveData);
			MessageBox.Show("保存成功");

			//清除测试数据
			this.buttonClear_Click(null, null);
		}

		private void labelRealData_Click(object sender, EventArgs e)
		{

		}

		private void loadometerReader_Load(object sender, EventArgs e)
		{

		}
    }
}
