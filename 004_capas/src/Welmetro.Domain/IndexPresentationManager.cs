/*
 * Loads the lists shown on the public home page from one data layer. All four methods follow the
 * same pattern: they return the data-layer result, or an empty list when the read throws.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using System;
using System.Collections.Generic;

namespace Welmetro.Domain
{
    public class IndexPresentationManager
    {
        private readonly IIndexPresentationDAL _indexPresentationDAL;

        public IndexPresentationManager(IIndexPresentationDAL indexPresentationDAL)
        {
            _indexPresentationDAL = indexPresentationDAL;
        }

        public List<SlidersPresentation> GetSlidersPresentation()
        {
            // The pre-built empty list is what the caller gets when the read throws. A successful
            // read replaces it, so a null returned by the data layer is passed on as null.
            var listDepartment = new List<SlidersPresentation>();
            try
            {
                listDepartment = _indexPresentationDAL.GetSlidersPresentation();
            }
            catch (Exception)
            {

            }

            return listDepartment;
        }

        public List<MainLeadersPresentation> GetMainLeadersPresentation()
        {
            // Same fallback as GetSlidersPresentation: an empty list on exception, the data-layer
            // result otherwise.
            var listDepartment = new List<MainLeadersPresentation>();
            try
            {
                listDepartment = _indexPresentationDAL.GetMainLeadersPresentation();
            }
            catch (Exception)
            {

            }

            return listDepartment;
        }

        public List<AdvertisingPresentation> GetAdvertisingsPresentation()
        {
            var listProvince = new List<AdvertisingPresentation>();
            try
            {
                listProvince = _indexPresentationDAL.GetAdvertisingsPresentation();
            }
            catch (Exception)
            {

            }

            return listProvince;
        }

        /// <summary>
        /// The products list follows the same rule: empty only when the data-layer call throws.
        /// </summary>
        public List<ProductsIndexPresentation> GetProductsIndexPresentation()
        {
            var listDistrict = new List<ProductsIndexPresentation>();
            try
            {
                listDistrict = _indexPresentationDAL.GetProductsIndexPresentation();
            }
            catch (Exception)
            {

            }

            return listDistrict;
        }
    }
}
