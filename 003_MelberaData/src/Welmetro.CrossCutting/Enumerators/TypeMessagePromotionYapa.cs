/*
 * Three message kinds, whose values are implicit and start at zero in declaration order.
 */
namespace Welmetro.CrossCutting.Enumerators
{
    public enum TypeMessagePromotionYapa
    {
        PromotionRules,
        PromotionNotActive,
        YapaLimit
    }
}
