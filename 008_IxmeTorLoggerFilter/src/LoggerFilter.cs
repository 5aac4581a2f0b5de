/*
 * Command filter whose Run returns true for every name and point.
 */
using Framework.Kernel;

namespace IxmeTor.LoggerFilter
{
    public class LoggerFilter : ICommandFilter
    {
        public bool Run(string name, int point)
        {
            return true;
        }
    }
}
