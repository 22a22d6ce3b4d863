/*
 * Holds a supplier's account and Motonet numbers with main and backup WCF service URL strings.
 */
namespace OnlineSuppliers.Structures.Models
{
    public class OnlineSupplier
    {
        public string AccountNumber { get; set; }
        public string MotonetNumber { get; set; }
        public string WCFUrlAddressMain { get; set; }
        public string WCFUrlAddressBackup { get; set; }
    }
}
