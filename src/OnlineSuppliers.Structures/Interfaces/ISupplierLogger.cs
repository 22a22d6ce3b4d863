/*
 * Contract for recording an error by supplier number and method name.
 */
namespace OnlineSuppliers.Structures.Interfaces
{
    public interface ISupplierLogger
    {
        void LogError(int supplier, string method, string exceptionMessage);
    }
}
