using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Framework.Kernel
{
  /// <summary>
  /// Builds toolbars: each codon at the path is one toolbar whose items are its children. An item's
  /// "type" is Separator, ComboBox (class: AbstractComboBoxCommand), Control (class: a Control, hosted as it is), SplitButton (class: the button's
  /// command, children: its drop-down) or a button (default).
  /// </summary>
  public static class ToolbarService
  {
    public static ToolStrip[] CreateToolbars( object caller, string path )
    {
      List<ToolStrip> bars = new List<ToolStrip>();
      AddInTreeNode node = AddInTree.GetTreeNode( path, false );
      if ( node != null )
        foreach ( Codon codon in node.Codons ) bars.Add( CreateToolbar( caller, codon.SubNode ) );
      return bars.ToArray();
    }

    public static ToolStrip CreateToolbar( object caller, AddInTreeNode node )
    {
      ToolStrip bar = new ToolStrip();
      if ( node != null )
        foreach ( Codon codon in node.Codons ) {
          switch ( codon.Properties.Get( "type", "" ) ) {
            case "Separator": bar.Items.Add( new ToolStripSeparator() ); break;
            case "ComboBox": bar.Items.Add( new ToolBarComboBox( codon, caller ) ); break;
            case "Control": bar.Items.Add( new ToolStripControlHost( (Control)codon.BuildItem( caller ) ) { Name = codon.Id } ); break;
            case "SplitButton": bar.Items.Add( new ToolBarSplitButton( codon, caller ) ); break;
            default: bar.Items.Add( new ToolBarCommand( codon, caller ) ); break;
          }
        }
      return bar;
    }
  }

  public class ToolBarCommand : ToolStripButton
  {
    Codon codon;
    object caller;
    ICommand command;

    public ToolBarCommand( Codon codon, object caller )
    {
      this.codon = codon;
      this.caller = caller;
      Name = codon.Id;
      MenuService.SetLook( this, codon );
      Text = StringParser.Parse( codon.Properties.Get( "label", "" ) );
    }

    protected override void OnClick( EventArgs e )
    {
      base.OnClick( e );
      MenuService.Run( codon, caller ?? this, ref command );
    }
  }

  public class ToolBarSplitButton : ToolStripSplitButton
  {
    Codon codon;
    object caller;
    ICommand command;

    public ToolBarSplitButton( Codon codon, object caller )
    {
      this.codon = codon;
      this.caller = caller;
      Name = codon.Id;
      MenuService.SetLook( this, codon );
      Text = StringParser.Parse( codon.Properties.Get( "label", "" ) );
      MenuService.FillDropDown( this, codon, caller );
    }

    protected override void OnButtonClick( EventArgs e )
    {
      base.OnButtonClick( e );
      MenuService.Run( codon, caller ?? this, ref command );
    }

    // Mono shows the tip once the list has opened, just below the pointer over the list's first item, where it takes
    // the click meant for that item: while the list is open the button has no tip.
    string tip;

    protected override void OnDropDownOpened( EventArgs e ) { base.OnDropDownOpened( e ); tip = ToolTipText; ToolTipText = null; AutoToolTip = false; }

    protected override void OnDropDownClosed( EventArgs e ) { base.OnDropDownClosed( e ); ToolTipText = tip; AutoToolTip = true; }
  }

  /// <summary>Hosts an AbstractComboBoxCommand, whose Owner it becomes.</summary>
  public class ToolBarComboBox : ToolStripComboBox
  {
    Codon codon;

    public ToolBarComboBox( Codon codon, object caller )
    {
      this.codon = codon;
      Name = codon.Id;
      ToolTipText = StringParser.Parse( codon.Properties.Get( "tooltip", "" ) );
      ( (ICommand)codon.BuildItem( caller ) ).Owner = this;
    }
  }
}
