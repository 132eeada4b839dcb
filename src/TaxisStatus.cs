namespace TaxIS.REST
{
    /// <summary>
    /// Status of the device; base class of TaxisInfo.
    /// </summary>
    public class TaxisStatus
    {
    }
}
