/*
 * Imports three input files in a fixed order, then runs two further insert steps that take no
 * file, logging any failure and passing it on to the caller.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;

namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {
        public async Task ProcessFile(string fileTra, string fileSta, string fileValo)
        {
            try
            {
                // Each step is awaited before the next begins, so an exception in one skips all
                // later steps.
                await InsertTra(fileTra);
                await InsertSta(fileSta);
                await InsertValoQualite(fileValo);
                await InsertEpmsiLocal();
                await InsertEpmsiPmsi();
            }
            catch (Exception ex)
            {
                // The message and stack trace are joined into one logged string before the
                // exception is rethrown.
                logger.LogError(ex.Message + ex.StackTrace);
                throw ex;
            }
        }
    }
}
