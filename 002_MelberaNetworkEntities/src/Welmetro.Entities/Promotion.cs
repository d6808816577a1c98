/*
 * Declares an empty class with no members.
 */
namespace Welmetro.Entities
{
    public class Promotion
    {
    }
}
