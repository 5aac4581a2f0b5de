/*
 * Option pages and the dialog that holds them. TreeViewOptions builds one AbstractOptionPanel per
 * codon that names a class and arranges them in a tree that follows the codon hierarchy. It loads
 * every page when the dialog first loads and stores every page on OK, closing only if every page
 * accepts. The same panel base also serves the wizard, which drives it through
 * ReceiveDialogMessage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Framework.Kernel;

namespace Framework.Base.Gui
{
  /// <summary>A page of an options dialog (Owner is the dialog) and base of the wizard panels.</summary>
  public class AbstractOptionPanel : UserControl, IDialogPanel
  {
    object customizationObject;

    public event EventHandler CustomizationObjectChanged;

    public AbstractOptionPanel() { EnableFinish = true; }

    public object Owner { get; set; }

    public Control Control { get { return this; } }

    public bool EnableFinish { get; set; }

    public object CustomizationObject
    {
      get { return customizationObject; }
      set {
        customizationObject = value;
        // The event fires on every assignment, even of the same value.
        if ( CustomizationObjectChanged != null ) CustomizationObjectChanged( this, EventArgs.Empty );
      }
    }

    public virtual bool ReceiveDialogMessage( DialogMessage message )
    {
      // Only OK triggers StorePanelContents; any other message is accepted with true.
      return message != DialogMessage.OK || StorePanelContents();
    }

    public virtual void LoadPanelContents() { }

    public virtual bool StorePanelContents() { return true; }
  }

  /// <summary>
  /// Options dialog: a tree of pages from the node's codons (label; class = an AbstractOptionPanel;
  /// a codon's children are sub-pages). Pages load when the dialog opens; OK stores them all.
  /// </summary>
  public class TreeViewOptions : Form
  {
    readonly TreeView tree = new TreeView { Dock = DockStyle.Left, Width = 180, HideSelection = false };
    readonly Panel host = new Panel { Dock = DockStyle.Fill };
    readonly List<AbstractOptionPanel> panels = new List<AbstractOptionPanel>();

    public TreeViewOptions( Properties properties, AddInTreeNode node )
    {
      Text = StringParser.Parse( "${res:Dialog.Options.TreeViewOptions.DialogName}" );
      AddPages( tree.Nodes, node, properties );
      tree.AfterSelect += delegate( object s, TreeViewEventArgs e ) {
        host.Controls.Clear();
        // Nodes without a panel (codons without a class) just leave the right side empty.
        if ( e.Node.Tag != null ) host.Controls.Add( (Control)e.Node.Tag );
      };
      Button ok = new Button { Text = StringParser.Parse( "${res:Global.OKButtonText}" ) };
      Button cancel = new Button { Text = StringParser.Parse( "${res:Global.CancelButtonText}" ), DialogResult = DialogResult.Cancel };
      ok.Click += AcceptEvent;
      AcceptButton = ok;
      CancelButton = cancel;
      FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
      buttons.Controls.AddRange( new Control[] { cancel, ok } );
      // Docking is laid out from the last control added: buttons take the bottom, the tree the
      // left, the splitter sits against the tree, and the host fills the rest.
      Controls.AddRange( new Control[] { host, new Splitter(), tree, buttons } );
      Size = new Size( 640, 480 );
    }

    void AddPages( TreeNodeCollection nodes, AddInTreeNode node, Properties properties )
    {
      if ( node == null ) return;
      foreach ( Codon codon in node.Codons ) {
        // The label falls back to the codon id when the codon gives none.
        TreeNode treeNode = nodes.Add( StringParser.Parse( codon.Properties.Get( "label", codon.Id ) ) );
        if ( codon.Properties.Contains( "class" ) ) {
          AbstractOptionPanel panel = (AbstractOptionPanel)codon.BuildItem( this );
          panel.Owner = this;
          // Every page gets the same properties object, so all pages edit one shared set.
          panel.CustomizationObject = properties;
          panel.Dock = DockStyle.Fill;
          treeNode.Tag = panel;
          panels.Add( panel );
        }
        AddPages( treeNode.Nodes, codon.SubNode, properties );
      }
    }

    protected override void OnLoad( EventArgs e )
    {
      // All pages load, visible or not, before base.OnLoad raises the Load event.
      foreach ( AbstractOptionPanel panel in panels ) panel.LoadPanelContents();
      tree.ExpandAll();
      if ( tree.Nodes.Count > 0 ) tree.SelectedNode = tree.Nodes[0];
      base.OnLoad( e );
    }

    protected virtual void AcceptEvent( object sender, EventArgs e )
    {
      foreach ( AbstractOptionPanel panel in panels )
        if ( !panel.StorePanelContents() ) return;
      DialogResult = DialogResult.OK;
    }
  }
}
