/*
 * Contract for producing a JSON object from a parser's input.
 */
namespace Framework.Filter
{
	internal interface IParser
	{
		Nii.JSON.JSONObject Parse();

	}
}
