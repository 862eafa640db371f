/*
 * Rebuilds the test tables from DataASPSytem.sql in the output folder, dropping all three first so
 * each run starts empty.
 */
using System;
using System.IO;
using System.Linq;
using Echo.EDatabase;

namespace DataASPSytem.Tests
{
    /// <summary>Builds the program's tables from DataASPSytem.sql.</summary>
    internal static class Schema
    {
        public static void Create(IDbOperater oper)
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataASPSytem.sql"));
            foreach (string table in new[] { "PATIENTDATA", "PATIENTINFO", "PATIENTMACHINE" })
                oper.ExecuteNoQuery("drop table if exists " + table);
            // Lines starting with "--" are removed and each ';' ends a statement; blank pieces,
            // such as the one after the last ';', are skipped.
            string sql = string.Join("\n", lines.Where(l => !l.StartsWith("--")));
            foreach (string statement in sql.Split(';').Where(s => s.Trim().Length > 0))
                oper.ExecuteNoQuery(statement);
        }
    }
}
