/*
 * Contract for one timed sample of four readings, filled from a raw frame, with InitializeEx also
 * taking a timeSlot.
 */
using System;

namespace CALDERIA.Trend.Data
{
    public interface IDataCell
    {
        DateTime AcqTime
        { get; set; }

        float EtCO2
        { get; set; }
        float RR
        { get; set; }

        float SPO2
        { get; set; }
        float PR
        { get; set; }

        void Initialize(byte[] frame);
        void InitializeEx(byte[] frame, int timeSlot);
    }
}
