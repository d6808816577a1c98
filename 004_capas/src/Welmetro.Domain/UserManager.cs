/*
 * Manages user accounts on top of injected data-access interfaces: registration, self-service and
 * admin profile updates, password changes, paged admin listings, deletion, and an Excel export of
 * all users. Registration asks the data layer to validate uniqueness, inserts the user, and then
 * writes one network row for each network period and one commission row for each commission period
 * that the data layer returns. RegisterUser, UpdateUserProfile, UpdateUserForAdmin and DeleteUser
 * catch exceptions and report them as a status flag or a false result, while the pass-through
 * methods let exceptions propagate. The report is built with NPOI and saved as an .xlsx file under
 * StaticFiles/ReportUser in the process's working directory, and only the file name is returned.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using GalletixApi.Entities;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System;

using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System.IO;

namespace Welmetro.Domain
{
    /// <summary>
    /// Holds no state of its own beyond the data-access objects, so each call works only through
    /// them.
    /// </summary>
    public class UserManager
    {
        private readonly IUserDAL _userDAL;
        private readonly INetworkPeriodDAL _networkPeriodDAL;
        private readonly IUserNetworkDAL _userNetworkDAL;
        private readonly IUserCommissionDAL _userCommissionDAL;
        private readonly IPurchaseDAL _purchaseDAL;
        private readonly IComissionPeriodDAL _comissionPeriodDAL;

        /// <summary>
        /// Stores the data-access dependencies exactly as given; no null checks are made, so a
        /// missing dependency fails only when a method uses it.
        /// </summary>
        public UserManager(
            IUserDAL userDAL,
            INetworkPeriodDAL networkPeriodDAL,
            IUserNetworkDAL userNetworkDAL,
            IUserCommissionDAL userCommissionDAL,
            IPurchaseDAL purchaseDAL,
            IComissionPeriodDAL comissionPeriodDAL
        )
        {
            _userDAL = userDAL;
            _networkPeriodDAL = networkPeriodDAL;
            _userNetworkDAL = userNetworkDAL;
            _userCommissionDAL = userCommissionDAL;
            _purchaseDAL = purchaseDAL;
            _comissionPeriodDAL = comissionPeriodDAL;
        }

        /// <summary>
        /// Returns Status true with the new UserId on success. Otherwise it returns Status false
        /// with either the validation text, a fixed registration error, or the message of a caught
        /// exception.
        /// </summary>
        public ResponseSaveUser RegisterUser(RequestUser requestUser)
        {
            int userId = 0;
            ResponseSaveUser responseSaveUser = new ResponseSaveUser();
            try
            {
                // Passes 0 as the user id because the user does not exist yet. An empty string
                // means validation passed, and any other text is returned as the error message.
                string validateSaveUser = _userDAL.ValidateSaveUser(0, requestUser.Document, requestUser.Mail, requestUser.UserName);
                if (validateSaveUser != "")
                {
                    responseSaveUser.Status = false;
                    responseSaveUser.Message = validateSaveUser;
                    return responseSaveUser;
                }
                User user = TranslateRegisterUser(requestUser);
                // A returned id of 0 is treated as a failed insert, and no period rows are written
                // in that case.
                userId = _userDAL.RegisterUser(user);

                if (userId != 0)
                {
                    // Both period lists are read once, before any inserts. Empty lists still
                    // produce a successful registration that has no network or commission rows.
                    List<int> networkPeriodIds = _networkPeriodDAL.GetNetworkPeriodForUser();
                    List<int> commissionPeriodIds = _comissionPeriodDAL.GetCommissionPeriodForUser();

                    // Every network row gets the same Arm and Patron from the request and differs
                    // only in its period id.
                    foreach (int networkPeriodId in networkPeriodIds)
                    {
                        UserNetwork userNetwork = TranslateUserNetwork(requestUser, userId, networkPeriodId);
                        _userNetworkDAL.RegisterUserNetwork(userNetwork);
                    }

                    foreach (int commissionPeriodId in commissionPeriodIds)
                    {
                        UserCommission userCommission = TranslateUserCommission(userId, commissionPeriodId);
                        _userCommissionDAL.RegisterUserCommission(userCommission);
                    }
                    // UserId is set only on this success path, so failed responses keep its
                    // default value.
                    responseSaveUser.UserId = userId;
                    responseSaveUser.Status = true;
                    return responseSaveUser;
                }
                else
                {
                    responseSaveUser.Message = "Error en el registro del Usuario";
                    responseSaveUser.Status = false;
                    return responseSaveUser;
                }
            }
            catch (Exception e)
            {
                responseSaveUser.Message = e.Message;
                responseSaveUser.Status = false;
            }
            return responseSaveUser;
        }

        /// <summary>
        /// New accounts always start with AccountStatus "Pending". Creator and modifier are fixed
        /// to 1, and both timestamps come from separate DateTime.Now calls on the local clock.
        /// </summary>
        private User TranslateRegisterUser(RequestUser requestUser)
        {
            return new User
            {
                UserName = requestUser.UserName,
                Document = requestUser.Document,
                TypeDocument = requestUser.TypeDocument,
                Names = requestUser.Names,
                LastName = requestUser.LastName,
                Password = requestUser.Password,
                Mail = requestUser.Mail,
                Address = requestUser.Address,
                CountryId = requestUser.CountryId,
                DepartmentId = requestUser.DepartmentId,
                ProvinceId = requestUser.ProvinceId,
                DistrictId = requestUser.DistrictId,
                Phone = requestUser.Phone,
                Ubigeo = requestUser.Ubigeo,
                BirthDate = requestUser.BirthDate,
                ProfilePicture = requestUser.ProfilePicture,
                RecognitionName = requestUser.RecognitionName,
                StoreId = requestUser.StoreId,
                AccountStatus = "Pending",
                CreationTime = DateTime.Now,
                CreationUser = 1,
                LastModifierTime = DateTime.Now,
                LastModifierUser = 1
            };
        }

        public UserProfile GetUserProfile(int userId)
        {
            return _userDAL.GetUserProfile(userId);
        }

        /// <summary>
        /// Unlike registration, this method passes the user's own id to the uniqueness check. It
        /// then overwrites the profile fields built by TranslateUpdateUser.
        /// </summary>
        public ResponseSaveUser UpdateUserProfile(RequestUpdateUserProfile updateUserProfile)
        {
            ResponseSaveUser responseSaveUser = new ResponseSaveUser();
            try
            {
                string validateSaveUser = _userDAL.ValidateSaveUser(updateUserProfile.UserId, updateUserProfile.Document, updateUserProfile.Mail, updateUserProfile.UserName);
                if (validateSaveUser != "")
                {
                    responseSaveUser.Status = false;
                    responseSaveUser.Message = validateSaveUser;
                    return responseSaveUser;
                }
                UserProfile user = TranslateUpdateUser(updateUserProfile);
                _userDAL.UpdateUser(user);
                responseSaveUser.Status = true;
                return responseSaveUser;
            }
            catch (Exception e)
            {
                responseSaveUser.Message = e.Message;
                responseSaveUser.Status = false;
            }
            return responseSaveUser;
        }

        /// <summary>
        /// Records the user as their own last modifier. Password and AccountStatus are not copied,
        /// so this mapping cannot change them.
        /// </summary>
        private UserProfile TranslateUpdateUser(RequestUpdateUserProfile updateUserProfile)
        {
            return new UserProfile
            {
                UserId = updateUserProfile.UserId,
                UserName = updateUserProfile.UserName,
                Address = updateUserProfile.Address,
                Document = updateUserProfile.Document,
                TypeDocument = updateUserProfile.TypeDocument,
                Mail = updateUserProfile.Mail,
                Phone = updateUserProfile.Phone,
                Names = updateUserProfile.Names,
                LastName = updateUserProfile.LastName,
                ProfilePicture = updateUserProfile.ProfilePicture,
                Ubigeo = updateUserProfile.Ubigeo,
                CountryId = updateUserProfile.CountryId,
                DepartmentId = updateUserProfile.DepartmentId,
                ProvinceId = updateUserProfile.ProvinceId,
                DistrictId = updateUserProfile.DistrictId,
                BirthDate = updateUserProfile.BirthDate,
                RecognitionName = updateUserProfile.RecognitionName,
                StoreId = updateUserProfile.StoreId,
                LastModifierTime = DateTime.Now,
                LastModifierUser = updateUserProfile.UserId,
                DrawOffCount = updateUserProfile.DrawOffCount,
                Bank = updateUserProfile.Bank,
                BankAccount = updateUserProfile.BankAccount,
                InterbankAccount = updateUserProfile.InterbankAccount,
                Ruc = updateUserProfile.Ruc,
                HolderName = updateUserProfile.HolderName
            };
        }

        private UserNetwork TranslateUserNetwork(RequestUser requestUser, int userId, int networkPeriodId)
        {
            return new UserNetwork
            {
                UserId = userId,
                Arm = requestUser.Arm,
                PatronId = requestUser.Patron,
                NetworkPeriodId = networkPeriodId,
                CreationTime = DateTime.Now,
                LastModifierTime = DateTime.Now,
                CreationUser = 1,
                LastModifierUser = 1
            };
        }

        /// <summary>
        /// Every new commission row starts with PatronBonus, RetirementBonus and RtiBonus at zero.
        /// </summary>
        private UserCommission TranslateUserCommission(int userId, int commissionPeriodId)
        {
            return new UserCommission
            {
                UserId = userId,
                CommissionPeriodId = commissionPeriodId,
                PatronBonus = 0,
                RetirementBonus = 0,
                RtiBonus = 0,
                CreationTime = DateTime.Now,
                LastModifierTime = DateTime.Now,
                CreationUser = 1,
                LastModifierUser = 1
            };
        }

        /// <summary>
        /// Forwards the password exactly as received. Exceptions from the data layer are not caught
        /// here.
        /// </summary>
        public void UpdatePassword(RequestUpdatePassword requestUpdatePassword)
        {
            _userDAL.UpdatePassword(requestUpdatePassword.UserId, requestUpdatePassword.Password);
        }

        /// <summary>
        /// Rewrites the request's date strings in place before they reach the data layer. Empty or
        /// null strings become null, and a non-empty string that is not in dd/MM/yyyy format throws
        /// a FormatException that this method does not catch.
        /// </summary>
        public GetUserForAdminPagination GetUserForAdminPagination(RequestUserForAdmin requestUserForAdmin)
        {

            // Convert.ToString formats the parsed DateTime with the current culture's default
            // pattern. For example, input with day 5 and month 3 reaches the data layer in
            // whatever layout that culture uses, not as dd/MM/yyyy.
            requestUserForAdmin.startDateString = string.IsNullOrEmpty(requestUserForAdmin.startDateString) ? null : Convert.ToString(DateTime.ParseExact(requestUserForAdmin.startDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));
            requestUserForAdmin.endDateString = string.IsNullOrEmpty(requestUserForAdmin.endDateString) ? null : Convert.ToString(DateTime.ParseExact(requestUserForAdmin.endDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture));

            // Total pages are rounded up. For example, 45 users with size 10 give 4.5 and then 5
            // pages, so size is expected to be positive.
            double TotalUsers = Convert.ToDouble(_userDAL.CountUserForAdmin(requestUserForAdmin));
            double Totalpages = TotalUsers / requestUserForAdmin.size;

            return new GetUserForAdminPagination()
            {
                TotalPages = (int)Math.Ceiling(Totalpages),
                Page = requestUserForAdmin.number,
                Size = requestUserForAdmin.size,
                UsersForAdmin = _userDAL.GetUsersForAdmin(requestUserForAdmin)
            };
        }

        public UserDetailForAdmin GetUserDetailForAdmin(RequestGetUserProfile requestUser)
        {
            return _userDAL.GetUserDetailForAdmin(requestUser);
        }

        /// <summary>
        /// Returns false for any exception, including a bad BirthDate in the translation step, and
        /// discards the exception details.
        /// </summary>
        public bool UpdateUserForAdmin(RequestUserDetailForAdmin userProfile)
        {
            try
            {
                UserDetailForAdmin userDetail = TranslateUserUpdate(userProfile);
                _userDAL.UpdateUserForAdmin(userDetail);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// BirthDate must be a dd/MM/yyyy string. The modifier is fixed to 1, and this mapping,
        /// unlike the self-service one, carries Password, AccountStatus, PackageId and PatronId.
        /// </summary>
        private UserDetailForAdmin TranslateUserUpdate(RequestUserDetailForAdmin userProfile)
        {
            return new UserDetailForAdmin
            {
                UserId = userProfile.UserId,
                Names = userProfile.Names,
                LastName = userProfile.LastName,
                Document = userProfile.Document,
                TypeDocument = userProfile.TypeDocument,
                UserName = userProfile.UserName,
                Password = userProfile.Password,
                Phone = userProfile.Phone,
                Ubigeo = userProfile.Ubigeo,
                Mail = userProfile.Mail,
                StoreId = userProfile.StoreId,
                CountryId = userProfile.CountryId,
                DepartmentId = userProfile.DepartmentId,
                ProvinceId = userProfile.ProvinceId,
                DistrictId = userProfile.DistrictId,
                Address = userProfile.Address,
                RecognitionName = userProfile.RecognitionName,
                AccountStatus = userProfile.AccountStatus,
                PackageId = userProfile.PackageId,
                PatronId = userProfile.PatronId,
                LastModifierTime = DateTime.Now,
                LastModifierUser = 1,
                BirthDateTime = DateTime.ParseExact(userProfile.BirthDate, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                Bank = userProfile.Bank,
                BankAccount = userProfile.BankAccount,
                InterbankAccount = userProfile.InterbankAccount

            };
        }

        public List<PatronDropDown> GetDropDownPatrons(RequestGetDropDownPatron requestPatron)
        {
            return _userDAL.GetDropDownPatrons(requestPatron);
        }

        /// <summary>
        /// A user with at least one purchase gets only a status update through UpdateStatusUser,
        /// and a user with none is deleted. The method returns true if either call completes and
        /// false on any exception.
        /// </summary>
        public bool DeleteUser(RequestDeleteUser requestDelete)
        {
            try
            {

                if (_purchaseDAL.CountPurchasesMadeForUser(requestDelete.userId) > 0)
                {
                    _userDAL.UpdateStatusUser(requestDelete);
                }
                else
                {
                    _userDAL.DeleteUser(requestDelete);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes one header row and then one row for each user. Cells are filled by property
        /// position through reflection, and the method returns the file name without its folder.
        /// </summary>
        public string GetUserForReport()
        {
            List<GalletixApi.Entities.UserForAdmin> listUsers = _userDAL.GetUserForReport();

            // The name is only precise to the second. FileMode.Create replaces an existing file,
            // so two reports made in the same second share one file.
            string nameFile = DateTime.Now.ToString("ddMMyyyy_HHmmss") + ".xlsx";
            // The folder is resolved against the current working directory and must already exist,
            // because FileStream does not create directories.
            string urlFile = Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles/ReportUser") + "/" + nameFile;
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet("Usuarios");

            var headerRow = sheet.CreateRow(0);
            // Columns follow the order of the array returned by reflection. The header and width
            // tables below are matched to it by index only.
            var properties = typeof(GalletixApi.Entities.UserForAdmin).GetProperties();

            // Drops the last three properties in that array. For example, 25 properties give 22
            // columns, indexes 0 through 21.
            int countProperties = properties.Length - 3;

            //para darle formato a la fila de cabecera
            ICellStyle styleCabecera = workbook.CreateCellStyle();
            IFont font = workbook.CreateFont();
            font.IsBold = true;
            font.Color = IndexedColors.White.Index;
            styleCabecera.SetFont(font);

            styleCabecera.FillForegroundColor = IndexedColors.Grey40Percent.Index;
            styleCabecera.FillPattern = FillPattern.SolidForeground;


            // NPOI column widths are in 1/256ths of a character, so a width of 35 becomes 8960.
            for (int i = 0; i < countProperties; i++)
            {
                var cell = headerRow.CreateCell(i);
                cell.SetCellValue(GetDisplayName(i));
                cell.CellStyle = styleCabecera;
                sheet.SetColumnWidth(i, SetWidthColumnPurchases(i) * 256);
            }

            // Create data rows
            for (int i = 0; i < listUsers.Count; i++)
            {
                // Data starts at row 1 because row 0 holds the header.
                var dataRow = sheet.CreateRow(i + 1);

                for (int j = 0; j < countProperties; j++)
                {
                    var cell = dataRow.CreateCell(j);
                    var value = properties[j].GetValue(listUsers[i]);
                    // Only int and double values become numeric cells. Every other value, such as
                    // a date, becomes text through ToString, and null becomes an empty cell.
                    if (value is int) cell.SetCellValue((int)value);
                    else if (value is double) cell.SetCellValue((double)value);
                    else
                        cell.SetCellValue(value?.ToString() ?? string.Empty);
                }
            }

            // Save the workbook
            using (var fileStream = new FileStream(urlFile, FileMode.Create, FileAccess.Write))
            {
                // The workbook is written in full before the stream is disposed, so the file is
                // complete once the using block ends.
                workbook.Write(fileStream);
            }

            return nameFile;
        }

        /// <summary>
        /// Maps a column index to its width in characters. Any index outside 0 through 21 throws
        /// KeyNotFoundException, which caps the report at 22 columns.
        /// </summary>
        private int SetWidthColumnPurchases(int column)
        {
            var dictionary = new Dictionary<int, int>
            {
                { 0, 10 },
                { 1, 35 },
                { 2, 40 },
                { 3, 25 },
                { 4, 20 },
                { 5, 20 },
                { 6, 20 },
                { 7, 20 },
                { 8, 20 },
                { 9, 40 },
                { 10, 40 },
                { 11, 15 },
                { 12, 18 },
                { 13, 15 },
                { 14, 18 },
                { 15, 18 },
                { 16, 25 },
                { 17, 25 },
                { 18, 18 },
                { 19, 18 },
                { 20, 18 },
                { 21, 18 },

            };

            return dictionary[column];
        }

        /// <summary>
        /// Gives the Spanish header text for each column index, with the same 0 through 21 range
        /// and the same exception for other indexes. Entries must stay in the same order as the
        /// UserForAdmin properties, or headers will sit above the wrong data.
        /// </summary>
        private string GetDisplayName(int index)
        {
            var dictionary = new Dictionary<int, string>
            {
                { 0, "Id" },
                { 1, "Nombres" },
                { 2, "Apellidos" },
                { 3, "Nombre de Reconocimiento" },
                { 4, "Tipo Doc." },
                { 5, "N° Documento" },
                { 6, "Celular" },
                { 7, "Rango Máximo" },
                { 8, "Patrocinador" },
                { 9, "Celular Patrocinador" },
                { 10, "Pack" },
                { 11, "Monto Pack" },
                { 12, "Fecha Registro" },
                { 13, "Hora Registro" },
                { 14, "Fecha Pago" },
                { 15, "Hora Pago" },
                { 16, "Mayorista Preferente" },
                { 17, "Correo" },
                { 18, "Fecha de Nacimiento" },


                { 19, "Departamento" },
                { 20, "Provincia" },
                { 21, "Distrito" }

            };

            return dictionary[index];
        }
    }

}
