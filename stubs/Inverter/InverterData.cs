// Stand-in for the inverter (a device): its model data — identity, parameters with attributes,
// monitors, MEMOBUS registers, units and fault codes — read from the data file in Data/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Inverter
{
    /// <summary>A parameter or a monitor of the drive.</summary>
    internal sealed class Param
    {
        public string No;
        public int Reg;
        public int NewReg;
        public int FixedId;
        public bool IsMonitor;
        public int Unit, Dec, Def, Min, Max, Digits;
        public bool RunEdit, Advanced, NoInit, NoVerify, Hex, Sign, ZeroPad, Ez;
        public int[] Modes;
        public int[] Options;
        public string Source;
        /// <summary>Value in effect (RAM).</summary>
        public int Ram;
        /// <summary>Value stored in E2PROM by ENTER.</summary>
        public int Stored;

        public bool IsSelect => Options.Length > 0;

        /// <summary>A tuning parameter (T): stored outside the E2PROM areas, which the app's backups and tuning snapshots read.</summary>
        public bool IsTuning => No.StartsWith("T", StringComparison.Ordinal);

        public bool InRange(int value) => IsSelect ? Options.Contains(value) : value >= Min && value <= Max;

        /// <summary>Turns a 16-bit word from a frame into this parameter's value.</summary>
        public int FromWord(int word) => Sign ? (short)word : word & 0xFFFF;
    }

    /// <summary>A MEMOBUS or drive-information register block, addressed by a fixed id.</summary>
    internal sealed class RegDef
    {
        public int FixedId, Addr, Words;
        public string Kind;
        public bool ReadOnly;
    }

    internal sealed class InverterData
    {
        public string Model, Series, ProductId, Serial, DriveName, ProductFormat;
        public int SoftwareVersion;
        public int EepromPairs, DwezStart, DwezSize, EepromSize;
        public int TraceAreaStart, TraceAreaSize, TraceSamplingTimeUs, TraceIntervalLower, TraceIntervalUpper;
        public long FlashTop;
        /// <summary>Flash blocks from the top downwards: (number of blocks, bytes each).</summary>
        public List<KeyValuePair<int, int>> FlashBlocks = new List<KeyValuePair<int, int>>();
        public List<string> Units = new List<string>();
        public List<Param> Params = new List<Param>();
        public List<RegDef> Registers = new List<RegDef>();
        public int ExternalFaultCode, RangeOpeCode, FwdRevAlarmCode;

        public static InverterData Read(string path)
        {
            XElement root = XDocument.Load(path).Root;
            var d = new InverterData
            {
                Model = Str(root, "model"),
                Series = Str(root, "series"),
                ProductId = Str(root, "productId"),
                Serial = Str(root, "serial"),
                DriveName = Str(root, "driveName"),
                ProductFormat = Str(root, "productFormat"),
                SoftwareVersion = Int(root, "softwareVersion"),
            };
            XElement e2 = root.Element("eeprom");
            d.EepromPairs = Int(e2, "pairs");
            d.DwezStart = Int(e2, "dwezStart");
            d.DwezSize = Int(e2, "dwezSize");
            d.EepromSize = Int(e2, "size");
            XElement tr = root.Element("trace");
            d.TraceAreaStart = Int(tr, "areaStart");
            d.TraceAreaSize = Int(tr, "areaSize");
            d.TraceSamplingTimeUs = Int(tr, "samplingTimeUs");
            d.TraceIntervalLower = Int(tr, "intervalLower");
            d.TraceIntervalUpper = Int(tr, "intervalUpper");
            XElement fl = root.Element("flash");
            d.FlashTop = Convert.ToInt64(Str(fl, "top"), 16);
            foreach (XElement b in fl.Elements("blocks"))
            {
                d.FlashBlocks.Add(new KeyValuePair<int, int>(Int(b, "count"), Int(b, "size")));
            }
            foreach (XElement u in root.Element("units").Elements("unit").OrderBy(x => Int(x, "id")))
            {
                d.Units.Add(Str(u, "name"));
            }
            foreach (XElement f in root.Element("faults").Elements("fault"))
            {
                if (Str(f, "cause") == "external") d.ExternalFaultCode = Int(f, "code");
                if (Str(f, "cause") == "range") d.RangeOpeCode = Int(f, "code");
                if (Str(f, "cause") == "fwdRev") d.FwdRevAlarmCode = Int(f, "code");
            }
            foreach (XElement r in root.Element("registers").Elements("reg"))
            {
                d.Registers.Add(new RegDef
                {
                    FixedId = Int(r, "fixedId"),
                    Addr = Int(r, "addr"),
                    Words = Math.Max(1, Int(r, "words")),
                    Kind = Str(r, "kind"),
                    ReadOnly = Int(r, "ro") == 1,
                });
            }
            foreach (XElement p in root.Element("parameters").Elements("param"))
            {
                d.Params.Add(ReadParam(p, false));
            }
            foreach (XElement m in root.Element("monitors").Elements("monitor"))
            {
                d.Params.Add(ReadParam(m, true));
            }
            return d;
        }

        private static Param ReadParam(XElement e, bool monitor)
        {
            var p = new Param
            {
                No = Str(e, "no").ToUpperInvariant(),
                Reg = Int(e, "reg"),
                FixedId = Int(e, "fixedId"),
                IsMonitor = monitor,
                Unit = Int(e, "unit"),
                Dec = Int(e, "dec"),
                Def = Int(e, "def"),
                Min = Int(e, "min"),
                Max = Int(e, "max"),
                Digits = Int(e, "digits"),
                RunEdit = Int(e, "runEdit") == 1,
                Advanced = Int(e, "access") == 1,
                NoInit = Int(e, "noInit") == 1,
                NoVerify = Int(e, "noVerify") == 1,
                Hex = Int(e, "hex") == 1,
                Sign = Int(e, "sign") == 1,
                ZeroPad = Int(e, "zeroPad") == 1,
                Ez = Int(e, "ez") == 1,
                Source = Str(e, "source"),
                Options = e.Elements("opt").Select(o => Int(o, "v")).ToArray(),
                Modes = Str(e, "modes").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToArray(),
            };
            p.NewReg = NewRegisterNo(p.No);
            p.Ram = p.Stored = e.Attribute("value") != null ? Int(e, "value") : p.Def;
            return p;
        }

        /// <summary>
        /// New register number of a parameter number: class letter index, group digit and number,
        /// so "b1-01" is 2101 and "U1-01" is 21101.
        /// </summary>
        public static int NewRegisterNo(string no)
        {
            int cls = char.ToLowerInvariant(no[0]) - 'a' + 1;
            return int.Parse(cls.ToString(CultureInfo.InvariantCulture) + no.Substring(1, 1) + no.Substring(3, 2), CultureInfo.InvariantCulture);
        }

        private static string Str(XElement e, string name) => (string)e.Attribute(name) ?? string.Empty;

        private static int Int(XElement e, string name)
        {
            string s = (string)e.Attribute(name);
            if (string.IsNullOrEmpty(s)) return 0;
            return s.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? Convert.ToInt32(s.Substring(2), 16)
                : int.Parse(s, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>CRC-16/Modbus (init 0xFFFF, reflected polynomial 0xA001), sent low byte first.</summary>
    internal static class Crc16
    {
        public static int Compute(byte[] data, int count)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            return crc;
        }

        public static bool Check(byte[] frame)
        {
            if (frame == null || frame.Length < 4) return false;
            int crc = Compute(frame, frame.Length - 2);
            return frame[frame.Length - 2] == (crc & 0xFF) && frame[frame.Length - 1] == (crc >> 8);
        }

        public static byte[] Append(byte[] body)
        {
            int crc = Compute(body, body.Length);
            byte[] frame = new byte[body.Length + 2];
            Array.Copy(body, frame, body.Length);
            frame[body.Length] = (byte)(crc & 0xFF);
            frame[body.Length + 1] = (byte)(crc >> 8);
            return frame;
        }
    }
}
