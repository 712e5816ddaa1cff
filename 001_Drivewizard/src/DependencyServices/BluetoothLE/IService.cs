using System.Collections.Generic;

namespace DriveWizard.DependencyServices.BluetoothLE
{
    /// <summary>
    /// Bluetooth LE サービス(プラットフォーム実装)
    /// </summary>
    public interface IService
    {
        IList<ICharacteristic> Characteristics { get; }
    }
}
