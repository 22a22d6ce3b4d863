/*
 * Carries one supplier interface record, an id plus the name strings nazwa and nazwa_wysw, set by
 * the constructor yet still publicly settable.
 */
namespace OnlineSuppliers.Structures.Models
{
    public class OnlineSupplierInterfaceDBO
    {
        public OnlineSupplierInterfaceDBO(int interfejs_id, string nazwa, string nazwa_wysw)
        {
            this.interfejs_id = interfejs_id;
            this.nazwa = nazwa;
            this.nazwa_wysw = nazwa_wysw;
        }

        public int interfejs_id { get; set; }
        public string nazwa { get; set; }
        public string nazwa_wysw { get; set; }
    }
}
