/*
 * Adapts the shared message logger to the IMessageLogger contract: every request is logged under
 * the OnlineSuppliers module, and the id returned by LogRequest is the key for logging the
 * matching response through LogResponse.
 */
using SelroTro.MotoDB.MessagesLog;
using OnlineSuppliers.Structures.Interfaces;

namespace OnlineSuppliers.Infrastructure.Loggers
{
    public class SupplierMessageLogger : IMessageLogger
    {
        private readonly MessageLogger messageLogger = new MessageLogger();

        public int LogRequest(int method, int supplierInterfaceId, string request, string guid = "", int pbrId = -1)
        {
            // The supplier interface id and the method code are each passed twice, once as a
            // number and once as its string form.
            return messageLogger.LogRequest(Modules.OnlineSuppliers, supplierInterfaceId,
                supplierInterfaceId.ToString(), method, method.ToString(), guid, pbrId, request);
        }

        public void LogResponse(int requestId, string requestResponse)
        {
            messageLogger.LogResponse(requestId, null, requestResponse);
        }
    }
}
