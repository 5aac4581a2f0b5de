/*
 * A WinForms control that reads weights from a serial scale and shows them in a large label.
 * Settings come from PropertyService, under "SetLoadometer1#" at construction or under the set
 * picked by the radio buttons. Start opens the port and subscribes the receive handler. Each
 * received chunk goes to one of two frame parsers, chosen by LoadometerType. A parser buffers
 * bytes in storedDatas until a whole frame is in, copies the weight digits into _data, and
 * DisplayValue posts that text to the label. Stop closes the port and raises DataReceived with the
 * last weight.
 */
using Framework.Kernel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

namespace Loadometer
{
    public class LoadometerReader : UserControl
    {
        //定义SerialPort控件对象
        private SerialPort _serialPort = null;
        /// <summary>
        /// Size of the last chunk read in the receive handler, not the size of a frame.
        /// </summary>
        private int _bytesToRead = 0;

        /// <summary>
        /// Backing delegate for the DataReceived event. Stop() invokes it and Stop(bool) clears it.
        /// </summary>
        private EventHandler<DataReceivedEventArgs> _dataReceived;

        #region 参数
        private DataMode _dataMode;
        /// 磅秤类型
        private LoadometerType _loadometerType;
        /// <summary>
        /// Weight text of the last complete frame. It stays null until a frame arrives or ResetText
        /// runs, so Data and the Stop event can carry null.
        /// </summary>
        private string _data;
        /// <summary>
        /// Copy of the last complete frame, taken before the buffer is cleared.
        /// </summary>
        private byte[] _fullData = null;
        /// <summary>
        /// Frame buffer shared by both parsers. The receive handler creates it on first use.
        /// </summary>
        private List<byte> storedDatas = null;

        //组合
        private System.ComponentModel.IContainer components = null;

        private RadioButton radioButtonCOM2;
        private RadioButton radioButtonCOM1;
        private Button buttonStop;
        private Button buttonStart;
        private Label labelWeight;
        #endregion

