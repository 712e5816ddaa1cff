namespace DriveWizard.DependencyServices.BluetoothLE
{
    /// <summary>
    /// デバイスの状態(IDevice実装のStateの型; 値を読む箇所はない)
    /// </summary>
    public enum DeviceState
    {
    }
}
