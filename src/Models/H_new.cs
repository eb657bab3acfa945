/*
 * Plain settable properties for a news item, with no logic; IsNew and IsUse are strings, not bool.
 */
namespace Models
{
    public class H_new
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string SubHead { get; set; }
        public string MainBody { get; set; }
        public string IsNew { get; set; }
        public int ViewUser { get; set; }
        public int InUser { get; set; }
        public string InTime { get; set; }
        public string IsUse { get; set; }
        public string B1 { get; set; }
        public string B2 { get; set; }
    }
}
