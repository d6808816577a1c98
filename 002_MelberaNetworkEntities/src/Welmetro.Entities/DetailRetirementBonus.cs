/*
 * Holds retirement bonus amounts for levels one to ten, exposed by CommissionByUser through
 * detailRetirementBonus. It has three levels more than DetailPatronBonus.
 */
namespace Welmetro.Entities
{
    public class DetailRetirementBonus
    {
        public double Level1 { get; set; }
        public double Level2 { get; set; }
        public double Level3 { get; set; }
        public double Level4 { get; set; }
        public double Level5 { get; set; }
        public double Level6 { get; set; }
        public double Level7 { get; set; }
        public double Level8 { get; set; }
        public double Level9 { get; set; }
        public double Level10 { get; set; }
    }
}
