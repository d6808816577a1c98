/*
 * Handles commission movements for individual users: paged lists for users and admins, saving
 * withdrawal requests and admin payments, bulk posting a period's earned commissions, a detail
 * view, and an Excel export. Save and update build a data-layer entity with fixed type and status
 * strings, local timestamps and user id 1, and turn any exception into false. The bulk post reads
 * users from the user-commission data layer and writes through the movement data layer; it is the
 * only method that uses both injected layers. The export writes an .xlsx file to disk with NPOI
 * and returns only its name.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using Melbera.Entities.Request;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Welmetro.Domain
{
    public class MovementOfCommitteesManager
    {
        private readonly IMovementOfCommitteesDAL _movementOfCommitteesDAL;
        private readonly IUserCommissionDAL _userCommissionDAL;

        public MovementOfCommitteesManager(IMovementOfCommitteesDAL movementOfCommitteesDAL,
                                           IUserCommissionDAL userCommissionDAL)
        {
            _movementOfCommitteesDAL = movementOfCommitteesDAL;
            _userCommissionDAL = userCommissionDAL;
        }

        public GetMovementOfCommitteesPagination GetMovementOfCommitteesForUser(RequestMovementOfCommittees request) 
        {
            // The page total rounds up from a count built with the same request. For example, 12
            // movements at size 5 give 2.4, so 3 pages.
            var divided = _movementOfCommitteesDAL.GetCountMovementOfCommitteesForUser(request) / (double)request.size;

            var result = new GetMovementOfCommitteesPagination()
            {
                TotalPages = (int)Math.Ceiling(divided),
                Page = request.number,
                Size = request.size,
                MovementOfCommitteesForUsers = _movementOfCommitteesDAL.GetMovementOfCommitteesForUser(request)
            };

            return result;
        }

        /// <summary>
        /// A user's request is saved as a "Salida" movement with status "Pendiente" and an empty
        /// observation. CreationUser and LastModifierUser are set to 1, not to request.userId.
        /// </summary>
        public bool SaveMovementOfCommittees(RequestSaveMovementOfCommitteesByUser request) 
        {
            var result = true;
            try 
            {
                var save = new SaveMovementOfCommitteesForUser()
                {
                    UserId = request.userId,
                    TypeOfMovement = "Salida",
                    Concept = request.concept,
                    Receipt = request.receipt,
                    FileName = request.fileName,
                    Amount = request.amount,
                    Status = "Pendiente",
                    Observation = "",
                    CreationTime = DateTime.Now,
                    LastModifierTime = DateTime.Now,
                    CreationUser = 1,
                    LastModifierUser = 1
                };

                _movementOfCommitteesDAL.SaveMovementOfCommittees(save);
            }
            catch (Exception) 
            {
                result = false;
            }

            return result;
        }

        public GetMovementOfCommitteesPaginationForAdmin GetMovementOfCommitteesForAdmin(RequestMovementOfCommitteesForAdmin request)
        {
            var divided = _movementOfCommitteesDAL.GetCountMovementOfCommitteesForAdmin(request) / (double)request.size;

            var result = new GetMovementOfCommitteesPaginationForAdmin()
            {
                TotalPages = (int)Math.Ceiling(divided),
                Page = request.number,
                Size = request.size,
                MovementOfCommitteesForAdmin = _movementOfCommitteesDAL.GetMovementOfCommitteesForAdmin(request)
            };

            return result;
        }

        public bool SaveMovementOfCommitteesForAdmin(RequestSaveMovementOfCommitteesByAdmin request)
        {
            var result = true;
            try
            {
                // Admin payments are saved as "Ingreso" with status "Realizado" and tied to the
                // given commission period.
                var save = new SaveMovementOfCommitteesForAdmin()
                {
                    UserId = request.userId,
                    TypeOfMovement = "Ingreso",
                    Concept = request.concept,
                    Amount = request.amount,
                    Status = "Realizado",
                    CommissionPeriodId = request.commissionPeriodId,
                    CreationTime = DateTime.Now,
                    LastModifierTime = DateTime.Now,
                    CreationUser = 1,
                    LastModifierUser = 1
                };

                _movementOfCommitteesDAL.SaveMovementOfCommitteesForAdmin(save);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public bool UpdateMovementOfCommitteesForAdmin(RequestUpdateMovementOfCommitteesByAdmin request)
        {
            var result = true;
            try
            {
                // Status, observation and file name come from the request, so an admin can move a
                // movement out of its saved state. LastModifierUser is fixed to 1.
                var save = new UpdateMovementOfCommitteesByAdmin()
                {
                    Concept = request.concept,
                    Amount = request.amount,
                    Status = request.status,
                    FileName = request.fileName,
                    MovementOfCommitteesId = request.movementOfCommitteesId,
                    UserId = request.userId,                    
                    CommissionPeriodId = request.commissionPeriodId,
                    Observation = request.observation,
                    LastModifierTime = DateTime.Now,
                    LastModifierUser = 1
                };

                _movementOfCommitteesDAL.UpdateMovementOfCommitteesForAdmin(save);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }


        public bool InsertComissionTobeReceived(RequestCommissionPeriodId request) 
        {
            var result = true;
            try
            {
                // Runs to completion before the user list is read or any save starts. An exception
                // here skips the rest and returns false.
                _movementOfCommitteesDAL.CleanMovementOfCommitteesForAdmin(request.CommissionPeriodId);

                var listUserWithComission = _userCommissionDAL.GetUsersWithComission(request.CommissionPeriodId);

                // An empty user list skips the loop, and the method still returns true.
                if (listUserWithComission.Any()) 
                {
                    // The projection is lazy, so each entity and its DateTime.Now stamps are
                    // created as the loop pulls it, with up to five saves running at once.
                    // AmountCommission becomes the amount and the period name becomes the concept.
                    Parallel.ForEach(listUserWithComission.Select(s => new SaveMovementOfCommitteesForAdmin()
                    {
                        UserId = s.UserId,
                        TypeOfMovement = "Ingreso",
                        Concept = s.PeriodName,
                        Amount = s.AmountCommission,
                        Status = "Realizado",
                        CommissionPeriodId = request.CommissionPeriodId,
                        CreationTime = DateTime.Now,
                        LastModifierTime = DateTime.Now,
                        CreationUser = 1,
                        LastModifierUser = 1
                    }), new ParallelOptions { MaxDegreeOfParallelism = 5 }, group =>
                    {
                        _movementOfCommitteesDAL.SaveMovementOfCommitteesForAdmin(group);
                    });
                }
            }
            catch (Exception)
            {
                // Errors from the parallel saves arrive as one AggregateException and become
                // false. Saves completed before the failure are not rolled back here.
                result = false;
            }

            return result;
        }

        public DetailMovementOfCommittees GetDetailMovementOfCommittees(RequestMovementOfCommitteesId request) 
        {
            return _movementOfCommitteesDAL.GetDetailMovementOfCommittees(request);
        }

        /// <summary>
        /// Returns only the file name. The file itself lands in
        /// StaticFiles/ReportMovementOfCommittees under the process's current directory, which must
        /// already exist or the FileStream throws. Nothing in this method catches that exception.
        /// </summary>
        public string GetMovementOfCommitteesForReport(RequestMovementOfCommitteesForReport request) 
        {
            var listMovementOfCommitteesForReport = _movementOfCommitteesDAL.GetMovementOfCommitteesForReport(request);

            // The name is the local time to the second: day, month, year, then hours, minutes,
            // seconds. FileMode.Create below overwrites any file that already has that name.
            var fileName = DateTime.Now.ToString("ddMMyyyy_HHmmss") + ".xlsx";
            var path = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/ReportMovementOfCommittees") + "/" + fileName;
            var workbook = new XSSFWorkbook();

            var worksheet = workbook.CreateSheet("Billetera");

            // Set the title of the table
            var titleRow = worksheet.CreateRow(0);

            // Columns follow the order in which reflection returns the properties. The header
            // texts and widths are keyed by the same index, so they must line up with that order.
            var properties = typeof(MovementOfCommitteesForReport).GetProperties();

            // The last three properties are left out of the sheet. countColumn must not exceed 11,
            // the number of keys in the header and width dictionaries, or their lookups throw
            // KeyNotFoundException. For example, 14 properties give 11 columns.
            var countColumn = properties.Length - 3;

            // One style object is created and shared by every header cell: bold white text on a
            // solid 40% grey fill.
            var styleTitle = workbook.CreateCellStyle();
            var fontTitle = workbook.CreateFont();
            fontTitle.IsBold = true;
            fontTitle.Color = IndexedColors.White.Index;
            styleTitle.SetFont(fontTitle);
            styleTitle.FillForegroundColor = IndexedColors.Grey40Percent.Index;
            styleTitle.FillPattern = FillPattern.SolidForeground;


            for (int i = 0; i < countColumn; i++)
            {
                var cell = titleRow.CreateCell(i);
                cell.SetCellValue(GetDisplayNameReport(i));
                cell.CellStyle = styleTitle;
                // Column widths are set in 1/256 of a character width, so a width of 52 becomes
                // 13312.
                worksheet.SetColumnWidth(i, SetWidthColumnReport(i) * 256);
            }

            // Set the data of the table
            for (int i = 0; i < listMovementOfCommitteesForReport.Count; i++)
            {
                // Row 0 holds the headers, so data item i goes in row i + 1.
                var row = worksheet.CreateRow(i + 1);
                for (int j = 0; j < countColumn; j++)
                {
                    var cell = row.CreateCell(j);
                    var value = properties[j].GetValue(listMovementOfCommitteesForReport[i]);
                    // int and double values become numeric cells. Anything else, such as a decimal
                    // or DateTime, is written as its ToString text, and null as an empty string.
                    switch (value)
                    {
                        case int intValue:
                            cell.SetCellValue(intValue);
                            break;
                        case double doubleValue:
                            cell.SetCellValue(doubleValue);
                            break;
                        default:
                            cell.SetCellValue(value?.ToString() ?? string.Empty);
                            break;
                    }
                }
            }

            // Disposing the stream at the end of the using block flushes and closes the file
            // before the name is returned.
            using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fileStream);
            }

            return fileName;
        }

        /// <summary>
        /// Column widths in characters, defined only for indexes 0 to 10. The dictionary is rebuilt
        /// on every call.
        /// </summary>
        private int SetWidthColumnReport(int i) 
        {
            var dictionary = new Dictionary<int, int>
            {
                {  0, 10 },
                {  1, 52 },
                {  2, 20 },
                {  3, 18 },
                {  4, 15 },
                {  5, 13 },
                {  6, 10 },
                {  7, 10 },
                {  8, 13 },
                {  9, 20 },
                { 10, 14 }
            };

            return dictionary[i];
        }

        /// <summary>
        /// Header text for column indexes 0 to 10. Entry i must describe property i, or a header
        /// will sit over the wrong data.
        /// </summary>
        private string GetDisplayNameReport(int i) 
        {
            var dictionary = new Dictionary<int, string>
            {
                {  0, "Usuario" },
                {  1, "Nombres" },
                {  2, "Periodo" },
                {  3, "Tipo de Movimiento" },
                {  4, "Concepto" },
                {  5, "Recibo" },
                {  6, "Monto" },
                {  7, "Pendiente por Cobrar" },
                {  8, "Estado" },
                {  9, "Observación" },
                { 10, "Fecha" }
            };

            return dictionary[i];
        }

    }
}
