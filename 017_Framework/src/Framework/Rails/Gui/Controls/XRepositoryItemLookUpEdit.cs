/*
 * Configures a lookup editor from a JSON view description and binds it to data. Assigning View
 * adds one lookup column per "controls" entry that names a field, reading caption, width,
 * visibility, alignment and format from that entry's "propertys". It then loads records from the
 * "dataset" named in the view through ActiveRecordset, filtered by "condition" when one is given,
 * and uses the result as DataSource. The designer setup adds a single editor button.
 */
using System;
using System.ComponentModel;
using Nii.JSON;

using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Framework.ActiveRecord;
using Framework.Kernel;

namespace Framework.Rails.Gui.Controls
{
    /// <remarks>
    /// 数据库框架支持的DevExpress RepositoryItemLookUpEdit
    /// </remarks>
    public class XRepositoryItemLookUpEdit : RepositoryItemLookUpEdit
    {
        /// <summary>
        /// Created only by InitializeComponent, which is why Dispose checks it for null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private JSONObject view;

        public XRepositoryItemLookUpEdit()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        /// <summary>
        /// With a null container InitializeComponent is skipped, so components stays null and no
        /// editor button is added.
        /// </summary>
        public XRepositoryItemLookUpEdit( System.ComponentModel.IContainer container )
        {
            if( container != null )
            {
                container.Add( this );
                // This call is required by the Windows.Forms Designer.
                InitializeComponent();
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            this.Buttons.Add( new EditorButton() );
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        /// <summary>
        /// Assigning null is ignored and keeps the previous view; each non-null assignment appends
        /// its columns to those already in Columns.
        /// </summary>
        public JSONObject View
        {
            get { return view; }
            set
            {
                if( value != null )
                {
                    this.view = value;
                    JSONObject controls = view.optJSONObject( "controls" );

                    if( controls != null )
                    {
                        for( int i = 0; i < controls.Count; i++ )
                        {
                            // Indexing the object by position yields the key name, which is then
                            // used to fetch that control's JSON.
                            string key = controls[i];
                            JSONObject control = controls.optJSONObject( key );

                            string field = control.optString( "field" );
                            // Entries without a field produce no column.
                            if( string.IsNullOrEmpty( field ) == false )
                            {
                                JSONObject propertys = control.optJSONObject( "propertys" );
                                LookUpColumnInfo lookUpColumnInfo = new LookUpColumnInfo();
                                lookUpColumnInfo.Caption = StringParser.Parse( propertys.optString( "Caption" ) );
                                // FieldName keeps the part after the first dot: "Customer.Name"
                                // gives "Name".
                                lookUpColumnInfo.FieldName = field.Split( '.' )[ 1 ];
                                // Missing values fall back to a width of 100 and visible columns.
                                lookUpColumnInfo.Width = propertys.optInt( "Width", 100 );
                                lookUpColumnInfo.Visible = propertys.optBoolean( "Visible", true );
                                // The names are parsed as enum members, defaulting to "Default"
                                // and "None"; a name that is not a member makes Enum.Parse throw.
                                lookUpColumnInfo.Alignment = (DevExpress.Utils.HorzAlignment)Enum.Parse(
                                    typeof(DevExpress.Utils.HorzAlignment), propertys.optString( "TextAlignment", "Default" ) );
                                lookUpColumnInfo.FormatType = (DevExpress.Utils.FormatType)Enum.Parse(
                                    typeof(DevExpress.Utils.FormatType), propertys.optString( "FormatType", "None" ) );
                                // The format string is read from the key spelled "FormatStrng".
                                lookUpColumnInfo.FormatString = propertys.optString( "FormatStrng" );

                                this.Columns.Add( lookUpColumnInfo );
                            }
                        }
                    }

                    object ar = null;
                    // A non-empty condition is passed to Find as a filter; otherwise the
                    // parameterless Find is called on the same dataset.
                    if( string.IsNullOrEmpty( view.optString( "condition" ) ) == false )
                    {
                        ar = ( (ActiveRecordor)new ActiveRecordset( view.optString( "dataset" ) ) ).Find( view.optString( "condition" ) );
                    }
                    else
                    {
                        ar = ( (ActiveRecordor)new ActiveRecordset( view.optString( "dataset" ) ) ).Find();
                    }

                    this.DataSource = ar;
                }
            }
        }
    }
}
