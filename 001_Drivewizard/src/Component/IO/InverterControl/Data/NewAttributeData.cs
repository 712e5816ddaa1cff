/*
 * Unpacks one fixed-size attribute record for a parameter or a monitor, received as an int array,
 * into small integer fields held in several arrays. The constructor checks the record length,
 * copies groups of entries out of the record, turns each group into a bit string with
 * MemobusUtils.GetBits and cuts fields out of that string with the GetBit2Value helpers. The first
 * entry of the record picks the parameter or the monitor layout. Both layouts write the same
 * arrays, so a slot means something different in each and must be read with the matching enum. The
 * getters, GetUnitId and ToString read those arrays, and the result code is kept apart through
 * SetResult and GetResult.
 */
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using System.Text;

namespace DriveWizard.Component.IO.InverterControl.Data
{
	public class NewAttributeData
		{

		////////////////////////
		/// インナークラス ///
		////////////////////////
		/// <summary>
		/// モニターもしくはパラメータの判別タイプ
		/// </summary>
		public enum ParameterType
		{
			/// <summary>
			/// パラメータ
			/// </summary>
			Parameter = 0,
			/// <summary>
			/// モニター
			/// </summary>
			Monitor = 1
		}

		/// <summary>
		/// モニターのパラメータ属性
		/// </summary>
		public enum MonitorAttributeEnum
		{
			/// <summary>
			/// BB中にクリアされます
			/// </summary>
			Bb0Clear = 0,
			/// <summary>
			/// dB中にクリアされます
			/// </summary>
			Db0Clear = 1,
			/// <summary>
			/// 警告やエラーが発生したときに、アラームコード
			/// </summary>
			AlarmCode = 2,
			/// <summary>
			/// 12ビット
			/// ※10ビットの運用中に ON 設定の場合１、10ビットの運動中に ON かOFF設定場合に０
			/// </summary>
			Show12Bit = 3,
			/// <summary>
			/// 一次応答型フィルタで0.2秒（固定）
			/// </summary>
			WithPrimaryDelayFilter = 4,
			/// <summary>
			/// 追加のオプカードで保証
			/// </summary>
			LeasedOpt = 5
		}

		/// <summary>
		/// モニターの属性詳細(0101_0010)
		/// </summary>
		public enum MonitorDisplayAttributeEnum
		{
			/// <summary>
			///０:未使用、１:16進数表示
			/// </summary>
			Base = 0,
			/// <summary>
			/// ０:ゼロサプレス＜初期値では表示するすべての桁がゼロの時はその桁では表示しない≫
			/// １:ゼロ常時表示
			/// </summary>
			ZeroPadding = 1,
			/// <summary>
			/// ０：標準定格電流値（Io)
			/// １：規定定格電流値（Ioh）
			/// </summary>
			NormCurrent = 2,
			/// <summary>
			/// ０：時分秒
			/// １：十時
			/// </summary>
			TtenHour = 3,
			/// <summary>
			/// ０：絶対値
			/// １：符号付き
			/// </summary>
			MemAbs = 4,
			/// <summary>
			/// サイズ
			/// </summary>
			Size = 5,
			/// <summary>
			/// 符号有無
			/// </summary>
			Sign = 6,
			/// <summary>
			/// 単位ID
			/// </summary>
			UnitId = 7,

			/// <summary>
			/// 表示桁
			/// </summary>
			NumberOfDigits = 8,
			/// <summary>
			/// 小数点
			/// </summary>
			DecimalPoint = 9
		}

		/// <summary>
		/// モニターのパラメータ属性
		/// </summary>
		public enum MonitorAttrDetailEnum
		{
			/// <summary>
			/// 符号有無
			/// </summary>
			Sign = 0,
			/// <summary>
			/// 単位ID上位
			/// </summary>
			UnitIdUpper = 1,

			/// <summary>
			/// データ配列のサイズ
			/// </summary>
			Max = 2
		}

