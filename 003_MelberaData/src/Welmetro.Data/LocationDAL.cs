/*
 * Serves a three-level location lookup: departments with no parameters, provinces filtered by a
 * department id, and districts filtered by a province id. A caller walks the levels in that order,
 * passing the id chosen at the level above. Each method opens its own connection and returns an
 * empty list on any exception.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System;

namespace Welmetro.Data
{
    public class LocationDAL : ILocationDAL
    {
        public List<Department> GetDepartment()
        {
            var response = new List<Department>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // Any failure leaves the starting empty list in place.
                    response = sqlConnection.Query<Department>("[dbo].[usp_GetDepartment]", null, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// The id is passed to the procedure unchecked, so 0 or negative values reach the database
        /// as they are. An unmatched id and a failed query both yield an empty list.
        /// </summary>
        public List<Province> GetProvince(int departmentId)
        {
            var response = new List<Province>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@DepartmentId", departmentId);

                    response = sqlConnection.Query<Province>("[dbo].[usp_GetProvinceByDepartment]", parameters, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

        /// <summary>
        /// Works the same way as GetProvince one level down, keyed by the province id taken from a
        /// province row.
        /// </summary>
        public List<District> GetDistrict(int provinceId)
        {
            var response = new List<District>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@ProvinceId", provinceId);

                    response = sqlConnection.Query<District>("[dbo].[usp_GetDistrictByProvince]", parameters, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

    }
}
