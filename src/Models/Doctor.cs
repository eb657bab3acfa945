/*
 * A property bag for a doctor row with no logic of its own; Program builds one and hands it to
 * DoctorService.InsertDoctor.
 */
namespace Models
{
    public class Doctor
    {
        public int Id { get; set; }
        public string DName { get; set; }
        public string Sex { get; set; }
        public int H_Offic_Id { get; set; }
        /// <summary>
        /// Nothing here keeps this object in step with H_Offic_Id; Program reads its OName after
        /// GetDoctorById.
        /// </summary>
        public H_Offic H_Offic { get; set; }
        public string Duty { get; set; }
        public string Position { get; set; }
        public string WorkTime { get; set; }
        public string GoodAt { get; set; }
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
