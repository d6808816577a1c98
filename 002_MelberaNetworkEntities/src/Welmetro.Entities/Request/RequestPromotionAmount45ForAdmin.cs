namespace Welmetro.Entities.Request
{
    /// <summary>
    /// Pages promotion records for admins; it carries only page number and size.
    /// </summary>
    public class RequestPromotionAmount45ForAdmin
    {
        public int number { get; set; }
        public int size { get; set; }
    }
}