		/// <summary>
		/// パラメータ属性
		/// </summary>
		public enum ParameterAttributeEnum
		{
			/// <summary>
			///  MTRSEL = 0で修正可能パラメータです
			/// </summary>
			SecondMotorParam = 0,
			/// <summary>
			///  MTRSEL = 0(初期値)で修正可能パラメータです
			/// </summary>
			FirstMotorParam = 1,
			/// <summary>
			///  2個のモータドライブ設定(E3-01)で修正可能パラメータです
			/// </summary>
			SecondMotorSelectionUnwritable = 2,
			/// <summary>
			///  UV時書き込み可能パラメータです
			/// </summary>
			UvWritable = 3,
			/// <summary>
			///  設定タイプの2、3、8は書き込みできます
			/// </summary>
			MfdiUnwritableWritable = 4,
			/// <summary>
			///  オペレータからのみ書き込みできます。オペレータなしには書き込み不可
			/// </summary>
			OperatorOnlyWritable = 5,
			/// <summary>
			///  パラメータ書き込み後にEnterコマンド不要のパラメータです
			/// </summary>
			EnterUnnecessary = 6,
			/// <summary>
			///  デバイスの設定値を変更できないパラメータです
			/// </summary>
			Unwritable = 7,
			/// <summary>
			///  CPF06の場合変更できますが他の値の場合は固定です
			/// </summary>
			CanChangeInCpf06 = 8,
			/// <summary>
			/// 運転中に変更できません
			/// </summary>
			CanChangeInRunning = 9,
			/// <summary>
			///  パラメータ調整できず、マッサイニング（C3-xx）中に変更できません
			/// </summary>
			ParameterAdjustment = 10,
			/// <summary>
			///  パラメータ初期化（A1-03）で初期化できないパラメータです。オペレータでは初期化できます
			/// </summary>
			NotInitioalizedByTheInitialize = 11
		}

		/// <summary>
		/// パラメータの属性詳細(0101_0010)
		/// </summary>
		public enum ParameterDisplayAttributeEnum
		{
			/// <summary>
			///０:未使用、１:16進数表示
			/// </summary>
			Base = 0,
			/// <summary>
			/// ０:ゼロサプレス＜初期値では表示するすべての桁がゼロの時はその桁では表示しない≫
			/// １:ゼロ常時表示
			/// </summary>
			ZeroPadding = 1,
			/// <summary>
			/// インボーターのみで使用可能パラメータのモード表示ができません。
			/// </summary>
			NotDisplayVerifyMode = 2,
			/// <summary>
			/// ０ : アクセスレベルの制限はありません。
			/// １ : アクセスレベル値が3未満（อトリソフトウェアNo.VS676*）の場合は、アクセス不可能
			/// ２ : アクセスレベル値を値がAdvanceの場合はアクセス可能
			/// </summary>
			AccessLevel = 3,
			/// <summary>
			/// ０:A2以外  １:A2
			/// </summary>
			ParametersOfPrefixA2 = 4,
			/// <summary>
			///０：8極、１：6極、2：4極
			/// </summary>
			PoleNum = 5,
			/// <summary>
			///０：Hz、１：RPM
			/// </summary>
			RPM_Hz = 6,
			/// <summary>
			///未使用
			/// </summary>
			Unused1 = 7,
			/// <summary>
			///サイズ
			/// </summary>
			Size = 8,
			/// <summary>
			///符号有無
			/// </summary>
			Sign = 9,
			/// <summary>
			///単位ID
			/// </summary>
			UnitId = 10,

			/// <summary>
			///表示桁
			/// </summary>
			NumberOfDigits = 11,
			/// <summary>
			///小数点
			/// </summary>
			DecimalPoint = 12
		}

		/// <summary>
		/// パラメータの属性詳細(0101_0010)
		/// </summary>
		public enum PrmAttrDetailEnum
		{
			/// <summary>
			/// 符号有無
			/// </summary>
			Sign = 0,
			/// <summary>
			/// 単位選択
			/// </summary>
			SelectSetting = 1,
			/// <summary>
			/// 単位ID上位
			/// </summary>
			UnitIdUpper = 2,

			/// <summary>
			/// データ配列のサイズ
			/// </summary>
			Max = 3
		}

