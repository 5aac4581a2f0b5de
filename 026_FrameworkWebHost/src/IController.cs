/*
 * Gives a controller's name and its properties as a dictionary.
 */
using System.Collections;

namespace Framework.WebHost
{
	public interface IController
	{
		string Name { get; }
		IDictionary Properties{ get; }
	}
}
