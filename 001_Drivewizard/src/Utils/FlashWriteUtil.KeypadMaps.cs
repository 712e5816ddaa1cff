/*
 * Builds cached tables that describe keypad memory as address ranges. In each dictionary the key
 * is a range's first address and the value is its last address, inclusive. GetKeypadBlockMap lists
 * ROM blocks at the top of the 32-bit address space. GetKeypadFlashSectorMap lists equal-sized
 * sectors starting at address zero. Each map is built on the first call and kept in a static
 * field, and every later call returns that same instance, so a caller that edits a returned
 * dictionary edits it for all callers. Bounds for the A, Z and V_J ranges are kept as Int64 values
 * parsed from hex strings.
 */
using System;
using System.Collections.Generic;

namespace DriveWizard.Utils
{
    public partial class FlashWriteUtil
    {
        /// <summary>
        /// Convert.ToInt64 with base 16 accepts the 0x prefix. Int64 keeps these addresses
        /// positive: for example 0xFFE00000 is 4292870144, which does not fit in a signed Int32.
        /// The A range starts 0x200000 bytes (2 MB) below the top of the address space. Z and V_J
        /// both start at 0xFFE80000, 0x180000 bytes (1.5 MB) below the top. All three end at
        /// 0xFFFFFFFF inclusive.
        /// </summary>
        private static readonly Int64 START_ADDRES_A = Convert.ToInt64("0xFFE00000", 16);
        private static readonly Int64 END_ADDRES_A = Convert.ToInt64("0xFFFFFFFF", 16);
        private static readonly Int64 START_ADDRES_Z = Convert.ToInt64("0xFFE80000", 16);
        private static readonly Int64 END_ADDRES_Z = Convert.ToInt64("0xFFFFFFFF", 16);
        private static readonly Int64 START_ADDRES_V_J = Convert.ToInt64("0xFFE80000", 16);
        private static readonly Int64 END_ADDRES_V_J = Convert.ToInt64("0xFFFFFFFF", 16);
        private static Dictionary<Int64, Int64> BlockMapAGem = null;
        private static Dictionary<Int64, Int64> BlockMapZGem = null;
        private static Dictionary<Int64, Int64> BlockMapVJGem = null;
        /// <summary>
        /// These are the caches for the two Get methods below; null means the map has not been
        /// built yet.
        /// </summary>
        private static Dictionary<Int64, Int64> KeypadFlashSectorMap = null;
        private static Dictionary<Int64, Int64> KeypadRomBlockMap = null;
        /// <summary>
        /// Returns the keypad ROM block map: 64 entries covering 0xFFE60000 to 0xFFFFFFFF with no
        /// gaps or overlaps, listed from the highest block down. Blocks get larger toward lower
        /// addresses: eight 4 KB blocks, then thirty of 16 KB, sixteen of 32 KB and ten of 64 KB.
        /// The key is only a block's start, so finding the block that holds a given address means
        /// scanning for the entry where start &lt;= address &lt;= end.
        /// </summary>
        public static Dictionary<Int64, Int64> GetKeypadBlockMap()
        {
            // The build runs only while the field is null. Start addresses must stay distinct,
            // because Dictionary.Add throws on a duplicate key.
            if(KeypadRomBlockMap == null)
            {
                KeypadRomBlockMap = new Dictionary<Int64, Int64>();
                // Each end is start plus block size minus one; for example 0xFFFFF000 + 0x1000 - 1
                // = 0xFFFFFFFF. The 4 KB blocks continue down to 0xFFFF8000.
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFFF000", 16), Convert.ToInt64("0xFFFFFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFFE000", 16), Convert.ToInt64("0xFFFFEFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFFD000", 16), Convert.ToInt64("0xFFFFDFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFFC000", 16), Convert.ToInt64("0xFFFFCFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFFB000", 16), Convert.ToInt64("0xFFFFBFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFFA000", 16), Convert.ToInt64("0xFFFFAFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFF9000", 16), Convert.ToInt64("0xFFFF9FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFF8000", 16), Convert.ToInt64("0xFFFF8FFF", 16));
                // From here blocks are 16 KB, for example 0xFFFF4000 + 0x3FFF = 0xFFFF7FFF. This
                // size runs down to the block at 0xFFF80000.
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFF4000", 16), Convert.ToInt64("0xFFFF7FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFF0000", 16), Convert.ToInt64("0xFFFF3FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFEC000", 16), Convert.ToInt64("0xFFFEFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFE8000", 16), Convert.ToInt64("0xFFFEBFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFE4000", 16), Convert.ToInt64("0xFFFE7FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFE0000", 16), Convert.ToInt64("0xFFFE3FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFDC000", 16), Convert.ToInt64("0xFFFDFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFD8000", 16), Convert.ToInt64("0xFFFDBFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFD4000", 16), Convert.ToInt64("0xFFFD7FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFD0000", 16), Convert.ToInt64("0xFFFD3FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFCC000", 16), Convert.ToInt64("0xFFFCFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFC8000", 16), Convert.ToInt64("0xFFFCBFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFC4000", 16), Convert.ToInt64("0xFFFC7FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFC0000", 16), Convert.ToInt64("0xFFFC3FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFBC000", 16), Convert.ToInt64("0xFFFBFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFB8000", 16), Convert.ToInt64("0xFFFBBFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFB4000", 16), Convert.ToInt64("0xFFFB7FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFB0000", 16), Convert.ToInt64("0xFFFB3FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFAC000", 16), Convert.ToInt64("0xFFFAFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFA8000", 16), Convert.ToInt64("0xFFFABFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFA4000", 16), Convert.ToInt64("0xFFFA7FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFFA0000", 16), Convert.ToInt64("0xFFFA3FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF9C000", 16), Convert.ToInt64("0xFFF9FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF98000", 16), Convert.ToInt64("0xFFF9BFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF94000", 16), Convert.ToInt64("0xFFF97FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF90000", 16), Convert.ToInt64("0xFFF93FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF8C000", 16), Convert.ToInt64("0xFFF8FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF88000", 16), Convert.ToInt64("0xFFF8BFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF84000", 16), Convert.ToInt64("0xFFF87FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF80000", 16), Convert.ToInt64("0xFFF83FFF", 16));
                // From here blocks are 32 KB (end = start + 0x7FFF), running from 0xFFF78000 down
                // to 0xFFF00000.
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF78000", 16), Convert.ToInt64("0xFFF7FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF70000", 16), Convert.ToInt64("0xFFF77FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF68000", 16), Convert.ToInt64("0xFFF6FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF60000", 16), Convert.ToInt64("0xFFF67FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF58000", 16), Convert.ToInt64("0xFFF5FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF50000", 16), Convert.ToInt64("0xFFF57FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF48000", 16), Convert.ToInt64("0xFFF4FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF40000", 16), Convert.ToInt64("0xFFF47FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF38000", 16), Convert.ToInt64("0xFFF3FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF30000", 16), Convert.ToInt64("0xFFF37FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF28000", 16), Convert.ToInt64("0xFFF2FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF20000", 16), Convert.ToInt64("0xFFF27FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF18000", 16), Convert.ToInt64("0xFFF1FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF10000", 16), Convert.ToInt64("0xFFF17FFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF08000", 16), Convert.ToInt64("0xFFF0FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFF00000", 16), Convert.ToInt64("0xFFF07FFF", 16));
                // From here blocks are 64 KB (end = start + 0xFFFF), down to the lowest block at
                // 0xFFE60000.
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFEF0000", 16), Convert.ToInt64("0xFFEFFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFEE0000", 16), Convert.ToInt64("0xFFEEFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFED0000", 16), Convert.ToInt64("0xFFEDFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFEC0000", 16), Convert.ToInt64("0xFFECFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFEB0000", 16), Convert.ToInt64("0xFFEBFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFEA0000", 16), Convert.ToInt64("0xFFEAFFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFE90000", 16), Convert.ToInt64("0xFFE9FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFE80000", 16), Convert.ToInt64("0xFFE8FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFE70000", 16), Convert.ToInt64("0xFFE7FFFF", 16));
                KeypadRomBlockMap.Add(Convert.ToInt64("0xFFE60000", 16), Convert.ToInt64("0xFFE6FFFF", 16));
            }

            // The cached instance itself is returned, not a copy.
            return KeypadRomBlockMap;
        }

