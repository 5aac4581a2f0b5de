/*
 * A ComboBox whose View property accepts either a ready data source or a JSON description. A JSON
 * value is turned into rows by running the described dataset and condition through
 * ActiveRecordset.
 */
using ActiveRecord = Framework.ActiveRecord;

using AR = Framework.ActiveRecord;

using Framework.ActiveRecord;
using Framework.Kernel;
using Nii.JSON;

namespace Framework.Rails.Gui.Controls
{
    public class C1ComboBox:System.Windows.Forms.ComboBox
    {
        private object _view;

        public C1ComboBox()
        {
            
        }

        public object View
        {
            get
            {
                return this._view;
            }
            set
            {
                // Only a JSONObject is stored in _view. Any other value is bound directly and
                // leaves View returning the previous JSON or null.
                if(value!=null && value is JSONObject)
                {
                    JSONObject view = value as JSONObject;                    
                    // The dataset's Find result is bound through its first table.
                    this.DataSource = new ActiveRecordset(view.optString("dataset")).Find(view.optString("condition")).Tables[0];
                    _view = value;
                    
                }
                else
                    this.DataSource = value;
            }
        }
    }
}
