/*
 * Commission logic for users and wholesale stores: reading a user's commission summary,
 * recomputing each bonus type for a commission period, paging admin commission lists and writing
 * two Excel reports. Each bonus recalculation first clears the period's stored values for that
 * bonus and then loads its input rows. The patron, retirement and team bonus runs then walk those
 * rows in parallel, writing one DAL update per qualifying user. Patron and retirement percentages
 * and level minimums are fixed tables built in code, while team bonus rules come from the DAL.
 * Every recalculation reports success as a boolean and turns any exception into false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Newtonsoft.Json;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Melbera.Entities.Request;
using Melbera.Entities;

namespace Welmetro.Domain
{
    public class UserCommissionManager
    {
        private readonly IUserCommissionDAL _userCommissionDAL;
        /// <summary>
        /// Source of the purchase totals that feed the patron, retirement and wholesale
        /// recalculations.
        /// </summary>
        private readonly IPurchaseDAL _purchaseDAL;
        /// <summary>
        /// Used only to store the wholesale commission of each store.
        /// </summary>
        private readonly ICommissionWholesaleDAL _commissionWholesaleDAL;

        public UserCommissionManager(IUserCommissionDAL userCommissionDAL, IPurchaseDAL purchaseDAL, ICommissionWholesaleDAL commissionWholesaleDAL)
        {
            _userCommissionDAL = userCommissionDAL;
            _purchaseDAL = purchaseDAL;
            _commissionWholesaleDAL = commissionWholesaleDAL;
        }

        /// <summary>
        /// Assembles the summary in order. The first DAL call supplies the CommissionId that the
        /// patron and retirement bonus detail queries need, while history and pending commission
        /// are looked up by user id.
        /// </summary>
        public CommissionByUser GetCommissionByUser(RequestUserCommissionByUser request)
        {
            var response = _userCommissionDAL.GetCommissionByUser(request.UserId, request.CommissionPeriodId);
            response.HistoricalCommission = _userCommissionDAL.GetHistoricalCommissionByUser(request.UserId);
            response.DetailPatronBonus = _userCommissionDAL.GetDetailPatronBonus(response.CommissionId);
            response.detailRetirementBonus = _userCommissionDAL.GetDetailRetirementBonusByUser(response.CommissionId);
            response.CommissionToBeCollected = _userCommissionDAL.GetCommissionToBeCollected(request.UserId);
            return response;
        }

        /// <summary>
        /// Clears the period's patron bonus before loading purchases, so the updates written
        /// afterwards are applied to cleared data for that period.
        /// </summary>
        public bool RecalculationPatronBonus(RequestCommissionPeriodId requestRecalculation)
        {
            try
            {
                _userCommissionDAL.CleanPatronBonusByPeriod(requestRecalculation.CommissionPeriodId);

                // Built once per run and only read by the parallel workers.
                var dictionaryPatronBonus = GetDictionaryPatronBonus();

                var purchases = _purchaseDAL.GetPurchasesForPatronBonus(requestRecalculation.CommissionPeriodId);

                // At most five purchase groups run at once, and each issues its own network query
                // and updates. An exception inside the loop reaches the catch below wrapped in an
                // AggregateException, so the method returns false. Nothing here rolls back updates
                // already written by other groups.
                var options = new ParallelOptions { MaxDegreeOfParallelism = 5 };
                Parallel.ForEach(purchases, options, group =>
                {
                    ProcessPatronBonus(group, requestRecalculation.CommissionPeriodId, dictionaryPatronBonus);
                });
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Spreads one buyer's points up their network. usersNetwork[i] is paired with the table
        /// entry for key i and written as level i + 1. A user is paid only when both their RangeId
        /// and PackageId reach that level's minimums. The amount is RealPoints times the
        /// percentage: 100 points at i = 0 gives 100 × 0.6 = 60, written to PatronBonus and Level1
        /// with the other levels at 0.
        /// </summary>
        private void ProcessPatronBonus(PurchasesForPatronBonus purchasesForPatron, int commissionPeriodId, Dictionary<int, DictionaryForPatronBonus> dictionaryPatronBonus)
        {
            var usersNetwork = _userCommissionDAL.GetUserNetworkForPatronBonus(purchasesForPatron.UserId, commissionPeriodId);

            for (int i = 0; i < usersNetwork.Count; i++)
            {
                dictionaryPatronBonus.TryGetValue(i, out DictionaryForPatronBonus getValue);
                // A user who fails the check is skipped without ending the loop, so a deeper user
                // can still be paid. At i = 3 the user needs RangeId ≥ 2 and PackageId ≥ 3 to
                // receive 0.2 of the points.
                if (usersNetwork[i].RangeId >= getValue.RangeId && usersNetwork[i].PackageId >= getValue.PackageId)
                {
                    double calculateBonus = purchasesForPatron.RealPoints * getValue.Percentage;
                    var dataForUpdatePatronBonus = new DataForUpdatePatronBonus
                    {
                        CommissionPeriodId = commissionPeriodId,
                        UserId = usersNetwork[i].UserID,
                        PatronBonus = calculateBonus,
                        Level1 = i == 0 ? calculateBonus : 0,
                        Level2 = i == 1 ? calculateBonus : 0,
                        Level3 = i == 2 ? calculateBonus : 0,
                        Level4 = i == 3 ? calculateBonus : 0,
                        Level5 = i == 4 ? calculateBonus : 0
                    };
                    _userCommissionDAL.UpdatePatronBonusByPeriod(dataForUpdatePatronBonus);
                }
            }
        }

        /// <summary>
        /// Level table for the patron bonus. Keys 0 to 4 map to the first five network positions,
        /// each with its share of RealPoints and its minimum RangeId and PackageId. A new
        /// dictionary is built on each call.
        /// </summary>
        private Dictionary<int, DictionaryForPatronBonus> GetDictionaryPatronBonus() => new()
        {
            { 0, new DictionaryForPatronBonus() { Percentage = 0.6, RangeId = 1, PackageId = 1 } },
            { 1, new DictionaryForPatronBonus() { Percentage = 0.3, RangeId = 1, PackageId = 1 } },
            { 2, new DictionaryForPatronBonus() { Percentage = 0.3, RangeId = 1, PackageId = 2 } },
            { 3, new DictionaryForPatronBonus() { Percentage = 0.2, RangeId = 2, PackageId = 3 } },
            { 4, new DictionaryForPatronBonus() { Percentage = 0.1, RangeId = 3, PackageId = 3 } },
        };

        /// <summary>
        /// Follows the same clear, load and parallel-process flow as the patron bonus, using the
        /// retirement purchases and table.
        /// </summary>
        public bool RecalculationRetirementBonus(RequestCommissionPeriodId requestRecalculation)
        {
            try
            {
                _userCommissionDAL.CleanRetirementBonusByPeriod(requestRecalculation.CommissionPeriodId);

                var dictionaryRetirement = GetDictionaryRetirementBonus();

                var purchases = _purchaseDAL.GetPurchasesForRetirementBonus(requestRecalculation.CommissionPeriodId);
                var options = new ParallelOptions { MaxDegreeOfParallelism = 5 };
                Parallel.ForEach(purchases, options, group =>
                {
                    ProcessRetirementBonus(group, requestRecalculation.CommissionPeriodId, dictionaryRetirement);
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Works like ProcessPatronBonus but checks only RangeId and fills up to nine levels;
        /// Level10 is always written as 0. For example, 200 points at i = 2 pays 200 × 0.30 = 60
        /// into Level3 when that user's RangeId is at least 2.
        /// </summary>
        private void ProcessRetirementBonus(PurchasesForRetirementBonus purchases, int commissionPeriodId, Dictionary<int, DictionaryForRetirementBonus> dictionaryRetirement)
        {
            var usersNetwork = _userCommissionDAL.GetUserNetworkForRetirementBonus(purchases.UserId, commissionPeriodId);

            for (int i = 0; i < usersNetwork.Count; i++)
            {
                dictionaryRetirement.TryGetValue(i, out DictionaryForRetirementBonus getValueRetirement);
                if (usersNetwork[i].RangeId >= getValueRetirement.RangeId)
                {
                    double calculateBonus = purchases.RealPoints * getValueRetirement.Percentage;
                    var dataForUpdateRetirementBonus = new DataForUpdateRetirementBonus
                    {
                        CommissionPeriodId = commissionPeriodId,
                        UserId = usersNetwork[i].UserID,
                        RetirementBonus = calculateBonus,
                        Level1 = i == 0 ? calculateBonus : 0,
                        Level2 = i == 1 ? calculateBonus : 0,
                        Level3 = i == 2 ? calculateBonus : 0,
                        Level4 = i == 3 ? calculateBonus : 0,
                        Level5 = i == 4 ? calculateBonus : 0,
                        Level6 = i == 5 ? calculateBonus : 0,
                        Level7 = i == 6 ? calculateBonus : 0,
                        Level8 = i == 7 ? calculateBonus : 0,
                        Level9 = i == 8 ? calculateBonus : 0,
                        Level10 = 0,
                    };
                    _userCommissionDAL.UpdateRetirementBonusByPeriod(dataForUpdateRetirementBonus);
                }
            }
        }

        /// <summary>
        /// Keys 0 to 8 give the share and minimum RangeId for each network position. From key 2
        /// onward the required range equals the key, so deeper levels need higher ranges.
        /// </summary>
        private Dictionary<int, DictionaryForRetirementBonus> GetDictionaryRetirementBonus() => new()
        {
            { 0, new DictionaryForRetirementBonus() { Percentage = 0.10, RangeId = 1} },
            { 1, new DictionaryForRetirementBonus() { Percentage = 0.20, RangeId = 1} },
            { 2, new DictionaryForRetirementBonus() { Percentage = 0.30, RangeId = 2} },
            { 3, new DictionaryForRetirementBonus() { Percentage = 0.30, RangeId = 3} },
            { 4, new DictionaryForRetirementBonus() { Percentage = 0.20, RangeId = 4} },
            { 5, new DictionaryForRetirementBonus() { Percentage = 0.05, RangeId = 5} },
            { 6, new DictionaryForRetirementBonus() { Percentage = 0.05, RangeId = 6} },
            { 7, new DictionaryForRetirementBonus() { Percentage = 0.05, RangeId = 7} },
            { 8, new DictionaryForRetirementBonus() { Percentage = 0.05, RangeId = 8} },
        };

        /// <summary>
        /// Clears and then refills the RTI bonus for the period entirely through the DAL; no
        /// calculation happens in this class.
        /// </summary>
        public bool RecalculationRTIBonus(RequestCommissionPeriodId requestRecalculation)
        {
            try
            {
                _userCommissionDAL.CleanRTIBonusByPeriod(requestRecalculation.CommissionPeriodId);

                _userCommissionDAL.UpdateRTIBonusByPeriod(requestRecalculation.CommissionPeriodId);
                   
                return true;                
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Page count is the filtered row count divided by size and rounded up, so 21 rows at size
        /// 10 gives 3 pages. Unlike the recalculations, DAL exceptions here propagate to the
        /// caller.
        /// </summary>
        public GetUserCommissionPagination GetUserCommissionForAdmin(RequestUserCommissionForAdmin request)
        {
            var rowCount = _userCommissionDAL.CountCommissionForAdmin(request);
            var countTotal = (double)rowCount / request.size;
            return new GetUserCommissionPagination
            {
                TotalPages = (int)Math.Ceiling(countTotal),
                Page = request.number,
                Size = request.size,
                UserCommissionForAdmin = _userCommissionDAL.GetCommissionForAdmin(request)
            };
        }

        /// <summary>
        /// Writes the period's network-with-commission rows to a new .xlsx under
        /// StaticFiles/ReportCommission, below the process's current directory. It returns only the
        /// file name, so the caller must know that folder to serve the file. The name comes from
        /// local time to the second, and FileMode.Create replaces any existing file with that name.
        /// The folder must already exist, because FileStream does not create directories.
        /// </summary>
        public string GetReportNetworkWithCommission(RequestCommissionPeriodId request)
        {
            List<ReportNetworkWithCommission> infoReport = _userCommissionDAL.GetReportNetworkWithCommission(request.CommissionPeriodId);

            string nameFile = DateTime.Now.ToString("ddMMyyyy_HHmmss") + ".xlsx";
            string sWebRootFolder = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/ReportCommission");
            string filePath = sWebRootFolder + "/" + nameFile;

            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Puntos y Comision");

            IRow headerRow = sheet.CreateRow(0);
            // Columns follow the property array by position: header text and width for column i
            // come from the index-keyed tables below. Adding, removing or reordering properties of
            // ReportNetworkWithCommission therefore needs the same change there, or the lookups
            // throw KeyNotFoundException or label columns wrongly.
            var properties = typeof(ReportNetworkWithCommission).GetProperties();
            int countProperties = properties.Length;

            ICellStyle headerStyle = workbook.CreateCellStyle();
            IFont headerFont = workbook.CreateFont();
            headerFont.IsBold = true;
            headerFont.Color = IndexedColors.White.Index;
            headerStyle.SetFont(headerFont);
            headerStyle.FillForegroundColor = IndexedColors.Grey40Percent.Index;
            headerStyle.FillPattern = FillPattern.SolidForeground;

            for (int i = 0; i < countProperties; i++)
            {
                ICell headerCell = headerRow.CreateCell(i);
                headerCell.SetCellValue(GetDisplayNameReportNetworkWithCommission(i));
                headerCell.CellStyle = headerStyle;
                // NPOI column width is measured in 1/256ths of a character, so a table value of 20
                // gives about 20 characters.
                sheet.SetColumnWidth(i, SetWidthColumnReportNetworkWithCommission(i) * 256);
            }

            for (int row = 0; row < infoReport.Count; row++)
            {
                // Row 0 holds the headers, so data item r goes to sheet row r + 1.
                IRow dataRow = sheet.CreateRow(row + 1);

                for (int col = 0; col < countProperties; col++)
                {
                    ICell dataCell = dataRow.CreateCell(col);
                    var value = properties[col].GetValue(infoReport[row]);
                    // int and double values become numeric cells so spreadsheet formulas work on
                    // them. Any other type, such as decimal or DateTime, is written as its
                    // ToString text, and null as an empty string.
                    switch (value)
                    {
                        case int intValue: dataCell.SetCellValue(intValue); break;
                        case double doubleValue: dataCell.SetCellValue(doubleValue); break;
                        default: dataCell.SetCellValue(value?.ToString() ?? string.Empty); break;
                    }
                }
            }

            // The using block disposes the stream after writing, so the file is flushed and closed
            // before its name is returned.
            using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fileStream);
            }
            return nameFile;
        }

        /// <summary>
        /// Width in characters for column i; keys 0 to 11 must cover every property position of
        /// ReportNetworkWithCommission.
        /// </summary>
        private int SetWidthColumnReportNetworkWithCommission(int i)
        {
            var ColumnDictionary = new Dictionary<int, int> {
                { 0, 20 },  //Periodo
                { 1, 10 },  //Usuario
                { 2, 35 },  //Nombres
                { 3, 40 },  //Apellidos
                { 4, 13 },  //PP
                { 5, 13 },  //VG
                { 6, 15 },  //Status
                { 7, 13 },  //Bono Patrocinio
                { 8, 13 },  //Bono Jubilacion
                { 9, 13 },  //BonoRTI
                { 10, 13 }, //Bono Extra
                { 11, 13 }, //Comisión Total

            };
            return ColumnDictionary[i];
        }
        /// <summary>
        /// Header label for column i, matched to the properties by position only.
        /// </summary>
        private string GetDisplayNameReportNetworkWithCommission(int i)
        {
            var ColumnDictionary = new Dictionary<int, string> {
                { 0, "Periodo" }, //Periodo
                { 1, "Usuario" },  //Usuario
                { 2, "Nombres" },  //Nombres
                { 3, "Apellidos" },  //Apellidos
                { 4, "PP" },  //PP
                { 5, "VG" },  //VG
                { 6, "Status" }, //Status
                { 7, "Bono Patrocinio" },  //Bono Patrocinio
                { 8, "Bono Jubilacion" },  //Bono Jubilacion
                { 9, "BonoRTI" },  //Bono RTI
                { 10, "Bono Extra" }, //Bono Extra
                { 11, "Comisión Total" }, //Comision Total

            };
            return ColumnDictionary[i];
        }

        /// <summary>
        /// Uses the same workbook steps as GetReportNetworkWithCommission, with a different sheet
        /// name, source rows and column tables (nine columns, keys 0 to 8). The same folder, naming
        /// and overwrite rules apply.
        /// </summary>
        public string GetReportGeneralCommission(RequestCommissionPeriodId request)
        {
            List<ReportGeneralCommission> infoReport = _userCommissionDAL.GetReportGeneralCommission(request.CommissionPeriodId);

            string nameFile = DateTime.Now.ToString("ddMMyyyy_HHmmss") + ".xlsx";
            string sWebRootFolder = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/ReportCommission");
            string filePath = sWebRootFolder + "/" + nameFile;

            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Comision");

            IRow headerRow = sheet.CreateRow(0);
            var properties = typeof(ReportGeneralCommission).GetProperties();
            int countProperties = properties.Length;

            ICellStyle headerStyle = workbook.CreateCellStyle();
            IFont headerFont = workbook.CreateFont();
            headerFont.IsBold = true;
            headerFont.Color = IndexedColors.White.Index;
            headerStyle.SetFont(headerFont);
            headerStyle.FillForegroundColor = IndexedColors.Grey40Percent.Index;
            headerStyle.FillPattern = FillPattern.SolidForeground;

            for (int i = 0; i < countProperties; i++)
            {
                ICell headerCell = headerRow.CreateCell(i);
                headerCell.SetCellValue(GetDisplayNameReportGeneralCommission(i));
                headerCell.CellStyle = headerStyle;
                sheet.SetColumnWidth(i, SetWidthColumnReportGeneralCommission(i) * 256);
            }

            for (int row = 0; row < infoReport.Count; row++)
            {
                IRow dataRow = sheet.CreateRow(row + 1);

                for (int col = 0; col < countProperties; col++)
                {
                    ICell dataCell = dataRow.CreateCell(col);
                    var value = properties[col].GetValue(infoReport[row]);
                    switch (value)
                    {
                        case int intValue: dataCell.SetCellValue(intValue); break;
                        case double doubleValue: dataCell.SetCellValue(doubleValue); break;
                        default: dataCell.SetCellValue(value?.ToString() ?? string.Empty); break;
                    }
                }
            }

            using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fileStream);
            }
            return nameFile;
        }

        /// <summary>
        /// Widths for the nine columns of ReportGeneralCommission, keyed by property position.
        /// </summary>
        private int SetWidthColumnReportGeneralCommission(int i)
        {
            var ColumnDictionary = new Dictionary<int, int> {
                { 0, 20 },  //Periodo
                { 1, 10 },  //Usuario
                { 2, 35 },  //Nombres
                { 3, 40 },  //Apellidos
                { 4, 13 },  //Bono Patrocinio
                { 5, 13 },  //Bono Jubilacion
                { 6, 13 },  //Bono RTI
                { 7, 13 },  //Bono Extra
                { 8, 14 },  //Comision Total
            };
            return ColumnDictionary[i];
        }
        private string GetDisplayNameReportGeneralCommission(int i)
        {
            var ColumnDictionary = new Dictionary<int, string> {
                { 0, "Periodo" }, //Periodo
                { 1, "Usuario" },  //Usuario
                { 2, "Nombres" },  //Nombres
                { 3, "Apellidos" },  //Apellidos
                { 4, "Bono Patrocinio" },  //Bono Patrocinio
                { 5, "Bono Jubilacion" },  //Bono Jubilacion
                { 6, "Bono RTI" },  //Bono RTI
                { 7, "Bono Extra" }, //Bono Extra
                { 8, "Comision Total" }, //Comision Total
            };
            return ColumnDictionary[i];
        }

        public DetailCommissionByCommissionId GetDetailCommissionByCommissionId(RequestCommissionId request)
        {
            return _userCommissionDAL.GetDetailCommissionByCommissionId(request);
        }

        /// <summary>
        /// Returns false instead of throwing when the DAL update fails.
        /// </summary>
        public bool UpdateCommissionUserByCommissionId(RequestUpdateCommissionByCommissionId request)
        {
            try
            {
                _userCommissionDAL.UpdateCommissionUserByCommissionId(request);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs sequentially, saving one wholesale commission per store row for the period, with no
        /// clear step beforehand. If a save throws, stores already saved keep their values and the
        /// method returns false.
        /// </summary>
        public bool RecalculationCommissionWholesale(RequestCommissionPeriodId request)
        {
            try
            {
                var allCommissionWholesale = _purchaseDAL.GetRecalculationCommissionWholesale(request.CommissionPeriodId);
                foreach (var infoCommissionWholesale in allCommissionWholesale)
                {
                    _commissionWholesaleDAL.SaveCommissionWholesale(request.CommissionPeriodId, infoCommissionWholesale.StoreId, infoCommissionWholesale.CommissionWholesale);
                }

                return true;                
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Clears the period's team bonus, then loads the candidate users and the rule list once.
        /// Both are shared, only read, across up to three parallel workers.
        /// </summary>
        public bool RecalculationTeamBonus(RequestCommissionPeriodId requestRecalculation)
        {
            try
            {
                _userCommissionDAL.CleanTeamBonus(requestRecalculation.CommissionPeriodId);

                var usersEligibleTeamBonus = _userCommissionDAL.GetUserEvaluationForTeamBonus(requestRecalculation.CommissionPeriodId);
                var getRulesTeamBonus = _userCommissionDAL.GetRulesTeamBonus();

                var options = new ParallelOptions { MaxDegreeOfParallelism = 3 };
                Parallel.ForEach(usersEligibleTeamBonus, options, group =>
                {
                    GrantTeamBonus(group, getRulesTeamBonus, requestRecalculation.CommissionPeriodId);
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Uses the first rule whose RangeId equals the user's. A user with no matching rule, or
        /// with Elite below that rule's VIP200, gets nothing. Otherwise the patron bonus the user
        /// generated in the period is paid, capped at the rule's Limit: 150 against a limit of 100
        /// pays 100, 80 pays 80, and 0 or less writes no update.
        /// </summary>
        private void GrantTeamBonus(UserEvaluationForTeamBonus userData, List<RulesTeamBonusForRecalculation> rules, int commissionPeriodId)
        {
            var selectRule = rules.Where(x => x.RangeId == userData.RangeId).FirstOrDefault();
            if (selectRule is not null && userData.Elite >= selectRule.VIP200)
            {
                var getPatronBonusCommissionGenerated = _userCommissionDAL.GetPatronBonusCommissionByPatronId(userData.UserId, commissionPeriodId);

                if (getPatronBonusCommissionGenerated > 0)
                {
                    var grantTeamBonus = getPatronBonusCommissionGenerated > selectRule.Limit ? selectRule.Limit : getPatronBonusCommissionGenerated;
                    UpdateTeamBonusCommission updateTeamBonusCommission = new UpdateTeamBonusCommission
                    {
                        UserId = userData.UserId,
                        Amount = grantTeamBonus,
                        CommissionPeriodId = commissionPeriodId
                    };
                    _userCommissionDAL.UpdateTeamBonusCommission(updateTeamBonusCommission);
                }
            }
        }
    }
}
