/*
 * Runs a wizard built from add-in codons. The constructor creates every panel up front and sizes
 * the dialog to the largest one. Each button sends a DialogMessage to the current panel, and the
 * dialog moves only when the panel accepts it. Next follows NextWizardPanelID or the codon order,
 * and a stack of visited indices makes Back retrace the path actually taken, while button states
 * are recomputed on every Application.Idle until the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Framework.Base.Gui.XmlForms;
using Framework.Kernel;

namespace Framework.Base.Gui
{
  public interface IWelcomePanel
  {
    string Title { set; }
    string Message { set; }
  }

  /// <summary>A wizard step; the wizard shows the panel NextWizardPanelID names, else the next codon.</summary>
  public class AbstractWizardPanel : AbstractOptionPanel
  {
    /// <summary>
    /// SetupFromXmlStream hands this panel and a stream to this loader.
    /// </summary>
    protected LoaderBase xmlLoader = new LoaderBase();

    /// <summary>
    /// EnableFinish is already true from AbstractOptionPanel, so a new panel allows all three
    /// buttons.
    /// </summary>
    public AbstractWizardPanel() { EnableNext = EnablePrevious = true; }

    public string NextWizardPanelID { get; set; }
    public bool IsLastPanel { get; set; }
    public bool EnableNext { get; set; }
    public bool EnablePrevious { get; set; }

    public virtual void OnActive() { }

    protected void SetupFromXmlStream( Stream stream ) { xmlLoader.LoadObjectFromXml( this, stream ); }
  }

  /// <summary>
  /// Shows the AbstractWizardPanel codons under addInPath (a welcome panel gets the title and the
  /// codon's "message"), each with the customizer as CustomizationObject, and sends the buttons to
  /// the current panel as DialogMessage (Prev, Next, Finish, Cancel); false keeps the panel.
  /// </summary>
  public class WizardDialog : Form
  {
    readonly List<AbstractWizardPanel> panels = new List<AbstractWizardPanel>();
    /// <summary>
    /// Parallel to panels, so ids[i] is the codon id of panels[i]; NextWizardPanelID is looked up
    /// here.
    /// </summary>
    readonly List<string> ids = new List<string>();
    /// <summary>
    /// Holds the indices left by Next, so Back also retraces jumps: with ids a, b, c and panel a
    /// naming c as next, Back from c goes to a, not b.
    /// </summary>
    readonly Stack<int> history = new Stack<int>();
    readonly Panel host = new Panel { Dock = DockStyle.Fill };
    readonly Button back = new Button(), next = new Button(), finish = new Button(), cancel = new Button();
    int current;

    public WizardDialog( string title, Properties customizer, string addInPath )
    {
      Text = StringParser.Parse( title );
      Size size = new Size( 400, 300 );
      foreach ( Codon codon in AddInTree.GetTreeNode( addInPath ).Codons ) {
        AbstractWizardPanel panel = (AbstractWizardPanel)codon.BuildItem( this );
        panel.Owner = this;
        panel.Dock = DockStyle.Fill;
        panel.CustomizationObject = customizer;
        IWelcomePanel welcome = panel as IWelcomePanel;
        if ( welcome != null ) welcome.Title = Text;
        if ( welcome != null && codon.Properties.Contains( "message" ) ) welcome.Message = StringParser.Parse( codon.Properties.Get( "message", "" ) );
        // The dialog grows to fit the largest panel and is never smaller than 400 by 300.
        size = new Size( Math.Max( size.Width, panel.Width ), Math.Max( size.Height, panel.Height ) );
        panels.Add( panel );
        ids.Add( codon.Id );
      }
      FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
      AddButton( buttons, cancel, "Cancel", DialogMessage.Cancel );
      AddButton( buttons, finish, "Finish", DialogMessage.Finish );
      AddButton( buttons, next, "Next", DialogMessage.Next );
      // RightToLeft puts the first added button rightmost, so the order on screen is Back, Next,
      // Finish, Cancel.
      AddButton( buttons, back, "Back", DialogMessage.Prev );
      Controls.AddRange( new Control[] { host, buttons } );
      ClientSize = new Size( size.Width, size.Height + buttons.Height );
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = false;
      StartPosition = FormStartPosition.CenterParent;
      Application.Idle += UpdateButtons;
      if ( panels.Count > 0 ) Activate( 0 );
    }

    void AddButton( FlowLayoutPanel buttons, Button button, string name, DialogMessage message )
    {
      button.Text = StringParser.Parse( "${res:Global." + name + "ButtonText}" );
      button.Click += delegate { Send( message ); };
      buttons.Controls.Add( button );
    }

    AbstractWizardPanel Current { get { return panels[current]; } }

    int NextIndex()
    {
      string id = Current.NextWizardPanelID;
      // An unknown id gives -1 from IndexOf, the same as running past the last panel; either way
      // Next is not possible.
      return !string.IsNullOrEmpty( id ) ? ids.IndexOf( id ) : current + 1 < panels.Count ? current + 1 : -1;
    }

    void Activate( int index )
    {
      host.Controls.Clear();
      current = index;
      host.Controls.Add( Current );
      Current.OnActive();
      UpdateButtons( null, null );
    }

    void Send( DialogMessage message )
    {
      // The panel's answer gates every move below; Finish and Cancel can be refused the same way
      // as Next and Back.
      if ( panels.Count > 0 && !Current.ReceiveDialogMessage( message ) ) return;
      // When there is no following panel, Next does nothing beyond the panel's own handling.
      if ( message == DialogMessage.Next && NextIndex() >= 0 ) {
        history.Push( current );
        Activate( NextIndex() );
      } else if ( message == DialogMessage.Prev && history.Count > 0 ) {
        Activate( history.Pop() );
      } else if ( message == DialogMessage.Finish || message == DialogMessage.Cancel ) {
        // Setting DialogResult closes the dialog; Finish gives OK and Cancel gives Cancel.
        DialogResult = message == DialogMessage.Finish ? DialogResult.OK : DialogResult.Cancel;
      }
    }

    void UpdateButtons( object sender, EventArgs e )
    {
      if ( panels.Count == 0 ) return;
      // IsLastPanel ends the wizard here even when more panels follow.
      bool last = Current.IsLastPanel || NextIndex() < 0;
      back.Enabled = history.Count > 0 && Current.EnablePrevious;
      next.Enabled = Current.EnableNext && !last;
      finish.Enabled = Current.EnableFinish && last;
    }

    protected override void OnFormClosed( FormClosedEventArgs e )
    {
      // Application.Idle is static, so without this removal it would keep calling this form after
      // it closes.
      Application.Idle -= UpdateButtons;
      base.OnFormClosed( e );
    }
  }
}
