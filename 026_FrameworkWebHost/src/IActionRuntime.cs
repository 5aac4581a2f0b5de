/*
 * A named action with a directory, run by passing it a hash string.
 */
namespace Framework.WebHost
{
	interface IActionRuntime
	{
		string Name { get; }
		object Run(string hash);
		string Directory { get; }
	}
}
