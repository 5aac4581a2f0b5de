using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Enterprise.Tests.Database;
using Framework;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.ClientComponents;
using Framework.Kernel;
using Xunit;
using TreeListNode = global::DevExpress.XtraTreeList.Nodes.TreeListNode;

namespace Enterprise.Tests.Authorization
{
  // 001 on an account set, from the workbench's menus as the client's start builds them: the authorization
  // view, its user and role lists with their context menus, the dialogs they open, the permission points.
  [Collection( "Kernel" )]
  public class AuthorizationTests : IClassFixture<AccountSetTests.AccountSet>, IDisposable
  {
    static readonly string dir = AppDomain.CurrentDomain.BaseDirectory;
    readonly string number;
    readonly Form bench;
    Exception failure;

    public AuthorizationTests( AccountSetTests.AccountSet accountSet )
    {
      if ( AddInTree.GetTreeNode( "/Framework/Authorization/ContextMenu", false ) == null ) {
        // Client.Program.Start loads every add-in file; a second load would double the start test's
        // command filter, so without an earlier start only 001's file is loaded, under a File menu.
        string file = Path.GetTempFileName();
        File.WriteAllText( file, "<AddIn><Path name='/Framework/Workbench/MainMenu'><MenuItem id='File' label='${res:MainWindow.Menu.File}' /></Path></AddIn>" );
        AddInTreeNode menu = AddInTree.GetTreeNode( "/Framework/Workbench/MainMenu", false );
        if ( menu == null || !menu.Codons.Exists( c => c.Id == "File" ) ) AddInTree.Load( file );
        File.Delete( file );
        AddInTree.Load( Path.Combine( dir, "AddIns", "001.addin" ) );
        ResourceService.InitializeService( Path.Combine( dir, "data", "resources" ) );
      }
      if ( AddInTree.GetTreeNode( "/Framework/ActiveRecord/ValueParser", false ) == null ) AddInTree.Load( Path.Combine( dir, "AddIns", "012.addin" ) );
      number = accountSet.Number;
      Assert.Null( Client.LoginDialog.SignIn( number, "admin", "admin" ) );
      bench = WorkbenchSingleton.InitializeWorkbench();
      bench.Show();
    }

    public void Dispose() { bench.Close(); }

    static T Service<T>() => ServiceRepository.Instance.GetService<T>();

    static ToolStripItem FileMenu( string id ) => ( (ToolStripMenuItem)WorkbenchSingleton.Workbench.TopMenu.Items["File"] ).DropDownItems[id];

    static T Find<T>( Control parent, string name ) where T : Control => (T)parent.Controls.Find( name, true ).Single();

    static string Status() => ( (ToolStripItem)typeof( StatusBarService ).GetField( "label", BindingFlags.NonPublic | BindingFlags.Static ).GetValue( null ) ).Text;

    /// <summary>Runs act on the dialog of that class once it shows (its modal loop runs the timer).</summary>
    void When( string dialog, Action<Form> act )
    {
      Timer timer = new Timer { Interval = 50 };
      timer.Tick += delegate {
        Form form = Application.OpenForms.Cast<Form>().LastOrDefault( f => f.GetType().Name == dialog && f.Visible );
        if ( form == null ) return;
        timer.Dispose();
        try { act( form ); }
        catch ( Exception e ) { failure = failure ?? e; form.DialogResult = DialogResult.Cancel; }
      };
      timer.Start();
    }

    void Done() { if ( failure != null ) throw new Exception( "in a dialog", failure ); }

    IxmeTor.Authorization.Authorization OpenView()
    {
      FileMenu( "Authorization" ).PerformClick();
      return (IxmeTor.Authorization.Authorization)WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;
    }

    static ListView Tab( IxmeTor.Authorization.Authorization view, int index )
    {
      TabControl tabs = view.Controls.OfType<TabControl>().Single();
      tabs.SelectedIndex = index;
      return tabs.TabPages[index].Controls[0].Controls.OfType<ListView>().Single();
    }

