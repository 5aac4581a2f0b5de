/*
 * Contract for a wizard action: a title, Id, NextId, message, and Do and Undo operations.
 */
namespace IxmeTor.ConfigWizard
{
  public interface IAction
  {
    string Title { get; set; }
    string Id { get; }
    string NextId { get; }
    string Message { get; set; }
    void Do();
    void Undo();
  }
}
