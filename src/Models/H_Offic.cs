/*
 * A logic-free property bag for a department; Program creates one, inserts it, and links doctors
 * to the returned Id.
 */
namespace Models
{
    public class H_Offic
    {
        public int Id { get; set; }
        public string OName { get; set; }
        public string Description { get; set; }
        public string ImgURL { get; set; }
        public int ViewUser { get; set; }
        public int InUser { get; set; }
        public string InTime { get; set; }
        public string IsUse { get; set; }
        public string B1 { get; set; }
        public string B2 { get; set; }
    }
}
