/*
 * A pivot grid group that carries its own Name so that fields can find it, and whose Add passes a
 * PivotField on to the base group's Add.
 */
using DevExpress.XtraPivotGrid;

namespace Framework.Rails.Gui.Controls {
    /// <summary>
    /// 透视表的字段组：PivotField的Groups按组名找到它并加入。
    /// </summary>
    public class PivotGroup : PivotGridGroup {
        private string _name;

        /// <summary>
        /// 组名。
        /// </summary>
        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public void Add(PivotField field) {
            base.Add(field);
        }
    }
}
