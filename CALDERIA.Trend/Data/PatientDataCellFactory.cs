/*
 * Creates any IDataCell that has a parameterless constructor and fills it from a frame, through
 * Initialize or through InitializeEx with a timeSlot, then returns the filled instance.
 */
namespace CALDERIA.Trend.Data
{
    public class PatientDataCellFactory
    {
        public static T CreatePatientDataCellAcq<T>(byte[] frame)
            where T : IDataCell, new()
        {
            T pdc = new T();
            pdc.Initialize(frame);

            return pdc;
        }

        public static T CreatePatientDataCellAcqEX<T>(byte[] frame, int timeSlot)
            where T : IDataCell, new()
        {
            T pdc = new T();
            pdc.InitializeEx(frame, timeSlot);

            return pdc;
        }
    }
}
