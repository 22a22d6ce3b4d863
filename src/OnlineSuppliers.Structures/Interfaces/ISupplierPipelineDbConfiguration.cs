/*
 * Contract that lists, for one branch, the contractors in its order pipeline with their
 * priorities.
 */
using System.Collections.Generic;
using OnlineSuppliers.Structures.Dto;

namespace OnlineSuppliers.Structures.Interfaces
{
    public interface ISupplierPipelineDbConfiguration
    {
        List<OnlineSupplierForPipeline> GetSuppliersForOrderPipeline(int branchId);
    }
}
