/*
 * Plain settable properties for a Science entry, with no logic; it has the same shape as
 * ScienceField, with STitle in place of FTitle.
 */
namespace Models
{
    public class Science
    {
        public int Id { get; set; }
        public string STitle { get; set; }
        public string SubHead { get; set; }
        public string Description { get; set; }
        public int ViewUser { get; set; }
        public int InUser { get; set; }
        public string InTime { get; set; }
        public string IsUse { get; set; }
        public string B1 { get; set; }
        public string B2 { get; set; }
    }
}
