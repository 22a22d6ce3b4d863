/*
 * Contract for reading and saving a contractor's supplier configuration, as a string or a
 * SupplierConfiguration keyed by contractor and branch, plus interface id and FTP access data.
 */
using OnlineSuppliers.Structures.Dto;

namespace OnlineSuppliers.Structures.Interfaces
{
    public interface ISupplierDbConfiguration
    {
        string GetSupplierConfigurationForContractor(int contractorId);
        string GetSupplierConfiguration(int contractorId, int branchId);
        SupplierConfiguration GetSupplierConfigurationObject(int contractorId, int branchId);
        int GetSupplierInterfaceId(int contractorId);
        string[] GetSupplierFTPAccessData(int contractorId);
        void SaveSupplierConfiguration(int contractorId, string configuration);
    }
}
