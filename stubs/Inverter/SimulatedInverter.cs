// Stand-in for the inverter (a device): answers MEMOBUS request frames from its own state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Inverter
{
    /// <summary>
    /// A simulated drive. Handle takes one request frame (CRC included) and returns the reply frame
    /// (CRC included), built from the drive's registers, parameters, E2PROM, trace ring and flash.
    /// </summary>
    public sealed partial class SimulatedInverter
    {
        private const int FlashSlave = 0xE0;
        private const int MaxFrame = 255;   // the Bluetooth LE length byte carries the whole frame
        private const int ExIllegalFunction = 0x01;
        private const int ExIllegalAddress = 0x02;
        private const int ExIllegalValue = 0x03;
        private const int ExDataSetting = 0x21;
        private const int ExWriteMode = 0x22;

        private readonly object sync = new object();
        private readonly InverterData data;
        private readonly Dictionary<int, Param> byOld = new Dictionary<int, Param>();
        private readonly Dictionary<int, Param> byNew = new Dictionary<int, Param>();
        private readonly List<Param> parameters;
        private readonly Dictionary<int, int> fixedIds = new Dictionary<int, int>();
        private readonly Dictionary<int, KeyValuePair<RegDef, int>> regs = new Dictionary<int, KeyValuePair<RegDef, int>>();
        private readonly Dictionary<RegDef, int[]> store = new Dictionary<RegDef, int[]>();
        private readonly int[] e2prom;

        private sealed class MemobusError : Exception
        {
            public readonly int Code;
            public MemobusError(int code) { Code = code; }
        }

        private SimulatedInverter(InverterData data)
        {
            this.data = data;
            foreach (Param p in data.Params)
            {
                byOld[p.Reg] = p;
                byNew[p.NewReg] = p;
                if (p.FixedId != 0) fixedIds[p.FixedId] = p.Reg;
            }
            parameters = data.Params.Where(p => !p.IsMonitor).OrderBy(p => p.NewReg).ToList();
            foreach (RegDef r in data.Registers)
            {
                store[r] = new int[r.Words];
                for (int i = 0; i < r.Words; i++) regs[r.Addr + i] = new KeyValuePair<RegDef, int>(r, i);
                // The traceback block answers for the fixed ids 500.. one word each.
                int ids = r.Kind == "trace" ? r.Words : 1;
                for (int i = 0; i < ids; i++) fixedIds[r.FixedId + i] = r.Addr + i;
            }
            SetText("productId", data.ProductId, false);
            SetText("serial", data.Serial, true);
            SetText("driveName", data.DriveName, true);
            SetText("productFormat", data.ProductFormat, false);
            e2prom = new int[data.EepromSize];
            traceArea = new int[data.TraceAreaSize];
            RebuildE2prom();
        }

        #region Public API

        /// <summary>The data file shipped beside this assembly (Data/SimInverter.xml).</summary>
        public static string DefaultDataFile =>
            Path.Combine(Path.GetDirectoryName(typeof(SimulatedInverter).Assembly.Location), "Data", "SimInverter.xml");

        public static SimulatedInverter Load(string dataFile) => new SimulatedInverter(InverterData.Read(dataFile));

        /// <summary>
        /// Advertised Bluetooth name: the product-list title, "_" and the last four characters of
        /// the serial number, as the app's scan filter expects.
        /// </summary>
        public string DeviceName => data.Series + "_" + data.Serial.Substring(Math.Max(0, data.Serial.Length - 4));

        /// <summary>Serial number as the drive reports it now.</summary>
        public string SerialNumber { get { lock (sync) return GetText("serial"); } }

        /// <summary>True while the run status bit is set (running or ramping down).</summary>
        public bool Running { get { lock (sync) { Advance(); return (StatusWord() & 0x01) != 0; } } }

        /// <summary>Current fault code (0 when there is none).</summary>
        public int FaultCode { get { lock (sync) return faultCode; } }

        /// <summary>True after a flash mode change until the soft reset.</summary>
        public bool FlashMode { get { lock (sync) return flashMode; } }

        /// <summary>Value of an old (MEMOBUS) register, or -1 when the drive has no such register.</summary>
        public int GetRegister(int register)
        {
            lock (sync)
            {
                Advance();
                return TryReadOld(register, out int value) ? value : -1;
            }
        }

        /// <summary>Old register a fixed id points at, or 0xFFFF when the drive does not support it.</summary>
        public int GetFixedIdRegister(int fixedId) => fixedIds.TryGetValue(fixedId, out int reg) ? reg : 0xFFFF;

        /// <summary>Value in effect of a parameter or monitor ("b1-01", "U1-02").</summary>
        public int GetParameter(string parameterNo)
        {
            lock (sync)
            {
                Advance();
                return Value(byNew[InverterData.NewRegisterNo(parameterNo)]);
            }
        }

        /// <summary>Value of a parameter as kept in E2PROM: what the last ENTER (or initialize) stored.</summary>
        public int GetStoredParameter(string parameterNo)
        {
            lock (sync) return byNew[InverterData.NewRegisterNo(parameterNo)].Stored;
        }

        /// <summary>Bytes of the drive's (or the keypad's) flash memory; 0xFF where nothing is written.</summary>
        public byte[] ReadFlash(bool keypad, long address, int count)
        {
            lock (sync)
            {
                Dictionary<long, byte> memory = keypad ? keypadFlash : flash;
                byte[] result = new byte[count];
                for (int i = 0; i < count; i++) result[i] = memory.TryGetValue(address + i, out byte b) ? b : (byte)0xFF;
                return result;
            }
        }

        /// <summary>
        /// Answers one request frame. Returns null when the CRC is wrong or the frame is for another
        /// slave (no reply, as on the wire).
        /// </summary>
        public byte[] Handle(byte[] frame)
        {
            if (!Crc16.Check(frame)) return null;
            int slave = frame[0];
            if (slave != 1 && slave != FlashSlave) return null;
            byte[] f = new byte[frame.Length - 2];
            Array.Copy(frame, f, f.Length);
            byte[] body;
            lock (sync)
            {
                Advance();
                try
                {
                    body = Dispatch(f);
                    if (body.Length + 2 > MaxFrame) throw new MemobusError(ExIllegalValue);
                }
                catch (MemobusError e)
                {
                    // Flash replies (slave 0xE0) mark an error with the upper nibble 0xF.
                    int fc = slave == FlashSlave ? 0xF0 | (f[1] & 0x0F) : f[1] | 0x80;
                    body = new[] { (byte)slave, (byte)fc, (byte)e.Code };
                }
            }
            return Crc16.Append(body);
        }

        #endregion

        #region Dispatch

        private byte[] Dispatch(byte[] f)
        {
            int fc = f[1];
            if (flashMode && (fc == 0x03 || fc == 0x06 || fc == 0x10 || fc == 0x67)) throw new MemobusError(ExIllegalFunction);
            switch (fc)
            {
                case 0x03: return ReadHolding(f);
                case 0x06: return WriteSingle(f);
                case 0x10: return WriteMultiple(f);
                case 0x67: return Extended(f);
                case 0x73: return FlashCommand(f);
                case 0x79: return KeypadWrite(f);
                case 0x7A: return KeypadClearSector(f);
                default: throw new MemobusError(ExIllegalFunction);
            }
        }

        private static int Word(byte[] f, int i) => (f[i] << 8) | f[i + 1];

        private static void Need(byte[] f, int length)
        {
            if (f.Length < length) throw new MemobusError(ExIllegalValue);
        }

        private static void Add(List<byte> reply, int word)
        {
            reply.Add((byte)(word >> 8));
            reply.Add((byte)word);
        }

        private static List<byte> Header(byte[] f, int count)
        {
            List<byte> reply = new List<byte> { f[0], f[1] };
            Add(reply, count);
            return reply;
        }

        /// <summary>0x03: [a,03,reg,cnt] -> [a,03,byteCount,words...]</summary>
        private byte[] ReadHolding(byte[] f)
        {
            Need(f, 6);
            int reg = Word(f, 2), count = Word(f, 4);
            if (count < 1 || count > 125) throw new MemobusError(ExIllegalValue);
            List<byte> reply = new List<byte> { f[0], f[1], (byte)(count * 2) };
            for (int i = 0; i < count; i++) Add(reply, ReadOld(reg + i));
            return reply.ToArray();
        }

        /// <summary>0x06: [a,06,reg,value] -> echo</summary>
        private byte[] WriteSingle(byte[] f)
        {
            Need(f, 6);
            CheckOld(Word(f, 2), Word(f, 4));
            WriteOld(Word(f, 2), Word(f, 4));
            return f.Take(6).ToArray();
        }

        /// <summary>0x10: [a,10,reg,cnt,byteCount,words...] -> [a,10,reg,cnt]</summary>
        private byte[] WriteMultiple(byte[] f)
        {
            Need(f, 7);
            int reg = Word(f, 2), count = Word(f, 4);
            if (count < 1 || f[6] != count * 2) throw new MemobusError(ExIllegalValue);
            Need(f, 7 + count * 2);
            for (int i = 0; i < count; i++) CheckOld(reg + i, Word(f, 7 + i * 2));
            for (int i = 0; i < count; i++) WriteOld(reg + i, Word(f, 7 + i * 2));
            return f.Take(6).ToArray();
        }

        /// <summary>0x67: [a,67,subHi,subLo,...] -> [a,67,subHi,subLo,N(2),data(N)]</summary>
        private byte[] Extended(byte[] f)
        {
            Need(f, 4);
            int sub = Word(f, 2);
            switch (sub)
            {
                case 0x0003:    // contiguous read by new register number
                case 0x004E:    // contiguous read of DriveWorksEZ (Q/R) parameters
                    return Contiguous(f, reg => Value(FindNew(reg)));
                case 0x0020: return Contiguous(f, reg => Setting(reg).Let(p => p.IsSelect ? p.Options.Max() : p.Max));
                case 0x0021: return Contiguous(f, reg => Setting(reg).Let(p => p.IsSelect ? p.Options.Min() : p.Min));
                case 0x0022: return Contiguous(f, reg => Setting(reg).Def);
                case 0x0024: return Contiguous(f, reg => byNew.TryGetValue(reg, out Param p) ? p.Reg : 0xFFFF);
                case 0x0029: return Contiguous(f, reg => byOld.TryGetValue(reg, out Param p) ? p.NewReg : 0xFFFF);
                case 0x0064: return E2promRead(f);
                case 0x000D: return List(f, 2, (reply, reg) => Add(reply, reg <= 0x100 ? ReadOld(reg) : Value(FindNew(reg))));
                case 0x010D: return List(f, 2, (reply, reg) => Add(reply, ReadOld(reg)));
                case 0x0060: return List(f, 2, (reply, reg) => Add(reply, ShowHide(reg)));
                case 0x0061: return List(f, 4, (reply, reg) => reply.AddRange(BitConverter.GetBytes(Attribute(FindNew(reg))).Reverse()));
                case 0x0062: return List(f, 2, (reply, reg) => Add(reply, FindNew(reg).Let(p => p.IsMonitor ? 0 : p.Def)));
                case 0x0068: return List(f, 2, (reply, id) => Add(reply, GetFixedIdRegister(id)));
                case 0x0069: return List(f, 2, (reply, reg) => Add(reply, byOld.TryGetValue(reg, out Param p) ? p.NewReg : 0xFFFF));
                case 0x000E:
                case 0x004F: return WriteList(f);
                case 0x0063: return ChangedList(f);
                case 0x0065: return E2promWrite(f);
                case 0x0066: return SelectionList(f);
                case 0x0067: return NewAttribute(f);
                case 0x006A: return UnitNames(f);
                default: throw new MemobusError(ExIllegalFunction);
            }
        }

        private static byte[] Reply67(byte[] f, List<byte> payload)
        {
            List<byte> reply = Header(f, (f[2] << 8) | f[3]);
            Add(reply, payload.Count);
            reply.AddRange(payload);
            return reply.ToArray();
        }

        /// <summary>[a,67,sub,reg,cnt]: one word per register from reg upwards.</summary>
        private byte[] Contiguous(byte[] f, Func<int, int> read)
        {
            Need(f, 8);
            int reg = Word(f, 4), count = Word(f, 6);
            if (count < 1) throw new MemobusError(ExIllegalValue);
            List<byte> payload = new List<byte>();
            for (int i = 0; i < count; i++) Add(payload, read(reg + i));
            return Reply67(f, payload);
        }

        /// <summary>[a,67,sub,cnt,regs...]: bytesPerReg bytes per listed register.</summary>
        private byte[] List(byte[] f, int bytesPerReg, Action<List<byte>, int> read)
        {
            Need(f, 6);
            int count = Word(f, 4);
            Need(f, 6 + count * 2);
            List<byte> payload = new List<byte>();
            for (int i = 0; i < count; i++) read(payload, Word(f, 6 + i * 2));
            return Reply67(f, payload);
        }

        /// <summary>0x000E / 0x004F: [a,67,sub,cnt,2*cnt,(reg,value)...] -> [a,67,sub,cnt]</summary>
        private byte[] WriteList(byte[] f)
        {
            Need(f, 8);
            int count = Word(f, 4);
            Need(f, 8 + count * 4);
            for (int pass = 0; pass < 2; pass++)
            {
                for (int i = 0; i < count; i++)
                {
                    int reg = Word(f, 8 + i * 4), word = Word(f, 10 + i * 4);
                    if (reg <= 0x100)
                    {
                        if (pass == 0) CheckOld(reg, word); else WriteOld(reg, word);
                    }
                    else
                    {
                        Param p = FindNew(reg);
                        if (pass == 0) CheckParam(p, p.FromWord(word)); else WriteParam(p, p.FromWord(word));
                    }
                }
            }
            List<byte> reply = Header(f, Word(f, 2));
            Add(reply, count);
            return reply.ToArray();
        }

        /// <summary>0x0063: [a,67,00,63,start(1-based),cnt] -> new register numbers of changed parameters.</summary>
        private byte[] ChangedList(byte[] f)
        {
            Need(f, 8);
            int start = Math.Max(1, Word(f, 4)), count = Word(f, 6);
            List<byte> payload = new List<byte>();
            foreach (Param p in parameters.Where(p => !p.NoVerify && p.Ram != p.Def).Skip(start - 1).Take(count)) Add(payload, p.NewReg);
            return Reply67(f, payload);
        }

        /// <summary>0x0066: [a,67,00,66,reg,start(1-based),cnt] -> selectable values.</summary>
        private byte[] SelectionList(byte[] f)
        {
            Need(f, 10);
            Param p = Setting(Word(f, 4));
            List<byte> payload = new List<byte>();
            foreach (int v in p.Options.Skip(Math.Max(1, Word(f, 6)) - 1).Take(Word(f, 8))) Add(payload, v);
            return Reply67(f, payload);
        }

        /// <summary>0x0067: [a,67,00,67,reg] -> 16 attribute bytes.</summary>
        private byte[] NewAttribute(byte[] f)
        {
            Need(f, 6);
            return Reply67(f, NewAttributeBytes(FindNew(Word(f, 4))));
        }

        /// <summary>
        /// 0x006A: [a,67,00,6A,start] (start = byte offset into the list) -> unit names, one
        /// character per word, names separated by 0x09, at most 120 bytes per reply.
        /// </summary>
        private byte[] UnitNames(byte[] f)
        {
            Need(f, 6);
            string all = string.Join("\t", data.Units);
            List<byte> payload = new List<byte>();
            foreach (char c in all.Skip(Word(f, 4) / 2).Take(60)) Add(payload, c);
            return Reply67(f, payload);
        }

        /// <summary>0x0064: [a,67,00,64,addr,cnt] -> E2PROM words.</summary>
        private byte[] E2promRead(byte[] f)
        {
            Need(f, 8);
            int addr = Word(f, 4), count = Word(f, 6);
            if (addr + count > e2prom.Length) throw new MemobusError(ExIllegalAddress);
            List<byte> payload = new List<byte>();
            for (int i = 0; i < count; i++) Add(payload, e2prom[addr + i]);
            return Reply67(f, payload);
        }

        /// <summary>
        /// 0x0065: [a,67,00,65,addr,n,words...] -> [a,67,00,65,addr,n,status(2)=0,0,0]; the
        /// changed-parameter and DWEZ areas take effect at once.
        /// </summary>
        private byte[] E2promWrite(byte[] f)
        {
            Need(f, 8);
            int addr = Word(f, 4), count = Word(f, 6);
            Need(f, 8 + count * 2);
            if (addr + count > e2prom.Length) throw new MemobusError(ExIllegalAddress);
            if (RunningNow()) throw new MemobusError(ExWriteMode);
            for (int i = 0; i < count; i++) e2prom[addr + i] = Word(f, 8 + i * 2);
            if (addr < data.EepromPairs * 2) ApplyPairs(0, data.EepromPairs * 2, false);
            if (addr + count > data.DwezStart && addr < data.DwezStart + data.DwezSize) ApplyPairs(data.DwezStart, data.DwezSize, true);
            List<byte> reply = f.Take(8).ToList();
            reply.AddRange(new byte[4]);
            return reply.ToArray();
        }

        #endregion

        #region Registers and parameters

        private Param FindNew(int reg) => byNew.TryGetValue(reg, out Param p) ? p : throw new MemobusError(ExIllegalAddress);

        private Param Setting(int reg) => FindNew(reg).Let(p => p.IsMonitor ? throw new MemobusError(ExIllegalAddress) : p);

        private int Value(Param p) => p.IsMonitor ? Monitor(p) : p.Ram;

        private int ReadOld(int addr) => TryReadOld(addr, out int value) ? value : throw new MemobusError(ExIllegalAddress);

        private bool TryReadOld(int addr, out int value)
        {
            value = 0;
            if (addr >= data.TraceAreaStart && addr < data.TraceAreaStart + traceArea.Length)
            {
                value = traceArea[addr - data.TraceAreaStart];
            }
            else if (byOld.TryGetValue(addr, out Param p))
            {
                value = Value(p);
            }
            else if (regs.TryGetValue(addr, out KeyValuePair<RegDef, int> slot))
            {
                value = ReadRegister(slot.Key, slot.Value);
            }
            else
            {
                return false;
            }
            value &= 0xFFFF;
            return true;
        }

        private void CheckOld(int addr, int word)
        {
            if (byOld.TryGetValue(addr, out Param p))
            {
                CheckParam(p, p.FromWord(word));
            }
            else if (!regs.TryGetValue(addr, out KeyValuePair<RegDef, int> slot) || slot.Key.ReadOnly
                || (slot.Key.Kind == "trace" && slot.Value >= 72))
            {
                throw new MemobusError(ExIllegalAddress);
            }
        }

        private void WriteOld(int addr, int word)
        {
            if (byOld.TryGetValue(addr, out Param p))
            {
                WriteParam(p, p.FromWord(word));
            }
            else
            {
                KeyValuePair<RegDef, int> slot = regs[addr];
                WriteRegister(slot.Key, slot.Value, word);
            }
        }

        private void CheckParam(Param p, int value)
        {
            if (p.IsMonitor) throw new MemobusError(ExIllegalAddress);
            if (!p.InRange(value)) throw new MemobusError(ExDataSetting);
            if (RunningNow() && !p.RunEdit) throw new MemobusError(ExWriteMode);
        }

        private void WriteParam(Param p, int value)
        {
            p.Ram = value;
            if (p.FixedId == 5 && value != 0)
            {
                // Initialize: every parameter but the kept ones goes back to its default, stored.
                foreach (Param q in parameters.Where(q => !q.NoInit)) q.Ram = q.Stored = q.Def;
                RebuildE2prom();
                CheckOpe();
            }
        }

        private Param ByFixedId(int fixedId) => byOld[fixedIds[fixedId]];

        private int ParamValue(int fixedId) => ByFixedId(fixedId).Ram;

        private RegDef Reg(string kind) => data.Registers.First(r => r.Kind == kind);

        /// <summary>Stores a text as register words, low byte first or high byte first.</summary>
        private void SetText(string kind, string text, bool lowFirst)
        {
            int[] words = store[Reg(kind)];
            for (int i = 0; i < words.Length; i++)
            {
                int c0 = 2 * i < text.Length ? text[2 * i] : 0;
                int c1 = 2 * i + 1 < text.Length ? text[2 * i + 1] : 0;
                words[i] = lowFirst ? c0 | (c1 << 8) : (c0 << 8) | c1;
            }
        }

        private string GetText(string kind)
        {
            var chars = new List<char>();
            foreach (int w in store[Reg(kind)])
            {
                foreach (int b in new[] { w & 0xFF, w >> 8 })
                {
                    if (b == 0) return new string(chars.ToArray()).TrimEnd();
                    chars.Add((char)b);
                }
            }
            return new string(chars.ToArray()).TrimEnd();
        }

        /// <summary>Show/hide word: bit15 exists, bit14 shown, bit13 editable, bit12 control-mode mismatch.</summary>
        private int ShowHide(int reg)
        {
            if (!byNew.TryGetValue(reg, out Param p)) return 0;
            if (p.IsMonitor) return 0xC000;
            bool modeOk = p.Modes.Length == 0 || p.Modes.Contains(ParamValue(1));
            bool show = modeOk && (!p.Advanced || ParamValue(2) == 2);
            bool edit = !RunningNow() || p.RunEdit;
            return 0x8000 | (show ? 0x4000 : 0) | (edit ? 0x2000 : 0) | (modeOk ? 0 : 0x1000);
        }

        /// <summary>The four attribute bytes of 0x61 as one big-endian word (see the app's AttributeData).</summary>
        private static int Attribute(Param p)
        {
            int a = (p.Sign ? (1 << 31) | (1 << 13) : 0)
                | (((p.Unit >> 5) & 3) << 24)
                | (p.Hex ? 1 << 23 : 0)
                | (p.ZeroPad ? 1 << 21 : 0)
                | ((p.Unit & 0x1F) << 8)
                | ((p.Digits & 0xF) << 4)
                | (p.Dec & 0xF);
            if (!p.IsMonitor)
            {
                a |= (p.IsSelect ? 1 << 30 : 0) | (p.RunEdit ? 1 << 28 : 0) | (p.NoInit ? 1 << 26 : 0)
                    | (p.NoVerify ? 1 << 20 : 0) | (p.Advanced ? 1 << 19 : 0);
            }
            return a;
        }

        /// <summary>
        /// The 16 bytes of 0x67: read type, detail byte (sign, select, unit id upper bits),
        /// attribute word (bit8 unwritable, bit6 changeable in run, bit4 kept by initialize),
        /// function word (class, group, number), display word (base, zero padding, sign, unit id,
        /// digits, decimals), access word and the number of selectable values. The read type is 0:
        /// the fields the app reads (Base, DecimalPoint, UnitId, Unwritable) decode from that layout.
        /// </summary>
        private static List<byte> NewAttributeBytes(Param p)
        {
            List<byte> b = new List<byte> { 0 };
            b.Add((byte)((p.Sign ? 0x80 : 0) | (p.IsSelect ? 0x40 : 0) | ((p.Unit >> 5) & 3)));
            Add(b, (p.IsMonitor ? 0x100 : 0) | (p.RunEdit ? 0x40 : 0) | (p.NoInit ? 0x10 : 0));
            Add(b, ((p.No[0] & 0x1F) << 11) | ((p.No[1] - '0') << 7) | int.Parse(p.No.Substring(3, 2)));
            int display = (p.Hex ? 1 << 30 : 0) | (p.ZeroPad ? 1 << 29 : 0) | (p.Sign ? 1 << 24 : 0)
                | ((p.Unit & 0xFF) << 16) | ((p.Unit & 0x1F) << 8) | ((p.Digits & 0xF) << 4) | (p.Dec & 0xF);
            b.AddRange(BitConverter.GetBytes(display).Reverse());
            b.AddRange(new byte[4]);
            Add(b, p.Options.Length);
            return b;
        }

        /// <summary>
        /// Changed-parameter area: (old register, value) pairs of every stored value that differs
        /// from its default, then zeros; DriveWorksEZ parameters go to the DWEZ area the same way.
        /// Tuning parameters are stored outside both areas (Param.IsTuning).
        /// </summary>
        private void RebuildE2prom()
        {
            FillPairs(0, data.EepromPairs * 2, parameters.Where(p => !p.Ez && !p.IsTuning));
            FillPairs(data.DwezStart, data.DwezSize, parameters.Where(p => p.Ez));
        }

        private void FillPairs(int start, int size, IEnumerable<Param> list)
        {
            Array.Clear(e2prom, start, size);
            int i = start;
            foreach (Param p in list.Where(p => p.Stored != p.Def).OrderBy(p => p.Reg))
            {
                if (i + 2 > start + size) break;
                e2prom[i++] = p.Reg;
                e2prom[i++] = p.Stored & 0xFFFF;
            }
        }

        /// <summary>An E2PROM area written from outside: its pairs become the stored and active values.</summary>
        private void ApplyPairs(int start, int size, bool ez)
        {
            var pairs = new Dictionary<int, int>();
            for (int i = start; i + 1 < start + size; i += 2)
            {
                if (e2prom[i] != 0 && !pairs.ContainsKey(e2prom[i])) pairs[e2prom[i]] = e2prom[i + 1];
            }
            foreach (Param p in parameters.Where(p => p.Ez == ez && !p.IsTuning))
            {
                p.Ram = p.Stored = pairs.TryGetValue(p.Reg, out int word) ? p.FromWord(word) : p.Def;
            }
            CheckOpe();
        }

        /// <summary>ENTER: the active values are stored in E2PROM.</summary>
        private void Enter()
        {
            foreach (Param p in parameters) p.Stored = p.Ram;
            RebuildE2prom();
        }

        #endregion
    }

    internal static class LetExtension
    {
        public static TResult Let<T, TResult>(this T value, Func<T, TResult> func) => func(value);
    }
}
