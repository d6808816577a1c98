/*
 * Contract for retail purchases: saving headers and lines, listings for users, administrators,
 * wholesale and reports, deposits, editing, shipping approval, and the data that feeds points,
 * bonus and wholesale commission recalculation.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IPurchaseDAL
    {
        /// <summary>
        /// The header save returns an int, while the detail save below returns a string.
        /// </summary>
        int SavePurchase(Purchases purchases);
        /// <summary>
        /// Returns a string rather than void, so each detail save reports a text result to its
        /// caller.
        /// </summary>
        string SavePurchaseDetail(PurchaseDetail purchaseDetail);
        int CountPurchaseByUser(RequestPurchasesByUser requestPurchasesByUser);
        List<PurchasesByUser> GetPurchasesByUserId(RequestPurchasesByUser requestPurchasesByUser);
        int CountDetailPurchaseByPurchase(int purchaseId);
        /// <summary>
        /// Detail lines are selected by number, size and purchase id, and
        /// CountDetailPurchaseByPurchase gives the total for the same purchase.
        /// </summary>
        List<DetailPurchaseByPurchase> GetDetailPurchasesByPurchaseId(int number, int size, int purchaseId);
        void DeletePurchase(RequestDeletePurchase requestDeletePurchase);
        void SavePaymentDeposit(PaymentDepositByPurchaseId paymentDeposit);
        int CountPurchaseForAdmin(RequestPurchaseForAdmin requestPurchaseForAdmin);
        List<PurchasesForAdmin> GetPurchaseForAdmin(RequestPurchaseForAdmin requestPurchaseForAdmin);
        EditPurchaseAdmin GetEditPurchaseForAdmin(RequestEditPurchaseAndDetail requestEditPurchase);
        /// <summary>
        /// The edit header, the detail count and the detail list all take
        /// RequestEditPurchaseAndDetail.
        /// </summary>
        int CountPurchaseDetailForAdmin(RequestEditPurchaseAndDetail requestEditPurchase);
        List<PurchaseDetailAdmin> GetPurchaseDetailForAdmin(RequestEditPurchaseAndDetail requestDetailPurchase);
        void UpdatePurchase(RequestUpdatePurchaseAdmin requestUpdatePurchase);
        DataForRecalculationPoints GetDataForRecalculationPoints(int purchaseId);
        /// <summary>
        /// Points data is read either for one purchase, through GetDataForRecalculationPoints, or
        /// for a whole network period through this list.
        /// </summary>
        List<DataForRecalculationPoints> GetPurchasesForRecalculatePoints(int networkPeriodId);
        List<PurchasesForAdmin> GetPurchaseForReport(RequestPurchaseForReport requestPurchaseForReport);
        List<DetailPurchasesForReport> GetDetailPurchaseForReport(RequestPurchaseForReport requestPurchaseForReport);
        InformationPurchaseForDepositMail GetInformationForDepositMail(int purchaseId);
        /// <summary>
        /// Patron and retirement bonus inputs are both read for one commission period.
        /// </summary>
        List<PurchasesForPatronBonus> GetPurchasesForPatronBonus(int commissionPeriodId);
        List<PurchasesForRetirementBonus> GetPurchasesForRetirementBonus(int commissionPeriodId);
        int CountPurchasesMadeForUser(int userId);
        int CountPurchasesByWholesale(RequestPurchaseByWholesale request);
        List<PurchasesByWholesale> GetPurchasesByWholesale(RequestPurchaseByWholesale request);
        void ApprobeShippingStatusPurchase(RequestPurchaseId request);
        int CountPurchasesPendingForUser(int userId);
        /// <summary>
        /// Wholesale commission recalculation inputs are also read for one commission period.
        /// </summary>
        List<PurchaseCommissionWholesale> GetRecalculationCommissionWholesale(int commissionPeriodId);
        /// <summary>
        /// Returns an int count of payment deposits for one purchase id.
        /// </summary>
        int CountExistPaymentDeposit(int purchaseId);
        int GetCountPendingPurchase(RequestStatusPurchase request);
        DetailForIndividualRecalculation GetDetailForIndividualRecalculation(int purchaseId);
        void ValidatePurchaseFromViewAdministrator(int purchaseId);
    }
}
