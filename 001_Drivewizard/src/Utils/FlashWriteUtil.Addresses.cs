/*
 * Resolves flash address bounds. Type codes select fixed start and end constants, while block and
 * keypad bounds come from key-to-value maps built by other members of the class, with keys read as
 * starts and values as ends. Block numbers are positions in the map's enumeration order.
 */
using System.Linq;

namespace DriveWizard.Utils
{
	public partial class FlashWriteUtil
	{
		public static long GetStartAddress(int gemType)
		{
			// Type codes other than 1, 2 or 3 match no case and return -1.
			var adres = -1L;
			switch (gemType)
			{
				case 1:
					adres = START_ADDRES_A;
					break;
				case 2:
					adres = START_ADDRES_Z;
					break;
				case 3:
					adres = START_ADDRES_V_J;
					break;
			}

			return adres;
		}

		public static long GetEndAddress(int gemType)
		{
			var adres = -1L;
			switch (gemType)
			{
				case 1:
					adres = END_ADDRES_A;
					break;
				case 2:
					adres = END_ADDRES_Z;
					break;
				case 3:
					adres = END_ADDRES_V_J;
					break;
			}

			return adres;
		}

		public static long GetBlockStartAddress(int gemType, int blockNo)
		{
			var gemMap = GetGemMap(gemType);

			int counter = 0;
			var blockStart = -1L;
			// The loop has no break, so it walks every entry; a blockNo below zero or at or past
			// the entry count leaves -1.
			foreach (var b in gemMap)
			{
				if (counter == blockNo)
				{
					blockStart = b.Key;
				}
				counter++;
			}

			return blockStart;
		}

		public static long GetBlockEndAddress(int gemType, int blockNo)
		{
			var gemMap = GetGemMap(gemType);

			int counter = 0;
			var blockEnd = -1L;
			foreach (var b in gemMap)
			{
				if (counter == blockNo)
				{
					blockEnd = b.Value;
				}
				counter++;
			}

			return blockEnd;
		}

		public static int GetMaxBlockNo(int gemType)
		{
			var gemMap = GetGemMap(gemType);
			// An empty map gives -1.
			return gemMap.Count - 1;
		}

		public static long GetKeypadFlashSectorStartAddress()
		{
			var sectorMap = GetKeypadFlashSectorMap();
			// Sorting by key picks the lowest start; an empty map makes First throw.
			var lowestAddress = sectorMap.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value).First();

			return lowestAddress.Key;
		}
		public static long GetKeypadFlashSectorEndAddress()
		{
			var sectorMap = GetKeypadFlashSectorMap();
			// Returns the end paired with the highest start key, not the largest end value.
			var highestAddress = sectorMap.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value).Last();

			return highestAddress.Value;
		}

		public static long GetKeypadRomBlockStartAddress()
		{
			var romAreaMap = GetKeypadBlockMap();
			var lowestAddress = romAreaMap.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value).First();

			return lowestAddress.Key;
		}
		public static long GetKeypadRomBlockEndAddress()
		{
			var romAreaMap = GetKeypadBlockMap();
			var highestAddress = romAreaMap.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value).Last();

			return highestAddress.Value;
		}
	}
}
