/*
 * Reads and writes promotion data in SQL Server through Dapper. Each method runs one stored
 * procedure on a new connection built from AppSettings.DefaultConnection, and the using block
 * disposes that connection when the method ends. The class keeps no state, so the methods can be
 * called in any order. Each read starts from a default value (an empty object, an empty list or
 * zero) and replaces it with the procedure's result. Most reads discard exceptions and return that
 * default, while GetNumberPromotional45PointsUsed and the insert, update and delete methods
 * rethrow to the caller.
 */
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Welmetro.Data
{
    #region PromotionDAL

    /// <summary>
    /// Has no fields, so nothing carries over between calls; every call opens and disposes its own
    /// connection.
    /// </summary>
    public class PromotionDAL : IPromotionDAL
    {
        #region AdditionalScorePromotion

        /// <summary>
        /// Maps the first row of usp_GetAdditionalScorePromotion onto AdditionalScorePromotion by
        /// column name. If the procedure returns no rows, FirstOrDefault yields null and that null
        /// replaces the empty instance. The empty instance reaches the caller only when the query
        /// throws.
        /// </summary>
        public AdditionalScorePromotion GetAdditionalScorePromotion()
        {
            var data = new AdditionalScorePromotion();
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // The connection is never opened here; Dapper opens a closed connection for
                    // the call and closes it again afterwards. A commandTimeout of 0 means ADO.NET
                    // waits with no time limit.
                    data = connection.Query<AdditionalScorePromotion>(sql: "[dbo].[usp_GetAdditionalScorePromotion]",
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return data;
        }

        #endregion

        #region PromotionAmount45

        /// <summary>
        /// Returns every row the procedure yields. The result is never null: no rows gives an empty
        /// list, and an exception is discarded, leaving the empty list created below.
        /// </summary>
        public List<PromotionAmount45> GetPromotionAmount45()
        {
            var data = new List<PromotionAmount45>();
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    data = connection.Query<PromotionAmount45>(sql: "[dbo].[usp_GetPromotionAmount45]",
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return data;
        }

        /// <summary>
        /// Dapper reads the first column of each row as an int. A failed query and an empty result
        /// both return an empty list, so callers cannot tell them apart.
        /// </summary>
        public List<int> GetProductsIncludePromotion45()
        {
            var data = new List<int>();
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    data = connection.Query<int>(sql: "[dbo].[usp_GetProductsIncludePromotion45]",
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return data;
        }

        /// <summary>
        /// Works the same way as GetProductsIncludePromotion45 but calls a different procedure,
        /// with the same empty-list result on failure.
        /// </summary>
        public List<int> GetProductsExcludedPromotion45()
        {
            var data = new List<int>();
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    data = connection.Query<int>(sql: "[dbo].[usp_GetProductsExcludedPromotion45]",
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return data;
        }

        /// <summary>
        /// Unlike the other scalar reads, this one lets database errors reach the caller. When the
        /// procedure returns no rows, FirstOrDefault gives 0.
        /// </summary>
        public int GetNumberPromotional45PointsUsed(int promotionAmountId, int userId)
        {
            int data = 0;
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();

                    // Dapper passes these as named parameters, so each name must match the stored
                    // procedure's parameter name exactly.
                    param.Add("@PromotionAmountId", promotionAmountId);
                    param.Add("@UserId", userId);

                    data = connection.Query<int>(sql: "[dbo].[usp_GetNumberPromotional45PointsUsed]",
                        param: param,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
            return data;
        }

        /// <summary>
        /// Returns the first column of the first row as a double. No rows and a swallowed exception
        /// both leave 0. For example, a timeout-free but failing call still returns 0.0, which
        /// looks the same as a real zero.
        /// </summary>
        public double GetPointsForPromotionAmount45(int promotionAmountId, int userId)
        {
            double data = 0;
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();

                    param.Add("@PromotionAmountId", promotionAmountId);
                    param.Add("@UserId", userId);

                    data = connection.Query<double>(sql: "[dbo].[usp_GetPointsForPromotionAmount45]",
                        param: param,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return data;
        }

        /// <summary>
        /// Uses the same two parameters as the points lookups but reads an int. Missing rows or any
        /// exception leave the starting value of 0.
        /// </summary>
        public int GetQuantityProductsPromotionAmountByUser(int promotionAmountId, int userId)
        {
            int data = 0;
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();

                    param.Add("@PromotionAmountId", promotionAmountId);
                    param.Add("@UserId", userId);

                    data = connection.Query<int>(sql: "[dbo].[usp_GetQuantityProductsPromotionAmountByUser]",
                        param: param,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return data;
        }

        /// <summary>
        /// Takes only the user id and returns the first value as a double. The result is 0 when
        /// there are no rows or when the call fails.
        /// </summary>
        public double GetPointsUserByCurrentPeriod(int userId)
        {
            double data = 0;
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();

                    param.Add("@UserId", userId);

                    data = connection.Query<double>(sql: "[dbo].[usp_GetPointsUserByCurrentPeriod]",
                        param: param,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return data;
        }

        /// <summary>
        /// Takes no parameters and returns the first value as an int. The result is 0 when there
        /// are no rows or when the call fails.
        /// </summary>
        public int GetCountPromotionAmount45()
        {
            int data = 0;
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    data = connection.Query<int>(sql: "[dbo].[usp_GetCountPromotionAmount45]",
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return data;
        }

        /// <summary>
        /// request.number and request.size go to the procedure unchanged. These reads are inside
        /// the try block, so a null request throws there, the catch discards the exception, and the
        /// method returns an empty list.
        /// </summary>
        public List<PromotionAmount45ForAdmin> GetPromotionAmount45Administrator(RequestPromotionAmount45ForAdmin request)
        {
            var data = new List<PromotionAmount45ForAdmin>();
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();

                    param.Add("@Number", request.number);
                    param.Add("@Size", request.size);

                    data = connection.Query<PromotionAmount45ForAdmin>(sql: "[dbo].[usp_GetPromotionAmount45Administrator]",
                        param: param,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return data;
        }

        /// <summary>
        /// Three outcomes are possible: a null request or a database error returns the empty
        /// PromotionAmount45Detail created below; a procedure with no rows returns null through
        /// FirstOrDefault; otherwise the first row is returned.
        /// </summary>
        public PromotionAmount45Detail GetDetailPromotionAmount45(RequestPromotionAmountId request)
        {
            var data = new PromotionAmount45Detail();
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();

                    param.Add("@PromotionAmountId", request.promotionAmountId);

                    data = connection.Query<PromotionAmount45Detail>(sql: "[dbo].[usp_GetDetailPromotionAmount45]",
                        param: param,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return data;
        }

        /// <summary>
        /// Every value, including CreationTime and CreationUser, comes from the caller; nothing is
        /// filled in here. Execute's affected-row count is ignored, so the caller learns of a
        /// problem only through an exception.
        /// </summary>
        public void InsertPromotionAmount45(RequestInsertPromotionAmount45 request)
        {
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {

                    DynamicParameters param = new DynamicParameters();

                    // The nine parameters follow the request's properties one-to-one and must
                    // match usp_InsertPromotionAmount45's parameter names.
                    param.Add("@PointsEvaluated", request.PointsEvaluated);
                    param.Add("@Quantity", request.Quantity);
                    param.Add("@StartDatePromotionEvaluation", request.StartDatePromotionEvaluation);
                    param.Add("@EndDatePromotionEvaluation", request.EndDatePromotionEvaluation);
                    param.Add("@StartDatePromotionRun", request.StartDatePromotionRun);
                    param.Add("@EndDatePromotionRun", request.EndDatePromotionRun);                    
                    param.Add("@Active", request.Active);
                    param.Add("@CreationTime", request.CreationTime);
                    param.Add("@CreationUser", request.CreationUser);

                    connection.Execute(sql: "[dbo].[usp_InsertPromotionAmount45]",
                        param: param,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                // Rethrowing means a null request or a database failure reaches the caller rather
                // than passing silently.
                throw;
            }
        }

        /// <summary>
        /// The row to change is chosen by PromotionAmountId. The caller supplies the audit values
        /// LastModifierTime and LastModifierUser, and the method ignores Execute's row count.
        /// </summary>
        public void UpdatePromotionAmount45(RequestUpdatePromotionAmount45 request)
        {
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {

                    DynamicParameters param = new DynamicParameters();

                    // The update passes the same fields as the insert plus the id, with
                    // modification audit fields in place of creation ones.
                    param.Add("@PromotionAmountId", request.PromotionAmountId);
                    param.Add("@PointsEvaluated", request.PointsEvaluated);
                    param.Add("@Quantity", request.Quantity);
                    param.Add("@StartDatePromotionEvaluation", request.StartDatePromotionEvaluation);
                    param.Add("@EndDatePromotionEvaluation", request.EndDatePromotionEvaluation);
                    param.Add("@StartDatePromotionRun", request.StartDatePromotionRun);
                    param.Add("@EndDatePromotionRun", request.EndDatePromotionRun);
                    param.Add("@Active", request.Active);
                    param.Add("@LastModifierTime", request.LastModifierTime);
                    param.Add("@LastModifierUser", request.LastModifierUser);

                    connection.Execute(sql: "[dbo].[usp_UpdatePromotionAmount45]",
                        param: param,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes the promotion whose id is in the request. What a delete does inside the database
        /// is up to usp_DeletePromotionAmount45; this code only passes the id.
        /// </summary>
        public void DeletePromotionAmount45(RequestPromotionAmountId request)
        {
            try
            {
                using (var connection = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters param = new DynamicParameters();

                    param.Add("@PromotionAmountId", request.promotionAmountId);                   

                    connection.Execute(sql: "[dbo].[usp_DeletePromotionAmount45]",
                        param: param,
                        commandTimeout: 0,
                        commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null request, propagates to the caller.
                throw;
            }
        }

        #endregion
    }

    #endregion
}