		/// <summary>
		/// パラメータ/モニタ情報から抜き出す属性のサイズ
		/// </summary>
		internal int[] attributeDetail = new int[13];
		/// <summary>
		/// Display attributes, filled from values[6] to values[9]: the parameter layout writes
		/// slots 0 to 9 and the monitor layout writes slots 0 to 12, and any slot not written stays
		/// 0.
		/// </summary>
		internal int[] displayAttributeDetail = new int[13];
		/// <summary>
		/// Three fields cut from the two entries values[4] and values[5].
		/// </summary>
		internal int[] functionInfoDetail = new int[3];
		/// <summary>
		/// Ten fields cut from the four entries values[10] to values[13].
		/// </summary>
		internal int[] accessLevelSettingDetail = new int[10];

		/// <summary>
		/// Only changed through SetResult; both constructors leave it at 0.
		/// </summary>
		private int result;
		/// <summary>
		/// Set by the caller and independent of the layout selector in values[0]; GetUnitId and
		/// ToString branch on this field, while the constructor branches on that selector instead.
		/// </summary>
		private ParameterType mType;

		/// <summary>
		/// Starts as two zero entries; a full record replaces it with two entries when the selector
		/// is 1 and with three otherwise, so its length depends on the record.
		/// </summary>
		public int[] detailInfo = new int[2];

		/// <summary>
		/// A 16-bit value built from values[14] as the high byte and values[15] as the low byte;
		/// for example 1 and 0x2C give 256 + 44 = 300. It stays 0 when no full record was parsed.
		/// </summary>
		public int selectNum = 0;

		/// <summary>
		/// Leaves every detail array at its zero initial values, for callers that need only the
		/// type and a result code.
		/// </summary>
		public NewAttributeData(ParameterType type) { mType = type; }

