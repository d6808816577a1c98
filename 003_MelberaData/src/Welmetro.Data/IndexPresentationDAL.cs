/*
 * Loads the four data sets for the index page (sliders, advertising, main leaders and products),
 * each from its own parameterless stored procedure mapped by Dapper onto a presentation type. The
 * methods share no state and can be called in any order. Each one opens its own connection from
 * AppSettings.DefaultConnection and disposes it before returning. Exceptions are caught and
 * dropped, so a caller gets an empty list both when a procedure returns no rows and when the query
 * fails, and cannot tell the two apart.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Entities;
using Welmetro.Data.Interfaces;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System;

namespace Welmetro.Data
{
    public class IndexPresentationDAL : IIndexPresentationDAL
    {
        public List<SlidersPresentation> GetSlidersPresentation()
        {
            // Starting from an empty list means a failed query still hands back a list, never
            // null.
            var response = new List<SlidersPresentation>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // The arguments are no transaction, buffered results and a command timeout of
                    // 0, which ADO.NET treats as no time limit. Dapper opens the closed connection
                    // itself, and ToList reads every row before the using block disposes the
                    // connection.
                    response = sqlConnection.Query<SlidersPresentation>("[dbo].[usp_GetSlidersForIndex]", null, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

        public List<AdvertisingPresentation> GetAdvertisingsPresentation()
        {
            var response = new List<AdvertisingPresentation>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    response = sqlConnection.Query<AdvertisingPresentation>("[dbo].[usp_GetAdvertisingForIndex]", null, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

        public List<MainLeadersPresentation> GetMainLeadersPresentation()
        {
            var response = new List<MainLeadersPresentation>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    response = sqlConnection.Query<MainLeadersPresentation>("[dbo].[usp_GetMainLeadersForIndex]", null, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

        public List<ProductsIndexPresentation> GetProductsIndexPresentation()
        {
            var response = new List<ProductsIndexPresentation>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    response = sqlConnection.Query<ProductsIndexPresentation>("[dbo].[usp_GetProductsIndexForIndex]", null, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (System.Exception ex)
            {
            }
            return response;
        }

    }
}
