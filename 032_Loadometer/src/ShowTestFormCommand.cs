using Framework.Kernel;

namespace Loadometer
{
    /// <summary>
    /// Opens the weighbridge test form (choose scale type, port and rate, read, save the results).
    /// </summary>
    public class ShowTestFormCommand : AbstractCommand
    {
        public override void Run()
        {
            using (TestForm f = new TestForm())
            {
                f.ShowDialog();
            }
        }
    }
}
