/*
 * Loads a named value list from the rails service under "valuelist" and turns each element of its
 * "items" array into a ValueListItem. Each item carries a value, text, image name, status and the
 * list's type name, which defaults to "System.String" when the JSON has no "type".
 */
using System;
using System.Collections.Generic;
using Nii.JSON;
using Framework.ClientComponents;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
    public class ValueList
    {
        private List<ValueListItem> items = new List<ValueListItem>();
        private IRailsService railsService = ServiceRepository.Instance.GetService<IRailsService>();
        private string valueType = "System.String";

        public ValueList(string name)
        {
            JSONObject json = railsService.Get("valuelist", name);
            valueType = json.optString("type", "System.String");
            JSONArray jsonArray = json.optJSONArray("items");
            // All items share the type read once above, and they keep the order of the JSON array.
            for (int i = 0; i < jsonArray.Count; i++)
            {
                JSONObject item = jsonArray.optJSONObject(i);
                ValueListItem valueListItem = new ValueListItem(item.optString("value"), item.optString("text"), item.optString("image"), valueType);
                valueListItem.Status = item.optString("status");
                items.Add(valueListItem);
            }
        }

        public string ValueType
        {
            get {
                return valueType;
            }
            set
            {
                // Changing ValueType later does not affect items already built, because each item
                // stored its own copy of the type name.
                valueType = value;
            }
        }

        public List<ValueListItem> Items
        {
            get
            {
                return items;
            }
        }
    }
}
