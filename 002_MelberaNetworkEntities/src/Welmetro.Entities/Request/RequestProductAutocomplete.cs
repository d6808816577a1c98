/*
 * Carries the product name text for an autocomplete lookup.
 */
namespace Welmetro.Entities.Request
{
    public class RequestProductAutocomplete
    {
        public string productName { get; set; }
    }
}
