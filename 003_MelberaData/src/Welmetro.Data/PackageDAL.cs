/*
 * Reads client package data through three stored procedures: a user's discount, a user's package
 * id, and the package list used when editing a user. Each method opens its own connection. The two
 * per-user lookups return the first column of the first row, or 0 when the procedure returns no
 * row.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Welmetro.Data
{
    public class PackageDAL : IPackageDAL
    {
        /// <summary>
        /// The discount is read as a double. A user with no row yields 0, which is the same value
        /// as a zero discount.
        /// </summary>
        public double GetDiscountClient(int userId)
        {
            double Discount = 0;
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@UserId", userId);

                    Discount = dbConexion.Query<double>(
                       sql: "[dbo].[usp_GetDiscountClient]",
                       param: paramt,
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return Discount;
        }
        /// <summary>
        /// Looks up the package id for userId and returns 0 when no row comes back.
        /// </summary>
        public int GetPackageIdClient(int userId)
        {
            int PackageIdResult = 0;
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var paramt = new DynamicParameters();
                    paramt.Add("@UserId", userId);

                    PackageIdResult = dbConexion.Query<int>(
                       sql: "[dbo].[usp_GetPackageIdClient]",
                       param: paramt,
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return PackageIdResult;

        }

        /// <summary>
        /// Takes no parameters, so no DynamicParameters object is built. Rows map to
        /// PackageForUserEdit properties by column name.
        /// </summary>
        public List<PackageForUserEdit> GetAllPackagesForUserEdit()
        {
            List<PackageForUserEdit> Result = new List<PackageForUserEdit>();
            try
            {
                using (var dbConexion = new SqlConnection(AppSettings.DefaultConnection))
                {
                    Result = dbConexion.Query<PackageForUserEdit>(
                       sql: "[dbo].[usp_GetAllPackagesForUserEdit]",
                       commandTimeout: 0,
                       commandType: System.Data.CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return Result;
        }
    }
}
