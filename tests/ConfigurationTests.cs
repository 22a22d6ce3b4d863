/*
 * Tests reading supplier configuration: as JSON per contractor or per branch, as a typed object,
 * and as interface id and file-download data, plus the order-pipeline listing. A supplier with an
 * interface has its JSON taken from dostawa_online_adresy, with ContractorId added. A SelroTro
 * supplier (mpf 'T', no interface) gets JSON built from its two addresses and its main numbers
 * row.
 */
using System.Linq;
using System.Text.Json.Nodes;
using OnlineSuppliers.Infrastructure.Repositories;
using OnlineSuppliers.Structures.Interfaces;
using Xunit;

namespace OnlineSuppliers.Tests
{
    public class ConfigurationTests
    {
        private readonly ISupplierDbConfiguration configuration = new OnlineSupplierConfigurationRepository();

        // A SelroTro (MPF) supplier with no interface: its addresses, and a main and another set of numbers.
        private static void SelroTroSupplier(int kontrId)
        {
            // dos_id, not kontr_id, keys the address and numbers rows.
            var dosId = Db.Supplier(kontrId, interfejsId: null, mpf: "T");
            Db.Exec("UPDATE mbiz.dostawca_online SET adres_ws1 = 'ws1', adres_ws2 = 'ws2' WHERE dos_id = :dosId", new { dosId });
            // Only the row with glowne 'T' (F1, M1, P1) should show up in the configuration.
            Db.Exec(@"INSERT INTO mbiz.dost_online_numery(dos_id, fiks, motonet, pin, glowne)
                      VALUES (:dosId, 'F1', 'M1', 'P1', 'T'), (:dosId, 'F2', 'M2', 'P2', 'N')", new { dosId });
        }

        /// <summary>
        /// Gives null when the key is absent.
        /// </summary>
        private static string Text(JsonNode node, string name) => node[name]?.ToString();

        [Fact]
        public void ReadsAContractorsConfigurationAsJson()
        {
            Db.Supplier(1301, json: @"{""WS1"": ""http://ws/1301"", ""Login"": ""x""}");
            SelroTroSupplier(1302);

            var withInterface = JsonNode.Parse(configuration.GetSupplierConfigurationForContractor(1301));
            // The stored JSON has no ContractorId, so '1301' proves that the read adds it.
            Assert.Equal(("http://ws/1301", "x", "1301"), (Text(withInterface, "WS1"), Text(withInterface, "Login"), Text(withInterface, "ContractorId")));
            var selroTro = JsonNode.Parse(configuration.GetSupplierConfigurationForContractor(1302));
            Assert.Equal(("ws1", "ws2", "F1", "M1", "P1", "1302"), (Text(selroTro, "WS1"), Text(selroTro, "WS2"), Text(selroTro, "Fiks"),
                Text(selroTro, "Motonet"), Text(selroTro, "Pin"), Text(selroTro, "ContractorId")));
            // With no main numbers row left, the SelroTro supplier's configuration becomes null.
            Db.Exec("UPDATE mbiz.dost_online_numery n SET glowne = 'N' FROM mbiz.dostawca_online d WHERE d.dos_id = n.dos_id AND d.kontr_id = 1302");
            Assert.Null(configuration.GetSupplierConfigurationForContractor(1302));
        }

        [Fact]
        public void ReadsAContractorsConfigurationInABranch()
        {
            Db.Supplier(1401, json: @"{""WS1"": ""http://ws/1401"", ""Pin"": ""1234""}");

            // Branch 1 matches the filia default in Db.Supplier.
            var json = JsonNode.Parse(configuration.GetSupplierConfiguration(1401, 1));
            Assert.Equal(("http://ws/1401", "1234", "1401"), (Text(json, "WS1"), Text(json, "Pin"), Text(json, "ContractorId")));
            var configurationObject = configuration.GetSupplierConfigurationObject(1401, 1);
            Assert.Equal(("http://ws/1401", "1234", 1401), (configurationObject.WS1, configurationObject.Pin, configurationObject.ContractorId));
        }

        [Fact]
        public void SelroTroSupplierReadsItsMainNumbersInItsBranch()
        {
            SelroTroSupplier(1451);

            var json = JsonNode.Parse(configuration.GetSupplierConfiguration(1451, 1));
            Assert.Equal(("ws1", "ws2", "F1", "M1", "P1"), (Text(json, "WS1"), Text(json, "WS2"), Text(json, "Fiks"), Text(json, "Motonet"), Text(json, "Pin")));
            var configurationObject = configuration.GetSupplierConfigurationObject(1451, 1);
            Assert.Equal(("ws1", "F1", "M1", "P1", 1451), (configurationObject.WS1, configurationObject.Fiks, configurationObject.Motonet, configurationObject.Pin, configurationObject.ContractorId));
            // A branch with no supplier gives "{}" from this method, where
            // GetSupplierConfigurationForContractor gives null.
            Assert.Equal("{}", configuration.GetSupplierConfiguration(1451, 2));
        }

        [Fact]
        public void UnknownContractorHasNoConfiguration()
        {
            Assert.Null(configuration.GetSupplierConfigurationForContractor(1499));
            Assert.Equal("{}", configuration.GetSupplierConfiguration(1499, 1));
            // An unknown contractor still yields an object, with its fields at their defaults
            // (null strings, ContractorId 0).
            var empty = configuration.GetSupplierConfigurationObject(1499, 1);
            Assert.Equal((null, null, 0), (empty.WS1, empty.Pin, empty.ContractorId));
            Assert.Null(configuration.GetSupplierFTPAccessData(1499));
        }

        [Fact]
        public void ReadsAContractorsInterfaceId()
        {
            Db.Supplier(1501, interfejsId: 7);

            Assert.Equal(7, configuration.GetSupplierInterfaceId(1501));
        }

        [Fact]
        public void ReadsAContractorsFileDownloadAccess()
        {
            Db.Supplier(1601);
            Db.Exec("UPDATE mbiz.dostawca_online SET getfile_url = 'ftp://f', getfile_name = 'ceny.csv', getfile_login = 'u', getfile_password = 'p' WHERE kontr_id = 1601");

            // Returned as an array in the order url, file name, login, password.
            Assert.Equal(new[] { "ftp://f", "ceny.csv", "u", "p" }, configuration.GetSupplierFTPAccessData(1601));
        }

        [Fact]
        public void ListsSuppliersForTheOrderPipelineWithTheirPriority()
        {
            // 1702 has automatic orders off and 1703 is inactive, so only 1701 should remain.
            // Dividing by 100 keeps ids 1700 to 1799, which drops other tests' suppliers.
            Db.Supplier(1701, priority: 4);
            Db.Supplier(1702, flags: "TTTTN", priority: 5);
            Db.Supplier(1703, flags: "NTTTT", priority: 6);

            var suppliers = new OnlineSupplierPipelineRepository().GetSuppliersForOrderPipeline(1).Where(s => s.ContractorId / 100 == 17);
            var supplier = Assert.Single(suppliers);
            Assert.Equal((1701, 4), (supplier.ContractorId, supplier.OrderPriority));
        }
    }
}
