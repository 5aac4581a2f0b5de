/*
 * Signs a user in before the workbench opens. The parameterless SignIn makes sure at least one
 * account set has a database, then shows the dialog, which lists the account sets from
 * ICompanyService. Its OK button calls the three-argument SignIn, which connects to the chosen
 * set, checks the user, publishes the user's fields as StringParser properties and registers the
 * session's connection. SignOut reverses this through the UserNumber property that SignIn set.
 */
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Framework;
using Framework.ClientComponents;
using Framework.Win32;
using Framework.Kernel;
using Nii.JSON;

namespace Client
{
  /// <summary>Before the workbench opens: the user chooses an account set and signs in.</summary>
  public class LoginDialog : Form
  {
    readonly ComboBox accountSet = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
    readonly TextBox user = new TextBox { Text = "admin", Width = 180 };
    readonly TextBox password = new TextBox { UseSystemPasswordChar = true, Width = 180 };

    /// <summary>
    /// accountSets maps each account-set number to an object holding its "name". Items are added in
    /// the object's order, so combo item i stands for accountSets[i].
    /// </summary>
    public LoginDialog( JSONObject accountSets )
    {
      Text = StringParser.Parse( "${res:Login.Title}" );
      FormBorderStyle = FormBorderStyle.FixedDialog;
      StartPosition = FormStartPosition.CenterScreen;
      MaximizeBox = MinimizeBox = false;
      ClientSize = new Size( 290, 145 );
      string[] labels = { "${res:Login.AccountSet}", "${res:Login.User}", "${res:Login.Password}" };
      Control[] fields = { accountSet, user, password };
      for ( int i = 0; i < fields.Length; i++ ) {
        Controls.Add( new Label { Text = StringParser.Parse( labels[i] ), Location = new Point( 10, 15 + i * 30 ), Width = 80 } );
        fields[i].Location = new Point( 95, 12 + i * 30 );
        Controls.Add( fields[i] );
      }
      for ( int i = 0; i < accountSets.Count; i++ )
        accountSet.Items.Add( accountSets[i] + " " + accountSets.optJSONObject( accountSets[i] ).optString( "name" ) );
      if ( accountSet.Items.Count > 0 ) accountSet.SelectedIndex = 0;
      Button ok = new Button { Text = StringParser.Parse( "${res:Global.OKButtonText}" ), Location = new Point( 115, 110 ) };
      Button cancel = new Button { Text = StringParser.Parse( "${res:Global.CancelButtonText}" ), Location = new Point( 200, 110 ), DialogResult = DialogResult.Cancel };
      ok.Click += delegate {
        // Without a selection no sign-in is tried and error stays null; the next line then shows
        // the account-set prompt instead of closing.
        string error = accountSet.SelectedIndex < 0 ? null : SignIn( accountSets[accountSet.SelectedIndex], user.Text, password.Text );
        if ( error == null && accountSet.SelectedIndex >= 0 ) DialogResult = DialogResult.OK;
        else MessageService.ShowError( error ?? "${res:Login.AccountSet}?" );
      };
      Controls.Add( ok );
      Controls.Add( cancel );
      AcceptButton = ok;
      CancelButton = cancel;
    }

    /// <summary>Where no account set is registered yet (or none's database is there), makes one as the
    /// web admin does; then shows the dialog. False when the user cancels.</summary>
    public static bool SignIn()
    {
      ICompanyService companies = ServiceRepository.Instance.GetService<ICompanyService>();
      JSONObject registered = companies.GetList( true );
      // Create runs only when none of the registered sets exists, so an existing database is never
      // recreated here; it then makes set 001 named Demo.
      if ( !Enumerable.Range( 0, registered.Count ).Any( i => companies.IsExist( registered[i] ) ) ) companies.Create( "001", "Demo", "", false );
      // The list is read again after the possible Create, so a newly made set appears in the
      // dialog.
      using ( LoginDialog dialog = new LoginDialog( companies.GetList() ) ) return dialog.ShowDialog() == DialogResult.OK;
    }

    /// <summary>Connects to the account set and checks the user; the signed-in user's UserId, UserName,
    /// UserNumber and permission become ${...} properties, and the session's connection is registered
    /// (IConnectService, as the web admin's connections page lists it). Gives the error text, or null.</summary>
    public static string SignIn( string number, string userNumber, string password )
    {
      // Connect comes first so that the user check below runs against this account set.
      ServiceRepository.Instance.GetService<ICompanyService>().Connect( number );
      DataSet ds = ServiceRepository.Instance.GetService<IUserService>().Check( userNumber, password );
      DataTable table = ds == null ? null : ds.Tables["user"];
      // A missing result or a missing "user" table gives the generic failure text, while a table
      // carrying an "error" extended property passes that text through.
      if ( table == null ) return "${res:Login.Failed}";
      if ( table.ExtendedProperties.Contains( "error" ) ) return (string)table.ExtendedProperties["error"];
      // Only the first row of the user table is used.
      DataRow row = table.Rows[0];
      StringParser.PropertyObjects["UserId"] = row["id"];
      StringParser.PropertyObjects["UserName"] = row["name"];
      StringParser.PropertyObjects["UserNumber"] = row["number"];
      StringParser.PropertyObjects["permission"] = row["permission"];
      Framework.Service.ISessionState session = ServiceRepository.Instance.GetService<Framework.Service.ISessionService>().CurrentSession;
      // The client address goes into the session before Logging and RegisterConnect are called.
      session["Framework.SessionService.ClientAddress"] = Computer.HostIP;
      ServiceRepository.Instance.GetService<IUserService>().Logging( row["number"].ToString(), Computer.HostName, Computer.HostIP );
      // The connection is keyed by the session's SessionID entry, together with the account-set
      // number and the user's number and name.
      ServiceRepository.Instance.GetService<Framework.Service.IConnectService>().RegisterConnect( session["Framework.SessionService.SessionID"].ToString(), number, row["number"].ToString(), row["name"].ToString() );
      return null;
    }

    /// <summary>Ends the signed-in user's sign-in (UserService.Logout) and the session's connection.</summary>
    public static void SignOut()
    {
      object userNumber;
      // Without a UserNumber property (never signed in, or already signed out) nothing happens.
      if ( !StringParser.PropertyObjects.TryGetValue( "UserNumber", out userNumber ) || userNumber == null ) return;
      ServiceRepository.Instance.GetService<IUserService>().Logout( userNumber.ToString() );
      ServiceRepository.Instance.GetService<Framework.Service.ISessionService>().CurrentSession.RemoveAll();
      // Removing UserNumber makes a second SignOut return at once; UserId, UserName and permission
      // stay set.
      StringParser.PropertyObjects.Remove( "UserNumber" );
    }
  }
}
