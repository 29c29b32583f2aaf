/*
 * Implemented by content with an integer price.
 */
namespace Database.Metadata
{
    public interface IPriced
    {
        int Price { get; set; }
    }
}
