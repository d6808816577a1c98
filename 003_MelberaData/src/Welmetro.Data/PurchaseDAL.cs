/*
 * Maps purchase operations to SQL Server stored procedures through Dapper. Each public method
 * opens its own SqlConnection from AppSettings.DefaultConnection, copies fields of its argument
 * into a DynamicParameters set, and runs one procedure. It then maps the result to an int, a
 * string, an entity or a list. No state is shared between calls and no transaction spans two
 * methods, so a header saved by SavePurchase stays committed even if a later SavePurchaseDetail
 * call throws. The reads and SaveLog catch any exception and return their starting default (0, an
 * empty list or a new object), while the other writes rethrow.
 */
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace Welmetro.Data
{
    /// <summary>
    /// Implements IPurchaseDAL and holds no fields, so each call is independent of earlier calls
    /// and the methods need no particular order.
    /// </summary>
    public class PurchaseDAL : IPurchaseDAL
    {
        #region Purchase
        /// <summary>
        /// Inserts a purchase header through usp_SavePurchase and returns the first column of the
        /// first row as an int; if the procedure selects no rows, FirstOrDefault yields 0, so 0
        /// means no id came back.
        /// </summary>
        public int SavePurchase(Purchases purchases)
        {
            // If usp_SavePurchase selects a single value of 57, Query<int> yields a one-item list
            // holding 57 and 57 is returned; an exception never reaches the return because the
            // catch rethrows it.
            int id = 0;

            try
            {



                // A new connection is made per call; Dapper opens it for the query, and the using
                // block disposes it when the block ends, even when an exception leaves the block.
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    // Parameter names must match the procedure's declared parameters by name;
                    // Dapper sends a null property value as DBNull.
                    var param = new DynamicParameters();
                    param.Add("@UserId", purchases.UserId);
                    param.Add("@GrossAmount", purchases.GrossAmount);
                    param.Add("@NetAmount", purchases.NetAmount);
                    param.Add("@RealPoints", purchases.RealPoints);
                    param.Add("@PromotionPoints", purchases.PromotionPoints);
                    param.Add("@Quantity", purchases.Quantity);
                    param.Add("@StoreId", purchases.StoreId);
                    param.Add("@StatusPurchase", purchases.StatusPurchase);
                    param.Add("@ShippingStatus", purchases.ShippingStatus);
                    param.Add("@TypePurchaseId", purchases.TypePurchaseId);
                    param.Add("@Receipt", purchases.Receipt);
                    param.Add("@DocumentReceipt", purchases.DocumentReceipt);
                    param.Add("@TypeDocumentReceipt", purchases.TypeDocumentReceipt);
                    param.Add("@TypePayment", purchases.TypePayment);
                    param.Add("@PointsWholesale", purchases.PointsWholesale);
                    // Audit times and users are sent exactly as the caller set them on the entity;
                    // nothing here fills them in.
                    param.Add("@CreationTime", purchases.CreationTime);
                    param.Add("@LastModifierTime", purchases.LastModifierTime);
                    param.Add("@CreationUser", purchases.CreationUser);
                    param.Add("@LastModifierUser", purchases.LastModifierUser);

                    // commandTimeout 0 lets the command run with no time limit, and buffered true
                    // reads every row into memory before the connection is disposed.
                    id = db.Query<int>(
                                        "[dbo].[usp_SavePurchase]",
                                        param: param,
                                        commandTimeout: 0,
                                        commandType: System.Data.CommandType.StoredProcedure,
                                        buffered: true
                                     ).FirstOrDefault();


                }

            }
            catch (Exception ex)
            {
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers see the SqlException or mapping error unchanged.
                throw;
            }
            return id;
        }
        /// <summary>
        /// Inserts one detail line through usp_SavePurchaseDetail and returns the first column of
        /// the first row as a string, or null when the procedure selects no rows; the meaning of
        /// the text is up to the procedure and the caller.
        /// </summary>
        public string SavePurchaseDetail(PurchaseDetail purchaseDetail)
        {
            // The empty start value is always overwritten by the query result, so the method never
            // returns it. A successful call yields the procedure's text or null, and a failure
            // rethrows.
            string message = "";
            try
            {

                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    // PurchaseId is sent as given; nothing in this class ties it to an id from
                    // SavePurchase, so the caller carries that value across the two calls.
                    param.Add("@PurchaseId", purchaseDetail.PurchaseId);
                    param.Add("@ProductId", purchaseDetail.ProductId);
                    param.Add("@Quantity", purchaseDetail.Quantity);
                    param.Add("@SubtotalPoints", purchaseDetail.SubtotalPoints);
                    param.Add("@SubtotalGrossAmount", purchaseDetail.SubtotalGrossAmount);
                    param.Add("@SubtotalPointsNetwork", purchaseDetail.SubtotalPointsNetwork);
                    param.Add("@SubtotalNetAmount", purchaseDetail.SubtotalNetAmount);
                    param.Add("@SubtotalPointsWholesale", purchaseDetail.SubtotalPointsWholesale);
                    message = db.Query<string>(
                                   "[dbo].[usp_SavePurchaseDetail]",
                                   param: param,
                                   commandTimeout: 0,
                                   commandType: System.Data.CommandType.StoredProcedure,
                                   buffered: true
                                ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
                throw;
            }
            return message;

        }
        public int CountPurchaseByUser(RequestPurchasesByUser requestPurchasesByUser)
        {
            int numberRows = 0;
            try
            {
                // Opening happens inside the try, so a bad connection string or an unreachable
                // server ends in the empty catch rather than at the caller.
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@UserId", requestPurchasesByUser.userId);
                    param.Add("@TypePayment", requestPurchasesByUser.TypePayment);
                    param.Add("@StoreId", requestPurchasesByUser.StoreId);
                    param.Add("@StatusPurchase", requestPurchasesByUser.StatusPurchase);

                    // Query<int> maps only the first column; FirstOrDefault takes the first row
                    // and ignores any further rows or result sets.
                    numberRows = db.Query<int>(
                                          "[dbo].[usp_GetCountPurchasesByUser]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            // Returns 0 both when the procedure reports a zero or no row and when an exception was
            // swallowed above; callers cannot tell these apart from the value.
            return numberRows;
        }
        public List<PurchasesByUser> GetPurchasesByUserId(RequestPurchasesByUser requestPurchasesByUser)
        {
            // Starts as an empty list so that a failed query still returns a non-null list; on
            // success the buffered result replaces it.
            List<PurchasesByUser> listPurchase = new List<PurchasesByUser>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@Number", requestPurchasesByUser.number);
                    param.Add("@Size", requestPurchasesByUser.size);
                    param.Add("@UserId", requestPurchasesByUser.userId);
                    param.Add("@TypePayment", requestPurchasesByUser.TypePayment);
                    param.Add("@StoreId", requestPurchasesByUser.StoreId);
                    param.Add("@StatusPurchase", requestPurchasesByUser.StatusPurchase);

                    // Dapper maps result columns to PurchasesByUser properties by name, ignoring
                    // case; columns with no matching property are skipped, and unmatched
                    // properties keep their defaults.
                    listPurchase = db.Query<PurchasesByUser>(
                                          "[dbo].[usp_GetPurchasesByUser]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listPurchase;
        }
        /// <summary>
        /// Counts the detail lines of one purchase; it pairs with GetDetailPurchasesByPurchaseId,
        /// which takes the same id plus a page number and size.
        /// </summary>
        public int CountDetailPurchaseByPurchase(int purchaseId)
        {
            int numberRows = 0;
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", purchaseId);

                    numberRows = db.Query<int>(
                                          "[dbo].[usp_GetCountDetailPurchasesByPurchase]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return numberRows;
        }
        /// <summary>
        /// Reads one page of detail lines for a purchase; number and size are plain ints with no
        /// range check here, so zero or negative values reach the procedure unchanged.
        /// </summary>
        public List<DetailPurchaseByPurchase> GetDetailPurchasesByPurchaseId(int number, int size, int purchaseId)
        {
            List<DetailPurchaseByPurchase> listPurchaseDetail = new List<DetailPurchaseByPurchase>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@Number", number);
                    param.Add("@Size", size);
                    param.Add("@PurchaseId", purchaseId);

                    listPurchaseDetail = db.Query<DetailPurchaseByPurchase>(
                                          "[dbo].[usp_GetPurchasesDetailByPurchase]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listPurchaseDetail;
        }
        /// <summary>
        /// Deletes a purchase through usp_DeletePurchase. Execute returns an affected-row count
        /// that is discarded here, so an id with nothing to delete returns normally unless the
        /// procedure raises an error.
        /// </summary>
        public void DeletePurchase(RequestDeletePurchase requestDeletePurchase)
        {

            try
            {

                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", requestDeletePurchase.purchaseId);
                    db.Execute("[dbo].[usp_DeletePurchase]", param, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }

            }
            catch (Exception ex)
            {
                throw;
            }

        }
        /// <summary>
        /// Stores deposit details for a purchase in one call: image URL, bank, operation number,
        /// payment date and audit fields. Errors are rethrown, so a caller that gets no exception
        /// knows the procedure completed.
        /// </summary>
        public void SavePaymentDeposit(PaymentDepositByPurchaseId paymentDeposit)
        {
            try
            {

                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", paymentDeposit.PurchaseId);
                    param.Add("@ImageUrl", paymentDeposit.ImageUrl);
                    param.Add("@Bank", paymentDeposit.Bank);
                    param.Add("@OperatingNumber", paymentDeposit.OperatingNumber);
                    param.Add("@PaymentDate", paymentDeposit.PaymentDate);
                    param.Add("@CreationTime", paymentDeposit.CreationTime);
                    param.Add("@LastModifierTime", paymentDeposit.LastModifierTime);
                    param.Add("@CreationUser", paymentDeposit.CreationUser);
                    param.Add("@LastModifierUser", paymentDeposit.LastModifierUser);
                    // CountExistPaymentDeposit reads a count for the same purchase id, which a
                    // caller can check before or after this write.
                    db.Execute("[dbo].[usp_SavePaymentDeposit]", param, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);

                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
        #region Administrator
        /// <summary>
        /// Counts purchases for the administrator listing with the same filters as
        /// GetPurchaseForAdmin minus paging; both date strings are parsed before the query runs.
        /// </summary>
        public int CountPurchaseForAdmin(RequestPurchaseForAdmin requestPurchaseForAdmin)
        {
            int numberRows = 0;
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", requestPurchaseForAdmin.purchaseId);
                    param.Add("@UserId", requestPurchaseForAdmin.userId);
                    param.Add("@Names", requestPurchaseForAdmin.names);
                    param.Add("@StatusPurchase", requestPurchaseForAdmin.statusPurchase);
                    // ParseExact with "dd/MM/yyyy" and the invariant culture accepts only a
                    // two-digit day, then a two-digit month, then a four-digit year, separated by
                    // slashes. A month-first value with a day above 12, a missing part or a null
                    // string throws, and the empty catch turns that into a result of 0.
                    param.Add("@StartDate", DateTime.ParseExact(requestPurchaseForAdmin.startDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));
                    // No time part is read, so the end date is sent as midnight at the start of
                    // that day; whether the whole end day is included is decided in SQL.
                    param.Add("@EndDate", DateTime.ParseExact(requestPurchaseForAdmin.endDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));
                    
                    numberRows = db.Query<int>(
                                          "[dbo].[usp_GetCountPurchaseAdministrator]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return numberRows;
        }
        /// <summary>
        /// Reads one page of the administrator listing. The date parsing is the same as in
        /// CountPurchaseForAdmin, so a malformed date string yields an empty list rather than an
        /// error.
        /// </summary>
        public List<PurchasesForAdmin> GetPurchaseForAdmin(RequestPurchaseForAdmin requestPurchaseForAdmin)
        {
            List<PurchasesForAdmin> listPurchaseForAdmin = new List<PurchasesForAdmin>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@Number", requestPurchaseForAdmin.number);
                    param.Add("@Size", requestPurchaseForAdmin.size);
                    param.Add("@PurchaseId", requestPurchaseForAdmin.purchaseId);
                    param.Add("@UserId", requestPurchaseForAdmin.userId);
                    param.Add("@Names", requestPurchaseForAdmin.names);
                    param.Add("@StatusPurchase", requestPurchaseForAdmin.statusPurchase);
                    param.Add("@StartDate", DateTime.ParseExact(requestPurchaseForAdmin.startDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));
                    param.Add("@EndDate", DateTime.ParseExact(requestPurchaseForAdmin.endDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));

                    listPurchaseForAdmin = db.Query<PurchasesForAdmin>(
                                          "[dbo].[usp_GetPurchasesAdministrator]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listPurchaseForAdmin;
        }
        /// <summary>
        /// Loads one purchase for editing by id. When the procedure selects no row, FirstOrDefault
        /// returns null and replaces the new object, so the caller gets null. The new
        /// EditPurchaseAdmin is returned only when an exception stops the query before the
        /// assignment.
        /// </summary>
        public EditPurchaseAdmin GetEditPurchaseForAdmin(RequestEditPurchaseAndDetail requestEditPurchase)
        {
            EditPurchaseAdmin editPurchaseAdmin = new EditPurchaseAdmin();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", requestEditPurchase.purchaseId);

                    editPurchaseAdmin = db.Query<EditPurchaseAdmin>(
                                          "[dbo].[usp_GetEditPurchaseAdministrator]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return editPurchaseAdmin;
        }
        /// <summary>
        /// Counts detail lines for the administrator's edit view; it pairs with
        /// GetPurchaseDetailForAdmin on the same request type.
        /// </summary>
        public int CountPurchaseDetailForAdmin(RequestEditPurchaseAndDetail requestEditPurchase)
        {
            int numberRows = 0;
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", requestEditPurchase.purchaseId);

                    numberRows = db.Query<int>(
                                          "[dbo].[usp_GetCountPurchaseDetailAdministrator]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return numberRows;
        }
        /// <summary>
        /// Reads one page of detail lines for the edit view, using the number, size and purchaseId
        /// of the request.
        /// </summary>
        public List<PurchaseDetailAdmin> GetPurchaseDetailForAdmin(RequestEditPurchaseAndDetail requestDetailPurchase)
        {
            List<PurchaseDetailAdmin> listPurchaseDetailForAdmin = new List<PurchaseDetailAdmin>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@Number", requestDetailPurchase.number);
                    param.Add("@Size", requestDetailPurchase.size);
                    param.Add("@PurchaseId", requestDetailPurchase.purchaseId);

                    listPurchaseDetailForAdmin = db.Query<PurchaseDetailAdmin>(
                                          "[dbo].[usp_GetPurchaseDetailAdministrator]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listPurchaseDetailForAdmin;
        }
        /// <summary>
        /// Writes an administrator's edits to a purchase. CreationTime arrives as a string and is
        /// parsed before Execute opens the connection, so a malformed date throws FormatException
        /// through the rethrow before the procedure runs.
        /// </summary>
        public void UpdatePurchase(RequestUpdatePurchaseAdmin requestUpdatePurchase)
        {
            try
            {

                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", requestUpdatePurchase.PurchaseId);
                    // Only a date is parsed, so the value sent for @CreationTime always carries a
                    // time of midnight.
                    param.Add("@CreationTime", DateTime.ParseExact(requestUpdatePurchase.CreationTime, "dd/MM/yyyy", CultureInfo.InvariantCulture));
                    param.Add("@RealPoints", requestUpdatePurchase.RealPoints);
                    param.Add("@PromotionPoints", requestUpdatePurchase.PromotionPoints);
                    param.Add("@TypePurchaseId", requestUpdatePurchase.TypePurchaseId);
                    param.Add("@StoreId", requestUpdatePurchase.StoreId);
                    param.Add("@TypePayment", requestUpdatePurchase.TypePayment);
                    param.Add("@StatusPurchase", requestUpdatePurchase.StatusPurchase);
                    param.Add("@ShippingStatus", requestUpdatePurchase.ShippingStatus);
                    param.Add("@PointsWholesale", requestUpdatePurchase.PointsWholesale);
                    // The procedure's affected-row count is discarded; an id that matches no row
                    // ends normally unless the procedure raises an error.
                    db.Execute("[dbo].[usp_UpdatePurchaseAdministrator]", param, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }

            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Reads the values used to recalculate points for one purchase. As with
        /// GetEditPurchaseForAdmin, no row yields null, and only an exception leaves the pre-built
        /// empty object.
        /// </summary>
        public DataForRecalculationPoints GetDataForRecalculationPoints(int purchaseId)
        {
            DataForRecalculationPoints dataForRecalculationPoints = new DataForRecalculationPoints();
            
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", purchaseId);

                    dataForRecalculationPoints = db.Query<DataForRecalculationPoints>(
                                          "[dbo].[usp_GetDataForRecalculationPoints]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return dataForRecalculationPoints;
        }
        /// <summary>
        /// Lists the purchases to recalculate for a network period id; an id with no rows and a
        /// failed query both produce an empty list.
        /// </summary>
        public List<DataForRecalculationPoints> GetPurchasesForRecalculatePoints(int networkPeriodId)
        {
            List<DataForRecalculationPoints> listCompany = new List<DataForRecalculationPoints>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@NetworkPeriodId", networkPeriodId);
                    listCompany = db.Query<DataForRecalculationPoints>(
                                          "[dbo].[usp_GetPurchasesForRecalculatePoints]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listCompany;
        }
        /// <summary>
        /// Writes a message through usp_SaveLog. Unlike the other writes, it swallows every
        /// exception, so a failure to log never reaches the caller.
        /// </summary>
        public void SaveLog(string messageLog)
        {
            try
            {

                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@MessageLog", messageLog);
                    db.Execute("[dbo].[usp_SaveLog]", param, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Reads purchases for a report over a date range, mapped to the admin listing's row type.
        /// No paging or status filter is sent, so every matching row is loaded into memory at once.
        /// </summary>
        public List<PurchasesForAdmin> GetPurchaseForReport (RequestPurchaseForReport requestPurchaseForReport)
        {
            List<PurchasesForAdmin> listPurchaseForAdmin = new List<PurchasesForAdmin>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", requestPurchaseForReport.purchaseId);
                    param.Add("@UserId", requestPurchaseForReport.userId);
                    // Names is sent exactly as given, null included; how it matches rows is up to
                    // the procedure.
                    param.Add("@Names", requestPurchaseForReport.names);                   
                    param.Add("@StartDate", DateTime.ParseExact(requestPurchaseForReport.startDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));
                    param.Add("@EndDate", DateTime.ParseExact(requestPurchaseForReport.endDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));
                    
                    listPurchaseForAdmin = db.Query<PurchasesForAdmin>(
                                          "[dbo].[usp_GetPurchasesForReport]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listPurchaseForAdmin;
        }
        /// <summary>
        /// Sends exactly the parameters GetPurchaseForReport sends, differing only in the procedure
        /// called and the row type mapped.
        /// </summary>
        public List<DetailPurchasesForReport> GetDetailPurchaseForReport(RequestPurchaseForReport requestPurchaseForReport)
        {
            List<DetailPurchasesForReport> listDetailPurchaseForAdmin = new List<DetailPurchasesForReport>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", requestPurchaseForReport.purchaseId);
                    param.Add("@UserId", requestPurchaseForReport.userId);
                    param.Add("@Names", requestPurchaseForReport.names);
                    param.Add("@StartDate", DateTime.ParseExact(requestPurchaseForReport.startDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));
                    param.Add("@EndDate", DateTime.ParseExact(requestPurchaseForReport.endDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));

                    listDetailPurchaseForAdmin = db.Query<DetailPurchasesForReport>(
                                          "[dbo].[usp_GetDetailPurchasesForReport]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listDetailPurchaseForAdmin;
        }
        /// <summary>
        /// Loads the fields for a deposit message about one purchase; no row gives null, and a
        /// failed query gives a new empty object.
        /// </summary>
        public InformationPurchaseForDepositMail GetInformationForDepositMail(int purchaseId)
        {
            InformationPurchaseForDepositMail information = new InformationPurchaseForDepositMail();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", purchaseId);

                    information = db.Query<InformationPurchaseForDepositMail>(
                                          "[dbo].[usp_GetInformationForDepositMail]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return information;
        }
        #endregion
        #region PatronBonus
        /// <summary>
        /// Lists purchases of one commission period from usp_PurchasesForPatronBonus; an empty
        /// period and a failed query both give an empty list.
        /// </summary>
        public List<PurchasesForPatronBonus> GetPurchasesForPatronBonus(int commissionPeriodId)
        {
            List<PurchasesForPatronBonus> listPurchasesForPatronBonus = new List<PurchasesForPatronBonus>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@CommissionPeriodId", commissionPeriodId);

                    listPurchasesForPatronBonus = db.Query<PurchasesForPatronBonus>(
                                          "[dbo].[usp_PurchasesForPatronBonus]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listPurchasesForPatronBonus;
        }
        #endregion
        #region RetirementBonus
        /// <summary>
        /// Same shape as GetPurchasesForPatronBonus, but it calls usp_PurchasesForRetirementBonus
        /// and maps to PurchasesForRetirementBonus.
        /// </summary>
        public List<PurchasesForRetirementBonus> GetPurchasesForRetirementBonus(int commissionPeriodId)
        {
            List<PurchasesForRetirementBonus> listPurchasesForPatronBonus = new List<PurchasesForRetirementBonus>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@CommissionPeriodId", commissionPeriodId);

                    listPurchasesForPatronBonus = db.Query<PurchasesForRetirementBonus>(
                                          "[dbo].[usp_PurchasesForRetirementBonus]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listPurchasesForPatronBonus;
        }
        #endregion
        #region Business       
        /// <summary>
        /// Counts purchases made by a user through usp_GetCountPurchasesMadeByUser; 0 covers no
        /// purchases, no row and a swallowed error alike.
        /// </summary>
        public int CountPurchasesMadeForUser(int userId)
        {
            int countPurchases = 0;
            try
            {

                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@UserId", userId);

                    countPurchases = db.Query<int>(
                                           "[dbo].[usp_GetCountPurchasesMadeByUser]",
                                           param: param,
                                           commandTimeout: 0,
                                           commandType: System.Data.CommandType.StoredProcedure,
                                           buffered: true
                                      ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return countPurchases;
        }
        #endregion

        #region Wholesale with network
        /// <summary>
        /// Counts wholesale purchases for a date range, a store and a names filter. Unlike
        /// GetPurchasesByWholesale, it sends neither userId nor purchaseId, so those request fields
        /// do not narrow this count.
        /// </summary>
        public int CountPurchasesByWholesale(RequestPurchaseByWholesale request)
        {
            int num = 0;
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    // Both dates are parsed before any database work; a value not in
                    // day/month/four-digit-year form throws into the empty catch, and the count
                    // comes back 0.
                    param.Add("@StartDate", DateTime.ParseExact(request.startDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));
                    param.Add("@EndDate", DateTime.ParseExact(request.endDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));
                    param.Add("@StoreId", request.storeId);
                    param.Add("@Names", request.names);



                    num = db.Query<int>(
                                          "[dbo].[usp_GetCountPurchasesByWholesale]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return num;
        }
        /// <summary>
        /// Reads one page of wholesale purchases, filtered by store, user, purchase id, names and
        /// the parsed date range.
        /// </summary>
        public List<PurchasesByWholesale> GetPurchasesByWholesale(RequestPurchaseByWholesale request)
        {
            List<PurchasesByWholesale> listCompany = new List<PurchasesByWholesale>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@Number", request.number);
                    param.Add("@Size", request.size);
                    param.Add("@StoreId", request.storeId);
                    param.Add("@UserId", request.userId);
                    param.Add("@PurchaseId", request.purchaseId);
                    param.Add("@Names", request.names);
                    param.Add("@StartDate", DateTime.ParseExact(request.startDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));
                    param.Add("@EndDate", DateTime.ParseExact(request.endDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));

                    listCompany = db.Query<PurchasesByWholesale>(
                                          "[dbo].[usp_GetPurchasesByWholesale]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listCompany;
        }
        #endregion
        #region Approbe Shipping Status 
        /// <summary>
        /// Runs usp_ApprobeShippingStatusPurchase for one purchase id and returns nothing; the
        /// change made is defined by the procedure, and errors are rethrown.
        /// </summary>
        public void ApprobeShippingStatusPurchase(RequestPurchaseId request)
        {
            try
            {

                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", request.purchaseId);

                    db.Execute("[dbo].[usp_ApprobeShippingStatusPurchase]", param, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }

            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Reads one row of detail for recalculating a single purchase; it returns null when there
        /// is no row and a new empty object when the query throws.
        /// </summary>
        public DetailForIndividualRecalculation GetDetailForIndividualRecalculation(int purchaseId)
        {
            DetailForIndividualRecalculation detail = new DetailForIndividualRecalculation();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", purchaseId);

                    detail = db.Query<DetailForIndividualRecalculation>(
                                          "[dbo].[usp_GetDetailForIndividualRecalculation]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
            }
            return detail;
        }

        /// <summary>
        /// Runs usp_ValidatePurchaseFromViewAdministrator for one purchase id. Unlike the reads, it
        /// rethrows, so the caller learns when the procedure failed.
        /// </summary>
        public void ValidatePurchaseFromViewAdministrator(int purchaseId)
        {
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", purchaseId);

                    db.Execute("[dbo].[usp_ValidatePurchaseFromViewAdministrator]", param, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
        #region Pending Purchase
        /// <summary>
        /// Counts a user's pending purchases; 0 is returned when there are none, when no row comes
        /// back, or after a swallowed exception.
        /// </summary>
        public int CountPurchasesPendingForUser(int userId)
        {
            int num = 0;
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@UserId", userId);



                    num = db.Query<int>(
                                          "[dbo].[usp_CountPurchasesPendingForUser]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return num;
        }
        /// <summary>
        /// Lists wholesale commission rows for a commission period, with the period id as the only
        /// input; any failure yields an empty list.
        /// </summary>
        public List<PurchaseCommissionWholesale> GetRecalculationCommissionWholesale(int commissionPeriodId)
        {
            List<PurchaseCommissionWholesale> listCompany = new List<PurchaseCommissionWholesale>();
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@CommissionPeriodId", commissionPeriodId);
                    listCompany = db.Query<PurchaseCommissionWholesale>(
                                          "[dbo].[usp_GetRecalculationCommissionWholesale]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).ToList();
                }

            }
            catch (Exception ex)
            {
            }
            return listCompany;
        }
        /// <summary>
        /// Returns the count from usp_CountExistPaymentDeposit for a purchase. A value above 0
        /// reflects rows reported by the procedure, but 0 is also returned when the query fails.
        /// </summary>
        public int CountExistPaymentDeposit(int purchaseId)
        {
            int num = 0;
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {

                    var param = new DynamicParameters();
                    param.Add("@PurchaseId", purchaseId);



                    num = db.Query<int>(
                                          "[dbo].[usp_CountExistPaymentDeposit]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return num;
        }
        public int GetCountPendingPurchase(RequestStatusPurchase request)
        {
            int num = 0;
            try
            {
                using (SqlConnection db = new SqlConnection(AppSettings.DefaultConnection))
                {
                    var param = new DynamicParameters();
                    param.Add("@StatusPurchase", request.statusPurchase);

                    // The status value goes through unchanged, null included, and the procedure
                    // decides which rows it matches.
                    num = db.Query<int>(
                                          "[dbo].[usp_GetCountPendingPurchase]",
                                          param: param,
                                          commandTimeout: 0,
                                          commandType: System.Data.CommandType.StoredProcedure,
                                          buffered: true
                                     ).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
            }
            return num;
        }
        #endregion
    }
}