    static ListViewItem Item( ListView list, string text ) => list.Items.Cast<ListViewItem>().Single( i => i.Text == text );

    static DataRow User( string number ) => new ActiveRecordset( "user" ).Find( "[number]='" + number + "'" ).Tables["user"].Rows.Cast<DataRow>().Single();

    static int AddUser( string number )
    {
      var ars = new ActiveRecordset( "user" );
      DataRow row = ars.New();
      row["number"] = number;
      row["name"] = "N" + number;
      row["locked"] = false;
      ars.Add( row );
      ars.Save();
      return (int)row["id"];
    }

    static bool Granted( object mask, int point ) => mask is byte[] bytes && AuthorizationService.Check( new BitArray( bytes ), point );

    /// <summary>The point id of 001's File menu item "ChangePassword", once the permission tree has numbered it.</summary>
    static int ChangePasswordPoint() => ( (Codon)typeof( MenuCommand ).GetField( "codon", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( FileMenu( "ChangePassword" ) ) ).Properties.Get( "point", 0 );

    /// <summary>On a shown RoleDialog: picks the row named text in the picker that the Add button of that tab opens.</summary>
    void AddThroughPicker( Form role, string tab, string button, string picker, string text )
    {
      Find<TabControl>( role, "tabControl1" ).SelectedTab = Find<TabPage>( role, tab );
      When( picker, dlg => {
        Item( Find<ListView>( dlg, "listViewUserList" ), text ).Selected = true;
        Find<Button>( dlg, "buttonOk" ).PerformClick();
      } );
      Find<Button>( role, button ).PerformClick();
    }

    void CheckPoint( Form role, string name )
    {
      Find<TabControl>( role, "tabControl1" ).SelectedTab = Find<TabPage>( role, "tabPage4" );
      Control permission = Find<Control>( role, "permission" );
      TreeView tree = permission.Controls.OfType<TreeView>().Single();
      object node = Nodes( tree.Nodes ).Select( n => (TreeListNode)n.Tag ).Single( n => (string)n.GetValue( "name" ) == name );
      permission.GetType().GetMethod( "SetCheckedNode" ).Invoke( permission, new[] { node } );
    }

    static System.Collections.Generic.IEnumerable<TreeNode> Nodes( TreeNodeCollection nodes ) =>
      nodes.Cast<TreeNode>().SelectMany( n => new[] { n }.Concat( Nodes( n.Nodes ) ) );

    [Fact]
    public void TheFileMenuOpensTheAuthorizationViewOfUsersRolesAndPoints()
    {
      var view = OpenView();
      Assert.Equal( "用户授权", ( (WorkbenchWindow)WorkbenchSingleton.Workbench.ActiveWorkbenchWindow ).Text );
      Assert.Equal( new[] { "用户", "组/角色", "权限" }, view.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select( p => p.Text ) );
      Assert.Equal( "Administrator", Item( Tab( view, 0 ), "admin" ).SubItems[1].Text );
    }

    [Fact]
    public void UsersAreMadeEditedAndDeletedFromTheListsContextMenu()
    {
      ListView users = Tab( OpenView(), 0 );
      When( "UserDialog", dlg => {
        Find<TextBox>( dlg, "textBoxNumber" ).Text = "u1";
        Find<TextBox>( dlg, "textBoxName" ).Text = "张三";
        Find<Button>( dlg, "buttonOk" ).PerformClick();
      } );
      users.ContextMenuStrip.Items["New"].PerformClick();
      Done();
      Assert.Equal( "张三", Item( users, "u1" ).SubItems[1].Text );
      Assert.False( (bool)User( "u1" )["locked"] );

      Item( users, "u1" ).Selected = true;
      When( "UserDialog", dlg => {
        Find<TextBox>( dlg, "textBoxNote" ).Text = "销售";
        Find<CheckBox>( dlg, "checkBoxLocked" ).Checked = true;
        Find<Button>( dlg, "buttonOk" ).PerformClick();
      } );
      users.ContextMenuStrip.Items["Edit"].PerformClick();
      Done();
      Assert.Equal( "销售", Item( users, "u1" ).SubItems[2].Text );
      Assert.Equal( "Icon.16x16.User.Lock", Item( users, "u1" ).Group.Name );

      Item( users, "u1" ).Selected = true;
      users.ContextMenuStrip.Items["Delete"].PerformClick();
      Assert.DoesNotContain( users.Items.Cast<ListViewItem>(), i => i.Text == "u1" );
      Assert.Equal( 0, new ActiveRecordset( "user" ).Count( "[number]='u1'" ) );
      int count = users.Items.Count;
      users.ContextMenuStrip.Items["Delete"].PerformClick();   // nothing selected: nothing happens
      Assert.Equal( count, users.Items.Count );
    }

    [Fact]
    public void ARoleGivesItsPointsToItsMembersAndTakesThemBackFromRemovedOnes()
    {
      int id = AddUser( "r1" );
      ListView roles = Tab( OpenView(), 1 );
      When( "RoleDialog", dlg => {
        Find<TextBox>( dlg, "textBoxNumber" ).Text = "R1";
        Find<TextBox>( dlg, "textBoxName" ).Text = "销售组";
        AddThroughPicker( dlg, "tabPage2", "buttonAdd", "SelectUserDialog", "r1" );
        CheckPoint( dlg, StringParser.Parse( "${res:MainWindow.Menu.File.ChangePassword}" ) );
        Find<Button>( dlg, "buttonOk" ).PerformClick();
      } );
      roles.ContextMenuStrip.Items["New"].PerformClick();
      Done();
      int point = ChangePasswordPoint();
      DataRow role = new ActiveRecordset( "role" ).Find( "[number]='R1'" ).Tables["role"].Rows.Cast<DataRow>().Single();
      Assert.True( Granted( role["permission"], point ) );
      Assert.Equal( 2001, ( (byte[])role["permission"] ).Length );
      Assert.True( Granted( User( "r1" )["permission"], point ) );
      Assert.Equal( 1, new ActiveRecordset( "role_user" ).Count( "[user_id]=" + id ) );

      // Removed and added again in one go, the member stays; removed, it loses the role's points.
      foreach ( bool again in new[] { true, false } ) {
        Item( roles, "R1" ).Selected = true;
        When( "RoleDialog", dlg => {
          Find<TabControl>( dlg, "tabControl1" ).SelectedTab = Find<TabPage>( dlg, "tabPage2" );
          Item( Find<ListView>( dlg, "listView" ), "r1(Nr1)" ).Selected = true;
          Find<Button>( dlg, "buttonRemove" ).PerformClick();
          if ( again ) AddThroughPicker( dlg, "tabPage2", "buttonAdd", "SelectUserDialog", "r1" );
          Find<Button>( dlg, "buttonOk" ).PerformClick();
        } );
        roles.ContextMenuStrip.Items["Edit"].PerformClick();
        Done();
        Assert.Equal( again, Granted( User( "r1" )["permission"], point ) );
      }
    }

    // The role reopens with its menu half checked, as it was left: one of its points granted, not all.
    [Fact]
    public void ARoleReopensWithAPartlyGrantedMenuHalfChecked()
    {
      ListView roles = Tab( OpenView(), 1 );
      When( "RoleDialog", dlg => {
        Find<TextBox>( dlg, "textBoxNumber" ).Text = "R4";
        CheckPoint( dlg, StringParser.Parse( "${res:MainWindow.Menu.File.ChangePassword}" ) );
        Find<Button>( dlg, "buttonOk" ).PerformClick();
      } );
      roles.ContextMenuStrip.Items["New"].PerformClick();
      Done();
      CheckState shown = CheckState.Unchecked;
      Item( roles, "R4" ).Selected = true;
      When( "RoleDialog", dlg => {
        Find<TabControl>( dlg, "tabControl1" ).SelectedTab = Find<TabPage>( dlg, "tabPage4" );
        Control permission = Find<Control>( dlg, "permission" );
        object menus = Nodes( permission.Controls.OfType<TreeView>().Single().Nodes ).Select( n => (TreeListNode)n.Tag ).Single( n => (string)n.GetValue( "name" ) == "菜单" );
        shown = (CheckState)permission.GetType().GetMethod( "GetCheckState" ).Invoke( permission, new[] { menus } );
        dlg.Close();
      } );
      roles.ContextMenuStrip.Items["Edit"].PerformClick();
      Done();
      Assert.Equal( CheckState.Indeterminate, shown );
    }

    [Fact]
    public void ThePointTreeHoldsTheMenuItemsThatCarryAPoint()
    {
      var view = OpenView();
      view.Controls.OfType<TabControl>().Single().SelectedIndex = 2;
      TreeView tree = view.Controls.OfType<TabControl>().Single().TabPages[2].Controls[0].Controls.OfType<TreeView>().Single();
      TreeListNode menus = tree.Nodes.Cast<TreeNode>().Select( n => (TreeListNode)n.Tag ).First( n => (string)n.GetValue( "name" ) == "菜单" );
      string[] names = menus.Nodes.Select( n => (string)n.GetValue( "name" ) ).ToArray();
      TreeListNode node = menus.Nodes[Array.IndexOf( names, StringParser.Parse( "${res:MainWindow.Menu.File.ChangePassword}" ) )];
      Assert.Equal( new object[] { ChangePasswordPoint(), 1 }, new[] { node.GetValue( "id" ), node.GetValue( "parent_id" ) } );
      Assert.True( ChangePasswordPoint() > 2 );
      Assert.DoesNotContain( StringParser.Parse( "${res:MainWindow.Menu.File.Exit}" ), names );
    }

    [Fact]
    public void AUsersPasswordIsResetWhenTypedTwiceAlike()
    {
      AddUser( "p1" );
      var view = OpenView();
      Item( Tab( view, 0 ), "p1" ).Selected = true;
      When( "ResetPasswordDialog", dlg => {
        Assert.Equal( "p1(Np1)", Find<Label>( dlg, "labelMessage" ).Text );
        Find<TextBox>( dlg, "textBoxPassword" ).Text = "new1";
        Find<TextBox>( dlg, "textBoxPasswordComf" ).Text = "new2";
        Find<Button>( dlg, "buttonOk" ).PerformClick();
        Assert.Equal( "两次输入的新密码不一致，请重新输入。", Status() );
        Find<TextBox>( dlg, "textBoxPasswordComf" ).Text = "new1";
        Find<Button>( dlg, "buttonOk" ).PerformClick();
      } );
      FileMenu( "ResetPassword" ).PerformClick();
      Done();
      Assert.Equal( "密码已修改。", Status() );
      Assert.False( Service<IUserService>().Check( "p1", "new1" ).Tables["user"].ExtendedProperties.Contains( "error" ) );
    }

    [Fact]
    public void TheSignedInUserChangesHisPasswordGivingTheOldOne()
    {
      When( "ChangePasswordDialog", dlg => {
        Find<TextBox>( dlg, "textBoxOld" ).Text = "wrong";
        Find<TextBox>( dlg, "textBoxPassword" ).Text = Find<TextBox>( dlg, "textBoxPasswordComf" ).Text = "secret";
        Find<Button>( dlg, "buttonOk" ).PerformClick();
        Assert.Equal( "用户名或者密码不正确，请重新输入。", Status() );
        Find<TextBox>( dlg, "textBoxOld" ).Text = "admin";
        Find<Button>( dlg, "buttonOk" ).PerformClick();
      } );
      FileMenu( "ChangePassword" ).PerformClick();
      Done();
      Assert.Equal( "密码已修改。", Status() );
      Assert.Null( Client.LoginDialog.SignIn( number, "admin", "secret" ) );
      Assert.Equal( "", Service<IUserService>().ResetPassword( "admin", "admin" ) );
    }

    // A user's or department's number is unique (012's Unique): a second one is refused with the model's message.
    [Fact]
    public void ATakenUserOrDepartmentNumberIsRefused()
    {
      ListView users = Tab( OpenView(), 0 );
      AddUser( "u7" );
      string shown = null;
      When( "UserDialog", dlg => {
        Find<TextBox>( dlg, "textBoxNumber" ).Text = "u7";
        When( "MessageBoxForm", box => box.Close() );
        Find<Button>( dlg, "buttonOk" ).PerformClick();
        shown = Status();
        Assert.Equal( DialogResult.None, dlg.DialogResult );
        dlg.Close();
      } );
      users.ContextMenuStrip.Items["New"].PerformClick();
      Done();
      Assert.Equal( 1, new ActiveRecordset( "user" ).Count( "[number]='u7'" ) );

      Exception refused = null;
      foreach ( string name in new[] { "一部", "二部" } ) {
        var departments = new ActiveRecordset( "department" );
        DataRow dept = departments.New();
        dept["number"] = "D7"; dept["name"] = name;
        departments.Add( dept );
        refused = Record.Exception( () => departments.Save() );
      }
      Assert.Contains( "该用户代码已存在。", shown );
      Assert.Equal( "该部门代码已存在。", refused?.Message );
      Assert.Equal( 1, new ActiveRecordset( "department" ).Count( "[number]='D7'" ) );
    }

    [Fact]
    public void ARoleGivesItsPointsToTheUsersOfItsDepartments()
    {
      int id = AddUser( "d1" );
      var ars = new ActiveRecordset( "department" );
      DataRow dept = ars.New();
      dept["number"] = "D1";
      dept["name"] = "销售部";
      ars.Add( dept );
      ars.Save();
      var employees = new ActiveRecordset( "employee" );
      DataRow employee = employees.New();
      employee["department_id"] = dept["id"];
      employee["user_id"] = id;
      employees.Add( employee );
      employees.Save();

      ListView roles = Tab( OpenView(), 1 );
      When( "RoleDialog", dlg => {
        Find<TextBox>( dlg, "textBoxNumber" ).Text = "R2";
        AddThroughPicker( dlg, "tabPage3", "buttonAdd2", "SelectDepatDialog", "D1" );
        Assert.Equal( "D1(销售部)", Find<ListView>( dlg, "listView2" ).Items[0].Text );
        CheckPoint( dlg, StringParser.Parse( "${res:MainWindow.Menu.File.ChangePassword}" ) );
        Find<Button>( dlg, "buttonOk" ).PerformClick();
      } );
      roles.ContextMenuStrip.Items["New"].PerformClick();
      Done();
      Assert.Equal( 1, new ActiveRecordset( "department_role" ).Count( "[department_id]=" + dept["id"] ) );
      Assert.True( Granted( User( "d1" )["permission"], ChangePasswordPoint() ) );
    }

    [Fact]
    public void MasksAreBitSetsOfPointsPaddedWithZeros()
    {
      Type helper = typeof( IxmeTor.Authorization.Authorization ).Assembly.GetType( "IxmeTor.Authorization.AuthorizationHelper" );
      Func<string, object[], byte[]> op = ( name, args ) => (byte[])helper.GetMethod( name ).Invoke( null, args );
      byte[] a = { 0x0F, 0xF0 }, b = { 0x3C };
      Assert.Equal( new byte[] { 0x3F, 0xF0 }, op( "Or", new object[] { a, b } ) );
      Assert.Equal( new byte[] { 0x0C, 0x00 }, op( "And", new object[] { b, a } ) );
      Assert.Equal( new byte[] { 0x33, 0xF0 }, op( "Xor", new object[] { a, b } ) );
      Assert.Equal( new byte[] { 0xF0, 0x0F }, op( "Not", new object[] { a } ) );

      // The permission control gives back the mask it was given (2001 bytes; point N is bit N-1).
      Control control = (Control)Activator.CreateInstance( helper.Assembly.GetType( "IxmeTor.Authorization.PermissionControl" ), true );
      PropertyInfo data = control.GetType().GetProperty( "Data" );
      byte[] mask = new byte[2001];
      mask[0] = 0x01;
      data.SetValue( control, mask );
      Assert.Equal( mask, (byte[])data.GetValue( control ) );
    }
  }
}
