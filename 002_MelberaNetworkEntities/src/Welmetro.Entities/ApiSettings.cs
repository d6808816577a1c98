/*
 * Holds the admin client's settings for reaching the back-end API: one AuthToken plus one endpoint
 * address for each remote operation. The addresses cover commission and network periods, purchases
 * and their reports, products, information files, committee movements, available balances,
 * location lookups and the bonus and points recalculations. Every member is a plain string with a
 * public setter and no default. An entry nobody sets stays null, and nothing here checks that an
 * address is present or well formed.
 */
namespace Welmetro.Entities
{
    // Sección ApiSettings del appsettings.json del cliente de administración
    public class ApiSettings
    {
        /// <summary>
        /// This is the only member that is not an address, and it stays null unless the settings
        /// set it.
        /// </summary>
        public string AuthToken { get; set; }
        public string UrlCreateCommissionPeriod { get; set; }
        public string UrlCreateNetworkPeriod { get; set; }
        public string UrlDeleteInformationFiles { get; set; }
        public string UrlDeletePromotionAmount45 { get; set; }
        public string UrlDeletePurchase { get; set; }
        /// <summary>
        /// This is one of six recalculation addresses; the other five sit together further down
        /// under the Recalculation prefix, and each is configured separately.
        /// </summary>
        public string UrlGeneralRecalculationRange { get; set; }
        public string UrlGenerateDetailPurchaseReport { get; set; }
        public string UrlGeneratePurchaseReport { get; set; }
        public string UrlGetAllPackagesForUserEdit { get; set; }
        public string UrlGetAvailableBalanceForAdmin { get; set; }
        /// <summary>
        /// The spelling Comission, with one m, is part of the name. If this class is filled from
        /// configuration by property name, changing it here also means renaming the key in the
        /// settings file.
        /// </summary>
        public string UrlGetComissionPeriodForComission { get; set; }
        public string UrlGetCommissionPeriodActive { get; set; }
        public string UrlGetCommissionPeriodDetailForAdmin { get; set; }
        public string UrlGetCommissionPeriodForAdmin { get; set; }
        public string UrlGetCountPendingPurchase { get; set; }
        public string UrlGetDepartmentForAdmin { get; set; }
        public string UrlGetDetailCommissionByCommissionId { get; set; }
        public string UrlGetDetailInformationFilesForAdmin { get; set; }
        public string UrlGetDetailMovementOfCommittees { get; set; }
        public string UrlGetDetailPromotionAmount45 { get; set; }
        public string UrlGetDistrictForAdmin { get; set; }
        public string UrlGetDropDownProduct { get; set; }
        public string UrlGetInformationFilesForAdmin { get; set; }
        public string UrlGetListFileType { get; set; }
        public string UrlGetMovementOfCommitteesForAdmin { get; set; }
        public string UrlGetMovementOfCommitteesForReport { get; set; }
        public string UrlGetNetworkPeriodActive { get; set; }
        public string UrlGetNetworkPeriodDetailForAdmin { get; set; }
        public string UrlGetNetworkPeriodForAdmin { get; set; }
        public string UrlGetNetworkPeriodForMLM { get; set; }
        public string UrlGetProductForEdit { get; set; }
        public string UrlGetPromotionAmount45Admin { get; set; }
        public string UrlGetProvinceForAdmin { get; set; }
        public string UrlGetPurchaseDetailForAdmin { get; set; }
        public string UrlGetReportGeneralCommission { get; set; }
        public string UrlGetReportNetworkWithCommission { get; set; }
        public string UrlGetUserCommissionForAdmin { get; set; }
        public string UrlGetUserNetworkForAdmin { get; set; }
        /// <summary>
        /// This name also carries the Comission and Tobe spellings, so the same exact-name matching
        /// applies.
        /// </summary>
        public string UrlInsertComissionTobeReceived { get; set; }
        public string UrlInsertInformationFiles { get; set; }
        public string UrlInsertPromotionAmount45 { get; set; }
        public string UrlListAllNetworkPeriod { get; set; }
        /// <summary>
        /// The login address is stored like every other endpoint, and nothing here marks which
        /// calls need AuthToken.
        /// </summary>
        public string UrlLogin { get; set; }
        public string UrlProductForAdmin { get; set; }
        public string UrlPurchaseEditForAdmin { get; set; }
        public string UrlPurchaseForAdmin { get; set; }
        public string UrlRecalculationCommissionWholesale { get; set; }
        public string UrlRecalculationPatronBonus { get; set; }
        public string UrlRecalculationRTIBonus { get; set; }
        public string UrlRecalculationRetirementBonus { get; set; }
        public string UrlRecalculationsPoints { get; set; }
        public string UrlSaveMovementOfCommitteesForAdmin { get; set; }
        public string UrlTypePaymentsForEditPurchase { get; set; }
        public string UrlTypePurchasesForEditPurchase { get; set; }
        public string UrlUpdateAvailableBalance { get; set; }
        public string UrlUpdateCommissionPeriod { get; set; }
        public string UrlUpdateCommissionUserByCommissionId { get; set; }
        public string UrlUpdateInformationFiles { get; set; }
        public string UrlUpdateMovementOfCommitteesForAdmin { get; set; }
        public string UrlUpdateNetworkPeriod { get; set; }
        public string UrlUpdatePromotionAmount45 { get; set; }
        public string UrlUpdatePurchaseForAdmin { get; set; }
        public string UrlValidatePurchaseFromViewAdministrator { get; set; }
    }
}
