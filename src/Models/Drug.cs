/*
 * Plain settable properties for a drug, with no behaviour of its own.
 */
namespace Models
{
    public class Drug
    {
        public int Id { get; set; }
        public string DName { get; set; }
        public string DContent { get; set; }
        public string Effect { get; set; }
        public string Usage { get; set; }
        public string Description { get; set; }
        public string ImgURL { get; set; }
        public string BuyURL { get; set; }
        /// <summary>
        /// ViewUser and InUser are the only numeric fields besides Id; every other one is a string.
        /// </summary>
        public int ViewUser { get; set; }
        public int InUser { get; set; }
        public string InTime { get; set; }
        public string IsUse { get; set; }
        public string B1 { get; set; }
        public string B2 { get; set; }
    }
}
