namespace Welmetro.Entities.Request
{
    /// <summary>
    /// Integer decrease and increase, plus a freeStock flag that defaults to false.
    /// </summary>
    public class RequestUpdateStockForAdmin
    {
        public int storeInventoryId { get; set; }
        public int decrease { get; set; }
        public int increase { get; set; }
        public bool freeStock { get; set; }
    }
}
