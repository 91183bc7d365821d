// Stand-in for the maker's EVVEREL.Licensing.Models.ProductSeatVersion: how the licence server counts a product's seats.
namespace EVVEREL.Licensing.Models
{
    public enum ProductSeatVersion
    {
        V1
    }
}
