/*
 * Validates the text of WinForms controls. Every BaseValidator adds itself to one static list when
 * it is constructed and removes itself when disposed. A ContainerValidator walks that list and
 * runs only the validators whose control lies inside its container, and-ing their results. Each
 * validator shows or clears its message through its own ErrorProvider.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Framework.CustomValidation
{
  /// <summary>Checks one control's text; a failed check shows the message by the control (an ErrorProvider).</summary>
  public abstract class BaseValidator : Component, ISupportInitialize
  {
    /// <summary>
    /// Shared by every form in the process, so a ContainerValidator must filter it by container.
    /// </summary>
    internal static readonly List<BaseValidator> Validators = new List<BaseValidator>();
    readonly ErrorProvider provider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

    protected BaseValidator() { Validators.Add( this ); }

    public Control ControlToValidate { get; set; }

    public string ErrorMessage { get; set; }

    public Icon Icon { get { return provider.Icon; } set { if ( value != null ) provider.Icon = value; } }

    public bool IsValid { get; private set; }

    protected abstract bool Check( string text );

    public void Validate()
    {
      // A validator with no control counts as valid and sets no error. An empty string passed to
      // SetError clears the icon.
      IsValid = ControlToValidate == null || Check( ControlToValidate.Text );
      if ( ControlToValidate != null ) provider.SetError( ControlToValidate, IsValid ? "" : ErrorMessage );
    }

    public void BeginInit() { }

    public void EndInit() { }

    protected override void Dispose( bool disposing )
    {
      Validators.Remove( this );
      if ( disposing ) provider.Dispose();
      base.Dispose( disposing );
    }
  }

  public class RequiredFieldValidator : BaseValidator
  {
    /// <summary>
    /// Whitespace-only text fails, e.g. "  " trims to length 0.
    /// </summary>
    protected override bool Check( string text ) { return text.Trim().Length > 0; }
  }

  /// <summary>An empty text passes (RequiredFieldValidator checks that).</summary>
  public class RegularExpressionValidator : BaseValidator
  {
    public string ValidationExpression { get; set; }

    /// <summary>
    /// A null expression is used as the empty pattern, which matches any text.
    /// </summary>
    protected override bool Check( string text ) { return text.Length == 0 || Regex.IsMatch( text, ValidationExpression ?? "" ); }
  }

  /// <summary>Runs every validator of the controls inside ContainerToValidate.</summary>
  public class ContainerValidator : Component
  {
    public Control ContainerToValidate { get; set; }

    public Form HostingForm { get; set; }

    public bool IsValid { get; private set; }

    public void Validate()
    {
      IsValid = true;
      // ToArray copies the list first, so a validator that is disposed, and so removed, during the
      // loop cannot break the enumeration.
      foreach ( BaseValidator v in BaseValidator.Validators.ToArray() ) {
        // Contains also finds nested descendants, so controls inside inner panels are checked.
        // With no container nothing runs and IsValid stays true.
        if ( v.ControlToValidate == null || ContainerToValidate == null || !ContainerToValidate.Contains( v.ControlToValidate ) ) continue;
        v.Validate();
        IsValid &= v.IsValid;
      }
    }
  }
}
