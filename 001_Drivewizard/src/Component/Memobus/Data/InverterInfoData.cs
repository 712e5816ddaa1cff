/*
 * Holds one inverter's identifying details, a task result and locale values as private fields
 * behind get and set method pairs. The values are only stored and returned, with no checks or
 * conversions, and nothing here talks to the inverter. Every accessor is virtual except the
 * task-result pair, so subclasses can change how the other values are read or stored.
 */
using System.Text;
using static DriveWizard.Application.InverterEnum;

namespace DriveWizard.Component.Memobus.Data
{
    public class InverterInfoData
    {
        /// <summary>
        /// An int result code set by the caller that runs the task; it starts at 0.
        /// </summary>
        private int TaskResult;

        /// <summary>
        /// Not touched by the constructor, so it stays 0 until SetSrgKey is called.
        /// </summary>
        private int SrgKey;

        private string InverterId;

        /// <summary>
        /// Numeric version, -1 until set. It is stored apart from SoftVersionStr, and setting one
        /// never changes the other.
        /// </summary>
        private int SoftVersion;

        private string SoftVersionStr;

        private string SerialNo;

        private string InverterName;

        private string ProductFormat;

        private string ModelNo;

        private string DbBluetoothId;

        private string InverterBluetoothId;

        /// <summary>
        /// Field behind GetControlMode and SetControlMode.
        /// </summary>
        private string CcontrolMode;

        private string Locale;

        /// <summary>
        /// Independent of Locale; setting one leaves the other unchanged.
        /// </summary>
        private string DefaultLocale;

        public void SetTaskResult(int result) => TaskResult = result;

        public int GetTaskResult() => TaskResult;

        /// <summary>
        /// The constructor sets six strings to empty and the version to -1. SoftVersionStr,
        /// InverterBluetoothId, CcontrolMode, Locale and DefaultLocale stay null until set, so
        /// callers must allow for null from their getters.
        /// </summary>
        public InverterInfoData()
        {
            this.InverterId = "";
            this.SoftVersion = -1;
            this.SerialNo = "";
            this.InverterName = "";
            this.ProductFormat = "";
            this.ModelNo = "";
            this.DbBluetoothId = "";
        }

        public virtual int GetSrgKey()
        {
            return this.SrgKey;
        }

        public virtual void SetSrgKey(int srgKey)
        {
            this.SrgKey = srgKey;
        }

        public virtual string GetInverterId()
        {
            return this.InverterId;
        }

        public virtual void SetInverterId(string inverterId)
        {
            this.InverterId = inverterId;
        }

        public virtual int GetSoftVersion()
        {
            return this.SoftVersion;
        }

        public virtual void SetSoftVersionStr(string softVersion)
        {
            this.SoftVersionStr = softVersion;
        }

        public virtual string GetSoftVersionStr()
        {
            return this.SoftVersionStr;
        }

        public virtual void SetSoftVersion(int softVersion)
        {
            this.SoftVersion = softVersion;
        }

        public virtual string GetSerialNo()
        {
            return this.SerialNo;
        }

        public virtual void SetSerialNo(string serialNo)
        {
            this.SerialNo = serialNo;
        }

        public virtual string GetInverterName()
        {
            return this.InverterName;
        }

        public virtual void SetInverterName(string inverterName)
        {
            this.InverterName = inverterName;
        }

        public virtual string GetProductFormat()
        {
            return this.ProductFormat;
        }

        public virtual void SetProductFormat(string productFormat)
        {
            this.ProductFormat = productFormat;
        }

        public virtual string GetModelNo()
        {
            return this.ModelNo;
        }

        public virtual void SetModelNo(string modelNo)
        {
            this.ModelNo = modelNo;
        }

        public virtual string GetDbBluetoothId()
        {
            return this.DbBluetoothId;
        }

        public virtual void SetDbBluetoothId(string bluetoothId)
        {
            this.DbBluetoothId = bluetoothId;
        }

        public virtual string GetInverterBluetoothId()
        {
            return this.InverterBluetoothId;
        }

        public virtual void SetInverterBluetoothId(string bluetoothId)
        {
            this.InverterBluetoothId = bluetoothId;
        }

        public virtual string GetControlMode()
        {
            return this.CcontrolMode;
        }

        public virtual void SetControlMode(string controlMode)
        {
            this.CcontrolMode = controlMode;
        }

        public virtual void SetLocale(string locale)
        {
            this.Locale = locale;
        }

        public virtual string GetLocale()
        {
            return this.Locale;
        }

        public virtual void SetDefaultLocale(string locale)
        {
            this.DefaultLocale = locale;
        }

        public virtual string GetDefaultLocale()
        {
            return this.DefaultLocale;
        }

        /// <summary>
        /// Only InverterId, SoftVersion, SerialNo, InverterName and ProductFormat are printed, and
        /// the other fields are left out. A null string appends nothing.
        /// </summary>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder("InverterInfoData{");
            buf.Append("InverterId='").Append(this.InverterId).Append('\'');
            buf.Append(", SoftVersion=").Append(this.SoftVersion);
            buf.Append(", SerialNo='").Append(this.SerialNo).Append('\'');
            buf.Append(", InverterName=").Append(this.InverterName).Append('\'');
            buf.Append(", ProductFormat='").Append(this.ProductFormat).Append('\'');
            buf.Append('}');
            return buf.ToString();
        }
    }
}
