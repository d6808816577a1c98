/*
 * Reads the qualified-line detail rows by calling a stored procedure over a new connection built
 * from AppSettings.DefaultConnection, which must be set before the call.
 */
using System;
using System.Collections.Generic;
using Welmetro.CrossCutting;
using Welmetro.Data.Interfaces;
using Dapper;
using Welmetro.Entities;
using System.Data.SqlClient;
using System.Linq;
using System.Data;

namespace Welmetro.Data
{
    public class DetailQualifiedLineDAL : IDetailQualifiedLineDAL
    {
        public List<DetailQualifiedLineRecalculating> GetDetailQualifiedLineRecalculating()
        {
            List<DetailQualifiedLineRecalculating> detail = new List<DetailQualifiedLineRecalculating>();
            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {
                    // Dapper maps result columns to properties by name, a commandTimeout of 0 lets
                    // the procedure run with no time limit, and ToList buffers all rows before the
                    // connection is disposed.
                    detail = cnx.Query<DetailQualifiedLineRecalculating>("[dbo].[usp_GetDetailQualifiedLineRecalculating]", commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {
                // A bare throw rethrows the exception with its original stack trace.
                throw;
            }
            return detail;
        }
    }
}
