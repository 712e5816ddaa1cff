namespace DriveWizard.DependencyServices.USB
{
    /// <summary>
    /// USB受信データ(プラットフォーム実装)
    /// 共通側から参照されるメンバはない
    /// </summary>
    public interface IUsbReceiveData
    {
    }
}
