/*
 * Contract for one wizard step: a title, an Id and NextId for chaining, and Do/Undo over shared
 * properties.
 */
namespace IxmeTor.CloseFiscalPeriod.Actions
{
    public interface IAction
    {
        string Title { get; set; }
        string Id { get; }
        string NextId { get; }
        void Do(Framework.Kernel.Properties properties);
        void Undo(Framework.Kernel.Properties properties);
    }
}
