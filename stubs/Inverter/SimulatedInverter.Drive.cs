// Stand-in for the inverter (a device): the drive's behaviour — run command and frequency ramp,
// faults, oPE, auto-tuning, the traceback ring, flash mode and the keypad flash.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Inverter
{
    public sealed partial class SimulatedInverter
    {
        // Fixed ids of the parameters the drive's behaviour depends on.
        private const int IdControlMode = 1, IdFreqSource = 14, IdRunSource = 15, IdRatedCurrent = 17, IdRunMethod = 400;

        private readonly Stopwatch clock = Stopwatch.StartNew();
        private double now;                 // seconds of simulated time already applied

        private int runCommand, freqReference, tuningCommand;
        private bool runInhibit;            // after a fault, until the run bits are written as 0
        private double outputFreq;          // 0.01 Hz, negative in reverse
        private int faultCode, previousFault, opeCode, opeParam;
        private double runSeconds;

        private bool tuning;
        private int tuningStatus, tuningProgress, tuningError, tuningEnd;
        private DateTime tuningStarted;

        private bool flashMode;
        private readonly Dictionary<long, byte> flash = new Dictionary<long, byte>();
        private readonly Dictionary<long, byte> keypadFlash = new Dictionary<long, byte>();

        // Traceback ring (fixed ids 500..575 sit at offsets 0..75 of the trace register block).
        private readonly int[] traceArea;
        private bool traceActive, traceSerial, traceTriggered;
        private int traceStatus, traceIndex, traceNext, traceRing, traceTriggerPos, traceAfterTrigger;
        private int traceChannels, tracePerChannel, tracePreTrigger;
        private double traceNextTick, tracePeriod;
        private int? tracePrevious;

        #region Registers

        private int ReadRegister(RegDef r, int offset)
        {
            switch (r.Kind)
            {
                case "run": return runCommand;
                case "freq": return freqReference;
                case "status": return StatusWord();
                case "alarm": return AlarmCode();
                case "ope": return opeCode;
                case "eepromPairs": return data.EepromPairs;
                case "dwezSize": return data.DwezSize;
                case "dwezStart": return data.DwezStart;
                case "enter":
                case "ramEnter": return 0;
                case "tuneCommand": return tuningCommand;
                case "tuneStatus": return tuningStatus;
                case "tuneProgress": return ReadTuningProgress();
                case "tuneError": return tuningError;
                case "tuneEnd": return tuningEnd;
                case "trace": return ReadTraceRegister(offset);
                default: return store[r][offset];
            }
        }

        private void WriteRegister(RegDef r, int offset, int word)
        {
            switch (r.Kind)
            {
                case "run": WriteRunCommand(word); break;
                case "freq": freqReference = word; break;
                case "enter": Enter(); break;
                case "ramEnter": break;   // written values are already in effect
                case "tuneCommand": WriteTuningCommand(word); break;
                case "trace":
                    store[r][offset] = word;
                    if (offset == 1 && word == 1) StartTrace();
                    if (offset == 2 && word == 1) { traceActive = false; traceStatus = 0; }
                    break;
                default: store[r][offset] = word; break;
            }
        }

        /// <summary>Status: bit0 running, bit1 reverse, bit2 ready, bit3 fault, bit4 oPE.</summary>
        private int StatusWord()
        {
            bool running = RunningNow();
            return (running ? 0x01 : 0) | (running && outputFreq < 0 ? 0x02 : 0)
                | (faultCode == 0 && opeCode == 0 && !tuning && !flashMode ? 0x04 : 0)
                | (faultCode != 0 ? 0x08 : 0) | (opeCode != 0 ? 0x10 : 0);
        }

        private bool RunningNow() => outputFreq != 0 || RunDirection() != 0;

        #endregion

        #region Run command, frequency and faults

        /// <summary>
        /// Run command register: bit0/bit1 run and direction (as H5-12 selects), bit2 external
        /// fault, bit3 fault reset.
        /// </summary>
        private void WriteRunCommand(int word)
        {
            int rising = word & ~runCommand;
            runCommand = word;
            if ((rising & 0x04) != 0 && data.ExternalFaultCode != 0) Fault(data.ExternalFaultCode);
            if ((rising & 0x08) != 0 && faultCode != 0 && (word & 0x04) == 0)
            {
                previousFault = faultCode;
                faultCode = 0;
            }
            if ((word & 0x03) == 0) runInhibit = false;
        }

        private void Fault(int code)
        {
            if (faultCode != 0) previousFault = faultCode;
            faultCode = code;
            outputFreq = 0;          // coast to stop
            runInhibit = true;
        }

        /// <summary>+1 forward, -1 reverse, 0 no run (the command is taken only from MEMOBUS, b1-02 = 2).</summary>
        private int RunDirection()
        {
            if (flashMode || tuning || faultCode != 0 || opeCode != 0 || runInhibit || ParamValue(IdRunSource) != 2) return 0;
            bool b0 = (runCommand & 0x01) != 0, b1 = (runCommand & 0x02) != 0;
            int dir;
            if (ParamValue(IdRunMethod) == 1)
            {
                dir = b0 ? (b1 ? -1 : 1) : 0;       // RUN/STOP, FWD/REV
            }
            else
            {
                dir = b0 == b1 ? 0 : (b0 ? 1 : -1); // FWD/STOP, REV/STOP
            }
            if (dir < 0 && ByParamNo("B1-04")?.Ram == 1) return 0;
            return dir;
        }

        /// <summary>Alarm EF while both run bits are set in FWD/STOP, REV/STOP mode.</summary>
        private int AlarmCode() =>
            ParamValue(IdRunSource) == 2 && ParamValue(IdRunMethod) == 0 && (runCommand & 0x03) == 0x03 ? data.FwdRevAlarmCode : 0;

        private Param ByParamNo(string no) => byNew.TryGetValue(InverterData.NewRegisterNo(no), out Param p) ? p : null;

        /// <summary>Maximum output frequency in 0.01 Hz (E1-04 is in 0.1 Hz).</summary>
        private double MaxFrequency() => (ByParamNo("E1-04")?.Ram ?? 600) * 10.0;

        /// <summary>Frequency reference in effect: MEMOBUS register (b1-01 = 2), d1-01 (b1-01 = 0), else 0.</summary>
        private int FrequencyReference()
        {
            int source = ParamValue(IdFreqSource);
            int reference = source == 2 ? freqReference : source == 0 ? ParamValue(13) : 0;
            return (int)Math.Min(reference, MaxFrequency());
        }

        /// <summary>Moves the output frequency towards the reference at the C1-01/C1-02 rates.</summary>
        private void Step(double dt)
        {
            int dir = RunDirection();
            double target = dir * FrequencyReference();
            if (dir == 0 && ByParamNo("B1-03")?.Ram == 1) outputFreq = 0;     // coast to stop
            bool accelerating = Math.Abs(target) > Math.Abs(outputFreq) && Math.Sign(target) * Math.Sign(outputFreq) >= 0;
            double time = (accelerating ? ByParamNo("C1-01")?.Ram : ByParamNo("C1-02")?.Ram) / 10.0 ?? 0;
            double delta = time <= 0 ? double.MaxValue : MaxFrequency() / time * dt;
            if (Math.Sign(target) * Math.Sign(outputFreq) < 0)
            {
                outputFreq = Math.Abs(outputFreq) <= delta ? 0 : outputFreq - Math.Sign(outputFreq) * delta;
            }
            else
            {
                outputFreq = Math.Abs(target - outputFreq) <= delta ? target : outputFreq + Math.Sign(target - outputFreq) * delta;
            }
            if (RunningNow()) runSeconds += dt;
        }

        /// <summary>oPE02 while a parameter holds a value outside its range (e.g. after an E2PROM write).</summary>
        private void CheckOpe()
        {
            Param bad = parameters.FirstOrDefault(p => !p.InRange(p.Ram));
            opeCode = bad != null ? data.RangeOpeCode : 0;
            opeParam = bad?.Reg ?? 0;
            if (bad != null) outputFreq = 0;
        }

        private int Monitor(Param p)
        {
            double fmax = MaxFrequency();
            double ratio = Math.Abs(outputFreq) / fmax;
            double rated = ParamValue(IdRatedCurrent);
            double current = tuning && tuningStatus == 0x03 ? rated * 0.5 : RunningNow() ? rated * (0.35 + 0.5 * ratio) : 0;
            double voltage = (ByParamNo("E1-05")?.Ram ?? 2000) * ratio;
            switch (p.Source)
            {
                case "freqRef": return FrequencyReference();
                case "outFreq": return (int)Math.Round(Math.Abs(outputFreq));
                case "outCurrent": return (int)Math.Round(current);
                case "outVoltage": return (int)Math.Round(voltage);
                case "dcBus": return (int)Math.Round((ByParamNo("E1-01")?.Ram ?? 200) * 1.41);
                case "outPower": return (int)Math.Round(1.732 * voltage / 10 * current / 100 * 0.8 / 10);
                case "opeParam": return opeParam;
                case "softVersion": return data.SoftwareVersion;
                case "fault": return faultCode;
                case "faultPrev": return previousFault;
                case "runHours": return (int)(runSeconds / 3600);
                default: return p.Ram;    // a monitor with no source shows the value of its data
            }
        }

        /// <summary>Brings the simulated time up to the clock, sampling the trace on the way.</summary>
        private void Advance()
        {
            double target = clock.Elapsed.TotalSeconds;
            int samples = 0;
            while (traceActive && traceNextTick <= target && samples++ < 200000)
            {
                Step(traceNextTick - now);
                now = traceNextTick;
                TraceSample();
                traceNextTick += tracePeriod;
            }
            if (traceActive && traceNextTick <= target) traceNextTick = target;
            Step(target - now);
            now = target;
        }

        #endregion

        #region Auto-tuning

        /// <summary>1018: 1 start, 2 cancel, 4 end (leave tuning mode).</summary>
        private void WriteTuningCommand(int word)
        {
            tuningCommand = word;
            switch (word)
            {
                case 1:
                    tuning = true;
                    tuningProgress = tuningError = tuningEnd = 0;
                    tuningStarted = DateTime.UtcNow;
                    bool canTune = !RunningNow() && faultCode == 0 && opeCode == 0;
                    tuningStatus = canTune ? 0x03 : 0x11;      // tuning mode + during tuning, or setting error
                    tuningError = canTune ? 0 : 1;
                    break;
                case 2:
                case 4:
                    tuning = false;
                    tuningStatus = tuningProgress = 0;
                    break;
            }
        }

        /// <summary>
        /// Tuning moves one step each half second; step 8 (after 4 s) completes it: the measured
        /// constants are set and stored (tuning mode + success), or motor data that no motor can
        /// have end it with error 1 (tuning mode + error).
        /// </summary>
        private int ReadTuningProgress()
        {
            if (tuning && tuningStatus == 0x03)
            {
                tuningProgress = Math.Min(8, (int)((DateTime.UtcNow - tuningStarted).TotalMilliseconds / 500));
                if (tuningProgress == 8)
                {
                    if (Measure()) Enter();
                    else tuningError = 1;
                    tuningStatus = tuningError == 0 ? 0x05 : 0x11;
                }
            }
            return tuningProgress;
        }

        /// <summary>
        /// The motor on the drive is the one the entered data describe: rated power P (T1-02) and
        /// current I (T1-04) at the maximum voltage V (E1-05) and base frequency f (E1-06), with a
        /// power factor of 0.85. It takes P·(1/η - 1) of losses, where η = P / (√3·V·I·0.85): 40% in
        /// the stator copper, 30% in the rotor copper, the rest in iron and friction. Measured from
        /// that: line-to-line resistance E2-05 = 2·0.4·losses / (3·I²), rated slip E2-02 =
        /// f·rotor loss / (P + rotor loss), no-load current E2-03 = I·sin φ. Rotational tuning (T1-01
        /// = 0) and stationary 1 (1) take the motor data into E2-01/E2-11 and measure all three;
        /// stationary 2 (4) measures all but the no-load current; the line-to-line resistance
        /// tuning (2) measures the resistance alone. False when the data ask for η of 100% or more.
        /// </summary>
        private bool Measure()
        {
            const double PowerFactor = 0.85;
            int mode = ByParamNo("T1-01").Ram;
            double power = ByParamNo("T1-02").Ram * 10.0;                 // W (0.01 kW)
            double current = ByParamNo("T1-04").Ram / 100.0;              // A (0.01 A)
            double voltage = (ByParamNo("E1-05")?.Ram ?? 2000) / 10.0;    // V (0.1 V)
            double frequency = (ByParamNo("E1-06")?.Ram ?? 600) / 10.0;   // Hz (0.1 Hz)
            double losses = Math.Sqrt(3) * voltage * current * PowerFactor - power;
            if (losses <= 0) return false;
            if (mode != 2)
            {
                SetTuned("E2-01", ByParamNo("T1-04").Ram);
                SetTuned("E2-11", ByParamNo("T1-02").Ram);
                SetTuned("E2-02", frequency * 0.3 * losses / (power + 0.3 * losses) * 100);
            }
            if (mode == 0 || mode == 1) SetTuned("E2-03", current * Math.Sqrt(1 - PowerFactor * PowerFactor) * 100);
            SetTuned("E2-05", 2 * 0.4 * losses / (3 * current * current) * 1000);
            return true;
        }

        private void SetTuned(string no, double value)
        {
            Param p = ByParamNo(no);
            if (p != null) p.Ram = Math.Max(p.Min, Math.Min(p.Max, (int)Math.Round(value)));
        }

        #endregion

        #region Traceback

        private int TraceReg(int offset) => store[Reg("trace")][offset];

        private int ReadTraceRegister(int offset)
        {
            switch (offset)
            {
                case 5: return data.TraceAreaStart;
                case 6: return data.TraceAreaSize;
                case 8: return data.TraceSamplingTimeUs;
                case 9: return data.TraceIntervalLower;
                case 10: return data.TraceIntervalUpper;
                case 72: return traceTriggerPos;
                case 73: return traceStatus;
                case 74: return traceIndex;
                case 75: return traceRing;
                default: return TraceReg(offset);
            }
        }

        /// <summary>
        /// 501 = 1: channels (503), targets (511.. data, 519.. bit address/bit pairs), decimation
        /// (507), trigger (568 pre-trigger count, 569 condition, 570/571 level) and mode (500,
        /// serial when its low nibble is set) are taken and sampling starts at index 0.
        /// Status: 0 idle, 1 measuring, 2 one-shot complete, 3 waiting for the trigger.
        /// </summary>
        private void StartTrace()
        {
            traceChannels = Math.Max(1, Math.Min(8, TraceReg(3)));
            tracePerChannel = traceArea.Length / traceChannels;
            traceSerial = (TraceReg(0) & 0x0F) != 0;
            tracePreTrigger = Math.Min(TraceReg(68), tracePerChannel - 1);
            tracePeriod = data.TraceSamplingTimeUs * Math.Max(1, TraceReg(7)) / 1e6;
            Array.Clear(traceArea, 0, traceArea.Length);
            traceIndex = traceNext = traceRing = traceTriggerPos = traceAfterTrigger = 0;
            traceTriggered = TraceReg(69) == 0;
            tracePrevious = null;
            traceStatus = traceTriggered ? 1 : 3;
            traceActive = true;
            traceNextTick = now;
        }

        private void TraceSample()
        {
            int dataChannels = 0;
            while (dataChannels < traceChannels && dataChannels < 8 && TraceReg(11 + dataChannels) != 0) dataChannels++;
            for (int ch = 0; ch < traceChannels; ch++)
            {
                traceArea[ch * tracePerChannel + traceNext] = ch < dataChannels ? TraceValue(TraceReg(11 + ch)) : BitChannel();
            }
            traceIndex = traceNext;
            if (++traceNext == tracePerChannel)
            {
                traceNext = 0;
                if (traceTriggered) traceRing++;
            }
            if (!traceTriggered)
            {
                if (Triggered(dataChannels))
                {
                    traceTriggered = true;
                    traceTriggerPos = traceIndex;
                    traceRing = traceIndex - tracePreTrigger < 0 ? 1 : 0;
                    if (traceSerial) traceStatus = 1;
                }
            }
            else if (!traceSerial)
            {
                // One shot: a whole ring, starting the pre-trigger count before the trigger.
                bool full = TraceReg(69) == 0 ? traceIndex == tracePerChannel - 1 : ++traceAfterTrigger >= tracePerChannel - tracePreTrigger - 1;
                if (full)
                {
                    traceStatus = 2;
                    traceActive = false;
                    if (TraceReg(69) == 0) traceRing = 0;
                }
            }
        }

        private int TraceValue(int register) => TryReadOld(register, out int value) ? value : 0;

        /// <summary>Bit channel: bit k = bit (pos) of register (addr), from the pairs at 519...</summary>
        private int BitChannel()
        {
            int word = 0;
            for (int k = 0; k < 16 && 19 + 2 * k + 1 < 68 && TraceReg(19 + 2 * k) != 0; k++)
            {
                word |= ((TraceValue(TraceReg(19 + 2 * k)) >> TraceReg(20 + 2 * k)) & 1) << k;
            }
            return word;
        }

        /// <summary>
        /// 569: low nibble = data channel (1..8) or 9 for the bit channel (570 = its bit number),
        /// bits 8..13 = rising edge, falling edge, change, level match, level up, level down.
        /// </summary>
        private bool Triggered(int dataChannels)
        {
            int condition = TraceReg(69);
            int channel = condition & 0x0F;
            int value;
            int level;
            if (channel == 9)
            {
                value = (traceArea[(traceChannels - 1) * tracePerChannel + traceIndex] >> Math.Max(0, TraceReg(70) - 1)) & 1;
                level = 1;
            }
            else
            {
                if (channel < 1 || channel > dataChannels) return false;
                value = (short)traceArea[(channel - 1) * tracePerChannel + traceIndex];
                level = (TraceReg(71) << 16) | TraceReg(70);
            }
            int? previous = tracePrevious;
            tracePrevious = value;
            bool up = previous.HasValue && previous < level && value >= level;
            bool down = previous.HasValue && previous >= level && value < level;
            if ((condition & 0x0100) != 0) return up;
            if ((condition & 0x0200) != 0) return down;
            if ((condition & 0x0400) != 0) return up || down;
            if ((condition & 0x0800) != 0) return value == level;
            if ((condition & 0x1000) != 0) return value >= level;
            if ((condition & 0x2000) != 0) return value <= level;
            return false;
        }

        #endregion

        #region Flash and keypad

        /// <summary>
        /// 0x73 (slave 0xE0), one-byte sub-function: 0 mode change [E0,73,00,00FF], 1 clear block
        /// [E0,73,01,block] (its bytes erased), 2 write [E0,73,02,addr32,n,bytes] -> [E0,73,02,addr32,n],
        /// 3 soft reset, 4 read [E0,73,04,addr32,n] -> [E0,73,04,n,bytes].
        /// </summary>
        private byte[] FlashCommand(byte[] f)
        {
            Need(f, 5);
            switch (f[2])
            {
                case 0:
                    flashMode = true;
                    outputFreq = 0;
                    tuning = false;
                    traceActive = false;
                    return f.Take(5).ToArray();
                case 1:
                {
                    if (!flashMode) throw new MemobusError(ExWriteMode);
                    if (!FlashBlock(Word(f, 3), out long start, out long size)) throw new MemobusError(ExIllegalValue);
                    Erase(flash, start, size);
                    return f.Take(5).ToArray();
                }
                case 2:
                {
                    if (!flashMode) throw new MemobusError(ExWriteMode);
                    Need(f, 9);
                    long address = ((long)Word(f, 3) << 16) | (long)Word(f, 5);
                    int count = Word(f, 7);
                    Need(f, 9 + count);
                    for (int i = 0; i < count; i++) flash[address + i] = f[9 + i];
                    return f.Take(9).ToArray();
                }
                case 3:
                    // Restart: the run command and references are cleared, stored values return.
                    flashMode = false;
                    runCommand = freqReference = 0;
                    runInhibit = false;
                    foreach (Param p in parameters) p.Ram = p.Stored;
                    CheckOpe();
                    return f.Take(5).ToArray();
                case 4:
                {
                    Need(f, 9);
                    long address = ((long)Word(f, 3) << 16) | (long)Word(f, 5);
                    int count = Word(f, 7);
                    List<byte> reply = new List<byte> { f[0], f[1], f[2] };
                    Add(reply, count);
                    reply.AddRange(ReadFlash(false, address, count));
                    return reply.ToArray();
                }
                default:
                    throw new MemobusError(ExIllegalFunction);
            }
        }

        /// <summary>0x79: [a,79,addr32,n/2,n,bytes] -> [a,79,addr32,n/2]</summary>
        private byte[] KeypadWrite(byte[] f)
        {
            Need(f, 10);
            long address = ((long)Word(f, 2) << 16) | (long)Word(f, 4);
            int count = Word(f, 8);
            Need(f, 10 + count);
            for (int i = 0; i < count; i++) keypadFlash[address + i] = f[10 + i];
            return f.Take(8).ToArray();
        }

        /// <summary>0x7A: [a,7A,sector] -> echo; a sector is 4 KiB of the keypad flash.</summary>
        private byte[] KeypadClearSector(byte[] f)
        {
            Need(f, 4);
            Erase(keypadFlash, Word(f, 2) * 4096L, 4096);
            return f.Take(4).ToArray();
        }

        /// <summary>Start and size of a flash block; blocks are numbered from the top of the flash downwards.</summary>
        private bool FlashBlock(int block, out long start, out long size)
        {
            start = data.FlashTop + 1;
            size = 0;
            foreach (KeyValuePair<int, int> group in data.FlashBlocks)
            {
                start -= (long)Math.Min(block + 1, group.Key) * group.Value;
                size = group.Value;
                block -= group.Key;
                if (block < 0) return true;
            }
            return false;
        }

        /// <summary>Erases size bytes from start: they read 0xFF, the erased value, until written again.</summary>
        private static void Erase(Dictionary<long, byte> memory, long start, long size)
        {
            foreach (long a in memory.Keys.Where(a => a >= start && a < start + size).ToList()) memory.Remove(a);
        }

        #endregion
    }
}
