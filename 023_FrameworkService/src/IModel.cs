/*
 * Contract shared by the models: ConvetNull and Optimize take a JSON definition and return the one
 * to use.
 */
using Nii;
using Nii.JSON;

namespace Framework.Service
{
    public interface IModel
    {
        JSONObject ConvetNull(JSONObject obj, string name);

        JSONObject Optimize(JSONObject obj);

        IRailsService RailsService { get; set; }
    }
}
