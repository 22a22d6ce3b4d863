/*
 * Holds one contractor's supplier settings as strings plus the contractor id, returned per
 * contractor and branch by GetSupplierConfigurationObject.
 */
namespace OnlineSuppliers.Structures.Dto
{
    public class SupplierConfiguration
    {
        public string WS1 { get; set; }
        public string WS2 { get; set; }
        public string Fiks { get; set; }
        public string Motonet { get; set; }
        public string Pin { get; set; }
        public int ContractorId { get; set; }
    }
}
