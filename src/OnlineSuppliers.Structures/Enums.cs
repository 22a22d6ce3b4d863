/*
 * Numbers the eight supplier interface kinds 1 to 8 inside an Enums container class, so no named
 * member has value 0.
 */
namespace OnlineSuppliers.Structures
{
    public class Enums
    {
        public enum SupplierInterfaces
        {
            Dostawca1 = 1,
            Dostawca2 = 2,
            Dostawca3 = 3,
            Dostawca4 = 4,
            Dostawca5 = 5,
            Dostawca6 = 6,
            Dostawca7 = 7,
            Dostawca8 = 8,
        }
    }
}
