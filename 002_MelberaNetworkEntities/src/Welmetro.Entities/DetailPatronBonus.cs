/*
 * Holds patron bonus amounts for levels one to seven, the breakdown attached to CommissionByUser.
 */
namespace Welmetro.Entities
{
    public class DetailPatronBonus
    {
        public double Level1 { get; set; }
        public double Level2 { get; set; }
        public double Level3 { get; set; }
        public double Level4 { get; set; }
        public double Level5 { get; set; }
        public double Level6 { get; set; }
        public double Level7 { get; set; }
    }
}
