namespace BIMS_DBA.Model
{
    /// <summary>
    /// 报表model集合
    /// </summary>
    public abstract class NDBReport_Model
    { }
}
