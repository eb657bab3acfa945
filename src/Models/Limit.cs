/*
 * Four plain properties, no logic, and no Id property.
 */
namespace Models
{
    public class Limit
    {
        public int LimitId { get; set; }
        public string LimitName { get; set; }
        public int ParentId { get; set; }
        public string ToPage { get; set; }
    }
}
