/*
 * Writes firmware images over Memobus, either into the inverter's flash or into the keypad's flash
 * or ROM, and reports progress and the outcome. Each write method follows the same sequence. It
 * creates a cancel token and may first switch the target into flash mode, sending a soft reset and
 * returning early if that fails. It then lays the S-record lines out as one int-per-byte image
 * with 0xff in the gaps, clears blocks or sectors, and sends fixed-size write commands. Progress
 * goes to the callback as 0–100, and each result is Failure with WRITE_ERROR unless the run
 * completes. The Send helpers skip the connection in stub mode and return a made-up Success.
 */
namespace DriveWizard.Model.Basic
{
	using DriveWizard.Application;
	using static DriveWizard.Application.ApplicationEnum;
	using DriveWizard.Component.Memobus;
	using DriveWizard.UI.Fragment.FlashWrite;
	using DriveWizard.Utils;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using Ixbeza.Xamarin.Framework.Base;

	public partial class InverterModel : ModelBase
	{
		#region 一括フラッシュ書き換え
		/// <summary>
		/// Lays out the whole flash range for gamType as one array, then clears and writes every
		/// block from GetMaxBlockNo down to 0. BlockList only limits where line data is placed in
		/// the array, not which blocks are cleared and written.
		/// </summary>
		private async Task<ResultFlashWriteData> WriteAllFlashAsync(CheckSrecData srecData, Action<double> progressAction)
		{
			LogUtil.d(logTag, "WriteAllFlashAsync() Start");
			// The token created here is released by DiscardCancelToken at the end of the normal
			// path.
			await CreateTaskCancelToken();
			// The stub flag is read once and passed to every send helper, so one run is either all
			// real or all simulated.
			bool isStub = DebugUtil.IsStubMode();
			ResultFlashWriteData resultData = new ResultFlashWriteData();
			// The result starts as Failure and is set to Success only on full success.
			// ErrorCode is never changed afterwards.
			int result = Component.Memobus.Constants.Result.Failure;
			resultData.Result = result;
			resultData.ErrorCode = FlashWriteError.WRITE_ERROR;
			bool continueKey = true;
			int gamType = srecData.GemType;
			List<SrecLineData> lineDataList = srecData.SrecLineData;
			List<int> blockList = srecData.BlockList;

			// The flash mode change is sent only over a USB (serial) connection. Other connection types
			// go straight to laying out the image.
			if (ConnectType == InverterEnum.InverterConnectType.Usb)
			{
				// フラッシュモード変更(0xC210を0x0001にチェンジ)
				result = SendFlashModeChange(Component.Memobus.Constants.FlashSlaveAddress, isStub).GetReceiveResult();
				// A failed mode change sends a soft reset, ignores its reply and returns the
				// default Failure/WRITE_ERROR result before any block is cleared.
				if (result != Component.Memobus.Constants.Result.Success)
				{
					// ソフトリセットコマンド送信
					SendSoftResetCommand(Component.Memobus.Constants.FlashSlaveAddress, isStub);
					LogUtil.e(logTag, string.Format("WriteAllFlashAsync() End:{0} ErrorCode:{1}  FlashModeChange Fail.", resultData.Result, Enum.GetName(typeof(FlashWriteError), resultData.ErrorCode)));
					return resultData;
				}
			}

			string inverterId = srecData.InverterId;
			int writeByteSize = srecData.WriteSize;
			// フラッシュメモリーの最初アドレス
			long startAddress = FlashWriteUtil.GetStartAddress(gamType);
			// フラッシュメモリーの容量を求める
			long allSize = FlashWriteUtil.GetEndAddress(gamType) - startAddress + 1;
			// The end address is inclusive, hence the +1; for example, start 0x0000 and end 0x7FFF
			// give 32768 cells. Every cell starts at 0xff, so addresses without line data are
			// written as 0xff.
			int[] allData = new int[allSize];
			for (int i = 0, loopEnd = allData.Length; i < loopEnd; i++)
			{
				allData[i] = 0xff;
			}

			// 対象ブロック内にあるFlashアドレスだけを検討する
			int blockIndex = 0;
			// An empty BlockList or SrecLineData makes these indexers throw
			// ArgumentOutOfRangeException.
			int blockNo = blockList[blockIndex];
			long blockStartAddress = FlashWriteUtil.GetBlockStartAddress(gamType, blockNo);
			long blockEndAddress = FlashWriteUtil.GetBlockEndAddress(gamType, blockNo);

			int lineDataIndex = 0;
			SrecLineData lineData = lineDataList[lineDataIndex];
			//もしブロック外にあるデータの場合、一番近いブロック開始から始める
			int recalCounter = (int)(blockStartAddress - startAddress);
			while (recalCounter < allData.Length)
			{
				// A line is copied only when the scan lands exactly on its address, so lines must
				// be in ascending order and start inside listed blocks. A line whose address is
				// passed stays current, and no later line is copied.
				if ((startAddress + recalCounter) == lineData.Address)
				{
					int[] ld = lineData.LineData;
					// A line that runs past the end of allData makes Array.Copy throw
					// ArgumentException. The cursor then skips over the copied bytes.
					Array.Copy(ld, 0, allData, recalCounter, ld.Length);
					lineDataIndex++;
					recalCounter += ld.Length;
					// After the last line is copied, lineData stays on it. Its address is behind
					// the cursor, so the scan just runs on to the end of the last listed block.
					if (lineDataIndex < lineDataList.Count)
					{
						lineData = lineDataList[lineDataIndex];
					}
				}
				else
				{
					recalCounter++;
				}
				// On reaching a block's end, the scan moves to the next listed block and jumps
				// forward to its start if that start is ahead. For example, with blocks 3 then 5,
				// the cells of block 4 are never scanned. The cursor is never moved backward.
				if ((startAddress + recalCounter) >= blockEndAddress)
				{
					blockIndex++;
					if (blockIndex >= blockList.Count)
					{
						// With no listed block left, the scan stops and the rest of allData stays
						// 0xff.
						break;
					}
					blockNo = blockList[blockIndex];
					blockStartAddress = FlashWriteUtil.GetBlockStartAddress(gamType, blockNo);
					blockEndAddress = FlashWriteUtil.GetBlockEndAddress(gamType, blockNo);
					int tmp = (int)(blockStartAddress - startAddress);
					if (recalCounter < tmp)
					{
						recalCounter = tmp;
					}
				}
			}

			int finishCount = 0;
			int maxBlockNo = FlashWriteUtil.GetMaxBlockNo(gamType);
			int progressRate = 0;
			// Blocks are cleared and written from the highest number down to 0. finishCount is
			// both the offset into allData and the running count for progress.
			while (maxBlockNo > -1)
			{
				long blockStartAdd = FlashWriteUtil.GetBlockStartAddress(gamType, maxBlockNo);
				long blockEndAdd = FlashWriteUtil.GetBlockEndAddress(gamType, maxBlockNo);
				// Block size is inclusive of both end addresses, matching how allSize is computed.
				int blockDataSize = (int)(blockEndAdd - blockStartAdd + 1);

				if (LogUtil.IsLogEnable)
				{
					LogUtil.d(logTag, "WriteAllFlashAsync() Clear Block: " + maxBlockNo);
				}
				// クリアブロック
				result = SendClearBlockCommand(Component.Memobus.Constants.FlashSlaveAddress, maxBlockNo, isStub).GetReceiveResult();
				if (result != Component.Memobus.Constants.Result.Success)
				{
					LogUtil.e(logTag, "WriteAllFlashAsync() Error ClearBlock Fail.  BlockNo:" + maxBlockNo);
					continueKey = false;
					break;
				}

				int[] tmpData = new int[blockDataSize];
				// The block's data is read from allData at finishCount. That offset is 0 for
				// maxBlockNo and grows by each block's size, so the image is consumed from its
				// start as the block numbers fall.
				Array.Copy(allData, finishCount, tmpData, 0, blockDataSize);

				// Integer division sets the write count; for example, 4096 / 128 gives 32 writes,
				// and a remainder shorter than writeByteSize is not sent. A WriteSize of 0 throws
				// DivideByZeroException.
				for (int j = 0, loopEnd = blockDataSize / writeByteSize; j < loopEnd; j++)
				{
					// 書き込みアドレス
					long writeAddress = blockStartAdd + j * writeByteSize;
					int[] writeData = new int[writeByteSize];
					Array.Copy(tmpData, j * writeByteSize, writeData, 0, writeByteSize);

					if (LogUtil.IsLogEnable)
					{
						LogUtil.d(logTag, string.Format("WriteAllFlashAsync() Write Address:0x{0}  Data:{1}", writeAddress.ToString("x4").ToUpper(), ConvertFlashWriteData(writeData)));
					}

					// 書き込み
					result = SendWriteCommand(Component.Memobus.Constants.FlashSlaveAddress, writeAddress, writeData, isStub).GetReceiveResult();
					if (result != Component.Memobus.Constants.Result.Success)
					{
						LogUtil.e(logTag, string.Format("WriteAllFlashAsync() Error Write Fail.  Address:0x{0}  Data:{1}", writeAddress.ToString("x4").ToUpper(), ConvertFlashWriteData(writeData)));
						continueKey = false;
						break;
					}

					// finishCount only advances after a whole block, so the rate stays flat within
					// a block and steps once per block. For example, 16384 of 65536 cells gives
					// 25.
					float tmp = allSize;
					progressRate = (int)((finishCount / tmp) * 100);
					if (progressAction != null)
					{
						progressAction(progressRate);
					}
				}

				// The break above leaves only the inner for loop, so this check carries the
				// failure out of the while loop.
				if (!continueKey)
				{
					break;
				}
				finishCount += blockDataSize;
				maxBlockNo--;
			}
			// Success needs every block down to 0 to finish. A break on a failed clear or write
			// leaves maxBlockNo at 0 or above, so the result stays Failure.
			if (continueKey && maxBlockNo == -1)
			{
				resultData.Result = Component.Memobus.Constants.Result.Success;
				if (progressAction != null)
				{
					progressAction(100);
				}
			}

			DiscardCancelToken();
			LogUtil.d(logTag, string.Format("WriteAllFlashAsync() End:{0} ErrorCode:{1}", resultData.Result, Enum.GetName(typeof(FlashWriteError), resultData.ErrorCode)));
			return resultData;
		}
		#endregion