		/// <summary>
		/// Parses only when values has exactly FullAtrributeOneOfDataSize entries; any other length
		/// leaves every array zeroed, and a null values throws a NullReferenceException at the
		/// Length check.
		/// </summary>
		public NewAttributeData(ParameterType type, int[] values)
		{
			this.mType = type;
			if (values.Length == Memobus.Constants.FullAtrributeOneOfDataSize)
			{
				//Bit不明のため、仮で配列の長さを設定
				int[] info1 = new int[1];
				int[] info2 = new int[2];
				int[] info3 = new int[2];
				int[] temp1 = new int[4];
				int[] temp2 = new int[4];
				// The value 1 selects the parameter layout; any other value, whatever it is,
				// selects the monitor layout.
				int readType = values[0];

				int offset = 0;
				// values[0] is the layout selector and not data, so the first data entry is
				// values[1].
				info1[0] = values[offset + 1];

				///////////////
				/// data[2] ///
				///////////////

				offset = 2;
				// These two entries feed attributeDetail further down, not displayAttributeDetail.
				info2[0] = values[offset + 0];
				info2[1] = values[offset + 1];

				///////////////
				/// data[4] ///
				///////////////

				offset = 4;
				// These two entries feed functionInfoDetail.
				info3[0] = values[offset + 0];
				info3[1] = values[offset + 1];

				///////////////
				/// data[6] ///
				///////////////

				offset = 6;
				// These four entries feed displayAttributeDetail.
				temp1[0] = values[offset + 0];
				temp1[1] = values[offset + 1];
				temp1[2] = values[offset + 2];
				temp1[3] = values[offset + 3];

				///////////////
				/// data[10]///
				///////////////

				offset = 10;
				// These four entries feed accessLevelSettingDetail.
				temp2[0] = values[offset + 0];
				temp2[1] = values[offset + 1];
				temp2[2] = values[offset + 2];
				temp2[3] = values[offset + 3];

				///////////////
				///データ17-18///
				///////////////
				selectNum = (values[14] << 8) + values[15];

				///////////////////
				/// データ[2]-D8 ///
				///////////////////
				string bits = string.Empty;
				// GetBits is called with a width of 8 here and for every entry below, so each
				// entry adds one 8-bit chunk to the string.
				bits += MemobusUtils.GetBits(info1[0], 8);

				// Parameter records get a two-entry detailInfo and monitor records get three. In
				// both, the field taken from positions 0 to 1 goes into the last entry.
				if(readType == 1)
				{
					//パラメータ詳細
					detailInfo = new int[2];
					detailInfo[0] = MemobusUtils.GetBit2Value(bits, 7, 7);
					detailInfo[1] = MemobusUtils.GetBit2Value(bits, 0, 1);
				}
				else
				{
					//パラメータ詳細
					detailInfo = new int[3];
					detailInfo[0] = MemobusUtils.GetBit2Value(bits, 7, 7);
					detailInfo[1] = MemobusUtils.GetBit2Value(bits, 6, 6);
					// For monitors the field from positions 0 to 1 sits at index 2; for parameters
					// it sits at index 1.
					detailInfo[2] = MemobusUtils.GetBit2Value(bits, 0, 1);
				}

				///////////////////////////////
				/// データ[4]-D7 + [5]-D8 ///
				///////////////////////////////
				bits = string.Empty;
				// The first entry is added first, so values[4] supplies the first 8 positions of
				// this 16-position string.
				bits += MemobusUtils.GetBits(info3[0], 8);
				bits += MemobusUtils.GetBits(info3[1], 8);

				//ファンクション情報
				functionInfoDetail[0] = MemobusUtils.GetBit2Value(bits, 11, 15);
				functionInfoDetail[1] = MemobusUtils.GetBit2Value(bits, 7, 10);
				functionInfoDetail[2] = MemobusUtils.GetBit2Value(bits, 0, 6);


				/////////////////////////////////
				/// データ[6]-D8+[7]-D8 ///
				///////////////////////////////
				bits = string.Empty;
				// This string is built from info2, meaning values[2] and values[3], even though
				// info3 was used just above.
				bits += MemobusUtils.GetBits(info2[0], 8);
				bits += MemobusUtils.GetBits(info2[1], 8);
				// Every GetOffsetBit2Value call below passes this offset of 2 together with
				// positions between 20 and 31; how those positions map onto this string is decided
				// by that helper.
				int offsetBit = 2;
				// The parameter layout writes attributeDetail slots 0 to 5 only, and the monitor
				// layout writes slots 0 to 11. Slot 12 is written by neither.
				if (readType == 1)
				{
					////////////////
					/// パラメータ属性 ///
					////////////////
					attributeDetail[(int)ParameterAttributeEnum.SecondMotorParam] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 31, 31);
					attributeDetail[(int)ParameterAttributeEnum.FirstMotorParam] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 30, 30);
					attributeDetail[(int)ParameterAttributeEnum.SecondMotorSelectionUnwritable] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 29, 29);
					attributeDetail[(int)ParameterAttributeEnum.UvWritable] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 28, 28);
					attributeDetail[(int)ParameterAttributeEnum.MfdiUnwritableWritable] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 27, 27);
					attributeDetail[(int)ParameterAttributeEnum.OperatorOnlyWritable] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 26, 26);
				}
				else
				{
					////////////////
					/// モニター属性 ///
					////////////////

					//0x8000_0000
					attributeDetail[(int)MonitorAttributeEnum.Bb0Clear] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 31, 31);

					//0x4000_0000
					attributeDetail[(int)MonitorAttributeEnum.Db0Clear] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 30, 30);

					//0x2000_0000
					attributeDetail[(int)MonitorAttributeEnum.AlarmCode] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 29, 29);

					//0x1000_0000
					attributeDetail[(int)MonitorAttributeEnum.Show12Bit] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 28, 28);

					//0x0800_0000
					attributeDetail[(int)MonitorAttributeEnum.WithPrimaryDelayFilter] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 27, 27);

					//0x0400_0000
					attributeDetail[(int)MonitorAttributeEnum.LeasedOpt] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 26, 26);

					//0x0200_0000
					attributeDetail[6] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 25, 25);

					//0x0100_0000
					attributeDetail[7] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 24, 24);

					// Slots 6 to 11 have no MonitorAttributeEnum member, so
					// GetAttributeDetailValue cannot reach them, and ToString does not print them
					// for monitors.
					attributeDetail[8] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 23, 23);
					attributeDetail[9] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 22, 22);
					attributeDetail[10] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 21, 21);
					attributeDetail[11] = MemobusUtils.GetOffsetBit2Value(bits, offsetBit, 20, 20);
				}
				/////////////////////////////
				/// データ[10]-D8 ///
				/////////////////////////////
				bits = string.Empty;
				// Four entries give a 32-position string, and the display fields below use
				// positions 0 to 31.
				bits += MemobusUtils.GetBits(temp1[0], 8);
				bits += MemobusUtils.GetBits(temp1[1], 8);
				bits += MemobusUtils.GetBits(temp1[2], 8);
				bits += MemobusUtils.GetBits(temp1[3], 8);
				// In both branches positions 30 to 31 go through GetBit2ValueBase rather than
				// GetBit2Value. The parameter ranges cover positions 0 to 31 with no gaps or
				// overlaps and fill slots 0 to 9, so slots 10 to 12 are not written here.
				if(readType == 1)
				{
					////////////////////
					/// パラメータ表示属性///
					////////////////////
					//オレオビータから登録（10進/16進）
					displayAttributeDetail[(int)ParameterDisplayAttributeEnum.Base] =  MemobusUtils.GetBit2ValueBase(bits, 30, 31);
					//ゼロサプレス（True:ゼロ常時表示/False:ゼロサプレス）
					displayAttributeDetail[(int)ParameterDisplayAttributeEnum.ZeroPadding] = MemobusUtils.GetBit2Value(bits, 29, 29);
					//モード表示不可（True:モード非表示/False:通常）
					displayAttributeDetail[(int)ParameterDisplayAttributeEnum.NotDisplayVerifyMode] = MemobusUtils.GetBit2Value(bits, 28, 28);
					//アクセスレベル(DriveProgramモンタニングを閲覧不可）
					displayAttributeDetail[(int)ParameterDisplayAttributeEnum.AccessLevel] = MemobusUtils.GetBit2Value(bits, 24, 27);
					//対象パラメータ(A2(True)/A2以外(False))
					displayAttributeDetail[(int)ParameterDisplayAttributeEnum.ParametersOfPrefixA2] = MemobusUtils.GetBit2Value(bits, 16, 23);
					//8p/6p/4p
					displayAttributeDetail[(int)ParameterDisplayAttributeEnum.PoleNum] = MemobusUtils.GetBit2Value(bits, 14, 15);
					//単位(Hz(false)/RPM(True))
					displayAttributeDetail[(int)ParameterDisplayAttributeEnum.RPM_Hz] = MemobusUtils.GetBit2Value(bits, 13, 13);
					//未使用
					displayAttributeDetail[(int)ParameterDisplayAttributeEnum.Unused1] = MemobusUtils.GetBit2Value(bits, 8, 12);
					//サイズ
					displayAttributeDetail[(int)ParameterDisplayAttributeEnum.Size] = 	MemobusUtils.GetBit2Value(bits, 4, 7);
					//SIGN(負の値に変更できる（True）/負の値に変更できない（false）)
					displayAttributeDetail[(int)ParameterDisplayAttributeEnum.Sign] = MemobusUtils.GetBit2Value(bits, 0, 3);
				}
				else
				{
					////////////////////
					/// モニター表示属性///
					////////////////////
					//ビット表示（0x2：16進/0x1：10進）
					displayAttributeDetail[(int)MonitorDisplayAttributeEnum.Base] = MemobusUtils.GetBit2ValueBase(bits, 30, 31);
					//ゼロ表示の桁（True:ゼロ常時表示/False:ゼロサプレス）
					displayAttributeDetail[(int)MonitorDisplayAttributeEnum.ZeroPadding] = MemobusUtils.GetBit2Value(bits, 29, 29);
					//定格電流値（True:Io/False:Io）
					displayAttributeDetail[(int)MonitorDisplayAttributeEnum.NormCurrent] = MemobusUtils.GetBit2Value(bits, 28, 28);
					//時間フォーマット（十時＝１／時分秒＝０）
					displayAttributeDetail[(int)MonitorDisplayAttributeEnum.TtenHour] = MemobusUtils.GetBit2Value(bits, 27, 27);
					//MEM値（True:マイナスを含む絶対値/False:マイナスを含む値）
					displayAttributeDetail[(int)MonitorDisplayAttributeEnum.MemAbs] = MemobusUtils.GetBit2Value(bits, 26, 26);
					//変数のサイズ
					displayAttributeDetail[(int)MonitorDisplayAttributeEnum.Size] =	MemobusUtils.GetBit2Value(bits, 25, 25);
					//省路路（True:符号を含む/False:含まない）
					displayAttributeDetail[(int)MonitorDisplayAttributeEnum.Sign] = MemobusUtils.GetBit2Value(bits, 24, 24);
					//単位ID
					displayAttributeDetail[(int)MonitorDisplayAttributeEnum.UnitId] = MemobusUtils.GetBit2Value(bits, 16, 23);
					//数値桁(0以外＝小数点を含む表示桁数 　0=桁制限なし)
					displayAttributeDetail[(int)MonitorDisplayAttributeEnum.NumberOfDigits] = MemobusUtils.GetBit2Value(bits, 14, 15);
					//小数点の桁揃え(True:揃える/False:揃えない)
					displayAttributeDetail[(int)MonitorDisplayAttributeEnum.DecimalPoint] = MemobusUtils.GetBit2Value(bits, 13, 13);
					//未使用
					displayAttributeDetail[10] = MemobusUtils.GetBit2Value(bits, 8, 12);
					// Slots 10 to 12 read the same positions (8-12, 4-7, 0-3) that the parameter
					// layout stores as Unused1, Size and Sign, but in the monitor layout no enum
					// member names them.
					displayAttributeDetail[11] = MemobusUtils.GetBit2Value(bits, 4, 7);
					displayAttributeDetail[12] = MemobusUtils.GetBit2Value(bits, 0, 3);
				}
				/////////////////////////////
				/// データ[14]- D8 ///
				/////////////////////////////
				bits = string.Empty;
				// values[10] to values[13] as one 32-position string.
				bits += MemobusUtils.GetBits(temp2[0], 8);
				bits += MemobusUtils.GetBits(temp2[1], 8);
				bits += MemobusUtils.GetBits(temp2[2], 8);
				bits += MemobusUtils.GetBits(temp2[3], 8);


				/////////////////
				/// パラメータ設定 ///
				/////////////////
				accessLevelSettingDetail[0] = MemobusUtils.GetBit2Value(bits, 29, 31);
				// Together with the line above, nine fields each three positions wide run from 31
				// down to 5, and the last field below takes 0 to 4, so all 32 positions are used
				// exactly once.
				accessLevelSettingDetail[1] = MemobusUtils.GetBit2Value(bits, 26, 28);
				accessLevelSettingDetail[2] = MemobusUtils.GetBit2Value(bits, 23, 25);
				accessLevelSettingDetail[3] = MemobusUtils.GetBit2Value(bits, 20, 22);
				accessLevelSettingDetail[4] = MemobusUtils.GetBit2Value(bits, 17, 19);
				accessLevelSettingDetail[5] = MemobusUtils.GetBit2Value(bits, 14, 16);
				accessLevelSettingDetail[6] = MemobusUtils.GetBit2Value(bits, 11, 13);
				accessLevelSettingDetail[7] = MemobusUtils.GetBit2Value(bits, 8, 10);
				accessLevelSettingDetail[8] = MemobusUtils.GetBit2Value(bits, 5, 7);
				// This is the only five-position field; all the others are three positions wide.
				accessLevelSettingDetail[9] = MemobusUtils.GetBit2Value(bits, 0, 4);
			}
		}

		/// <summary>
		/// パラメータ属性を取得する。
		/// </summary>
		/// <param name="index"> パラメータ属性Index </param>
		/// <returns> パラメータ属性の値 </returns>
		public virtual int GetAttributeDetailValue(ParameterAttributeEnum index)
		{
			// This overload and the MonitorAttributeEnum overload read the same array, and the
			// enum only chooses the slot. For example, SecondMotorParam (0) on a monitor record
			// returns the Bb0Clear bit.
			return attributeDetail[(int)index];
		}

		/// <summary>
		/// モニター属性を取得する。
		/// </summary>
		/// <param name="index"> モニター属性Index </param>
		/// <returns> モニター属性の値 </returns>
		public virtual int GetAttributeDetailValue(MonitorAttributeEnum index)
		{
			// Slot n here is the same slot that ParameterAttributeEnum value n reads.
			return attributeDetail[(int)index];
		}

		/// <summary>
		/// パラメータ表示属性を取得する。
		/// </summary>
		/// <param name="index"> パラメータ表示属性Index </param>
		/// <returns> パラメータ表示属性の値 </returns>
		public virtual int GetDisplayAttributeDetailValue(ParameterDisplayAttributeEnum index)
		{
			// The two display enums number their slots differently, so the wrong enum reads a
			// different field: ParameterDisplayAttributeEnum.UnitId is slot 10, while
			// MonitorDisplayAttributeEnum.UnitId is slot 7.
			return displayAttributeDetail[(int)index];
		}

		/// <summary>
		/// モニター表示属性を取得する。
		/// </summary>
		/// <param name="index"> モニター表示属性Index </param>
		/// <returns> モニター表示属性の値 </returns>
		public virtual int GetDisplayAttributeDetailValue(MonitorDisplayAttributeEnum index)
		{
			// The result is meaningful only when the record was parsed with the monitor layout.
			return displayAttributeDetail[(int)index];
		}

		/// <summary>
		/// Dumps the arrays as index and value lines between two separator rows, with one heading
		/// per section.
		/// </summary>
		public override string ToString()
		{
			const string separator = "-+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+-\n";
			StringBuilder builder = new StringBuilder();
			if (attributeDetail != null && displayAttributeDetail != null)
			{
				bool isMonitor = mType == ParameterType.Monitor;
				builder.Append(separator);

				builder.Append("パラメータ詳細\n");
				// The slot counts follow mType, not the record's selector: a monitor prints 1
				// detailInfo, 6 attribute and 11 display slots, and a parameter prints 2, 12 and
				// 13.
				int detailCount = isMonitor ? 1 : 2;
				for (int i = 0; i < detailCount; i++)
				{
					builder.Append("detailInfo[").Append(i).Append("]:").Append(detailInfo[i]).Append("\n");
				}

				builder.Append("パラメータ属性\n");
				int attributeCount = isMonitor ? 6 : 12;
				for (int i = 0; i < attributeCount; i++)
				{
					builder.Append("attributeDetail[").Append(i).Append("]:").Append(attributeDetail[i]).Append("\n");
				}

				builder.Append("パラメータ表示属性\n");
				int displayCount = isMonitor ? 11 : 13;
				for (int i = 0; i < displayCount; i++)
				{
					builder.Append("displayAttributeDetail[").Append(i).Append("]").Append(displayAttributeDetail[i]).Append("\n");
				}

				builder.Append("ファンクション情報\n");
				// The function and access-level sections print all 3 and all 10 slots whatever the
				// type.
				for (int i = 0; i < 3; i++)
				{
					builder.Append("functionInfoDetail[").Append(i).Append("]").Append(functionInfoDetail[i]).Append("\n");
				}

				builder.Append("アクセスレベル設定\n");
				for (int i = 0; i < 10; i++)
				{
					builder.Append("accessLevelSettingDetail[").Append(i).Append("]").Append(accessLevelSettingDetail[i]).Append("\n");
				}

				builder.Append(separator);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Joins a high part taken from detailInfo with the UnitId display field; which detailInfo
		/// index and which enum are used depends on mType.
		/// </summary>
		public int GetUnitId()
		{
			int upper;
			int lower;
			if (mType == ParameterType.Monitor)
			{
				upper = detailInfo[1];
				lower = GetDisplayAttributeDetailValue(MonitorDisplayAttributeEnum.UnitId);
			}
			else
			{
				upper = detailInfo[2];
				lower = GetDisplayAttributeDetailValue(ParameterDisplayAttributeEnum.UnitId);
			}
			// The high part is shifted left by 5 bits and OR-ed with the low part. For example,
			// upper 2 and lower 3 give (2 << 5) | 3 = 67.
			return (upper << 5) | lower;
		}

		/// <summary>
		/// Stores a result code supplied by the caller; nothing in this class reads or interprets
		/// it.
		/// </summary>
		public void SetResult(int result)
		{
			this.result = result;
		}

		public int GetResult()
		{
			return result;
		}
	}
}
