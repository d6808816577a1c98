/*
 * Manages commission periods in SQL Server through Dapper stored-procedure calls. It lists periods
 * for drop-downs, users and activation, gives admin counts and filtered lists, looks up details,
 * creates and updates periods, and switches the active period along with its network period. Each
 * method opens and disposes its own connection from the default connection string, so calls share
 * no state. Most read methods catch any exception and return their starting value: an empty list,
 * 0 or a new empty object. The write methods and GetCommissionPeriodActive rethrow instead.
 */
using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Melbera.Entities.Request;
using System.Data;
using System.Data.SqlClient;

namespace Welmetro.Data
{
    public class ComissionPeriodDAL : IComissionPeriodDAL
    {
        public List<CommissionPeriodDropDown> GetComissionPeriodForComission()
        {
            List<CommissionPeriodDropDown> lCommissionPeriodDropDown = new List<CommissionPeriodDropDown>();

            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // Passes null parameters because the procedure takes none. On any exception
                    // the empty list created above is returned, so callers cannot tell a failure
                    // from a result with no rows.
                    lCommissionPeriodDropDown = cn.Query<CommissionPeriodDropDown>("[dbo].[usp_GetComissionPeriodForComission]", null, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception e)
            {
            }
            return lCommissionPeriodDropDown;
        }

        public List<CommissionPeriodDropDown> ListAllCommissionPeriod()
        {
            List<CommissionPeriodDropDown> lCommissionPeriodDropDown = new List<CommissionPeriodDropDown>();

            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // Same shape as the drop-down query above but calls a different procedure.
                    // Which periods each one includes is decided in the database, not here.
                    lCommissionPeriodDropDown = cn.Query<CommissionPeriodDropDown>("[dbo].[usp_ListAllCommissionPeriod]",null, commandType:CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception e)
            {
            }
            return lCommissionPeriodDropDown;
        }

        public List<int> GetCommissionPeriodForUser()
        {
            List<int> lCommissionPeriodForUser = new List<int>();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // Maps the single column of each returned row to an int. An empty list can
                    // mean either no rows or a caught exception.
                    lCommissionPeriodForUser = cn.Query<int>("[dbo].[usp_GetCommissionPeriodForUser]", null, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception e)
            {
            }

            return lCommissionPeriodForUser;
        }

        public List<CommissionPeriodForActive> GetCommissionPeriodForActive()
        {
            List<CommissionPeriodForActive> lCommissionPeriodForActive = new List<CommissionPeriodForActive>();

            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // Each row maps to a CommissionPeriodForActive by column name. This list is
                    // the read side for choosing periods before ActivePeriods is called with their
                    // IDs.
                    lCommissionPeriodForActive = cn.Query<CommissionPeriodForActive>("[dbo].[usp_GetCommissionPeriodForActive]", null, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception e)
            {
            }

            return lCommissionPeriodForActive;
        }