        #region Disposable
        /// <summary>
        /// 释放所有资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            // Closes the port and detaches the handler only if the port is open. Otherwise only
            // the designer components are released.
            if (_serialPort.IsOpen)
            {
                _serialPort.Close();
                _serialPort.DataReceived -= this._serialPort_DataReceived;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.radioButtonCOM2 = new System.Windows.Forms.RadioButton();
            this.radioButtonCOM1 = new System.Windows.Forms.RadioButton();
            this.labelWeight = new System.Windows.Forms.Label();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // radioButtonCOM2
            // 
            this.radioButtonCOM2.Location = new System.Drawing.Point(247, 9);
            this.radioButtonCOM2.Name = "radioButtonCOM2";
            this.radioButtonCOM2.Size = new System.Drawing.Size(73, 20);
            this.radioButtonCOM2.TabIndex = 1;
            this.radioButtonCOM2.TabStop = true;
            this.radioButtonCOM2.Text = "近磅(2#)";
            this.radioButtonCOM2.UseVisualStyleBackColor = true;
            // 
            // radioButtonCOM1
            // 
            this.radioButtonCOM1.Checked = true;
            this.radioButtonCOM1.Location = new System.Drawing.Point(3, 9);
            this.radioButtonCOM1.Name = "radioButtonCOM1";
            this.radioButtonCOM1.Size = new System.Drawing.Size(72, 20);
            this.radioButtonCOM1.TabIndex = 0;
            this.radioButtonCOM1.TabStop = true;
            this.radioButtonCOM1.Text = "远磅(1#)";
            this.radioButtonCOM1.UseVisualStyleBackColor = true;
            this.radioButtonCOM1.CheckedChanged += new System.EventHandler(this.radioButtonCOM1_CheckedChanged);
            // 
            // labelWeight
            // 
            this.labelWeight.BackColor = System.Drawing.SystemColors.ControlText;
            this.labelWeight.Font = new System.Drawing.Font("宋体", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelWeight.ForeColor = System.Drawing.Color.Lime;
            this.labelWeight.Location = new System.Drawing.Point(101, 3);
            this.labelWeight.Name = "labelWeight";
            this.labelWeight.Size = new System.Drawing.Size(110, 32);
            this.labelWeight.TabIndex = 5;
            this.labelWeight.Text = "0";
            this.labelWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonStop
            // 
            this.buttonStop.Image = global::Loadometer.Properties.Resources.a32;
            this.buttonStop.Location = new System.Drawing.Point(210, 3);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(34, 32);
            this.buttonStop.TabIndex = 3;
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.Image = global::Loadometer.Properties.Resources.start;
            this.buttonStart.Location = new System.Drawing.Point(69, 3);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(33, 32);
            this.buttonStart.TabIndex = 2;
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // LoadometerReader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelWeight);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.radioButtonCOM1);
            this.Controls.Add(this.radioButtonCOM2);
            this.Name = "LoadometerReader";
            this.Size = new System.Drawing.Size(326, 35);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public LoadometerReader()
        {
            InitializeComponent();
            // The weight's font (宋体 falls back to another here) may be taller than the label, which Mono then leaves blank.
            this.labelWeight.Height = Math.Max(this.labelWeight.Height, this.labelWeight.Font.Height);
            // The port must exist before SetDefaultValue, which writes its settings.
            this._serialPort = new SerialPort();
            this.SetDefaultValue();
        }

        /// <summary>
        /// 设置默认值
        /// </summary>
        private void SetDefaultValue()
        {          
            // The defaults below are used when the stored settings lack a key: COM1, 1200 baud, 8
            // data bits, no parity, one stop bit.
            this.DataMode = DataMode.Hex;
            Framework.Kernel.Properties loadmter = PropertyService.Get<Framework.Kernel.Properties>("SetLoadometer1#", new Framework.Kernel.Properties());
            var type_str = loadmter.Get<string>("LoadometerType", "Toledo");

            // The stored string "Toledo" becomes enum value 1 and any other string becomes 0. The
            // mapping depends on the enum's numeric values.
            this.LoadometerType = (LoadometerType)(type_str == "Toledo" ? 1 : 0);
            // Writes to the SerialPort directly instead of through PortName. The port is still
            // closed here, so the open-port check would not apply anyway.
            this._serialPort.PortName = loadmter.Get<string>("LoadometerPort", "COM1");
            this.BaudRate = loadmter.Get<int>("LoadometerRate", 1200);
            this.DataBits = loadmter.Get<int>("LoadometerDataBits", 8);
            // Enum.Parse throws for a stored name that is not a Parity member, and this runs from
            // the constructor.
            this.Parity = (Parity)Enum.Parse(typeof(Parity), loadmter.Get<string>("LoadometerParity", "None"));
            this.StopBits = (StopBits)Enum.Parse(typeof(StopBits), loadmter.Get<string>("LoadometerStopBits", "One"));
        }


        /// <summary>
        /// 十六进制数组转换为字符串
        /// </summary>
        private string GetData(byte[] sourcedata)
        {
            // Two uppercase hex digits per byte, with no separator. For example, { 0x0A, 0xFF }
            // gives "0AFF".
            StringBuilder strTemp = new StringBuilder();
            for (int i = 0; i < sourcedata.Length; i++)
            {
                strTemp.Append(sourcedata[i].ToString("X2"));

            }
            return strTemp.ToString();
        }
        #region 方法
        /// <summary>
        /// 串口数据接收事件
        /// </summary>
        void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (storedDatas == null)
            {
                storedDatas = new List<byte>();
            }
            // Runs on the serial port's event thread and takes whatever bytes are waiting, so a
            // frame can arrive split over several calls.
            _bytesToRead = _serialPort.BytesToRead;
            byte[] temp = new byte[_bytesToRead];
            _serialPort.Read(temp, 0, _bytesToRead);//从缓存中取出已读的数据--字节数组
            // The scale type is read on every chunk, so changing it while the port is open
            // switches the parser for the next chunk. A partly filled buffer is kept.
            if (this.LoadometerType == LoadometerType.Toledo)
            {
                ProceToledo(temp);
            }
            else
            {
                ProcessJinZhong(temp);
            }

        }
        #endregion

        private void ProcessJinZhong(byte[] temp)
        {
            try
            {
                // Every received byte is buffered, whether or not it belongs to a frame.
                for (int i = 0; i < temp.Length; i++)
                {
                    storedDatas.Add(temp[i]);
                }
                // A frame is exactly 18 bytes ending in CR LF at indexes 16 and 17. A buffer of
                // fewer than 18 bytes keeps waiting for more.
                if (storedDatas.Count == 18 && storedDatas[16] == (byte)13 && storedDatas[17] == (byte)10)//18byte
                {

                    StringBuilder sb = new StringBuilder();
                    // The weight is bytes 8 to 13, taken as six characters. For example, "  1234"
                    // becomes "1234" after DisplayValue trims it.
                    for (int i = 0; i < 6; i++)//6byte
                    {
                        byte val = (byte)storedDatas[8 + i];

                        sb.Append((char)val);

                    }
                    _data = sb.ToString();
                    this.DisplayValue();
                    this._fullData = storedDatas.ToArray();
                    this.storedDatas.Clear();

                }
                else if (storedDatas.Count > 18)
                {
                    // More than 18 bytes, or 18 without CR LF followed by another chunk, drops the
                    // whole buffer. The next chunk must then start a frame exactly.
                    storedDatas.Clear();
                }


            }
            catch
            {
            }
        }



        /// <summary>
        /// Parses frames of 17 bytes that start with 0x02. currDateByte counts the bytes stored so
        /// far. Bytes that arrive while it is 0, other than 0x02, are ignored.
        /// </summary>
        private void ProceToledo(byte[] temp)
        {
            try
            {
                for (int i = 0; i < temp.Length; i++)
                {
                    // A 0x02 byte always starts a new frame, even in the middle of one, and
                    // discards what was buffered.
                    if (temp[i] == (byte)2)
                    {
                        storedDatas.Clear();
                        storedDatas.Add(temp[i]);
                        this.currDateByte = 1;
                    }
                    else if (currDateByte > 0 && currDateByte < 16)
                    {
                        storedDatas.Add(temp[i]);
                        // After the start byte and 15 more, the count reaches 16 and the buffer
                        // holds 16 bytes.
                        this.currDateByte++;//计数 期望值16
                    }
                    else if (currDateByte == 16)
                    {
                        // The 17th byte completes the frame. The count then goes back to 0, so
                        // nothing is stored until the next 0x02.
                        storedDatas.Add(temp[i]);
                        this.currDateByte = 0;//重新开始计数

                        // The weight is the five ASCII characters at indexes 5 to 9 of the frame.
                        _data = Encoding.ASCII.GetString(storedDatas.ToArray(), 5, 5);
                         this.DisplayValue();
                        this._fullData = storedDatas.ToArray();
                        this.storedDatas.Clear();

                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 显示值
        /// </summary>
        private void DisplayValue()
        {
            // Leading spaces, '0' and NUL characters are removed. For example, "00120" gives
            // "120", and "00000" trims to empty and becomes "0".
            if (_data != null)
                _data = _data.TrimStart(" 0\0".ToCharArray());
            if (string.IsNullOrEmpty(_data))
            {
                _data = "0";
            }

            // BeginInvoke queues the update without blocking the serial thread, so a Stop on the
            // UI thread, which waits for that thread, cannot hang on it. It throws if the control
            // handle does not exist yet, an exception the callers' empty catch blocks swallow.
            labelWeight.BeginInvoke(new EventHandler(delegate
            {
                // Reads _data when the queued call runs, not when it was queued, so a later
                // frame's value can be the one shown.
                labelWeight.Text = this._data;
            }));

        }

        /// <summary>
        /// 数据接收时发生错误
        /// </summary>
        void _serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
        }

        #region 公共属性
        /// <summary>
        /// 收到数据事件
        /// </summary>
        public event EventHandler<DataReceivedEventArgs> DataReceived
        {
            // Subscribers are only invoked by Stop().
            add { _dataReceived += value; }
            remove { _dataReceived -= value; }
        }

        /// <summary>
        /// 获取或设置读取数据格式模式——字符或十六进制
        /// </summary>
        public DataMode DataMode
        {
            get
            {
                return this._dataMode;
            }
            set
            {
                this._dataMode = value;
            }
        }

        /// <summary>
        /// 获取或设置磅秤类型
        /// </summary>
        public LoadometerType LoadometerType
        {
            get
            {
                return this._loadometerType;
            }
            set
            {
                this._loadometerType = value;
            }
        }
        /// <summary>
        /// 获取当前磅秤数值
        /// </summary>
        public string Data
        {
            get
            {
                return _data;
            }
        }
        /// <summary>
        /// 最近一帧完整数据
        /// </summary>
        public byte[] FullData
        {
            get
            {
                return this._fullData;
            }
        }
        /// <summary>
        /// 获取接收到的字节数
        /// </summary>
        public int BytesToRead
        {
            get
            {
                return this._bytesToRead;
            }
        }
        /// <summary>
        /// 串行端口名称
        /// </summary>
        public string PortName
        {
            get
            {
                return _serialPort.PortName;
            }

            set
            {
                // Only the port name refuses changes while the port is open. The user gets a
                // message box and the old name stays. The other setters pass values straight to
                // the SerialPort.
                if (_serialPort.IsOpen)
                {
                    string message = string.Format("程序正在访问{0}端口，端口打开时无法设置", this.PortName);
                    MessageBox.Show(message, "设置错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                this._serialPort.PortName = value;
            }
        }
        /// <summary>
        /// 波特率
        /// </summary>
        public int BaudRate
        {
            get
            {
                return this._serialPort.BaudRate;
            }
            set
            {
                this._serialPort.BaudRate = value;
            }
        }
        /// <summary>
        /// 奇偶校验
        /// </summary>
        public Parity Parity
        {
            get
            {
                return this._serialPort.Parity;
            }
            set
            {
                this._serialPort.Parity = value;
            }
        }
        /// <summary>
        /// 数据位
        /// </summary>
        public int DataBits
        {
            get
            {
                return this._serialPort.DataBits;
            }
            set
            {
                this._serialPort.DataBits = value;
            }
        }
        /// <summary>
        /// 停止位
        /// </summary>
        public StopBits StopBits
        {
            get
            {
                return this._serialPort.StopBits;
            }
            set
            {
                this._serialPort.StopBits = value;
            }
        }
        /// <summary>
        /// 数据流控制协议
        /// </summary>
        public Handshake HandShake
        {
            get
            {
                return this._serialPort.Handshake;
            }
            set
            {
                this._serialPort.Handshake = value;
            }
        }
        #endregion
        /// <summary>
        /// Position within the current Toledo frame. 0 means it is waiting for a 0x02 start byte.
        /// </summary>
        private int currDateByte = 0;
        /// <summary>
        /// 开始读称
        /// </summary>
        public void Start()
        {
            // The label is reset even when the port is already open.
            this.labelWeight.Text = "0";
            if (this._serialPort.IsOpen == false)
            {
                try
                {
                    this._serialPort.Open();
                    if (this._serialPort.IsOpen)
                    {
                        // The handlers are attached only after Open succeeds. If Open throws, the
                        // catch below reports it and nothing is subscribed.
                        this._serialPort.DataReceived += _serialPort_DataReceived;
                        this._serialPort.ErrorReceived += this._serialPort_ErrorReceived;
                    }
                }
                catch
                {
                    string message = string.Format("无法访问{0}端口，{0}端口可能正在使用", this.PortName);
                    MessageBox.Show(message, "读取错误", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }

            }
        }
        /// <summary>
        /// 停止读称
        /// </summary>
        public void Stop(bool outSide)
        {
            // Stops reading without telling subscribers. The event's subscriber list is cleared
            // before the port is closed.
            if (this._serialPort.IsOpen)
            {
                if (_dataReceived != null)
                {
                    this._dataReceived = null;
                }
                this._serialPort.Close();
            }
        }
        /// <summary>
        /// 停止读称
        /// </summary>
        public void Stop()
        {

            if (!this._serialPort.IsOpen)
                return;

            this._serialPort.Close();

            // Subscribers get only the last weight text. FullData, BytesToRead and DataMode are
            // left at their defaults by the one-argument constructor.
            if (this._dataReceived != null)
                this._dataReceived(this, new DataReceivedEventArgs(this._data));
        }

        public override void ResetText()
        {
            base.ResetText();
            // Clears the stored weight as well as the label, so a following Stop reports "0"
            // rather than an old frame.
            this._data = "0";
            this.labelWeight.Text = "0";
        }

        void buttonStart_Click(object sender, EventArgs e)
        {
            Start();
        }
        void buttonStop_Click(object sender, EventArgs e)
        {
            try
            {
                // An exception thrown by a DataReceived subscriber during Stop is shown to the
                // user here.
                this.Stop();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        void radioButtonCOM1_CheckedChanged(object sender, EventArgs e)
        {
            Framework.Kernel.Properties set = null;
            // Both radio buttons share this control as their container, so checking one unchecks
            // the other. This handler therefore runs for either choice and loads scale set 1 or
            // scale set 2.
            if (radioButtonCOM1.Checked)
            {
                 set = PropertyService.Get<Framework.Kernel.Properties>("SetLoadometer1#", new Framework.Kernel.Properties());
            }
            else
            {
                  set = PropertyService.Get<Framework.Kernel.Properties>("SetLoadometer2#", new Framework.Kernel.Properties());
            }
            if (set != null)
            {
                var type_str = set.Get<string>("LoadometerType", "Toledo");
                this.LoadometerType = (LoadometerType)(type_str == "Toledo" ? 1 : 0);
                this.DataMode = DataMode.Hex;
                // If the port is open, this assignment is refused with a message box, while the
                // baud rate and framing below are still applied to the open port.
                this.PortName = set.Get<string>("LoadometerPort", "COM1");
                this.BaudRate = set.Get<int>("LoadometerRate", 1200);
                this.DataBits = set.Get<int>("LoadometerDataBits", 8);
                this.Parity = (Parity)Enum.Parse(typeof(Parity), set.Get<string>("LoadometerParity", "None"));
                this.StopBits = (StopBits)Enum.Parse(typeof(StopBits), set.Get<string>("LoadometerStopBits", "One"));
            }
        }
    }
    #region 自定义事件参数
    /// <summary>
    /// Carries a weight reading to DataReceived subscribers.
    /// </summary>
    public class DataReceivedEventArgs : System.EventArgs
    {
        private string _data;
        private object _fullData;
        private int _bytesToRead;
        private DataMode _dataMode;

        public string Data
        {
            get
            {
                return _data;
            }
        }

        public object FullData
        {
            get
            {
                return this._fullData;
            }
        }
        public int BytesToRead
        {
            get
            {
                return this._bytesToRead;
            }
        }
        public DataMode DataMode
        {
            get
            {
                return this._dataMode;
            }
        }
        /// <summary>
        /// Sets only the weight text. FullData stays null, BytesToRead 0 and DataMode its default
        /// value.
        /// </summary>
        public DataReceivedEventArgs(string data)
        {
            _data = data;
        }
        public DataReceivedEventArgs(string data,object fullData,int bytesToRead,DataMode dataMode)
        {
            this._data = data;
            this._fullData = fullData;
            this._bytesToRead = bytesToRead;
            this._dataMode = dataMode;
        }

    }
    #endregion
}