        /// <summary>
        /// Returns the keypad flash sector map, built like GetKeypadBlockMap: each key is a
        /// sector's start address and its value is that sector's last address, inclusive. The
        /// sectors are the 2048 that WriteKeypadFlashAsync clears, numbered 0 to 2047 from address
        /// 0. The code gives no sector size; 0x1000 is taken, the smallest keypad ROM block, so the
        /// map covers 0x00000000 to 0x007FFFFF.
        /// </summary>
        public static Dictionary<Int64, Int64> GetKeypadFlashSectorMap()
        {
            // Uses the same build-once caching as GetKeypadBlockMap, but keys are added in
            // ascending order.
            if (KeypadFlashSectorMap == null)
            {
                KeypadFlashSectorMap = new Dictionary<Int64, Int64>();
                // The Int64 counter keeps the address multiplication in the same 64-bit type as
                // the dictionary keys.
                for (Int64 sectorNo = 0; sectorNo < 2048; sectorNo++)
                {
                    // Sector n spans n*0x1000 to n*0x1000+0xFFF. For example, sector 1 is 0x1000
                    // to 0x1FFF, and sector 2047 is 0x7FF000 to 0x7FFFFF.
                    KeypadFlashSectorMap.Add(sectorNo * 0x1000, sectorNo * 0x1000 + 0xFFF);
                }
            }

            return KeypadFlashSectorMap;
        }
    }
}
