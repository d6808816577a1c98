/*
 * Carries the patron name text for a patron drop-down lookup.
 */
namespace Welmetro.Entities.Request
{
    public class RequestGetDropDownPatron
    {
        public string NamePatron { get; set; }
    }
}
