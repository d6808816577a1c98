/*
 * Contract for presentation page content: sliders, advertisings, main leaders and products, each
 * read as a list with no parameters.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IIndexPresentationDAL
    {
        List<SlidersPresentation> GetSlidersPresentation();
        List<AdvertisingPresentation> GetAdvertisingsPresentation();
        List<MainLeadersPresentation> GetMainLeadersPresentation();
        List<ProductsIndexPresentation> GetProductsIndexPresentation();
    }
}
