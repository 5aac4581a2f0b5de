/*
 * Lets a pivot grid field join a named group by setting a string. Assigning Groups looks the name
 * up among the owning grid's groups and adds the field to each match. It only has an effect after
 * the field belongs to a grid.
 */
using System.Diagnostics;

using DevExpress.XtraPivotGrid;
using DevExpress.XtraPivotGrid.Data;

using Framework.Picklist;

namespace Framework.Rails.Gui.Controls {
    /// <summary>
    /// 此类是对ExpressPivot中的PivotGridField类进行扩展。
    /// </summary>
    public class PivotField : PivotGridField {
        private string _name;

        /// <summary>
        /// 设置属以某一组名。
        /// <remarks>
        /// 组名于组件PivotGridControl的Groups进行设置。
        /// </remarks>
        /// </summary>
        public string Groups {
            get {
                // Reading Groups always yields null, so group membership cannot be read back
                // through this property.
                return null;
            }

            set {
                // PivotGrid must already be set when Groups is assigned. A null or empty name
                // returns before the grid is touched.
                Debug.Assert(PivotGrid != null);

                if(string.IsNullOrEmpty(value))
                    return;
                // Only PivotGroup entries are compared, by exact Name. Every matching group gets
                // the field, and a name with no match leaves the field ungrouped.
                foreach (PivotGridGroup group in PivotGrid.Groups) {
                    PivotGroup pivotGroup = group as PivotGroup;
                    if (pivotGroup != null && pivotGroup.Name == value)
                        pivotGroup.Add(this);
                }
            }
        }

        /// <summary>
        /// 字段名字。
        /// </summary>
        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public PivotField() { }
    }
}
