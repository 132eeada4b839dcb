namespace TaxIS.REST
{
    /// <summary>
    /// Information about the device's protected data storage (CHDU), held in TaxisInfo.Chdu.
    /// </summary>
    public class ChduInfo
    {
    }
}
