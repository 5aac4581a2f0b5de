using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Framework.Kernel;
using Loadometer;
using Xunit;

namespace Enterprise.Tests.Loadometer
{
  // The weighbridge reader decodes the frames of its serial port; File > 地磅测试 opens its test form.
  // No serial device can be had: the bytes are handed to the reader as its port's DataReceived handler does.
  [Collection( "Kernel" )]
  public class LoadometerTests
  {
    static void Feed( LoadometerReader reader, string bytes )
    {
      const BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
      FieldInfo stored = typeof( LoadometerReader ).GetField( "storedDatas", own );
      if ( stored.GetValue( reader ) == null ) stored.SetValue( reader, new List<byte>() );
      string decoder = reader.LoadometerType == LoadometerType.Toledo ? "ProceToledo" : "ProcessJinZhong";
      typeof( LoadometerReader ).GetMethod( decoder, own ).Invoke( reader, new object[] { Encoding.ASCII.GetBytes( bytes ) } );
      Application.DoEvents();   // the label's update, queued to the UI thread
    }

    // Toledo: 17 bytes from STX, the weight in bytes 5-9; JinZhong: 18 bytes ending CR LF, the weight in bytes 8-13.
    static string Toledo( string weight ) => "\x02" + "4 0 " + weight + "000000\r";
    static string JinZhong( string weight ) => "ww:1234," + weight + "kg\r\n";

    static string Shown( Control reader ) => Ui.Find<Label>( reader, "labelWeight" ).Text;

    [Fact]
    public void TheFileMenuOpensTheTestFormWhoseChoicesSetTheReader()
    {
      var test = new Modal<TestForm>( f => {
        LoadometerReader reader = Ui.Find<LoadometerReader>( f, "loadometerReader" );
        Assert.Equal( "Toledo COM1 1200", reader.LoadometerType + " " + reader.PortName + " " + reader.BaudRate );
        Ui.Find<ComboBox>( f, "comboBoxType" ).SelectedIndex = 1;
        Ui.Find<ComboBox>( f, "comboBoxPort" ).SelectedIndex = 1;
        Ui.Find<ComboBox>( f, "comboBoxRate" ).SelectedIndex = 3;
        Assert.Equal( "JinZhong COM2 9600", reader.LoadometerType + " " + reader.PortName + " " + reader.BaudRate );
        Feed( reader, JinZhong( "  1250" ) );
        Assert.Equal( "1250", Shown( reader ) );
        Label weight = Ui.Find<Label>( reader, "labelWeight" );   // and the figures are drawn (lime on black)
        var shot = new System.Drawing.Bitmap( weight.Width, weight.Height );
        weight.DrawToBitmap( shot, new System.Drawing.Rectangle( 0, 0, weight.Width, weight.Height ) );
        Assert.Contains( Enumerable.Range( 0, shot.Width * shot.Height ).Select( i => shot.GetPixel( i % shot.Width, i / shot.Width ) ), c => c.G > 150 && c.R < 100 );
        Ui.Find<TextBox>( f, "textBoxRealData" ).Text = "1250";
        Ui.Find<Button>( f, "buttonClear" ).PerformClick();
        Assert.Equal( "", Ui.Find<TextBox>( f, "textBoxRealData" ).Text );
      } );
      Ui.MenuItem( "032.addin", "/Framework/Workbench/MainMenu/File", "LoadometerTest" ).PerformClick();
      test.Check();
    }

    // 查看使用说明 looks for readme.txt in the working folder: the client's folder, where it ships; Mono hands no document to
    // a viewer (Process.Start fails), which is all the button may throw once the file is found.
    [Fact]
    public void TheUsageButtonFindsTheReadmeShippedBesideTheProgram()
    {
      string started = Environment.CurrentDirectory;
      var boxes = new List<string>();
      Exception opened = null;
      var test = new Modal<TestForm>( f => {
        using ( var timer = new Timer { Interval = 100 } ) {
          timer.Tick += delegate {
            foreach ( Form box in Application.OpenForms.Cast<Form>().Where( b => b.Visible && b.GetType().Name == "MessageBoxForm" ).ToList() ) {
              boxes.Add( (string)box.GetType().GetField( "msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( box ) );
              box.Close();
            }
          };
          timer.Start();
          try {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            opened = Record.Exception( () => Ui.Find<Button>( f, "buttonReadme" ).PerformClick() );
            Assert.Empty( boxes );
            Environment.CurrentDirectory = Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() ) ).FullName;
            Ui.Find<Button>( f, "buttonReadme" ).PerformClick();
          } finally { Environment.CurrentDirectory = started; }
        }
      } );
      new ShowTestFormCommand().Run();
      test.Check();
      Assert.True( opened == null || opened is Win32Exception, opened?.ToString() );
      Assert.Equal( new[] { "没有找到对应的文件" }, boxes );
    }

    [Fact]
    public void FramesGiveTheWeightAndTheScaleSettingsComeFromItsSection()
    {
      var section = new Properties();
      section.Set( "LoadometerType", "JinZhong" ); section.Set( "LoadometerPort", "COM2" ); section.Set( "LoadometerRate", "9600" );
      section.Set( "LoadometerDataBits", "7" ); section.Set( "LoadometerParity", "Even" ); section.Set( "LoadometerStopBits", "Two" );
      PropertyService.Set( "SetLoadometer2#", section );
      using ( var host = new Form() ) {
        var reader = new LoadometerReader();
        host.Controls.Add( reader );
        host.Show();
        string settings() => string.Join( " ", reader.LoadometerType, reader.PortName, reader.BaudRate, reader.DataBits, reader.Parity, reader.StopBits );
        Assert.Equal( "Toledo COM1 1200 8 None One", settings() );   // 1#: nothing set, the defaults

        // Toledo: a frame may come in pieces; an STX starts the frame again; leading zeros are dropped.
        string frame = Toledo( "01234" );
        Feed( reader, frame.Substring( 0, 6 ) );
        Feed( reader, frame.Substring( 6 ) );
        Assert.Equal( new[] { "1234", "1234" }, new[] { reader.Data, Shown( reader ) } );
        Assert.Equal( Encoding.ASCII.GetBytes( frame ), reader.FullData );
        Feed( reader, Toledo( "02000" ).Substring( 0, 8 ) + Toledo( "00560" ) );
        Assert.Equal( "560", reader.Data );
        Feed( reader, Toledo( "00000" ) );
        Assert.Equal( "0", reader.Data );

        // 2#: its section's settings; JinZhong frames, a run of bytes that is no frame is dropped.
        Ui.Find<RadioButton>( reader, "radioButtonCOM2" ).Checked = true;
        Assert.Equal( "JinZhong COM2 9600 7 Even Two", settings() );
        Feed( reader, JinZhong( "  2040" ) );
        Assert.Equal( "2040", Shown( reader ) );
        Feed( reader, "0123456789" + JinZhong( "  3000" ) );
        Assert.Equal( "2040", reader.Data );
        Feed( reader, JinZhong( " 31.50" ) );
        Assert.Equal( "31.50", reader.Data );
      }
    }
  }
}
