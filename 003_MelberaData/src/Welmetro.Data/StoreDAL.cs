/*
 * Wraps a set of SQL Server stored procedures for stores with Dapper. Each method opens its own
 * connection from AppSettings.DefaultConnection, sends its arguments as named parameters and
 * disposes the connection when done. The read methods map result rows onto entity classes by
 * column name. When a read query fails, they swallow the exception and return the default value
 * prepared before the try. The write methods pass any exception on to the caller. No state is kept
 * between calls, and every command runs with a timeout of 0, which means no limit.
 */
using System;
using System.Collections.Generic;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Dapper;
using Welmetro.Entities;
using System.Data.SqlClient;
using Welmetro.Entities.Request;
using System.Linq;
using System.Data;

namespace Welmetro.Data
{
    public class StoreDAL : IStoreDAL
    {
        /// <summary>
        /// Takes no arguments. A failed query and a procedure that returns no rows both give an
        /// empty list, so the caller cannot tell them apart.
        /// </summary>
        public List<StoresForShopping> GetStoresForShopping()
        {
            var store = new List<StoresForShopping>();

            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {
                    store = cnx.Query<StoresForShopping>("[dbo].[usp_GetStoresForShopping]", commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {

            }
            return store;
        }

        /// <summary>
        /// Works like GetStoresForShopping but calls usp_GetAllStoresDropDown and maps its rows
        /// onto the same StoresForShopping type.
        /// </summary>
        public List<StoresForShopping> GetAllStoresDropDown()
        {
            var store = new List<StoresForShopping>();

            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {
                    store = cnx.Query<StoresForShopping>("[dbo].[usp_GetAllStoresDropDown]", commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {

            }
            return store;
        }

        public InformationWholesale GetIndexInformationWholesale(int storeId)
        {
            InformationWholesale obj = new InformationWholesale();
            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters parameters = new DynamicParameters();
                    parameters.Add("@StoreId", storeId);

                    // FirstOrDefault keeps only the first row. With no rows it yields null, which
                    // replaces the empty object made above, while an exception leaves that empty
                    // object in place.
                    obj = cnx.Query<InformationWholesale>("[dbo].[usp_GetIndexInformationWholesale]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return obj;
        }


        /// <summary>
        /// Behaves like GetIndexInformationWholesale: it returns the first row, null when there are
        /// no rows, or a blank InformationWholesaleProfile when the query throws.
        /// </summary>
        public InformationWholesaleProfile GetInformationWholesaleProfile(int storeId)
        {
            InformationWholesaleProfile obj = new InformationWholesaleProfile();
            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters parameters = new DynamicParameters();
                    parameters.Add("@StoreId", storeId);

                    obj = cnx.Query<InformationWholesaleProfile>("[dbo].[usp_GetInformationWholesaleProfile]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return obj;
        }

        /// <summary>
        /// Sends storeId and eight profile fields of data to usp_UpdateInformationWholesaleProfile.
        /// The affected-row count returned by Execute is discarded.
        /// </summary>
        public void UpdateInformationWholesaleProfile(RequestInformationWholesaleProfile data)
        {
            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters parameters = new DynamicParameters();
                    parameters.Add("@StoreId", data.storeId);
                    parameters.Add("@Address", data.address);
                    parameters.Add("@Phone", data.phone);
                    parameters.Add("@Mail", data.mail);
                    parameters.Add("@DelegateName", data.delegateName);
                    parameters.Add("@RUC", data.ruc);
                    parameters.Add("@Bank", data.bank);
                    parameters.Add("@BankAccount", data.bankAccount);
                    parameters.Add("@InterbankAccount", data.interbankAccount);

                    cnx.Execute("[dbo].[usp_UpdateInformationWholesaleProfile]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                // The bare throw keeps the original stack trace, so SQL and connection errors
                // reach the caller, unlike in the read methods.
                throw;
            }
        }

        /// <summary>
        /// Returns the single integer that the procedure selects for the given store name.
        /// FirstOrDefault turns an empty result into 0, and a failed query also leaves 0.
        /// </summary>
        public int GetCountStoreForAdmin(string storeName)
        {
            int count = 0;
            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters parameters = new DynamicParameters();
                    parameters.Add("@StoreName", storeName);

                    count = cnx.Query<int>("[dbo].[usp_GetCountStoreForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return count;
        }

        /// <summary>
        /// Passes request.number, request.size and request.storeName unchanged and checks none of
        /// them. A null request throws inside the try, so it also yields the empty list.
        /// </summary>
        public List<StoreForAdmin> GetStoreForAdmin(RequestStoreForAdmin request)
        {
            var list = new List<StoreForAdmin>();
            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {

                    DynamicParameters parameters = new DynamicParameters();
                    parameters.Add("@Number", request.number);
                    parameters.Add("@Size", request.size);
                    parameters.Add("@StoreName", request.storeName);

                    // Each returned row becomes one StoreForAdmin, kept in the order the procedure
                    // returns them.
                    list = cnx.Query<StoreForAdmin>("[dbo].[usp_GetStoreForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {

            }
            return list;
        }

        /// <summary>
        /// Returns null when usp_DetailStoreForAdmin finds no row for storeId, and an empty
        /// StoreDetailForAdmin when the query throws.
        /// </summary>
        public StoreDetailForAdmin DetailStoreForAdmin(int storeId)
        {
            StoreDetailForAdmin obj = new StoreDetailForAdmin();
            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {

                    DynamicParameters parameters = new DynamicParameters();
                    parameters.Add("@StoreId", storeId);

                    obj = cnx.Query<StoreDetailForAdmin>("[dbo].[usp_DetailStoreForAdmin]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return obj;
        }

        /// <summary>
        /// Passes the twelve fields of data to usp_SaveStore. The creation time and creation user
        /// come from the caller and are not set here.
        /// </summary>
        public void SaveStore(SaveStore data)
        {
            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters parameters = new DynamicParameters();
                    parameters.Add("@StoreName", data.storeName);
                    parameters.Add("@Address", data.address);
                    parameters.Add("@Reference", data.reference);
                    parameters.Add("@Latitude", data.latitude);
                    parameters.Add("@Longitude", data.longitude);
                    parameters.Add("@Phone", data.phone);
                    parameters.Add("@Mail", data.mail);
                    parameters.Add("@CreationTime", data.creationTime);
                    parameters.Add("@CreationUser", data.creationUser);
                    parameters.Add("@OrderList", data.orderList);
                    parameters.Add("@Active", data.active);
                    parameters.Add("@IsWarehouse", data.isWarehouse);

                    cnx.Execute("[dbo].[usp_SaveStore]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                // Rethrown so the caller learns that the save failed. No store id is returned.
                throw;
            }
        }

        public void UpdateStore(UpdateStore data)
        {
            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters parameters = new DynamicParameters();
                    parameters.Add("@StoreId", data.storeId);
                    parameters.Add("@StoreName", data.storeName);
                    parameters.Add("@Address", data.address);
                    parameters.Add("@Reference", data.reference);
                    parameters.Add("@Latitude", data.latitude);
                    parameters.Add("@Longitude", data.longitude);
                    parameters.Add("@Phone", data.phone);
                    parameters.Add("@Mail", data.mail);
                    parameters.Add("@CreationTime", data.creationTime);
                    parameters.Add("@CreationUser", data.creationUser);
                    parameters.Add("@OrderList", data.orderList);
                    parameters.Add("@Active", data.active);
                    parameters.Add("@IsWarehouse", data.isWarehouse);

                    cnx.Execute("[dbo].[usp_UpdateStore]", parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                // As in SaveStore, any failure reaches the caller with its stack trace intact.
                throw;
            }
        }
    }
}
