/*
 * Supplies location lists for selection: departments, and provinces or districts for an id taken
 * from the request. Each method falls back to an empty list when the data-layer call throws.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using System;
using System.Collections.Generic;

namespace Welmetro.Domain
{
    public class LocationManager
    {
        private readonly ILocationDAL _locationDAL;

        public LocationManager(ILocationDAL locationDAL)
        {
            _locationDAL = locationDAL;
        }

        public List<Department> listDepartment()
        {
            var listDepartment = new List<Department>();
            try
            {
                listDepartment = _locationDAL.GetDepartment();
            }
            catch (Exception)
            {

            }

            return listDepartment;
        }

        public List<Province> listProvince(RequestLocation requestLocation)
        {
            var listProvince = new List<Province>();
            try
            {
                // The request's LocationId is the only value sent to the data layer. A null
                // requestLocation throws inside the try, so it also yields the empty list.
                listProvince = _locationDAL.GetProvince(requestLocation.LocationId);
            }
            catch (Exception)
            {

            }

            return listProvince;
        }

        public List<District> listDistrict(RequestLocation requestLocation)
        {
            var listDistrict = new List<District>();
            try
            {
                listDistrict = _locationDAL.GetDistrict(requestLocation.LocationId);
            }
            catch (Exception)
            {

            }

            return listDistrict;
        }
    }
}
