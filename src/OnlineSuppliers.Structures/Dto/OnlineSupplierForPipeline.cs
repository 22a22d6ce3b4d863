/*
 * Pairs a contractor id with its priority in a branch's order pipeline.
 */
namespace OnlineSuppliers.Structures.Dto
{
    public class OnlineSupplierForPipeline
    {
        public int ContractorId { get; set; }
        public int OrderPriority { get; set; }
    }
}
