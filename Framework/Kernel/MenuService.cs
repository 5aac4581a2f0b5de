/*
 * Turns add-in tree nodes into WinForms menu items. CreateItems walks a node's codons and makes
 * separators, items produced by a builder, or MenuCommand items. A MenuCommand fills its own
 * drop-down from the codon's sub-node through FillDropDown. Clicking a MenuCommand calls Run,
 * which asks the command filters and builds the codon's command once, keeping it in the item.
 * Submenu builders and the filter list are cached in static fields for the life of the process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.Kernel
{
  /// <summary>
  /// Builds menus from add-in tree codons. A codon's "type" picks the item: Separator, Builder (its
  /// class is an ISubmenuBuilder), otherwise a MenuCommand (a submenu when the codon has children).
  /// </summary>
  public static class MenuService
  {
    /// <summary>
    /// Keyed by codon, so each builder is made once per codon and reused on every rebuild of a
    /// menu.
    /// </summary>
    static readonly Dictionary<Codon, ISubmenuBuilder> builders = new Dictionary<Codon, ISubmenuBuilder>();
    /// <summary>
    /// Built on the first command run and not rebuilt afterwards, so filters added to the tree
    /// later are not seen.
    /// </summary>
    static ArrayList filters;

    public static ContextMenuStrip CreateContextMenu( object owner, string path )
    {
      ContextMenuStrip menu = new ContextMenuStrip();
      menu.Items.AddRange( CreateItems( owner, AddInTree.GetTreeNode( path ), menu ) );
      return menu;
    }

    public static void ShowContextMenu( object owner, string path, Control parent, int x, int y )
    {
      CreateContextMenu( owner, path ).Show( parent, x, y );
    }

    public static ToolStripItem[] CreateItems( object caller, AddInTreeNode node, object owner )
    {
      List<ToolStripItem> items = new List<ToolStripItem>();
      // A null node gives an empty array, so the menu is empty rather than failing.
      if ( node != null )
        foreach ( Codon codon in node.Codons ) {
          string type = codon.Properties.Get( "type", "" );
          if ( type == "Separator" ) {
            items.Add( new ToolStripSeparator() );
          } else if ( type == "Builder" ) {
            ISubmenuBuilder builder;
            if ( !builders.TryGetValue( codon, out builder ) )
              builders[codon] = builder = (ISubmenuBuilder)codon.BuildItem( caller );
            // A builder gets the caller when there is one, else the owner (the menu or drop-down
            // being filled). A null result adds nothing.
            ToolStripItem[] built = builder.BuildSubmenu( codon, caller ?? owner );
            if ( built != null ) items.AddRange( built );
          } else {
            items.Add( new MenuCommand( codon, caller ) );
          }
        }
      return items.ToArray();
    }

    /// <summary>Fills a drop-down from the codon's children, again on every opening when a builder is among them.</summary>
    internal static void FillDropDown( ToolStripDropDownItem item, Codon codon, object caller )
    {
      AddInTreeNode node = codon.SubNode;
      if ( node == null || node.Codons.Count == 0 ) return;
      item.DropDownItems.AddRange( CreateItems( caller, node, item ) );
      // A builder's output may change between openings, so the whole drop-down is rebuilt on each
      // DropDownOpening. Without a builder, the items made once are kept.
      if ( node.Codons.Exists( c => c.Properties.Get( "type", "" ) == "Builder" ) )
        item.DropDownOpening += delegate {
          item.DropDownItems.Clear();
          item.DropDownItems.AddRange( CreateItems( caller, node, item ) );
        };
    }

    internal static void SetLook( ToolStripItem item, Codon codon )
    {
      string icon = codon.Properties.Get( "icon", "" );
      if ( icon.Length > 0 ) item.Image = ResourceService.GetBitmap( icon );
      // The tooltip falls back to the label and then to empty text; the chosen text goes through
      // StringParser.Parse.
      item.ToolTipText = StringParser.Parse( codon.Properties.Get( "tooltip", codon.Properties.Get( "label", "" ) ) );
    }

    /// <summary>Runs the codon's command (made once per item) unless a filter under /Framework/Workbench/CommandFilters refuses it.</summary>
    internal static void Run( Codon codon, object owner, ref ICommand command )
    {
      // A codon with no class has nothing to run, so clicking its item does nothing.
      if ( codon.Properties.Get( "class", "" ).Length == 0 ) return;
      if ( filters == null ) filters = AddInTree.BuildItems( "/Framework/Workbench/CommandFilters", null, false );
      foreach ( ICommandFilter filter in filters )
        if ( !filter.Run( codon.Id, codon.Properties.Get( "point", 0 ) ) ) return;
      // The command is passed by ref, so the instance built here stays in the item's field and
      // later clicks reuse it; Owner is set again on every run.
      if ( command == null ) command = (ICommand)codon.BuildItem( owner );
      command.Owner = owner;
      command.Run();
    }
  }

  /// <summary>A menu item; built from a codon (kept in the field "codon") it runs the codon's command when clicked.</summary>
  public class MenuCommand : ToolStripMenuItem
  {
    Codon codon;
    object caller;
    ICommand command;

    public MenuCommand( string label ) : base( StringParser.Parse( label ) ) { }

    public MenuCommand( string label, EventHandler click ) : this( label ) { Click += click; }

    public MenuCommand( Codon codon, object caller ) : this( codon.Properties.Get( "label", "" ) )
    {
      this.codon = codon;
      this.caller = caller;
      Name = codon.Id;
      MenuService.SetLook( this, codon );
      string keys = codon.Properties.Get( "shortcut", "" );
      // A shortcut such as "Control+Shift+S" splits on both '|' and '+' into Control, Shift and S,
      // which are OR-ed together. A name that is not in Keys makes Enum.Parse throw while the item
      // is being built.
      foreach ( string key in keys.Split( new[] { '|', '+' }, StringSplitOptions.RemoveEmptyEntries ) )
        ShortcutKeys |= (Keys)Enum.Parse( typeof( Keys ), key.Trim(), true );
      MenuService.FillDropDown( this, codon, caller );
    }

    public string Description { get; set; }

    protected override void OnClick( EventArgs e )
    {
      base.OnClick( e );
      // With no caller, the item itself becomes the command's owner.
      if ( codon != null ) MenuService.Run( codon, caller ?? this, ref command );
    }
  }
}