		#region 部分フラッシュ書き換え
		/// <summary>
		/// Writes only the range covered by the lines. It always sends the flash mode change,
		/// whatever the connection type, clears only the listed blocks, then writes packed chunks
		/// upward from the first line's address.
		/// </summary>
		public async Task<ResultFlashWriteData> WritePartialFlashAsync(CheckSrecData srecData, Action<double> progressAction)
		{
			LogUtil.d(logTag, "WritePartialFlashAsync() Start");
			await CreateTaskCancelToken();
			bool isStub = DebugUtil.IsStubMode();
			ResultFlashWriteData resultData = new ResultFlashWriteData();
			int result = Component.Memobus.Constants.Result.Failure;
			resultData.Result = result;
			resultData.ErrorCode = FlashWriteError.WRITE_ERROR;

			// フラッシュモード変更(0xC210を0x0001にチェンジ)
			result = SendFlashModeChange(Component.Memobus.Constants.FlashSlaveAddress, isStub).GetReceiveResult();
			if (result != Component.Memobus.Constants.Result.Success)
			{
				// ソフトリセットコマンド送信
				SendSoftResetCommand(Component.Memobus.Constants.FlashSlaveAddress, isStub);
				LogUtil.e(logTag, string.Format("WritePartialFlashAsync() End:{0} ErrorCode:{1}  FlashModeChange Fail.", resultData.Result, Enum.GetName(typeof(FlashWriteError), resultData.ErrorCode)));
				return resultData;
			}

			int writeByteSize = srecData.WriteSize;
			List<SrecLineData> lineDataList = srecData.SrecLineData;
			bool continueKey = true;
			List<int> allDataList = new List<int>();
			// An empty SrecLineData throws ArgumentOutOfRangeException here, and this method has
			// no catch.
			long startAddress = lineDataList[0].Address;

			// Concatenates the lines, padding each gap with 0xff. For example, a 16-byte line at
			// 0x100 followed by a line at 0x120 gives tmp 0x110, so 16 cells of 0xff are added. An
			// overlapping next line makes the length negative, and the allocation throws
			// OverflowException.
			for (int i = 0, loopEnd = lineDataList.Count; i < loopEnd; i++)
			{
				SrecLineData lineData = lineDataList[i];
				int dataSize = lineData.DataSize;
				allDataList.AddRange(lineData.LineData);

				long tmp = startAddress + allDataList.Count;
				if (i + 1 < loopEnd)
				{
					long nextAddress = lineDataList[i + 1].Address;
					if (tmp != nextAddress)
					{
						int[] space = new int[nextAddress - tmp];
						for (int j = 0; j < space.Length; j++)
						{
							space[j] = 0xff;
						}
						allDataList.AddRange(space);
					}
				}
			}

			// Splits the data into chunks of writeByteSize by index, and the last chunk may be
			// shorter. The query is deferred and re-reads allDataList each time it is enumerated,
			// so bytes appended below are included in the foreach.
			IEnumerable<IEnumerable<int>> allData = allDataList.Select((v, i) => new
			{
				v,
				i
			}).GroupBy(x => x.i / writeByteSize).Select(g => g.Select(x => x.v));
			long nowAddress = startAddress;
			int allSize = allData.Count();

			// With 128-byte writes, an odd chunk count is made even with zeros. For example, 300
			// bytes gives chunks of 128, 128 and 44. Appending 128 zeros turns that into 128, 128,
			// 128 and 44, and allSize goes from 3 to 4.
			if (writeByteSize == 128 && allSize % 2 != 0)
			{
				int[] spaceByte = new int[writeByteSize];
				for(int i = 0; i < spaceByte.Length; i++)
				{
					spaceByte[i] = 0x00;
				}
				allDataList.AddRange(spaceByte);
				allSize += 1;
			}

			List<int> blockNoList = srecData.BlockList;
			// Each clear and each write counts as one step. For example, 4 chunks and 2 blocks
			// give sum 6, so after both clears the rate is (int)(2/6*100) = 33.
			float sum = allSize + (float)blockNoList.Count;
			float progressValue = 0;
			int progressRate = 0;
			foreach (int blockNo in blockNoList)
			{
				if (LogUtil.IsLogEnable)
				{
					LogUtil.d(logTag, "WritePartialFlashAsync() Clear Block: " + blockNo);
				}
				// クリアブロック
				result = SendClearBlockCommand(Component.Memobus.Constants.FlashSlaveAddress, blockNo, isStub).GetReceiveResult();
				if (result != Component.Memobus.Constants.Result.Success)
				{
					LogUtil.e(logTag, "WritePartialFlashAsync() Error ClearBlock Fail.  BlockNo:" + blockNo);
					continueKey = false;
					break;
				}
				progressValue++;
				progressRate = (int)((progressValue / sum) * 100);
				if (progressAction != null)
				{
					progressAction(progressRate);
				}
			}

			// If any clear failed, no write is sent.
			if (continueKey)
			{
				foreach (IEnumerable<int> tmp in allData)
				{
					// 書き込みアドレス
					int[] writeData = tmp.ToList().ToArray();

					if (LogUtil.IsLogEnable)
					{
						LogUtil.d(logTag, string.Format("WritePartialFlashAsync() Write Address:0x{0}  Data:{1}", nowAddress.ToString("x4").ToUpper(), ConvertFlashWriteData(writeData)));
					}

					// 書き込み
					result = SendWriteCommand(Component.Memobus.Constants.FlashSlaveAddress, nowAddress, writeData, isStub).GetReceiveResult();
					if (result != Component.Memobus.Constants.Result.Success)
					{
						LogUtil.e(logTag, string.Format("WritePartialFlashAsync() Error Write Fail.  Address:0x{0}  Data:{1}", nowAddress.ToString("x4").ToUpper(), ConvertFlashWriteData(writeData)));
						continueKey = false;
						break;
					}

					// Addresses advance by a whole writeByteSize per chunk; only the last chunk
					// can be shorter, so no later address is affected.
					nowAddress += writeByteSize;
					progressValue++;
					progressRate = (int)((progressValue / sum) * 100);
					if (progressAction != null)
					{
						progressAction(progressRate);
					}
				}
			}

			// Success requires every listed clear and every chunk write to have succeeded.
			if (continueKey)
			{
				resultData.Result = Component.Memobus.Constants.Result.Success;
				if (progressAction != null)
				{
					progressAction(100);
				}
			}

			DiscardCancelToken();
			return resultData;
		}
		#endregion

