/*
 * Lists the operation modes; WindowPatientInfoQuery.Window_Loaded acts only on Query.
 */
namespace DataASPSytem
{
    /// <summary>
    /// 病人信息操作，增加，查询，修改
    /// </summary>
    public enum PatientInfoOperation
    {
        Add,
        Query,
        Alter
    }
}
