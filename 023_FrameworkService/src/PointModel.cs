/*
 * Extends a list of points (items with id, parent_id and name) with generated entries for navbar
 * definitions, their nested items and the view controls they lead to. Optimize keeps the list in
 * _points, and for each item of type navbar, ParseNavbar adds one child item per navbar
 * definition. ParseChileItem then recurses through nested items, and GetControlPoint adds the
 * controls of each item's view. Every new item takes MaxId as its id, and the same number is
 * written back to the definition as point, so deeper items can use it as their parent_id.
 */
using Nii;
using Nii.JSON;

namespace Framework.Service
{
    internal class PointModel : DefaultModel
    {
        public PointModel(IRailsService railsService)
            : base(railsService)
        {
        }

        /// <summary>
        /// _points is set at the start of Optimize and must be set before MaxId is read.
        /// </summary>
        JSONObject _points = null;
        int MaxId
        {
            // The next id is the item count plus one; for example, 3 items give 4. It only grows
            // after a new item is appended, so each caller reads it for both the item and the
            // point before appending.
            get { return this._points.optJSONArray("items").Count + 1; }
        }

        public override Nii.JSON.JSONObject Optimize(Nii.JSON.JSONObject obj)
        {
            this._points = obj;
            var items = this._points.optJSONArray("items");
            // Count is re-read on each pass, so appended items are visited too; they have no type
            // and fall to the default case.
            for (int i = 0; i < items.Count; i++)
            {
                var item = items.optJSONObject(i);
                var type = item.optString("type", string.Empty);
                switch (type)
                {
                    case "navbar":
                        ParseNavbar(item, this._points);
                        break;
                    default:
                        break;
                }
            }
            return base.Optimize(this._points);
        }
        private void ParseNavbar(JSONObject parent, JSONObject obj)
        {
            var nbs = RailsService.Get("navbar");
            for (int i = 0; i < nbs.Count; i++)
            {
                var key = nbs[i];
                var nb = nbs.optJSONObject(key);
                // The navbar item hangs under the navbar point's id, and the navbar definition
                // keeps the same number as its point.
                var nitem = this.Item(this.MaxId, parent.optInt("id"), nb.optString("caption"));
                nb.put("point", this.MaxId);
                obj.optJSONArray("items").put(nitem);
                this.ParseChileItem(nb, obj);
            }
        }
        JSONObject Item(int id, int parent_id, string name)
        {
            return new JSONObject().put("id", id).put("parent_id", parent_id).put("name", name);
        }
        private void ParseChileItem(JSONObject parent, JSONObject obj)
        {
            // Only definitions that already carry a point are expanded; navbar definitions always
            // do after ParseNavbar.
            if (!parent.has("point"))
                return;
            var items = parent.optJSONObject("items");
            if (items == null)
                return;
            for (int i = 0; i < items.Count; i++)
            {
                var key = items[i];
                var item = items.optJSONObject(key);
                // A nested item becomes a point only if it already has a point key, whose value is
                // then replaced by the new id. The recursion goes depth first, so a child's
                // descendants and view controls are numbered before its next sibling.
                if (item.has("point"))
                {
                    var nitem = this.Item(this.MaxId, parent.optInt("point"), item.optString("caption"));
                    item.put("point", this.MaxId);
                    obj.optJSONArray("items").put(nitem);
                    this.ParseChileItem(item, obj);
                    this.GetControlPoint(item, obj);
                }
            }
        }
        private void GetControlPoint(JSONObject parent, JSONObject obj)
        {
            // Items without a view, or naming an unknown view or one without controls, add no
            // control points.
            var view = parent.optString("view", string.Empty);
            if (string.IsNullOrEmpty(view))
                return;
            var vi = RailsService.Get("view", view);
            if (vi != null)
            {
                var controls = vi.optJSONObject("controls");
                if (controls == null)
                    return;
                for (int i = 0; i < controls.Count; i++)
                {
                    var key = controls[i];
                    var item = controls.optJSONObject(key);
                    if (item.has("point"))
                    {
                        var pptys = item.optJSONObject("propertys");
                        // The point's name is the control's Caption property, else its Text, else
                        // empty.
                        var nitem = this.Item(this.MaxId, parent.optInt("point"), pptys.optString("Caption", pptys.optString("Text", string.Empty)));
                        item.put("point", this.MaxId);
                        obj.optJSONArray("items").put(nitem);
                    }
                }
            }
        }
    }
}
