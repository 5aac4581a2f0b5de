/*
 * Contract that turns a JSON field object into a condition string.
 */
namespace Framework.Filter
{
	internal interface ICondition
	{
		string Build(Nii.JSON.JSONObject field);
	}
}