        public void ActivePeriods(int commissionPeriodIdActive, int commissionPeriodIdInactive, int networkPeriodActive, int networkPeriodInactive)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters dp = new DynamicParameters();
                    dp.Add("@CommissionPeriodIdActive", commissionPeriodIdActive);
                    dp.Add("@CommissionPeriodIdInactive", commissionPeriodIdInactive);
                    dp.Add("@NetworkPeriodActive", networkPeriodActive);
                    dp.Add("@NetworkPeriodInactive", networkPeriodInactive);
                    // Sends the IDs to activate and deactivate for both the commission period and
                    // the network period in one procedure call. Exceptions are rethrown so that a
                    // failed switch reaches the caller.
                    cn.Execute("[dbo].[usp_ActivePeriods]", dp, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        public int GetCountCommissionPeriodForAdmin(string periodName)
        {
            int count = 0;
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters dp = new DynamicParameters();
                    dp.Add("@PeriodName", periodName);
                    // FirstOrDefault gives 0 when no row comes back. The same 0 is returned after
                    // a caught exception, so the caller sees zero matches either way.
                    count = cn.Query<int>("[dbo].[usp_GetCountCommissionPeriodForAdmin]", dp, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
            }
            return count;
        }

        public List<CommissionPeriodForAdmin> GetCommissionPeriodForAdmin(RequestCommissionPeriodForAdmin request)
        {
            List<CommissionPeriodForAdmin> lCommissionPeriodForAdmin = new List<CommissionPeriodForAdmin>();

            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters dp = new DynamicParameters();
                    dp.Add("@Number", request.number);
                    dp.Add("@Size", request.size);
                    dp.Add("@PeriodName", request.periodName);

                    // The period name is passed as given, and Number and Size are applied only
                    // inside the procedure. GetCountCommissionPeriodForAdmin takes the same name
                    // filter.
                    lCommissionPeriodForAdmin = cn.Query<CommissionPeriodForAdmin>("[dbo].[usp_GetCommissionPeriodForAdmin]", dp, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception e)
            {
            }

            return lCommissionPeriodForAdmin;
        }

        public void CreateCommissionPeriod(CreateCommissionPeriod request)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters dp = new DynamicParameters();
                    dp.Add("@PeriodName", request.PeriodName);
                    dp.Add("@StartDate", request.StartDate);
                    dp.Add("@EndDate", request.EndDate);
                    dp.Add("@Status", request.Status);
                    dp.Add("@CreationTime", request.CreationTime);
                    dp.Add("@CreationUser", request.CreationUser);
                    dp.Add("@NetworkPeriodId", request.NetworkPeriodId);

                    // The creation time and user come from the request and are not set here, so
                    // whatever the caller supplies is stored. Failures are rethrown.
                    cn.Execute("[dbo].[usp_CreateCommissionPeriod]", dp, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        public void UpdateCommissionPeriod(UpdateCommissionPeriod request)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters dp = new DynamicParameters();
                    dp.Add("@PeriodName", request.PeriodName);
                    dp.Add("@StartDate", request.StartDate);
                    dp.Add("@EndDate", request.EndDate);
                    dp.Add("@Status", request.Status);
                    dp.Add("@LastModifierTime", request.LastModifierTime);
                    dp.Add("@LastModifierUser", request.LastModifierUser);
                    dp.Add("@NetworkPeriodId", request.NetworkPeriodId);
                    dp.Add("@CommissionPeriodId", request.CommissionPeriodId);

                    // CommissionPeriodId picks the row to change. Every other field, including
                    // NetworkPeriodId, is sent in full on each update.
                    cn.Execute("[dbo].[usp_UpdateCommissionPeriod]", dp, commandType: CommandType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        public DetailCommissionPeriod GetCommissionPeriodDetailForAdmin(RequestCommissionPeriodId request)
        {
            DetailCommissionPeriod detailCommissionPeriod = new DetailCommissionPeriod();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    DynamicParameters dp = new DynamicParameters();
                    dp.Add("@CommissionPeriodId", request.CommissionPeriodId);
                    // FirstOrDefault replaces the empty object created above and gives null when
                    // no row matches the ID. The empty object is returned only when an exception
                    // was caught.
                    detailCommissionPeriod = cn.Query<DetailCommissionPeriod>("[dbo].[usp_GetCommissionPeriodDetailForAdmin]", dp, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
            }

            return detailCommissionPeriod;
        }

        public CommissionPeriod GetCommissionPeriodActive()
        {
            CommissionPeriod commissionPeriod = new CommissionPeriod();
            try
            {
                using (SqlConnection cn = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // Gives null when the procedure returns no active period. Because exceptions
                    // are rethrown here, the new CommissionPeriod created above is never returned.
                    commissionPeriod = cn.Query<CommissionPeriod>("[dbo].[usp_GetCommissionPeriodActive]", null, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                throw;
            }
            return commissionPeriod;
        }

    }
}
