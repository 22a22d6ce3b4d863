/*
 * Parses two integers from the arguments and builds an OnlineSupplierDBO that is active, with
 * price checking, document download and order creation on, automatic ordering off at priority 0,
 * and a JSON connection string. It inserts that record, then queries suppliers by the price-check
 * permission and reads the contractor's configuration string.
 */
using System;
using DalraRo.OnlineSuppliers.Infrastructure.Repositories;
using OnlineSuppliers.Infrastructure.Repositories;
using OnlineSuppliers.Structures.Models;

namespace Example
{
    // Adds a contractor as an online supplier, then prints what the repositories read back.
    // Usage: dotnet run --project example -- <contractor id> <interface id>
    public class Program
    {
        public static void Main(string[] args)
        {
            // With fewer than two arguments this throws IndexOutOfRangeException, and non-numeric
            // text makes int.Parse throw FormatException.
            int contractorId = int.Parse(args[0]), interfaceId = int.Parse(args[1]);
            var repository = new OnlineSupplierRepository();
            repository.InsertSupplier(new OnlineSupplierDBO(contractorId, interfaceId, null, null, null, true, true, true, true, false, 0,
                @"{""WS1"": ""https://ws.supplier.test/orders"", ""Login"": ""shop""}", null, null, null, null, 0));

            Console.WriteLine("Suppliers allowed to check prices:");
            // The enum is cast to int, so the repository receives its numeric value, which is 0
            // for SprawdzajStanCene.
            foreach (var supplier in repository.GetListOfSuppliersByActionPermission((int)ActionPermission.SprawdzajStanCene))
                Console.WriteLine($"  {supplier.kontr_id} {supplier.skrot} {supplier.nazwa} (interface {supplier.interfejs_id}: {supplier.nazwa_interfejsu})");
            Console.WriteLine("Configuration of contractor " + contractorId + ":");
            Console.WriteLine("  " + new OnlineSupplierConfigurationRepository().GetSupplierConfigurationForContractor(contractorId));
        }
    }
}
