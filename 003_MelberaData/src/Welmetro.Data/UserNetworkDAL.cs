using Dapper;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace Welmetro.Data
{
    /// <summary>
    /// Network membership and points per user and network period, through stored procedures. Every
    /// call passes commandTimeout 0, which in ADO.NET means no time limit, so a long-running
    /// procedure blocks the caller without end. Queries return their starting value on any
    /// exception. Inserts and updates rethrow.
    /// </summary>
    public class UserNetworkDAL : IUserNetworkDAL
    {
       #region Métodos de inserción

        //insertar la red de un usuario
        public void RegisterUserNetwork(UserNetwork userNetwork)
        {
            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_SaveUserNetwork]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userNetwork.UserId);
                parameters.Add("@PatronId", userNetwork.PatronId);
                parameters.Add("@NetworkPeriodId", userNetwork.NetworkPeriodId);
                // Creation and modification times and users come from the caller as set on
                // userNetwork. Nothing is stamped here.
                parameters.Add("@CreationTime", userNetwork.CreationTime);
                parameters.Add("@LastModifierTime", userNetwork.LastModifierTime);
                parameters.Add("@CreationUser", userNetwork.CreationUser);
                parameters.Add("@LastModifierUser", userNetwork.LastModifierUser);
                parameters.Add("@Arm", userNetwork.Arm);

                // commandTimeout 0 removes the command time limit, as in every call of this class.
                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    conexion.Execute(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region Métodos de consulta

        /// <summary>
        /// obtiene la red de un usuario puntual
        /// </summary>
        /// <param name="userId">id del usuario</param>
        /// <returns>informacion de la red</returns>
        public UserNetwork GetUserNetwork(int userId, int networkPeriodId)
        {
            // The row is looked up by period as well as by user. This instance reaches the caller
            // only if the query throws. When no row matches, FirstOrDefault returns null instead.
            var returnValue = new UserNetwork();

            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_GetUserNetwork]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    returnValue = conexion.Query<UserNetwork>(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
            }

            return returnValue;
        }

        /// <summary>
        /// obtiene la red de un social friend de un patrono
        /// </summary>
        /// <param name="patronId">id del patrono</param>
        /// <returns>informacion de la red</returns>
        public List<UserNetwork> GetPatronNetwork(int patronId, int networkPeriodId)
        {
            // An empty list means either no rows or a failed query. The two cannot be told apart
            // here.
            var returnValue = new List<UserNetwork>();

            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_GetPatronNetwork]";
                var parameters = new DynamicParameters();
                parameters.Add("@PatronId", patronId);
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    returnValue = conexion.Query<UserNetwork>(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
            }

            return returnValue;
        }

        //se obtiene la id de usuario de los miembros de su red excluyendo a la propia persona
        public List<int> GetUserNetworkForRecalculationPoints(int userId)
        {
            // Sends only @UserID with no period. The ByNetworkPeriod variant below adds
            // @NetworkPeriodId.
            var returnValue = new List<int>();

            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_GetUserNetworkForRecalculationPoints]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserID", userId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    returnValue = conexion.Query<int>(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
            }

            return returnValue;
        }
        
        //se obtiene la id de usuario de los miembros de su red excluyendo a la propia persona
        public List<int> GetUserNetworkForRecalculationPointsByNetworkPeriod(int userId, int networkPeriodId)
        {
            // Period-scoped form of the lookup above. A failure returns an empty list, the same as
            // a user with no network members.
            var returnValue = new List<int>();

            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_GetUserNetworkForRecalculationPointsByNetworkPeriod]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserID", userId);
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    returnValue = conexion.Query<int>(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
            }

            return returnValue;
        }
        #endregion

        #region Métodos de modificación

        //actualizar puntos del miembro de la red
        //--si el usuario ha invitado a alguien, se le resta el porcentaje de los puntos a los miembros de su red por encima de él y pasan a valer sus puntos reales
        //--si alguien lo ha invitado debe recalcularse los puntos reales de su miembro y los puntos de promocion que le corresponden a su patrono por la invitacion del miembro
        public void UpdateUserNetworkPointsByUser(int userId, double realPoints, double promotionPoints)
        {
            // This method takes realPoints before promotionPoints.
            // UpdateUserNetworkPointsByUserAndNetworkPeriod takes them the other way round. Both
            // are double, so swapped arguments still compile and send each value under the other
            // parameter name.
            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_UpdateUserNetworkPointsByUser]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                parameters.Add("@RealPoints", realPoints);
                parameters.Add("@PromotionPoints", promotionPoints);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    conexion.Execute(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        //actualizar puntos del miembro de la red
        //--si el usuario ha invitado a alguien, se le resta el porcentaje de los puntos a los miembros de su red por encima de él y pasan a valer sus puntos reales
        //--si alguien lo ha invitado debe recalcularse los puntos reales de su miembro y los puntos de promocion que le corresponden a su patrono por la invitacion del miembro
        public void UpdateUserNetworkPointsByNetwork(int userId, double promotionPoints)
        {
            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_UpdateUserNetworkPointsByNetwork]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                parameters.Add("@PromotionPoints", promotionPoints);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    conexion.Execute(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        //actualizar puntos del miembro de la red
        //--si el usuario ha invitado a alguien, se le resta el porcentaje de los puntos a los miembros de su red por encima de él y pasan a valer sus puntos reales
        //--si alguien lo ha invitado debe recalcularse los puntos reales de su miembro y los puntos de promocion que le corresponden a su patrono por la invitacion del miembro
        public void UpdateUserNetworkPointsByUserAndNetworkPeriod(int userId, double promotionPoints, double realPoints, int networkPeriodId)
        {
            // promotionPoints comes before realPoints here, the reverse of
            // UpdateUserNetworkPointsByUser. Check the argument order at every call.
            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_UpdateUserNetworkPointsByUserAndNetworkPeriod]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                parameters.Add("@PromotionPoints", promotionPoints);
                parameters.Add("@RealPoints", realPoints);
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    conexion.Execute(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        //actualizar puntos del miembro de la red
        //--si el usuario ha invitado a alguien, se le resta el porcentaje de los puntos a los miembros de su red por encima de él y pasan a valer sus puntos reales
        //--si alguien lo ha invitado debe recalcularse los puntos reales de su miembro y los puntos de promocion que le corresponden a su patrono por la invitacion del miembro
        public void UpdateUserNetworkPointsByNetworkAndNetworkPeriod(int userId, double promotionPoints, int networkPeriodId)
        {
            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_UpdateUserNetworkPointsByNetworkAndNetworkPeriod]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                parameters.Add("@PromotionPoints", promotionPoints);
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    conexion.Execute(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        //actualizar puntos del miembro de la red
        //--si el usuario ha invitado a alguien, se le resta el porcentaje de los puntos a los miembros de su red por encima de él y pasan a valer sus puntos reales
        //--si alguien lo ha invitado debe recalcularse los puntos reales de su miembro y los puntos de promocion que le corresponden a su patrono por la invitacion del miembro
        public void UpdateUserNetworkPointsByUserAndNetworkPeriodRelated(int userId, double promotionPoints, int networkPeriodId)
        {
            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_UpdateUserNetworkPointsByUserAndNetworkPeriodRelated]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                parameters.Add("@PromotionPoints", promotionPoints);
                // The argument is named networkPeriodId but is sent as @NetworkPeriodRelatedId.
                // Dapper binds stored procedure parameters by name, so this name must match the
                // procedure.
                parameters.Add("@NetworkPeriodRelatedId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    conexion.Execute(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        //actualizar puntos del miembro de la red
        //--si el usuario ha invitado a alguien, se le resta el porcentaje de los puntos a los miembros de su red por encima de él y pasan a valer sus puntos reales
        //--si alguien lo ha invitado debe recalcularse los puntos reales de su miembro y los puntos de promocion que le corresponden a su patrono por la invitacion del miembro
        public void UpdateUserNetworkPointsByNetworkAndNetworkPeriodRelated(int userId, double promotionPoints, int networkPeriodId)
        {
            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_UpdateUserNetworkPointsByNetworkAndNetworkPeriodRelated]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                parameters.Add("@PromotionPoints", promotionPoints);
                // As in the method above, networkPeriodId goes out under the name
                // @NetworkPeriodRelatedId, not @NetworkPeriodId.
                parameters.Add("@NetworkPeriodRelatedId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    conexion.Execute(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        //limpiar puntos de usuario en red poniendo en 0 sus puntos reales y de promocion
        public void CleanUserNetworkPointsByNetworkPeriodId(int networkPeriodId)
        {
            // Takes only the period, so it is not scoped to a single user. Failures propagate to
            // the caller.
            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_CleanUserNetworkPointsByNetworkPeriodId]";
                var parameters = new DynamicParameters();
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    conexion.Execute(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        //obtener los usuarios que ametira la recalificacion 
        public List<UsersForGeneralRecalculate> GetUsersForGeneralRecalculateRange(int networkPeriodId)
        {
            // On failure the list is empty, and a caller iterating it processes no users.
            var returnValue = new List<UsersForGeneralRecalculate>();

            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_GetUsersForGeneralRecalculateRange]";
                var parameters = new DynamicParameters();
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    returnValue = conexion.Query<UsersForGeneralRecalculate>(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
            }

            return returnValue;
        }

        //obtener las Vq de los usuarios que fueron invitados directamente por el usuario en red
        public List<double> GetDirectAssetsVG(int userId, int networkPeriodId)
        {
            // Each row's first column is read as double. With no direct members, or on failure,
            // the list is empty and a sum over it is 0.
            var returnValue = new List<double>();

            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_GetDirectAssetsVG]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    returnValue = conexion.Query<double>(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
            }

            return returnValue;
        }

        //obtener los usuarios directos de un usuario en red
        public List<int> GetDirectAssetsUserId(int userId, int networkPeriodId)
        {
            // Takes the same parameters as GetDirectAssetsVG but runs as a separate query. Nothing
            // here pairs the two lists by position.
            var returnValue = new List<int>();

            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_GetDirectAssetsUserId]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", userId);
                parameters.Add("@NetworkPeriodId", networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    returnValue = conexion.Query<int>(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
            }

            return returnValue;
        }

        //Actualizar el rango del usuario
        public void UpdateUserNetwork(int rangeId, double vq, int networkPeriodId, int userId)
        {
            // The method name says UpdateUserNetwork, but it calls usp_UpdateRangeInUserNetwork
            // with rangeId and vq for one user in one period. rangeId, networkPeriodId and userId
            // are all int, so a swapped argument compiles without warning.
            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_UpdateRangeInUserNetwork]";
                var parameters = new DynamicParameters();
                parameters.Add("@RangeId", rangeId);
                parameters.Add("@VQ", vq);
                parameters.Add("@NetworkPeriodId", networkPeriodId);
                parameters.Add("@UserId", userId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    conexion.Execute(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        #endregion

        #region Métodos de consulta del administrador

        /// <summary>
        /// Obtiene la cantidad de registros de la red del socio
        /// </summary>
        public int CountUserNetworkForAdmin(RequestUserNetworkForAdmin request)
        {
            // Sends @UserId, @Names and @NetworkPeriodId without @Number and @Size, the same
            // filters GetUserNetworkForAdmin uses. Returns 0 on no row and on failure.
            int returnValue = 0;

            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_GetCountUserNetworkForAdmin]";
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", request.userId);
                parameters.Add("@Names", request.names);
                parameters.Add("@NetworkPeriodId", request.networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    returnValue = conexion.Query<int>(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Obtiene los registros de la red de un socio
        /// </summary>
        public List<UserNetworkForAdmin> GetUserNetworkForAdmin(RequestUserNetworkForAdmin request)
        {
            // The same three filters as the count plus @Number and @Size. A failure returns the
            // empty list.
            var returnValue = new List<UserNetworkForAdmin>();

            try
            {
                //armando parametros
                string procedureName = "[dbo].[usp_GetUserNetworkForAdmin]";
                var parameters = new DynamicParameters();
                parameters.Add("@Number", request.number);
                parameters.Add("@Size", request.size);
                parameters.Add("@UserId", request.userId);
                parameters.Add("@Names", request.names);
                parameters.Add("@NetworkPeriodId", request.networkPeriodId);

                using (var conexion = new SqlConnection(AppSettings.DefaultConnection))
                    returnValue = conexion.Query<UserNetworkForAdmin>(procedureName, parameters, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
            }

            return returnValue;
        }

        #endregion
    }
}
