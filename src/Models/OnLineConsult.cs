/*
 * A logic-free property bag for one online consultation and its reply; Age and ReplayDoctor are
 * ints, and every time field is a string.
 */
namespace Models
{
    public class OnLineConsult
    {
        public int Id { get; set; }
        public string CName { get; set; }
        public string Sex { get; set; }
        public int Age { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string DiseaseTime { get; set; }
        public string ContinueTime { get; set; }
        public string ConsultTime { get; set; }
        public string DiseaseDes { get; set; }
        public string Cure { get; set; }
        /// <summary>
        /// ReplayDoctor is a plain int, not an object reference as Doctor.H_Offic is.
        /// </summary>
        public int ReplayDoctor { get; set; }
        public string ReplayTime { get; set; }
        public string ReplyContent { get; set; }
        public string IsReply { get; set; }
        public string IsUse { get; set; }
        public string B1 { get; set; }
        public string B2 { get; set; }
    }
}
