using System;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace Echo.EDatabase
{
    public class OracleOperater:EnterpriseOperater
    {
        public override string GetTimeString(DateTime time)
        {
            // The to_date mask HH24:MI:SS reads the 24-hour HH:mm:ss text written here.
            return string.Format("to_date('{0}', 'yyyy-MM-dd HH24:MI:SS')", time.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
