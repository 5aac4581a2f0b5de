/*
 * Interface for an object that checks and applies a record's status change and reports errors.
 */
using System.Data;
namespace Framework.Service
{
    public interface IStatus
    {
        bool Changeable(DataRow datarow, string oldStatus, string newStatus);

        void Operate();

        void OperateBill(bool bIsCheck);

        string ErrorMessage
        {
            get;
        }
    }
}