		#region 共通、部分と一括処理
		/// <summary>
		/// In stub mode this returns a new info marked Success without sending anything. Otherwise
		/// it sends the flash-mode command, and callers read the reply's receive result.
		/// </summary>
		private MemobusCommandInfo SendFlashModeChange(int slaveAddress, bool isStub = false)
		{
			MemobusCommandInfo receiveData;
			if (isStub)
			{
				receiveData = new MemobusCommandInfo();
				receiveData.SetReceiveResult(Component.Memobus.Constants.Result.Success);
			}
			else
			{
				MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateWriteFlashModeCommandInfo(slaveAddress);
				receiveData = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, slaveAddress);
			}
			return receiveData;
		}

		/// <summary>
		/// Same stub and real pattern as the mode change, carrying the block number in the command.
		/// </summary>
		private MemobusCommandInfo SendClearBlockCommand(int slaveAddress, int blockNo, bool isStub = false)
		{
			MemobusCommandInfo receiveData;
			if (isStub)
			{
				receiveData = new MemobusCommandInfo();
				receiveData.SetReceiveResult(Component.Memobus.Constants.Result.Success);
			}
			else
			{
				MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateWriteFlashClearBlockCommandInfo(slaveAddress, blockNo);
				receiveData = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, slaveAddress);
			}
			return receiveData;
		}

		/// <summary>
		/// Sends one chunk to the given address, or returns a made-up Success in stub mode.
		/// </summary>
		private MemobusCommandInfo SendWriteCommand(int slaveAddress, long starAddress, int[] data, bool isStub = false)
		{
			MemobusCommandInfo receiveData;
			if (isStub)
			{
				receiveData = new MemobusCommandInfo();
				receiveData.SetReceiveResult(Component.Memobus.Constants.Result.Success);
			}
			else
			{
				MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateFlashWriteCommandInfo(slaveAddress, starAddress, data);
				receiveData = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, slaveAddress);
			}
			return receiveData;
		}

		/// <summary>
		/// The reset reply is discarded, and in stub mode nothing is sent.
		/// </summary>
		private void SendSoftResetCommand(int slaveAddress, bool isStub = false)
		{
			if (isStub)
			{
				return;
			}

			MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateWriteFlashSoftResetCommandInfo(slaveAddress);
			// ソフトウェアリセット
			ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, slaveAddress);
		}
		#endregion

		#region キーパッドへのファームウェア書き込み
		/// <summary>
		/// Runs the whole keypad firmware write on a thread-pool task. No flash mode change is
		/// sent. It clears sectors, then writes packed chunks through the keypad write command.
		/// </summary>
		public async Task<ResultFlashWriteData> WriteKeypadFlashAsync(CheckSrecData srecData, Action<double> progressAction)
		{
			LogUtil.d(logTag, "WriteKeypadFlashAsync() start");
			ResultFlashWriteData writeResult = await Task.Run(async () =>
			{
				ResultFlashWriteData resultData = new ResultFlashWriteData();
				int result = Component.Memobus.Constants.Result.Failure;
				resultData.Result = result;
				resultData.ErrorCode = FlashWriteError.WRITE_ERROR;

				bool isStub = DebugUtil.IsStubMode();
				await CreateTaskCancelToken();

				// Any exception, such as an empty line list, is logged and leaves the result at
				// Failure, and DiscardCancelToken still runs after the catch.
				try
				{
					int writeByteSize = srecData.WriteSize;
					List<SrecLineData> lineDataList = srecData.SrecLineData;
					bool continueKey = true;
					List<int> allDataList = new List<int>();
					long startAddress = lineDataList[0].Address;

					for (int i = 0, loopEnd = lineDataList.Count; i < loopEnd; i++)
					{
						SrecLineData lineData = lineDataList[i];
						int dataSize = lineData.DataSize;
						allDataList.AddRange(lineData.LineData);

						long tmp = startAddress + allDataList.Count;
						if (i + 1 < loopEnd)
						{
							long nextAddress = lineDataList[i + 1].Address;
							if (tmp != nextAddress)
							{
								int[] space = new int[nextAddress - tmp];
								for (int j = 0; j < space.Length; j++)
								{
									space[j] = 0xff;
								}
								allDataList.AddRange(space);
							}
						}
					}
					IEnumerable<IEnumerable<int>> allData = allDataList.Select((v, i) => new { v, i }).GroupBy(x => x.i / writeByteSize).Select(g => g.Select(x => x.v));
					long nowAddress = startAddress;
					int allSize = allData.Count();


					if (writeByteSize == 128 && allSize % 2 != 0)
					{
						int[] spaceByte = new int[writeByteSize];
						for (int i = 0; i < spaceByte.Length; i++)
						{
							spaceByte[i] = 0x00;
						}
						allDataList.AddRange(spaceByte);
						allSize += 1;
					}

					int totalSectorCount = 2048;                                // 全消去するセクタ数を最大2048に設定　※ FWの容量は適当に設定
					float sum = allSize + totalSectorCount;
					float progressValue = 0;
					int progressRate = 0;

					// The loop bound is written separately from totalSectorCount and must stay
					// equal to it for the clear phase to add exactly that many steps to sum. Each
					// clear is sent with isStub false, so it goes over the connection even in stub
					// mode, and its reply is ignored.
					for (int sectorNo = 0; sectorNo <= 2047; sectorNo++)
					{
						if (LogUtil.IsLogEnable)
						{
							LogUtil.d(logTag, "WriteKeypadFlashAsync() Clear sectorNo: " + sectorNo);
						}
						// クリアブロック
						SendKeypadClearSectorCommand(sectorNo, false);

						progressValue++;
						progressRate = (int)((progressValue / sum) * 100);
						progressAction?.Invoke(progressRate);
					}

					foreach (IEnumerable<int> tmp in allData)
					{
						// 書き込みアドレス
						int[] writeData = tmp.ToList().ToArray();

						if (LogUtil.IsLogEnable)
						{
							LogUtil.d(logTag, string.Format("WriteKeypadFlashAsync() Write Address:0x{0}  Data:{1}", nowAddress.ToString("x4").ToUpper(), ConvertFlashWriteData(writeData)));
						}

						// 書き込み
						result = SendKeypadWriteCommand(nowAddress, writeData, isStub).GetReceiveResult();
						if (result != Component.Memobus.Constants.Result.Success)
						{
							LogUtil.e(logTag, string.Format("WriteKeypadFlashAsync() Error Write Fail.  Address:0x{0}  Data:{1}", nowAddress.ToString("x4").ToUpper(), ConvertFlashWriteData(writeData)));
							continueKey = false;
							break;
						}

						nowAddress += writeByteSize;
						progressValue++;
						progressRate = (int)((progressValue / sum) * 100);
						progressAction?.Invoke(progressRate);
					}

					if (continueKey)
					{
						resultData.Result = Component.Memobus.Constants.Result.Success;
						if (progressAction != null)
						{
							progressAction(100);
						}
					}
				}
				catch( Exception e)
				{
					LogUtil.e(logTag, "WriteKeypadFlashAsync() Exception:", e);
				}

				DiscardCancelToken();
				return resultData;
			});
			LogUtil.d(logTag, "WriteKeypadFlashAsync() end:" + writeResult);
			return writeResult;
		}
		#endregion

		#region キーパッドへのROM書き込み　キーパッドの書届
		/// <summary>
		/// Runs on a thread-pool task and sends the flash mode change, block clears and writes to
		/// DefaultSlaveAddress instead of FlashSlaveAddress.
		/// </summary>
		public async Task<ResultFlashWriteData> WriteKeypadRomAsync(CheckSrecData srecData, Action<double> progressAction)
		{
			LogUtil.d(logTag, "WriteKeypadRomAsync() start");
			ResultFlashWriteData writeResult = await Task.Run(async () =>
			{
				await CreateTaskCancelToken();
				bool isStub = DebugUtil.IsStubMode();
				ResultFlashWriteData resultData = new ResultFlashWriteData();
				int result = Component.Memobus.Constants.Result.Failure;
				resultData.Result = result;
				resultData.ErrorCode = FlashWriteError.WRITE_ERROR;

				try
				{
					// フラッシュモード変更(0xC210を0x0001にチェンジ)
					result = SendFlashModeChange(Component.Memobus.Constants.DefaultSlaveAddress, isStub).GetReceiveResult();
					// A failed mode change sends a soft reset and returns the default Failure
					// result straight out of the task.
					if (result != Component.Memobus.Constants.Result.Success)
					{
						// ソフトリセットコマンド送信
						SendSoftResetCommand(Component.Memobus.Constants.DefaultSlaveAddress, isStub);
						LogUtil.e(logTag, string.Format("WriteKeypadRomAsync() End:{0} ErrorCode:{1}  FlashModeChange Fail.", resultData.Result, Enum.GetName(typeof(FlashWriteError), resultData.ErrorCode)));
						return resultData;
					}

					int writeByteSize = srecData.WriteSize;
					List<SrecLineData> lineDataList = srecData.SrecLineData;
					bool continueKey = true;
					List<int> allDataList = new List<int>();
					long startAddress = lineDataList[0].Address;

					for (int i = 0, loopEnd = lineDataList.Count; i < loopEnd; i++)
					{
						SrecLineData lineData = lineDataList[i];
						int dataSize = lineData.DataSize;
						allDataList.AddRange(lineData.LineData);

						long tmp = startAddress + allDataList.Count;
						if (i + 1 < loopEnd)
						{
							long nextAddress = lineDataList[i + 1].Address;
							if (tmp != nextAddress)
							{
								int[] space = new int[nextAddress - tmp];
								for (int j = 0; j < space.Length; j++)
								{
									space[j] = 0xff;
								}
								allDataList.AddRange(space);
							}
						}
					}
					IEnumerable<IEnumerable<int>> allData = allDataList.Select((v, i) => new { v, i }).GroupBy(x => x.i / writeByteSize).Select(g => g.Select(x => x.v));
					long nowAddress = startAddress;
					int allSize = allData.Count();

					if (writeByteSize == 128 && allSize % 2 != 0)
					{
						int[] spaceByte = new int[writeByteSize];
						for (int i = 0; i < spaceByte.Length; i++)
						{
							spaceByte[i] = 0x00;
						}
						allDataList.AddRange(spaceByte);
						allSize += 1;
					}

					// The 64 here must match the loop bound of 63 inclusive, so that the progress
					// sum covers each clear once.
					int totalBlock = 64;                            // 0 - 63のブロックNO。。
					float sum = allSize + totalBlock;
					float progressValue = 0;
					int progressRate = 0;
					for (int i = 0; i <= 63; i++)           // 0 - 63のブロックNO。。
					{
						if (LogUtil.IsLogEnable)
						{
							LogUtil.d(logTag, "WriteKeypadRomAsync() Clear Block: " + i);
						}
						// ブロック消去
						SendClearBlockCommand(Component.Memobus.Constants.DefaultSlaveAddress, i, isStub);
						progressValue++;
						progressRate = (int)((progressValue / sum) * 100);
						progressAction?.Invoke(progressRate);
					}

					foreach (IEnumerable<int> tmp in allData)
					{
						// 書き込みアドレス
						int[] writeData = tmp.ToList().ToArray();

						if (LogUtil.IsLogEnable)
						{
							LogUtil.d(logTag, string.Format("WriteKeypadRomAsync() Write Address:0x{0}  Data:{1}", nowAddress.ToString("x4").ToUpper(), ConvertFlashWriteData(writeData)));
						}

						// 書き込み
						result = SendWriteCommand(Component.Memobus.Constants.DefaultSlaveAddress, nowAddress, writeData, isStub).GetReceiveResult();
						if (result != Component.Memobus.Constants.Result.Success)
						{
							LogUtil.e(logTag, string.Format("WriteKeypadRomAsync() Error Write Fail.  Address:0x{0}  Data:{1}", nowAddress.ToString("x4").ToUpper(), ConvertFlashWriteData(writeData)));
							continueKey = false;
							break;
						}

						nowAddress += writeByteSize;
						progressValue++;
						progressRate = (int)((progressValue / sum) * 100);
						progressAction?.Invoke(progressRate);
					}

					if (continueKey)
					{
						resultData.Result = Component.Memobus.Constants.Result.Success;
						if (progressAction != null)
						{
							progressAction(100);
						}
					}
				}
				catch( Exception e)
				{
					LogUtil.e(logTag, "WriteKeypadRomAsync() Exception:", e);
				}

				DiscardCancelToken();
				return resultData;
			});
			LogUtil.d(logTag, "WriteKeypadRomAsync() end:" + writeResult);
			return writeResult;
		}

		/// <summary>
		/// The keypad write has no slave parameter and always targets DefaultSlaveAddress. In stub
		/// mode it returns a made-up Success.
		/// </summary>
		private MemobusCommandInfo SendKeypadWriteCommand(long starAddress, int[] data, bool isStub = false)
		{
			MemobusCommandInfo receiveData;
			if (isStub)
			{
				receiveData = new MemobusCommandInfo();
				receiveData.SetReceiveResult(Component.Memobus.Constants.Result.Success);
			}
			else
			{
				MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateKeypadFlashWriteCommandInfo(starAddress, data);
				receiveData = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, Component.Memobus.Constants.DefaultSlaveAddress);
			}
			return receiveData;
		}

		/// <summary>
		/// Clears one keypad sector on DefaultSlaveAddress, or returns a made-up Success in stub
		/// mode.
		/// </summary>
		private MemobusCommandInfo SendKeypadClearSectorCommand(int sectorNo, bool isStub = false)
		{
			MemobusCommandInfo receiveData;
			if (isStub)
			{
				receiveData = new MemobusCommandInfo();
				receiveData.SetReceiveResult(Component.Memobus.Constants.Result.Success);
			}
			else
			{
				MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateKeypadFlashClearSector(sectorNo);
				receiveData = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, Component.Memobus.Constants.DefaultSlaveAddress);
			}
			return receiveData;
		}

		#endregion

		/// <summary>
		/// Builds the hex text for the write logs. Each int is cast to byte, which keeps its low 8
		/// bits in an unchecked context, and BitConverter.ToString joins the bytes as uppercase
		/// pairs with hyphens, such as {0xff, 0x01} giving "FF-01". Null data throws inside the
		/// try, so an empty string is returned.
		/// </summary>
		private string ConvertFlashWriteData(int[] data)
		{
			string result = string.Empty;
			try
			{
				byte[] temp = new byte[data.Length];
				for (int i = 0; i < data.Length; i++)
				{
					temp[i] = (byte)data[i];
				}
				result = BitConverter.ToString(temp).Replace(",", string.Empty);
			}
			catch (Exception e0)
			{
				LogUtil.e(logTag, "ConvertFlashWriteData() Exception:", e0);
			}
			return result;
		}
	}
}
