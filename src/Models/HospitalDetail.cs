/*
 * Plain settable properties describing a hospital, with no logic or validation.
 */
namespace Models
{
    public class HospitalDetail
    {
        public int Id { get; set; }
        public string HName { get; set; }
        public string Address { get; set; }
        public string AddressPath { get; set; }
        public string Phone { get; set; }
        public string QQ { get; set; }
        public string Contacter { get; set; }
        public string Email { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// HospitalMeg here is a plain string, not the HospitalMeg class.
        /// </summary>
        public string HospitalMeg { get; set; }
        public int InUser { get; set; }
        public string InTime { get; set; }
        public string IsUse { get; set; }
        public string B1 { get; set; }
        public string B2 { get; set; }
    }
}
