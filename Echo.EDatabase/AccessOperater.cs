/*
 * Access dialect of EnterpriseOperater: dates are written as #yyyy-MM-dd HH:mm:ss# literals for
 * splicing into SQL.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Echo.EDatabase
{
    public class AccessOperater : EnterpriseOperater
    {
        public override string GetTimeString(DateTime time)
        {
            return string.Format("#{0}#", time.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
