/*
 * Pairs a supplier id with an integer priority.
 */
namespace OnlineSuppliers.Structures.Models
{
    public class OnlinePriorityDBO
    {
        public int SupplierId { get; set; }
        public int Priority { get; set; }
    }
}
