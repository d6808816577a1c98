/*
 * Maps each row of usp_GetRangesForRecalculation onto a RangesForRecalculation object with Dapper,
 * using a new connection that is disposed after the call.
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
    public class RangeDAL : IRangeDAL
    {
        public List<RangesForRecalculation> GetRangesForRecalculation()
        {
            List<RangesForRecalculation> range = new List<RangesForRecalculation>();
            // Any exception is swallowed, so a failed query returns the empty list created above,
            // and commandTimeout 0 sets no time limit.
            try
            {
                using (var cnx = new SqlConnection(AppSettings.DefaultConnection))
                {
                    range = cnx.Query<RangesForRecalculation>("[dbo].[usp_GetRangesForRecalculation]", commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {

            }
            return range;
        }
    }
}
