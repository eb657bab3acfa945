/*
 * Plain settable properties for a case entry, with no logic; only Id, ViewUser and InUser are
 * ints.
 */
namespace Models
{
    public class ImportantCase
    {
        public int Id { get; set; }
        public string ITitle { get; set; }
        public string Description { get; set; }
        public int ViewUser { get; set; }
        public int InUser { get; set; }
        public string InTime { get; set; }
        public string IsUse { get; set; }
        public string B1 { get; set; }
        public string B2 { get; set; }
    }
}
