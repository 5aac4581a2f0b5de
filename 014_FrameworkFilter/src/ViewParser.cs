/*
 * Describes a view as JSON by fetching it through the IRailsService from ServiceRepository. The
 * result carries the view's filter (defaulting to "default"), its name, an empty note, and the
 * fields of the table keyed by tables[0] in the view's dataset.
 */
using Nii.JSON;
using Framework.ClientComponents;

namespace Framework.Filter
{
    class ViewParser : IParser
    {

        private string view;

        public ViewParser(string view)
        {
            this.view = view;
        }

        public JSONObject Parse()
        {
            JSONObject json = new JSONObject();

            IRailsService service = ServiceRepository.Instance.GetService<IRailsService>();

            JSONObject view = service.Get("view", this.view);
            if (view != null)
            {
                json.put("filter", view.optString("filter", "default"));
                json.put("name", this.view).put("note", "");
                JSONObject dataset = service.Get("dataset", view.optString("dataset", string.Empty));
                // Without a dataset the object is returned without fields. An unknown view gives
                // an empty object.
                if (dataset == null)
                    return json;
                JSONObject tables = dataset.optJSONObject("tables");

                json.put("fields", tables.optJSONObject(tables[0]).optJSONObject("fields"));
            }

            return json;
        }
    }
}
