/*
 * Holds an article's id, name and prefix index string.
 */
namespace OnlineSuppliers.Structures.Models
{
    public class SimpleArticleDBO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PrefixIndex { get; set; }
    }
}
