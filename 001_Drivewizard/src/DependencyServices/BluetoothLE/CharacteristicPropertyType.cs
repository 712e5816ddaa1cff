namespace DriveWizard.DependencyServices.BluetoothLE
{
    /// <summary>
    /// キャラクタリスティックのプロパティ(ICharacteristic実装のPropertiesの型; 値を読む箇所はない)
    /// </summary>
    public enum CharacteristicPropertyType
    {
    }
}
