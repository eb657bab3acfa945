/*
 * Plain settable properties for a login user; LoginNum is an int, and LastLoginTime is a string
 * rather than a date.
 */
namespace Models
{
    public class HospitalUser
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Pwd { get; set; }
        public int LoginNum { get; set; }
        public string LastLoginTime { get; set; }
        public string IsUse { get; set; }
        public string B1 { get; set; }
        public string B2 { get; set; }
    }
}
