/*
 * Request logging contract: LogRequest returns an int id, and LogResponse takes such an id as
 * requestId.
 */
namespace OnlineSuppliers.Structures.Interfaces
{
    public interface IMessageLogger
    {
        int LogRequest(int method, int supplierInterfaceId, string request, string guid = "", int pbrId = -1);
        void LogResponse(int requestId, string requestResponse);
    }
}
