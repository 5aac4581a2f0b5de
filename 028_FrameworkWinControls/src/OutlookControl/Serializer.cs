using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;

namespace Framework.WinControls.OutlookControl
{
	/// <summary>
	/// Produces the standard component code, then drops the property assignments that the
	/// component's ShouldSerialize(string) rejects.
	/// </summary>
	public class Serializer : CodeDomSerializer
	{
		public override object Deserialize( IDesignerSerializationManager manager, object codeObject )
		{
			// Asking for Component's serializer, rather than the value's own type, avoids getting
			// this serializer back.
			CodeDomSerializer baseSerializer =
				(CodeDomSerializer)manager.GetSerializer(
				typeof(Component), typeof(CodeDomSerializer));

			// now ask the base serializer to deserialize this object
			return baseSerializer.Deserialize( manager, codeObject );
		}

		public override object Serialize( IDesignerSerializationManager manager, object value )
		{
			CodeDomSerializer baseSerializer =
				(CodeDomSerializer)manager.GetSerializer(
				typeof(Component), typeof(CodeDomSerializer));

			// now ask the base serializer to serialize this object
			object codeObject = baseSerializer.Serialize( manager, value );

			// The interface is matched by its simple name only. Types without it keep the
			// unfiltered output.
			if( value.GetType().GetInterface( "ISerializer" ) == null )
			{
				MessageBox.Show( "Must not never reach here:" + value.GetType().ToString() );
				return codeObject;
			}

			MethodInfo method = value.GetType().GetInterface( "ISerializer" ).GetMethod( "ShouldSerialize" );

			// drop the property assignments the component does not want serialized
			if( codeObject is CodeStatementCollection )
			{
				CodeStatementCollection statements =
					(CodeStatementCollection)codeObject;

				// After a removal, i and max both drop by one. This way the statement that shifted
				// into slot i is checked next, and the loop ends at the new count.
				for( int i = 0, max = statements.Count; i < max; i++ )
				{
					CodeStatement statement = statements[i];

					if( statement is CodeAssignStatement )
					{
						CodeAssignStatement ast = (CodeAssignStatement)statement;
						if( ast.Left is CodePropertyReferenceExpression )
						{
							string name = ((CodePropertyReferenceExpression)ast.Left).PropertyName;

							//only if the property is ok return the code value
							if( !(bool)method.Invoke( value, new object[] { name } ) )
							{
								statements.Remove( statement );
								max--;
								i--;
							}
						}
					}
				}
			}

			return codeObject;
		}
	}
}
