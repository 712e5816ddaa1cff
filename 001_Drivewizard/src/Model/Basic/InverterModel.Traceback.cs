/*
 * Polls an inverter's trace buffer with Memobus register reads, splits the raw words into
 * per-channel plot points and passes them to a plot callback; it also wraps the flash-mode switch
 * and the flash write entry points. ReadTraceDataAsync creates the cancel token and runs either
 * the device reader or a stub generator on the thread pool. The device reader reads four status
 * registers together with a first block of samples whose addresses come from
 * GetRequestTraceDataAddresses, then reads the rest of the backlog in further blocks. Buffer
 * positions are tracked as a slot index plus a ring count, and TraceInfoData carries them from one
 * call to the next. UpdateTraceStatus maps inverter states to a UI status, and UpdateTraceGraph
 * runs the plot callback and blocks on a CountdownEvent before clearing the drawn points.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using DriveWizard.Application;
using DriveWizard.Component.Memobus;
using DriveWizard.Model.SmartOperator;
using DriveWizard.UI.Fragment.FlashWrite;
using DriveWizard.UI.Fragment.SmartOperator;
using DriveWizard.Utils;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.Model.Basic
{
    public partial class InverterModel : ModelBase
    {
        /// <summary>
        /// Entry point for a trace read. The cancel token is created first because both readers
        /// check it after each exchange and call DiscardTracebackCancelToken when they stop. The
        /// chosen reader then runs on the thread pool, so the blocking Memobus calls stay off the
        /// caller's thread.
        /// </summary>
        public async Task ReadTraceDataAsync(TraceInfoData traceData, Action<TraceInfoData> plotAction)
        {
            LogUtil.d(logTag, "ReadTraceDataAsync() start");

            await CreateTracebackCancelToken();

            // In stub mode no Memobus command is sent; ReadTraceDataStub feeds generated points
            // through the same UpdateTraceGraph path.
            if (DebugUtil.IsStubMode())
            {
                await Task.Run(() =>
                {
                    ReadTraceDataStub(traceData, plotAction);
                });
            }
            else
            {
                await Task.Run(() =>
                {
                    // ReadTraceData returns only after its outer loop breaks on a non-success
                    // result, or after one of its exception handlers has run.
                    ReadTraceData(traceData, plotAction);
                });
            }

            LogUtil.d(logTag, "ReadTraceDataAsync() end");
        }

        /// <summary>
        /// Read trace data from inverter.
        /// </summary>
        /// <param name="traceData">Trace info data.</param>
        private void ReadTraceData(TraceInfoData traceData, Action<TraceInfoData> plotAction)
        {
            //----------------------------------
            // Initialize
            //----------------------------------
            ObservableCollection<TraceData> tempTraceDataList = traceData.inverterCollection;
            // Each outer pass reads the status registers and a first block of samples, works out
            // how many samples lie between the last read position and the inverter's write
            // position, and then reads that backlog block by block in the inner loop.
            // receiveResult holds the latest command result, and the outer loop ends when it is
            // not Success.
            int receiveResult = Component.Memobus.Constants.Result.Failure;
            int[] receiveData;
            // Only logged; it is replaced with the previous local status on each successful status
            // read.
            int prevStatus = traceData.status;
            // Holds the raw inverter trace state taken from the first status register of each
            // reply. traceData.status is different: UpdateTraceStatus fills it with the UI status.
            int status = Component.Memobus.Constants.TracebackInverterState.TraceStatusIdle;
            // prevIndex and prevRingCount mark the next sample to read, as a slot within a ring of
            // samplingNumPerCh samples plus the number of times the ring has wrapped. Comparisons
            // use the linear position samplingNumPerCh * ringCount + index; with 1000 samples,
            // ring 2 index 40 is 2040.
            int prevIndex = traceData.prevIndex;
            int prevRingCount = traceData.prevRingCount;
            // Target position for this pass: first a guess one maxReadDataNum ahead, then replaced
            // by the write index the inverter reports.
            int newestIndex;
            int newestRingCount;
            // Trigger slot taken from the fourth status register; it stays 0 until this call has
            // read a status.
            int triggerPosition = 0;
            // Carried across calls through traceData. While it is set, passes skip reading until
            // the inverter reports the Serial or OneShot state.
            bool isWaitTrigger = traceData.isWaitTrigger;
            // In bit trace mode the last channel holds packed bits, which are spread over
            // bitTraceNum display series.
            bool isBitTrace = traceData.isBitTrace;
            int bitTraceNum = traceData.bitTraceNum;
            // Words per read command, shared by all channels. The first request of each pass uses
            // four fewer words so that the status registers fit in the same command.
            int readBufferSize = traceData.readBufferSize;
            // Total size and base address of the trace area, which GetDataStartAddress splits into
            // chNum equal slices.
            int traceDataAreaSize = traceData.initInfo.traceDataAreaSize;
            int traceDataAreaAddress = traceData.initInfo.traceDataAreaAddress;
            int priTriggerDataNum = traceData.priTriggerDataNum;
            int chNum = traceData.chNum;
            int maxReadDataNum = traceData.maxReadDataNum;
            int samplingNumPerCh = traceData.samplingNumPerCh;
            // In serial trace the inner loop returns to the outer loop after this many blocks, so
            // the status is read again at least every 20 data reads.
            int serialCount = 20;
            List<int> newestDataAtList = new List<int>();
            List<int> requestAddresses = new List<int>();
            // The code reads the reply as status, write index, ring count and trigger position in
            // receiveData[0] to receiveData[3], which matches this order.
            requestAddresses.Add(traceData.fixedIdTraceStatus);
            requestAddresses.Add(traceData.fixedIdTraceWriteIndex);
            requestAddresses.Add(traceData.fixedIdTraceWriteRingCount);
            requestAddresses.Add(traceData.fixedIdTraceTriggerPosition);
            // Set once the trigger is seen in serial mode: the last slot of the capture window,
            // one ring after the pre-trigger start.
            int triggerEndIndex = 0;
            int triggerEndRingCount = 0;
            // isTimeLag and isOverflow are refreshed during each pass. isCheckError is never
            // cleared in this call, so once an exception reply arrives every later status update
            // shows Error.
            bool isTimeLag = false;
            bool isOverflow = false;
            bool isFirstDataRead = true;
            bool isCheckError = false;

            // Each series gets a fresh list, so only points read in this call are added.
            foreach (TraceData array in tempTraceDataList)
            {
                array.PointData = new List<double>();
            }
            // Assumed Success until a command fails; the end of each pass overwrites it with
            // receiveResult.
            traceData.result = Component.Memobus.Constants.Result.Success;

            //----------------------------------
            // Proccess
            //----------------------------------
            bool nextTrigger = false;

            // Any exception ends the read. Cancellation is caught separately from other failures,
            // and both handlers release the countdown event.
            try
            {
                // Set trace status
                UpdateTraceStatus(traceData, Component.Memobus.Constants.TracebackInverterState.TraceStatusWaitTrigger, isTimeLag, isOverflow);

                // Update graph
                UpdateTraceGraph(traceData, plotAction);

                // Exits only through the break at the bottom, when a pass ends without Success, or
                // through an exception. The continue statements poll again at once and skip the
                // write-back and the redraw at the end of the pass.
                while (true)
                {
                    //----------------------------------
                    // Loop Start
                    //----------------------------------
                    newestDataAtList.Clear();

                    // Single-element arrays let GetRequestTraceDataAddresses advance the read
                    // position in place. After each call they hold the position just past the
                    // addresses it returned.
                    int[] nowIndexArray = new int[] { prevIndex };
                    int[] nowRingCountArray = new int[] { prevRingCount };
                    // Example: with samplingNumPerCh 1000, maxReadDataNum 100 and prevIndex 950,
                    // the sum is 1050, so the guess wraps to index 50 of the next ring.
                    if (prevIndex + maxReadDataNum <= (samplingNumPerCh))
                    {
                        newestIndex = prevIndex + maxReadDataNum;
                        newestRingCount = prevRingCount;
                    }
                    else
                    {
                        newestIndex = (prevIndex + maxReadDataNum) - (samplingNumPerCh);
                        newestRingCount = prevRingCount + 1;
                    }

                    LogUtil.d(logTag, string.Format("ReadTraceData1 prevIndex:{0} prevRingCount:{1} newestIndex:{2} newestRingCount:{3} triggerEndIndex:{4} triggerEndRingCount:{5}", prevIndex, prevRingCount, newestIndex, newestRingCount, triggerEndIndex, triggerEndRingCount));

                    // For non-serial captures the guess is clamped to the capture before any
                    // addresses are built.
                    if (!traceData.isSerialTrace)
                    {
                        // Untriggered one-shot whose guess wrapped past the end: the guess is
                        // pulled back to the last slot, or to samplingNumPerCh itself when reading
                        // from the last slot, and the ring count is set to 0.
                        if (!traceData.isTrigger && 0 < prevIndex && newestIndex < prevIndex)
                        {
                            if (prevIndex == (samplingNumPerCh) - 1)
                            {
                                newestIndex = samplingNumPerCh;
                                newestRingCount = 0;

                            }
                            else
                            {
                                newestIndex = (samplingNumPerCh) - 1;
                                newestRingCount = 0;
                            }
                        }
                        else if (traceData.isTrigger && 0 < triggerPosition && triggerEndRingCount == newestRingCount && triggerEndIndex <= newestIndex)
                        {
                            // With a trigger, once the guess is in the capture's final ring it
                            // stops at triggerEndIndex.
                            newestIndex = triggerEndIndex;
                        }
                    }

                    LogUtil.d(logTag, string.Format("ReadTraceData2 prevIndex:{0} prevRingCount:{1} newestIndex:{2} newestRingCount:{3} triggerEndIndex:{4} triggerEndRingCount:{5}", prevIndex, prevRingCount, newestIndex, newestRingCount, triggerEndIndex, triggerEndRingCount));

                    // The first block leaves room for the four status registers. This call also
                    // moves nowIndexArray and nowRingCountArray past the addresses it returns.
                    var traceDataAddresses = GetRequestTraceDataAddresses(
                        true, (readBufferSize - 4), chNum, nowIndexArray, newestIndex, nowRingCountArray, newestRingCount, traceDataAreaSize, traceDataAreaAddress);

                    newestDataAtList = traceDataAddresses.addressList;
                    isOverflow = traceDataAddresses.isOnverFlow;
                    // Request layout: the four status register ids first, then the sample
                    // addresses.
                    int[] requestGetTraceData = new int[requestAddresses.Count + newestDataAtList.Count];

                    //----------------------------------
                    // Get Data Read Request Info
                    //----------------------------------
                    for (int i = 0; i < requestAddresses.Count; i++)
                    {
                        requestGetTraceData[i] = requestAddresses[i];
                    }
                    for (int j = 0; j < newestDataAtList.Count; j++)
                    {
                        requestGetTraceData[requestAddresses.Count + j] = newestDataAtList[j];
                    }

                    //----------------------------------
                    // Send Command (Get Last Data)
                    //----------------------------------
                    MemobusCommandInfo info = MemobusCommandCreator.CreateRegReadCommandInfo(requestGetTraceData);
                    MemobusCommandInfo commandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(info, 1);
                    receiveResult = commandInfo.GetReceiveResult();
                    LogUtil.d(logTag, "ReadTraceData() Status & Data  SendCommand() result:" + receiveResult);

                    // Cancellation is checked after every exchange; a cancelled read ends in the
                    // OperationCanceledException handler below.
                    IsTracebackCancel();

                    //----------------------------------
                    // Command: Success
                    //----------------------------------
                    if (receiveResult == Component.Memobus.Constants.Result.Success)
                    {
                        receiveData = commandInfo.GetCommand().GetReadData();

                        // Save the previous status
                        prevStatus = status;

                        // Update status
                        status = receiveData[0];
                        // Update last writed memory address to read
                        newestIndex = receiveData[1];
                        // Update ring count
                        if (traceData.isSerialTrace)
                        {
                            // Only serial traces take the ring count from the device; other modes
                            // keep the count computed above.
                            newestRingCount = receiveData[2];
                        }

                        // Update triggerPosition
                        triggerPosition = receiveData[3];

                        LogUtil.d(logTag, "ReadTraceData3 prevStatus :" + prevStatus + " status:" + status + "  newestIndex:" + newestIndex + "  newestRingCount:" + newestRingCount + "  triggerPosition:" + triggerPosition);

                        //----------------------------------
                        // Set parameter for trigger wait
                        //----------------------------------
                        bool isSkipProc = false;

                        // While waiting for the trigger, this pass's samples are never used. The
                        // pass either sets a new start position or polls again.
                        if (isWaitTrigger)
                        {
                            // Serial trace has triggered: restart priTriggerDataNum samples before
                            // the trigger. Example with 1000 samples, trigger at 30 and 100
                            // pre-trigger samples: 30 - 100 = -70, which wraps to 1000 - 70 = 930.
                            if (status == Component.Memobus.Constants.TracebackInverterState.TraceStatusSerial)
                            {
                                isWaitTrigger = false;

                                int priTriggerNum = traceData.priTriggerDataNum;

                                newestIndex = triggerPosition - priTriggerNum;

                                if (newestIndex < 0)
                                {
                                    newestIndex = samplingNumPerCh - (priTriggerNum - triggerPosition);
                                }

                                prevIndex = newestIndex;

                                // The capture ends one slot before its start, one ring later, so
                                // it spans a full ring of samples.
                                triggerEndIndex = newestIndex - 1;
                                triggerEndRingCount = prevRingCount + 1;

                                // Poll again so that the next pass reads from the new start
                                // position.
                                continue;
                            }
                            else if (status == Component.Memobus.Constants.TracebackInverterState.TraceStatusOneShot)
                            {
                                // One-shot has already finished: read one full ring ending just
                                // before the pre-trigger start, using the same wrap rule as the
                                // serial case.
                                int priTriggerNum = traceData.priTriggerDataNum;
                                int newestIndexPre = triggerPosition - priTriggerNum;

                                if (newestIndexPre < 0)
                                {
                                    newestIndexPre = samplingNumPerCh - (priTriggerNum - triggerPosition);
                                }

                                prevIndex = newestIndexPre;
                                newestIndex = newestIndexPre - 1;
                                newestRingCount = prevRingCount + 1;

                                nowIndexArray[0] = prevIndex;
                                // isSkipProc skips trigger handling, the nextTrigger update and
                                // the copy of this reply's samples, which were requested for the
                                // old position.
                                isSkipProc = true;
                            }
                            else
                            {
                                // Still waiting: poll again with no redraw and no write-back to
                                // traceData.
                                continue;
                            }
                        }

                        // Trigger mode where the write index has wrapped behind the read position.
                        // On the first pass that gets here, the wrap counts as a new ring only for
                        // a finished one-shot whose write index is before the trigger; in every
                        // other case the pass polls again.
                        if (!isSkipProc)
                        {
                            //----------------------------------
                            // Set parameter for trigger
                            //----------------------------------
                            if (traceData.isTrigger && newestIndex < prevIndex)
                            {
                                if (!nextTrigger)
                                {
                                    // Arrived Trigger
                                    if (status != Component.Memobus.Constants.TracebackInverterState.TraceStatusOneShot)
                                    {
                                        continue;
                                    }
                                    else if (newestIndex >= triggerPosition)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        newestRingCount = prevRingCount + 1;
                                    }
                                }
                                else
                                {
                                    // After the first handled pass, any wrap is taken as the next
                                    // ring.
                                    newestRingCount = prevRingCount + 1;
                                }
                            }
                            // Stays set for the rest of this call.
                            nextTrigger = true;
                        }

                        //----------------------------------
                        // Set parameter for oneshot
                        //----------------------------------
                        if (!traceData.isSerialTrace && !traceData.isTrigger && status == Component.Memobus.Constants.TracebackInverterState.TraceStatusOneShot && 0 < newestRingCount)
                        {
                            // Untriggered one-shot that has wrapped: the target is held at the
                            // read position, so the count below comes out as 0.
                            newestIndex = prevIndex;
                            newestRingCount = prevRingCount;
                        }

                        //----------------------------------
                        // Get Number of Data Read
                        //----------------------------------
                        int readDataNum = (samplingNumPerCh) * newestRingCount + newestIndex - ((samplingNumPerCh) * prevRingCount + prevIndex);

                        // max read
                        if (maxReadDataNum < readDataNum && prevIndex < newestIndex && prevRingCount + 1 == newestRingCount)
                        {
                            // The ring advanced by one but the index also moved forward, so the
                            // span is more than a whole ring; the ring count is dropped and the
                            // count redone. Example with 1000 samples: ring 0 index 100 to ring 1
                            // index 200 gives 1100, recounted as 100.
                            newestRingCount--;
                            readDataNum = (samplingNumPerCh) * newestRingCount + newestIndex - ((samplingNumPerCh) * prevRingCount + prevIndex);
                        }

                        // A count below the cap is kept, and a one-shot ending on the last slot
                        // gets one more so that slot is included. A count at or above
                        // maxReadDataNum is capped.
                        if (readDataNum < maxReadDataNum)
                        {
                            if (status == Component.Memobus.Constants.TracebackInverterState.TraceStatusOneShot)
                            {
                                readDataNum = (newestIndex == (samplingNumPerCh) - 1 ? readDataNum + 1 : readDataNum);
                            }
                        }
                        else
                        {
                            readDataNum = maxReadDataNum;
                        }

                        LogUtil.d(logTag, string.Format("ReadTraceData4 readDataNum:{0} newestRingCount:{1} newestIndex:{2} prevRingCount:{3} prevIndex:{4}", readDataNum, newestRingCount, newestIndex, prevRingCount, prevIndex));

                        // A triggered wrap whose request includes the trace area base address, the
                        // first slot of channel 1, reads one more sample.
                        if (traceData.isTrigger && prevRingCount < newestRingCount && newestDataAtList.Contains(traceDataAreaAddress))
                        {
                            readDataNum += 1;
                            LogUtil.d(logTag, string.Format("ReadTraceData5 readDataNum:{0} newestRingCount:{1} newestIndex:{2} prevRingCount:{3} prevIndex:{4}", readDataNum, newestRingCount, newestIndex, prevRingCount, prevIndex));
                        }

                        //----------------------------------
                        // Set Prev/Newest Info
                        //----------------------------------
                        if ((samplingNumPerCh) * newestRingCount + newestIndex < (samplingNumPerCh) * nowRingCountArray[0] + nowIndexArray[0])
                        {
                            // If GetRequestTraceDataAddresses moved the read position past the
                            // target, it is pulled back so the inner loop starts no later than the
                            // target.
                            nowIndexArray[0] = newestIndex;
                            nowRingCountArray[0] = newestRingCount;
                        }
                        // Any pass that gets this far ends the trigger wait.
                        isWaitTrigger = false;

                        //----------------------------------
                        // set prevIndex/prevRingCount
                        //----------------------------------
                        if (prevIndex == 0 && prevRingCount == 0 && triggerPosition != 0)
                        {
                            // First read from the origin once a trigger is known: start
                            // priTriggerDataNum before the trigger, clamped at slot 0. Example:
                            // trigger 50 with 100 pre-trigger samples gives -50, which becomes 0.
                            prevIndex = triggerPosition - priTriggerDataNum;
                            if (prevIndex < 0)
                            {
                                prevIndex = 0;
                            }

                            // Nothing to read yet; redraw anyway so the status change is shown.
                            if (newestIndex == 0 && newestRingCount == 0)
                            {
                                traceData.result = Component.Memobus.Constants.Result.Success;
                                UpdateTraceGraph(traceData, plotAction);
                            }
                        }

                        //----------------------------------
                        // Set Receive Result
                        //----------------------------------
                        receiveResult = Component.Memobus.Constants.Result.Success;

                        //----------------------------------
                        // Set First Data
                        //----------------------------------
                        if (!isSkipProc)
                        {
                            // Strip the four status words. The rest holds the first sample block
                            // in request order, as one equal block per channel.
                            int lastLength = receiveData.Length - 4;
                            int[] temp = new int[lastLength];

                            Array.Copy(receiveData, 4, temp, 0, lastLength);

                            // set per ch
                            int lastBufLen = temp.Length / chNum;

                            // lastBufLen and loopLen are equal, so copyLength is one channel
                            // block. Example: 60 sample words over 3 channels gives 20 per
                            // channel, with channel 2 at offset 20.
                            int loopLen = temp.Length / chNum;
                            for (int ch = 0; ch < chNum; ch++)
                            {
                                int copyIndex = lastBufLen * ch;
                                int copyLength = lastBufLen * ch + loopLen - copyIndex;

                                int[] dt = new int[copyLength];
                                Array.Copy(temp, copyIndex, dt, 0, copyLength);

                                // Bit trace: bit n of each word on the last channel goes to series
                                // ch + n as 0 or 1. Example: word 5 (binary 101) gives 1, 0 and 1
                                // for bits 0 to 2.
                                if (isBitTrace && ch == chNum - 1)
                                {
                                    for (int bitCount = 0; bitCount < bitTraceNum; bitCount++)
                                    {
                                        int index = ch + bitCount;
                                        List<double> pointVec = tempTraceDataList[index].PointData;
                                        // At most readDataNum points are kept per channel, and
                                        // never more than the block holds.
                                        for (int i = 0; i < readDataNum; i++)
                                        {
                                            if (i < dt.Length)
                                            {
                                                // set bit trace data
                                                pointVec.Add((double)(((short)dt[i] & ((int)Math.Pow(2, bitCount))) >> bitCount));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    List<double> pointVec = tempTraceDataList[ch].PointData;
                                    for (int i = 0; i < readDataNum; i++)
                                    {
                                        if (i < dt.Length)
                                        {
                                            pointVec.Add((double)dt[i]);
                                        }
                                    }
                                }
                            }

                            // Draw Graph (when get first data)
                            UpdateTraceGraph(traceData, plotAction);

                            // The next read continues from the position after the addresses just
                            // requested, or from the pulled-back target.
                            prevIndex = nowIndexArray[0];
                            prevRingCount = nowRingCountArray[0];
                        }
                        //----------------------------------
                        // Get Data
                        // while Loop
                        //----------------------------------
                        isFirstDataRead = true;

                        // Lag is judged per pass, so the flag is reset before reading the backlog.
                        isTimeLag = false;
                        int counter = 1;

                        LogUtil.d(logTag, string.Format("ReadTraceData() while2 nowIndex:{0} nowRingCount:{1} newestIndex:{2} newestRingCount:{3}", nowIndexArray[0], nowRingCountArray[0], newestIndex, newestRingCount));
                        // Backlog loop: runs while the read position is at or before the target in
                        // linear terms. Each round requests one block of up to readBufferSize
                        // words with no status registers.
                        while (nowIndexArray[0] + (samplingNumPerCh) * nowRingCountArray[0] <= newestIndex + (samplingNumPerCh) * newestRingCount)
                        {
                            //----------------------------------
                            // Loop Start
                            //----------------------------------
                            int loopStatus = status;
                            // While the backlog is being read, a OneShot state is passed to
                            // UpdateTraceStatus as Serial (with trigger) or WaitTrigger (without),
                            // because OneShot would be mapped to Complete.
                            if (status == Component.Memobus.Constants.TracebackInverterState.TraceStatusOneShot)
                            {
                                loopStatus = traceData.isTrigger ? Component.Memobus.Constants.TracebackInverterState.TraceStatusSerial : Component.Memobus.Constants.TracebackInverterState.TraceStatusWaitTrigger;
                            }

                            newestDataAtList.Clear();

                            //----------------------------------
                            // Set async parameter for get Data Address
                            //----------------------------------
                            var traceDataAddresses1 = GetRequestTraceDataAddresses(
                                isFirstDataRead, readBufferSize, chNum, nowIndexArray, newestIndex, nowRingCountArray, newestRingCount, traceDataAreaSize, traceDataAreaAddress);

                            // The read position in nowIndexArray and nowRingCountArray has already
                            // moved past these addresses.
                            newestDataAtList = traceDataAddresses1.addressList;
                            isOverflow = traceDataAddresses1.isOnverFlow;

                            //----------------------------------
                            // Get Data Until Nearest Point
                            //----------------------------------
                            if (newestDataAtList.Count == 0 || isOverflow)
                            {
                                // Nothing left to request, or the span was reported as overflow:
                                // stop the backlog reads and let the outer pass update the status.
                                break;
                            }

                            requestGetTraceData = new int[newestDataAtList.Count];

                            for (int i = 0, len = newestDataAtList.Count; i < len; i++)
                            {
                                requestGetTraceData[i] = newestDataAtList[i];
                            }
                            // Later requests in this backlog loop use the full read size.
                            isFirstDataRead = false;

                            //----------------------------------
                            // Send Command (Get Data from Nearest Point)
                            //----------------------------------
                            MemobusCommandInfo infoData = MemobusCommandCreator.CreateRegReadCommandInfo(requestGetTraceData);
                            commandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(infoData, 1);
                            receiveResult = commandInfo.GetReceiveResult();
                            LogUtil.d(logTag, "ReadTraceData()  Data  SendCommand() result:" + receiveResult);

                            //----------------------------------
                            // Command: Success
                            //----------------------------------
                            if (receiveResult == Component.Memobus.Constants.Result.Success)
                            {
                                receiveData = commandInfo.GetCommand().GetReadData();
                                LogUtil.d(logTag, "ReadTraceData()  Data  SendCommand() receiveData Len :" + receiveData.Length);

                                // The lag threshold is 120 rounded down to a multiple of chNum;
                                // with 7 channels it is 119. A reply of at least that many words
                                // sets WarningLag unless a higher-priority status applies.
                                int timeLagMinMemoCnt = 120 / chNum * chNum;
                                if ((receiveData.Length) >= timeLagMinMemoCnt)
                                {
                                    isTimeLag = true;
                                }

                                //----------------------------------
                                // Set Receive Result
                                //----------------------------------
                                // data per ch
                                int loopGrp = receiveData.Length / chNum;

                                // Same per-channel split as the first block, but every sample in
                                // the reply is kept.
                                for (int ch = 0; ch < chNum; ch++)
                                {
                                    int srcIdx = loopGrp * ch;
                                    int dataLen = loopGrp * (ch + 1) - srcIdx;

                                    int[] temp = new int[dataLen];

                                    Array.Copy(receiveData, loopGrp * ch, temp, 0, dataLen);

                                    if (isBitTrace && ch == chNum - 1)
                                    {
                                        for (int bitCount = 0; bitCount < bitTraceNum; bitCount++)
                                        {
                                            int index = ch + bitCount;
                                            List<double> pointVec = tempTraceDataList[index].PointData;
                                            for (int i = 0; i < temp.Length; i++)
                                            {
                                                // set bit trace data
                                                pointVec.Add((double)(((short)temp[i] & ((int)Math.Pow(2, bitCount))) >> bitCount));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<double> pointVec = tempTraceDataList[ch].PointData;
                                        for (int i = 0; i < temp.Length; i++)
                                        {
                                            pointVec.Add((double)temp[i]);
                                        }
                                    }
                                }

                                receiveResult = Component.Memobus.Constants.Result.Success;

                                // Update trace status
                                UpdateTraceStatus(traceData, loopStatus, isTimeLag, isOverflow);
                                // Draw Graph (using progressive data)
                                UpdateTraceGraph(traceData, plotAction);


                            }
                            else if (receiveResult == Component.Memobus.Constants.Result.Failure)
                            {
                                // An exception reply marks an error for the status update and ends
                                // the backlog loop through the check below.
                                isCheckError = true;
                            }
                            else if (receiveResult == 0)
                            {
                                // A timeout (no reply, 0) stays 0 so the outer loop handles it
                                // as one error.
                                receiveResult = 0;
                            }
                            // Save provisor index and ringcount

                            prevIndex = nowIndexArray[0];
                            // The position reached by the last request is saved after every block.
                            prevRingCount = nowRingCountArray[0];

                            IsTracebackCancel();

                            // Stops on any non-success result, or after serialCount blocks in
                            // serial trace so that the outer pass can read the status again.
                            if (receiveResult != Component.Memobus.Constants.Result.Success || (traceData.isSerialTrace && serialCount <= counter))
                            {
                                break;
                            }

                            counter++;

                        }//Loop Endif
                    }
                    //----------------------------------
                    // Command: First Error
                    //----------------------------------
                    else if (receiveResult == Component.Memobus.Constants.Result.Failure)
                    {
                        // An exception response is shown as an error status, but it does not set
                        // traceData.result to 0.
                        isCheckError = true;
                    }
                    //----------------------------------
                    // Command: Timeout or Overflow
                    //----------------------------------
                    else if (receiveResult == 0 || isOverflow)
                    {
                        // Reached only when the status read returned neither Success nor Failure;
                        // the result is set to 0.
                        receiveResult = 0;
                    }
                    //----------------------------------
                    // Command: error => result
                    //----------------------------------
                    if (receiveResult == 0)
                    {
                        traceData.result = receiveResult;
                    }

                    //----------------------------------
                    // Don't get Data
                    //----------------------------------
                    // Set prevIndex, prevRingCount
                    prevIndex = nowIndexArray[0];
                    // The position reached by the last request becomes the start for the next
                    // pass.
                    prevRingCount = nowRingCountArray[0];
                    // Change status
                    UpdateTraceStatus(traceData, status, isTimeLag, isOverflow, isCheckError);

                    //----------------------------------
                    // Update traceData Info Value
                    //----------------------------------
                    traceData.prevIndex = prevIndex;
                    // Copied back into traceData; the next ReadTraceData call takes its start
                    // position and trigger-wait flag from these fields.
                    traceData.prevRingCount = prevRingCount;
                    traceData.isWaitTrigger = isWaitTrigger;
                    traceData.result = receiveResult;

                    //----------------------------------
                    // Draw Graph
                    //----------------------------------
                    // Draw Graph
                    UpdateTraceGraph(traceData, plotAction);

                    //----------------------------------
                    // Command : Timeout
                    //----------------------------------
                    IsTracebackCancel();

                    // Any non-success result, including an exception reply, ends the read. On
                    // Success the loop polls again immediately.
                    if (receiveResult != Component.Memobus.Constants.Result.Success)
                    {
                        break;
                    }

                }//Loop End if

            }
            //----------------------------------
            // Exception : OperationCanceled
            //----------------------------------
            catch (OperationCanceledException)
            {
                // Cancellation: the event is signalled and dropped, so nothing stays blocked on it
                // and the next draw creates a new one.
                receiveResult = 0;
                LogUtil.e(logTag, "ReadTraceData() OperationCanceledException");

                if (traceData.countDownEvent?.CurrentCount > 0)
                {
                    traceData.countDownEvent.Signal();
                    traceData.countDownEvent = null;
                }
            }
            catch (Exception ex)
            {
                receiveResult = 0;
                // Other failures show an error status and draw it, then release the event in the
                // same way.
                UpdateTraceStatus(traceData, status, isTimeLag, isOverflow, true);
                UpdateTraceGraph(traceData, plotAction);

                LogUtil.e(logTag, string.Format("ReadTraceData() Exception:" + ex.Message));

                if (traceData.countDownEvent?.CurrentCount > 0)
                {
                    traceData.countDownEvent.Signal();
                    traceData.countDownEvent = null;
                }
            }

            // Reached after the loop breaks or after either handler has run.
            DiscardTracebackCancelToken();
        }

        /// <summary>
        /// Read trace data (Stub mode).
        /// </summary>
        /// <param name="traceData">Trace info data.</param>
        private async void ReadTraceDataStub(TraceInfoData traceData, Action<TraceInfoData> plotAction)
        {
            // Generates a triangle wave of about 0 to 6000, in batches of 50 points every 400 ms,
            // until the read is cancelled.
            double data = 0;
            double totalData = 0;

            traceData.status = Component.Memobus.Constants.TracebackInverterState.TraceStatusSerial;
            traceData.result = Component.Memobus.Constants.Result.Success;

            bool direction = true;

            try
            {
                // The stub fills dispCollection directly; it has no read position to track.
                foreach (TraceData array in traceData.dispCollection)
                {
                    array.PointData = new List<double>();
                }

                while (true)
                {
                    // Create dummy data
                    List<double> tempData = new List<double>();
                    for (int i = 0; i < 50; i++)
                    {
                        tempData.Add(data);
                        data = direction ? data + 1 : data - 1;
                        if (data > 6000)
                        {
                            direction = false;
                        }
                        if (data < 0)
                        {
                            direction = true;
                        }
                        totalData++;
                    }

                    // Wait
                    await Task.Delay(400);

                    // After more than 15000 points (301 batches, about two minutes) the status
                    // shows Complete, but the loop keeps producing data until cancelled.
                    if (totalData > 15000)
                    {
                        traceData.status = Component.Memobus.Constants.TracebackInverterState.TraceStatusComplete;
                    }

                    // Cancellation is checked once per batch, before the batch is appended.
                    IsTracebackCancel();

                    // Set result
                    foreach (TraceData array in traceData.dispCollection)
                    {
                        array.PointData.AddRange(tempData);
                    }

                    // Update graph
                    UpdateTraceGraph(traceData, plotAction);
                }
            }
            catch (OperationCanceledException)
            {
                LogUtil.e(logTag, "ReadTraceDataStub() OperationCanceledException");

                // Same event release as in ReadTraceData, so no drawing waiter is left blocked.
                if (traceData.countDownEvent?.CurrentCount > 0)
                {
                    traceData.countDownEvent.Signal();
                    traceData.countDownEvent = null;
                }
            }

            DiscardTracebackCancelToken();
        }

        /// <summary>
        /// Update trace data graph.
        /// </summary>
        private void UpdateTraceGraph(TraceInfoData traceData, Action<TraceInfoData> plotAction)
        {
            // Judge status to update
            bool isUpadateStatus = !(traceData.oldStatus == traceData.status);
            // Judge data to update
            bool isUpadateData = (0 < traceData.dispCollection.Count) && traceData.dispCollection[0].PointData.Count > 0;

            // The log line reads dispCollection[0] directly. A redraw happens only when the status
            // changed or the first display series has points.
            LogUtil.d(logTag, "UpdateTraceGraph() oldStatus:" + traceData.oldStatus + "  status:" + traceData.status + "  drawDataNum:" + traceData.dispCollection[0].PointData.Count);

            // Update graph
            if (isUpadateStatus || isUpadateData)
            {
                // One event per draw: an existing event is reset to a count of 1, otherwise a new
                // one is created.
                if (traceData.countDownEvent != null)
                {
                    traceData.countDownEvent.Reset();
                }
                else
                {
                    traceData.countDownEvent = new CountdownEvent(1);
                }

                // The callback runs on the thread pool while this thread blocks on the event, so
                // the reader continues only after the event is signalled.
                Task.Run(() =>
                {
                    plotAction?.Invoke(traceData);
                });

                traceData.countDownEvent.Wait();

                // The dispCollection lists are cleared after the draw, so the next draw starts
                // from empty lists unless new points are added.
                foreach (TraceData array in traceData.dispCollection)
                {
                    array.PointData?.Clear();
                }
            }
        }

        /// <summary>
        /// Builds the Memobus addresses for the next sample block for all channels. It also
        /// advances prevIndex[0] and prevRingCount[0] by the number of addresses returned per
        /// channel. Each channel owns an equal slice of the trace area, and isFirst only affects
        /// the overflow check when the index has not wrapped.
        /// </summary>
        public TraceAddressData GetRequestTraceDataAddresses(bool isFirst, int readBufferSize, int chNum, int[] prevIndex, int newestIndex, int[] prevRingCount, int newestRingCount, int traceAreaSize, int traceAreaAddress)
        {
            LogUtil.d(logTag, "GetRequestTraceDataAddresses() TraceInfoData:" + prevIndex[0] + ",newestIndex:" + newestIndex + ",prevRingCount:" + prevRingCount[0] + ",newestRingCount:" + newestRingCount);
            TraceAddressData traceAddressData = new TraceAddressData();

            bool isOnverFlow = false;
            // dataSize is the number of samples per channel in one request. perTraceArea is the
            // slice length, which is used as the ring size when the position is advanced.
            int dataSize = readBufferSize / chNum;
            int perTraceArea = traceAreaSize / chNum;
            List<int> setReadAddress = new List<int>();
            int startAddressPerCh = 0;
            int endAddressPerCh = 0;
            int diffIndex = 0;

            // The branch taken depends only on the positions, so every channel gets the same
            // offsets within its own slice.
            for (int ch = 1, trcChNum = chNum; ch <= trcChNum; ch++)
            {
                int traceDataStart = GetDataStartAddress(traceAreaSize, traceAreaAddress, chNum, ch);
                int traceDataEnd = GetDataEndAddress(traceAreaSize, traceAreaAddress, chNum, ch);

                // no loop section
                if (prevIndex[0] <= newestIndex)
                {
                    // First request of a pass where the ring count has advanced but the index has
                    // not wrapped: this is treated as overflow, and this branch adds no addresses.
                    if (isFirst && (prevRingCount[0] < newestRingCount))
                    {
                        LogUtil.d(logTag, "GetRequestTraceDataAddresses() OverFlow a");
                        isOnverFlow = true;
                        // Window of the last dataSize samples ending at newestIndex, wrapped to
                        // the slice end when newestIndex is smaller than dataSize.
                        if (0 <= newestIndex - dataSize)
                        {
                            startAddressPerCh = traceDataStart + (newestIndex - dataSize) + 1;
                            endAddressPerCh = traceDataStart + newestIndex + 1;
                        }
                        else
                        {
                            startAddressPerCh = traceDataEnd - (dataSize - newestIndex) + 1;
                            endAddressPerCh = traceDataStart + newestIndex + 1;
                        }
                    }
                    else
                    {
                        // Plain range: up to dataSize samples from prevIndex, including
                        // newestIndex. Example: slice at 1000, prevIndex 10, newestIndex 14,
                        // dataSize 40 gives addresses 1010 to 1014.
                        diffIndex = newestIndex - prevIndex[0];
                        if (diffIndex != 0)
                        {
                            if (diffIndex >= dataSize)
                            {
                                startAddressPerCh = traceDataStart + prevIndex[0];
                                endAddressPerCh = traceDataStart + prevIndex[0] + dataSize;

                                SetReadAddress(traceAreaSize, traceAreaAddress, traceDataStart, traceDataEnd, startAddressPerCh, endAddressPerCh, setReadAddress);
                            }
                            else
                            {
                                startAddressPerCh = traceDataStart + prevIndex[0];
                                endAddressPerCh = traceDataStart + newestIndex + 1;

                                SetReadAddress(traceAreaSize, traceAreaAddress, traceDataStart, traceDataEnd, startAddressPerCh, endAddressPerCh, setReadAddress);
                            }
                        }
                    }
                }
                // loop section
                else
                {
                    // no overflow?
                    if (newestRingCount == prevRingCount[0] + 1)
                    {
                        // Beginning
                        diffIndex = (perTraceArea - prevIndex[0]) + newestIndex;

                        // Wrapped once: diffIndex is the unread count across the ring end. If it
                        // fills a block, read dataSize samples from prevIndex, ending in the next
                        // ring when the slice end is passed. Example: slice 500, prevIndex 490,
                        // dataSize 40 gives end offset 30, so slots 490 to 499 and then 0 to 29
                        // are read.
                        if (diffIndex >= dataSize)
                        {
                            startAddressPerCh = traceDataStart + prevIndex[0];
                            if (prevIndex[0] + dataSize < perTraceArea)
                            {
                                endAddressPerCh = traceDataStart + prevIndex[0] + dataSize;
                            }
                            else
                            {
                                endAddressPerCh = traceDataStart + (dataSize - (perTraceArea - prevIndex[0]));
                            }

                            SetReadAddress(traceAreaSize, traceAreaAddress, traceDataStart, traceDataEnd, startAddressPerCh, endAddressPerCh, setReadAddress);

                            // continue skips the shared SetReadAddress call below, which would
                            // otherwise add this range a second time.
                            continue;
                        }
                        else
                        {
                            // Smaller than a block: read to just past newestIndex, split at the
                            // slice end when needed.
                            startAddressPerCh = traceDataStart + prevIndex[0];
                            if (prevIndex[0] + diffIndex < perTraceArea)
                            {
                                endAddressPerCh = traceDataStart + prevIndex[0] + diffIndex;
                            }
                            else
                            {
                                endAddressPerCh = traceDataStart + newestIndex + 1;
                            }
                        }
                    }
                    // overflow
                    else if (newestRingCount >= prevRingCount[0] + 2)
                    {
                        // Two or more rings ahead: overflow, using the same last-dataSize window
                        // as the overflow case without a wrap.
                        LogUtil.d(logTag, "GetRequestTraceDataAddresses() OverFlow b");
                        isOnverFlow = true;

                        if (0 <= newestIndex - dataSize)
                        {
                            startAddressPerCh = traceDataStart + (newestIndex - dataSize) + 1;
                            endAddressPerCh = traceDataStart + newestIndex + 1;
                        }
                        else
                        {
                            startAddressPerCh = traceDataEnd - (dataSize - newestIndex) + 1;
                            endAddressPerCh = traceDataStart + newestIndex + 1;
                        }
                    }

                    // Adds the range for the wrap cases. If the ring count moved by neither one
                    // nor two or more, start and end are still 0 and nothing is added.
                    SetReadAddress(traceAreaSize, traceAreaAddress, traceDataStart, traceDataEnd, startAddressPerCh, endAddressPerCh, setReadAddress);
                }

            }

            // Set prevIndex and ringCount
            prevIndex[0] = prevIndex[0] + setReadAddress.Count / chNum;
            // Advances by the number of samples per channel, wrapping once into the next ring.
            // Example: slice 500, prevIndex 490 and 40 addresses per channel give 530, which is
            // stored as index 30 with the ring count plus one.
            if (perTraceArea <= prevIndex[0])
            {
                prevIndex[0] = prevIndex[0] - perTraceArea;
                prevRingCount[0]++;
            }

            LogUtil.d(logTag, "GetRequestTraceDataAddresses() End  preIndex:" + prevIndex[0] + "  prevRingCount:" + prevRingCount[0]);
            traceAddressData.addressList = setReadAddress;
            traceAddressData.isOnverFlow = isOnverFlow;

            return traceAddressData;
        }

        /// <summary>
        /// Get data read start address.
        /// </summary>
        /// <param name="traceAreaSize">Trace area size.</param>
        /// <param name="traceAreaAddress">Trace area address.</param>
        /// <param name="chNo">chennel number.</param>
        /// <returns>Data read start address.</returns>
        private int GetDataStartAddress(int traceAreaSize, int traceAreaAddress, int chNum, int chNo)
        {
            // Channel numbers start at 1. Example: an area of 3000 words at 1000 with 3 channels
            // puts channel 2's slice start at 2000.
            return ((traceAreaSize / chNum) * (chNo - 1)) + traceAreaAddress;
        }

        /// <summary>
        /// Get data read end address.
        /// </summary>
        /// <param name="traceAreaSize">Trace area size.</param>
        /// <param name="traceAreaAddress">Trace area address.</param>
        /// <param name="chNo">chennel number.</param>
        /// <returns>Data read end address.</returns>
        private int GetDataEndAddress(int traceAreaSize, int traceAreaAddress, int chNum, int chNo)
        {
            // The end is exclusive, since it is the first address of the next slice: 3000 for
            // channel 2 in the same example.
            return ((traceAreaSize / chNum) * chNo) + traceAreaAddress;
        }

        /// <summary>
        /// Appends the half-open range from startAddress to endAddress. When endAddress lies before
        /// startAddress the range wraps: from startAddress up to the slice end, then from the slice
        /// start up to the original endAddress. Example: slice 1000 to 1500, start 1490, end 1010
        /// gives 1490 to 1499 and then 1000 to 1009.
        /// </summary>
        private void SetReadAddress(int traceAreaSize, int traceAreaAddress, int startAddressPerCh, int endAddressPerCh, int startAddress, int endAddress, List<int> readAdressList)
        {
            List<int> readAddress = new List<int>();
            int tempEndAddress = 0;
            if (endAddress < startAddress)
            {
                tempEndAddress = endAddress;
                endAddress = endAddressPerCh;
            }
            // Only logged; the range is not trimmed.
            if (endAddress > traceAreaAddress + traceAreaSize)
            {
                LogUtil.e(logTag, "SetReadAddress()  Called doStart when already started");
            }

            for (int readAddressC = startAddress; readAddressC < endAddress; readAddressC++)
            {
                readAddress.Add(readAddressC);
            }

            // A tempEndAddress of 0 means the range did not wrap.
            if (tempEndAddress != 0)
            {
                for (int readAddressNew = startAddressPerCh; readAddressNew < tempEndAddress; readAddressNew++)
                {
                    readAddress.Add(readAddressNew);
                }
            }
            readAdressList.AddRange(readAddress);
        }

        /// <summary>
        /// Update trace status.
        /// </summary>
        /// <param name="info">Trace info data.</param>
        /// <param name="inverterStatus">Inverter status.</param>
        private void UpdateTraceStatus(TraceInfoData traceData, int inverterStatus, bool isTimeLag, bool isOverflow, bool isError = false)
        {
            // Priority order: overflow or error first, then a OneShot state (Complete), then lag,
            // then waiting for a trigger, then Serial or OneShot by trace type.
            LogUtil.d(logTag, "UpdateTraceStatus() inverterStatus:" + inverterStatus);

            // Get display flags
            int oldStatus = traceData.status;
            bool isSerialTrace = traceData.isSerialTrace;
            bool trigger = traceData.isTrigger;

            DriveWizard.Application.TracebackEnum.TraceStatus uiStatus;

            if (isOverflow || isError)
            {
                uiStatus = DriveWizard.Application.TracebackEnum.TraceStatus.Error;
            }
            // Judge ui status
            else if (inverterStatus == Component.Memobus.Constants.TracebackInverterState.TraceStatusOneShot)
            {
                uiStatus = DriveWizard.Application.TracebackEnum.TraceStatus.Complete;
            }
            else if (isTimeLag)
            {
                uiStatus = DriveWizard.Application.TracebackEnum.TraceStatus.WarningLag;
            }
            else if (trigger && inverterStatus == Component.Memobus.Constants.TracebackInverterState.TraceStatusWaitTrigger)
            {
                uiStatus = DriveWizard.Application.TracebackEnum.TraceStatus.WaitTrigger;
            }
            else if (isSerialTrace)
            {
                uiStatus = DriveWizard.Application.TracebackEnum.TraceStatus.Serial;
            }
            else
            {
                uiStatus = DriveWizard.Application.TracebackEnum.TraceStatus.OneShot;
            }

            // The previous value is kept in oldStatus so that UpdateTraceGraph can detect a
            // change.
            traceData.oldStatus = oldStatus;
            // traceData.status holds the UI enum as an int, not the raw inverter state.
            traceData.status = (int)uiStatus;
        }

        /// <summary>
        /// Change flash mode.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> ChangeFlashModeAsync(int slaveAddress)
        {
            LogUtil.d(logTag, "ChangeFlashModeAsync() Start");

            bool ret = true;

            // The flash-mode write command is sent off the caller's thread.
            int receiveResult = await Task.Run(async () =>
            {
                // Create command
                MemobusCommandInfo info = MemobusCommandCreator.CreateWriteFlashModeCommandInfo(slaveAddress);

                // Send command and get receiveResult
                return ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(info, 1).GetReceiveResult();
            });

            LogUtil.d(logTag, "ChangeFlashModeAsync() End:" + receiveResult);

            //----------------------------------
            // Use both link device and BluetoothLE 
            //----------------------------------
            if (ConnectType == InverterEnum.InverterConnectType.BluetoothLE)
            {
                // Only a BluetoothLE connection reports failure on a non-success reply; other
                // connection types return true whatever the reply.
                if (receiveResult != Component.Memobus.Constants.Result.Success) ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Write flash.
        /// </summary>
        /// <param name="srecData">Check srec data.</param>
        /// <param name="isAllFlash">Is all flash size.</param>
        /// <param name="progressAction">Progress action.</param>
        /// <returns></returns>
        public async Task<ResultFlashWriteData> WriteFlashAsync(CheckSrecData srecData, bool isAllFlash, Action<double> progressAction)
        {
            LogUtil.d(logTag, "WriteFlashAsync() start");

            // Both writers run on the thread pool; isAllFlash selects the full-area writer,
            // otherwise the partial writer is used.
            ResultFlashWriteData result = await Task.Run(async () =>
            {
                // Flash write
                if (isAllFlash)
                {
                    return await WriteAllFlashAsync(srecData, progressAction);
                }
                else
                {
                    return await WritePartialFlashAsync(srecData, progressAction);
                }
            });
            LogUtil.d(logTag, "WriteFlashAsync() end:" + result);
            return result;
        }
    }
}
