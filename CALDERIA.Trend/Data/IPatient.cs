/*
 * Requires a settable one-byte ID on a patient record.
 */
using CALDERIA.Trend.Data;

namespace CALDERIA.Trend.Data
{
    public interface IPatient
    {
        byte ID
        { get; set; }
    }
}
