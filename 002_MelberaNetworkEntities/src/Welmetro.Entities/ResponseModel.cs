/*
 * Generic wrapper that puts any result under a single data property.
 */
namespace Welmetro.Entities
{
    public class ResponseModel<T>
    {
        public T data { get; set; }
    }
}
