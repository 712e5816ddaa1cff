/*
 * Maps a flash address to a block number within one of three block layouts, chosen by an integer
 * type code. Each layout is a static dictionary whose key is a block's first address and whose
 * value is its last address, inclusive. A layout is built the first time a lookup needs it and
 * kept for later calls. The string overload of GetBlockNo turns hex text into a number and passes
 * it to the numeric overload. That overload gets the layout from GetGemMap and scans it from the
 * top of the address range downwards. It returns the position of the first range that contains the
 * address, or -1.
 */
using System;
using System.Collections.Generic;

namespace DriveWizard.Utils
{
    public partial class FlashWriteUtil
    {
        /// <summary>
        /// Returns the layout for type 1, 2 or 3, building it first when its field is null or
        /// empty. Any other type code falls through the switch and yields null, which GetBlockNo
        /// turns into -1. The empty check also refills a map whose entries were cleared, because
        /// each Create method adds into an existing instance rather than replacing it.
        /// </summary>
        private static Dictionary<long, long> GetGemMap(int gemType)
        {
            // Stays null unless one of the three cases below assigns it.
            Dictionary<long, long> BlockMap = null;

            switch(gemType)
            {
                case 1:
                    // The Count check matters because the Create methods call Add, which throws
                    // ArgumentException for a key that is already present. They must therefore run
                    // only against a null or empty map, which these guards ensure.
                    if (BlockMapAGem == null || BlockMapAGem.Count == 0)
                        CreateAGemMap();
                    BlockMap = BlockMapAGem;
                    break;
                // Type 2 gets a layout of 62 ranges covering 0xFFE80000 to 0xFFFFFFFF.
                case 2:
                    if (BlockMapZGem == null || BlockMapZGem.Count == 0)
                        CreateZGemMap();
                    BlockMap = BlockMapZGem;
                    break;
                // Type 3 has its own field and build method, but it gets the same ranges as type
                // 2, entry for entry, so the two give the same block number for any address.
                case 3:
                    if (BlockMapVJGem == null || BlockMapVJGem.Count == 0)
                        CreateVJGemMap();
                    BlockMap = BlockMapVJGem;
                    break;
            }

            // Null here means the type code was not 1, 2 or 3.
            return BlockMap;
        }

        /// <summary>
        /// Fills the type 1 layout with 70 contiguous ranges, listed from the highest address down.
        /// Eight blocks of 0x2000 bytes run from 0xFFFFE000 to 0xFFFF0000, then 62 blocks of 0x8000
        /// bytes run from 0xFFFE8000 down to 0xFFE00000. Together they cover 0xFFE00000 to
        /// 0xFFFFFFFF with no gaps.
        /// </summary>
        private static void CreateAGemMap()
        {
            // An existing empty instance is filled in place rather than replaced by a new one.
            if (BlockMapAGem == null)
            {
                BlockMapAGem = new Dictionary<long, long>();
            }

            // Convert.ToInt64 with base 16 accepts the 0x prefix, and every value here is below
            // 2^32, so each parses to a positive long; for example, 0xFFFFE000 becomes 4294959104.
            // The order of these Add calls defines the block numbers, so this first entry is block
            // 0.
            BlockMapAGem.Add(Convert.ToInt64("0xFFFFE000", 16), Convert.ToInt64("0xFFFFFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFFC000", 16), Convert.ToInt64("0xFFFFDFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFFA000", 16), Convert.ToInt64("0xFFFFBFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFF8000", 16), Convert.ToInt64("0xFFFF9FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFF6000", 16), Convert.ToInt64("0xFFFF7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFF4000", 16), Convert.ToInt64("0xFFFF5FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFF2000", 16), Convert.ToInt64("0xFFFF3FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFF0000", 16), Convert.ToInt64("0xFFFF1FFF", 16));
            // The block size grows to 0x8000 bytes from here. This range, 0xFFFE8000 to
            // 0xFFFEFFFF, is block 8 and ends just below 0xFFFF0000, where block 7 begins.
            BlockMapAGem.Add(Convert.ToInt64("0xFFFE8000", 16), Convert.ToInt64("0xFFFEFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFE0000", 16), Convert.ToInt64("0xFFFE7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFD8000", 16), Convert.ToInt64("0xFFFDFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFD0000", 16), Convert.ToInt64("0xFFFD7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFC8000", 16), Convert.ToInt64("0xFFFCFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFC0000", 16), Convert.ToInt64("0xFFFC7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFB8000", 16), Convert.ToInt64("0xFFFBFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFB0000", 16), Convert.ToInt64("0xFFFB7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFA8000", 16), Convert.ToInt64("0xFFFAFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFFA0000", 16), Convert.ToInt64("0xFFFA7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF98000", 16), Convert.ToInt64("0xFFF9FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF90000", 16), Convert.ToInt64("0xFFF97FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF88000", 16), Convert.ToInt64("0xFFF8FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF80000", 16), Convert.ToInt64("0xFFF87FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF78000", 16), Convert.ToInt64("0xFFF7FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF70000", 16), Convert.ToInt64("0xFFF77FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF68000", 16), Convert.ToInt64("0xFFF6FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF60000", 16), Convert.ToInt64("0xFFF67FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF58000", 16), Convert.ToInt64("0xFFF5FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF50000", 16), Convert.ToInt64("0xFFF57FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF48000", 16), Convert.ToInt64("0xFFF4FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF40000", 16), Convert.ToInt64("0xFFF47FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF38000", 16), Convert.ToInt64("0xFFF3FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF30000", 16), Convert.ToInt64("0xFFF37FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF28000", 16), Convert.ToInt64("0xFFF2FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF20000", 16), Convert.ToInt64("0xFFF27FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF18000", 16), Convert.ToInt64("0xFFF1FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF10000", 16), Convert.ToInt64("0xFFF17FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF08000", 16), Convert.ToInt64("0xFFF0FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFF00000", 16), Convert.ToInt64("0xFFF07FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFEF8000", 16), Convert.ToInt64("0xFFEFFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFEF0000", 16), Convert.ToInt64("0xFFEF7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFEE8000", 16), Convert.ToInt64("0xFFEEFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFEE0000", 16), Convert.ToInt64("0xFFEE7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFED8000", 16), Convert.ToInt64("0xFFEDFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFED0000", 16), Convert.ToInt64("0xFFED7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFEC8000", 16), Convert.ToInt64("0xFFECFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFEC0000", 16), Convert.ToInt64("0xFFEC7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFEB8000", 16), Convert.ToInt64("0xFFEBFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFEB0000", 16), Convert.ToInt64("0xFFEB7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFEA8000", 16), Convert.ToInt64("0xFFEAFFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFEA0000", 16), Convert.ToInt64("0xFFEA7FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE98000", 16), Convert.ToInt64("0xFFE9FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE90000", 16), Convert.ToInt64("0xFFE97FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE88000", 16), Convert.ToInt64("0xFFE8FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE80000", 16), Convert.ToInt64("0xFFE87FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE78000", 16), Convert.ToInt64("0xFFE7FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE70000", 16), Convert.ToInt64("0xFFE77FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE68000", 16), Convert.ToInt64("0xFFE6FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE60000", 16), Convert.ToInt64("0xFFE67FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE58000", 16), Convert.ToInt64("0xFFE5FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE50000", 16), Convert.ToInt64("0xFFE57FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE48000", 16), Convert.ToInt64("0xFFE4FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE40000", 16), Convert.ToInt64("0xFFE47FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE38000", 16), Convert.ToInt64("0xFFE3FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE30000", 16), Convert.ToInt64("0xFFE37FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE28000", 16), Convert.ToInt64("0xFFE2FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE20000", 16), Convert.ToInt64("0xFFE27FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE18000", 16), Convert.ToInt64("0xFFE1FFFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE10000", 16), Convert.ToInt64("0xFFE17FFF", 16));
            BlockMapAGem.Add(Convert.ToInt64("0xFFE08000", 16), Convert.ToInt64("0xFFE0FFFF", 16));
            // The last and lowest range, block 69, starts at 0xFFE00000, the bottom of the type 1
            // layout; GetBlockNo returns -1 for any address below it.
            BlockMapAGem.Add(Convert.ToInt64("0xFFE00000", 16), Convert.ToInt64("0xFFE07FFF", 16));
        }

        /// <summary>
        /// Fills the type 2 layout with 62 contiguous ranges from the top of memory down. They are
        /// eight 0x1000-byte blocks, thirty 0x4000-byte blocks, sixteen 0x8000-byte blocks and
        /// eight 0x10000-byte blocks, covering 0xFFE80000 to 0xFFFFFFFF.
        /// </summary>
        private static void CreateZGemMap()
        {
            if (BlockMapZGem == null)
            {
                BlockMapZGem = new Dictionary<long, long>();
            }

            BlockMapZGem.Add(Convert.ToInt64("0xFFFFF000", 16), Convert.ToInt64("0xFFFFFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFFE000", 16), Convert.ToInt64("0xFFFFEFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFFD000", 16), Convert.ToInt64("0xFFFFDFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFFC000", 16), Convert.ToInt64("0xFFFFCFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFFB000", 16), Convert.ToInt64("0xFFFFBFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFFA000", 16), Convert.ToInt64("0xFFFFAFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFF9000", 16), Convert.ToInt64("0xFFFF9FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFF8000", 16), Convert.ToInt64("0xFFFF8FFF", 16));
            // The block size switches to 0x4000 here, and this range is block 8. For example,
            // address 0xFFFF5000 scans past the eight 4 KiB blocks above it and resolves to 8.
            BlockMapZGem.Add(Convert.ToInt64("0xFFFF4000", 16), Convert.ToInt64("0xFFFF7FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFF0000", 16), Convert.ToInt64("0xFFFF3FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFEC000", 16), Convert.ToInt64("0xFFFEFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFE8000", 16), Convert.ToInt64("0xFFFEBFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFE4000", 16), Convert.ToInt64("0xFFFE7FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFE0000", 16), Convert.ToInt64("0xFFFE3FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFDC000", 16), Convert.ToInt64("0xFFFDFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFD8000", 16), Convert.ToInt64("0xFFFDBFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFD4000", 16), Convert.ToInt64("0xFFFD7FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFD0000", 16), Convert.ToInt64("0xFFFD3FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFCC000", 16), Convert.ToInt64("0xFFFCFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFC8000", 16), Convert.ToInt64("0xFFFCBFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFC4000", 16), Convert.ToInt64("0xFFFC7FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFC0000", 16), Convert.ToInt64("0xFFFC3FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFBC000", 16), Convert.ToInt64("0xFFFBFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFB8000", 16), Convert.ToInt64("0xFFFBBFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFB4000", 16), Convert.ToInt64("0xFFFB7FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFB0000", 16), Convert.ToInt64("0xFFFB3FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFAC000", 16), Convert.ToInt64("0xFFFAFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFA8000", 16), Convert.ToInt64("0xFFFABFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFA4000", 16), Convert.ToInt64("0xFFFA7FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFFA0000", 16), Convert.ToInt64("0xFFFA3FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF9C000", 16), Convert.ToInt64("0xFFF9FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF98000", 16), Convert.ToInt64("0xFFF9BFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF94000", 16), Convert.ToInt64("0xFFF97FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF90000", 16), Convert.ToInt64("0xFFF93FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF8C000", 16), Convert.ToInt64("0xFFF8FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF88000", 16), Convert.ToInt64("0xFFF8BFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF84000", 16), Convert.ToInt64("0xFFF87FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF80000", 16), Convert.ToInt64("0xFFF83FFF", 16));
            // Block 38 begins the 0x8000-byte run, directly below block 37, which starts at
            // 0xFFF80000.
            BlockMapZGem.Add(Convert.ToInt64("0xFFF78000", 16), Convert.ToInt64("0xFFF7FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF70000", 16), Convert.ToInt64("0xFFF77FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF68000", 16), Convert.ToInt64("0xFFF6FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF60000", 16), Convert.ToInt64("0xFFF67FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF58000", 16), Convert.ToInt64("0xFFF5FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF50000", 16), Convert.ToInt64("0xFFF57FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF48000", 16), Convert.ToInt64("0xFFF4FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF40000", 16), Convert.ToInt64("0xFFF47FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF38000", 16), Convert.ToInt64("0xFFF3FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF30000", 16), Convert.ToInt64("0xFFF37FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF28000", 16), Convert.ToInt64("0xFFF2FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF20000", 16), Convert.ToInt64("0xFFF27FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF18000", 16), Convert.ToInt64("0xFFF1FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF10000", 16), Convert.ToInt64("0xFFF17FFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF08000", 16), Convert.ToInt64("0xFFF0FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFF00000", 16), Convert.ToInt64("0xFFF07FFF", 16));
            // Block 54 begins the 0x10000-byte run. The final range, block 61 at 0xFFE80000, is
            // the lowest address this layout maps.
            BlockMapZGem.Add(Convert.ToInt64("0xFFEF0000", 16), Convert.ToInt64("0xFFEFFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFEE0000", 16), Convert.ToInt64("0xFFEEFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFED0000", 16), Convert.ToInt64("0xFFEDFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFEC0000", 16), Convert.ToInt64("0xFFECFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFEB0000", 16), Convert.ToInt64("0xFFEBFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFEA0000", 16), Convert.ToInt64("0xFFEAFFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFE90000", 16), Convert.ToInt64("0xFFE9FFFF", 16));
            BlockMapZGem.Add(Convert.ToInt64("0xFFE80000", 16), Convert.ToInt64("0xFFE8FFFF", 16));
        }

        /// <summary>
        /// Builds the type 3 layout into its own dictionary, with the same 62 ranges in the same
        /// order as the type 2 layout. A change to one list does not carry over to the other, so
        /// types 2 and 3 give equal block numbers only while both lists are edited together.
        /// </summary>
        private static void CreateVJGemMap()
        {
            if (BlockMapVJGem == null)
            {
                BlockMapVJGem = new Dictionary<long, long>();
            }

            // As in the other layouts, insertion order sets the block numbers, so inserting or
            // reordering a line renumbers every block after it.
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFFF000", 16), Convert.ToInt64("0xFFFFFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFFE000", 16), Convert.ToInt64("0xFFFFEFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFFD000", 16), Convert.ToInt64("0xFFFFDFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFFC000", 16), Convert.ToInt64("0xFFFFCFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFFB000", 16), Convert.ToInt64("0xFFFFBFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFFA000", 16), Convert.ToInt64("0xFFFFAFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFF9000", 16), Convert.ToInt64("0xFFFF9FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFF8000", 16), Convert.ToInt64("0xFFFF8FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFF4000", 16), Convert.ToInt64("0xFFFF7FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFF0000", 16), Convert.ToInt64("0xFFFF3FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFEC000", 16), Convert.ToInt64("0xFFFEFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFE8000", 16), Convert.ToInt64("0xFFFEBFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFE4000", 16), Convert.ToInt64("0xFFFE7FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFE0000", 16), Convert.ToInt64("0xFFFE3FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFDC000", 16), Convert.ToInt64("0xFFFDFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFD8000", 16), Convert.ToInt64("0xFFFDBFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFD4000", 16), Convert.ToInt64("0xFFFD7FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFD0000", 16), Convert.ToInt64("0xFFFD3FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFCC000", 16), Convert.ToInt64("0xFFFCFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFC8000", 16), Convert.ToInt64("0xFFFCBFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFC4000", 16), Convert.ToInt64("0xFFFC7FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFC0000", 16), Convert.ToInt64("0xFFFC3FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFBC000", 16), Convert.ToInt64("0xFFFBFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFB8000", 16), Convert.ToInt64("0xFFFBBFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFB4000", 16), Convert.ToInt64("0xFFFB7FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFB0000", 16), Convert.ToInt64("0xFFFB3FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFAC000", 16), Convert.ToInt64("0xFFFAFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFA8000", 16), Convert.ToInt64("0xFFFABFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFA4000", 16), Convert.ToInt64("0xFFFA7FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFFA0000", 16), Convert.ToInt64("0xFFFA3FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF9C000", 16), Convert.ToInt64("0xFFF9FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF98000", 16), Convert.ToInt64("0xFFF9BFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF94000", 16), Convert.ToInt64("0xFFF97FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF90000", 16), Convert.ToInt64("0xFFF93FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF8C000", 16), Convert.ToInt64("0xFFF8FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF88000", 16), Convert.ToInt64("0xFFF8BFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF84000", 16), Convert.ToInt64("0xFFF87FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF80000", 16), Convert.ToInt64("0xFFF83FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF78000", 16), Convert.ToInt64("0xFFF7FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF70000", 16), Convert.ToInt64("0xFFF77FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF68000", 16), Convert.ToInt64("0xFFF6FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF60000", 16), Convert.ToInt64("0xFFF67FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF58000", 16), Convert.ToInt64("0xFFF5FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF50000", 16), Convert.ToInt64("0xFFF57FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF48000", 16), Convert.ToInt64("0xFFF4FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF40000", 16), Convert.ToInt64("0xFFF47FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF38000", 16), Convert.ToInt64("0xFFF3FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF30000", 16), Convert.ToInt64("0xFFF37FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF28000", 16), Convert.ToInt64("0xFFF2FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF20000", 16), Convert.ToInt64("0xFFF27FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF18000", 16), Convert.ToInt64("0xFFF1FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF10000", 16), Convert.ToInt64("0xFFF17FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF08000", 16), Convert.ToInt64("0xFFF0FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFF00000", 16), Convert.ToInt64("0xFFF07FFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFEF0000", 16), Convert.ToInt64("0xFFEFFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFEE0000", 16), Convert.ToInt64("0xFFEEFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFED0000", 16), Convert.ToInt64("0xFFEDFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFEC0000", 16), Convert.ToInt64("0xFFECFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFEB0000", 16), Convert.ToInt64("0xFFEBFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFEA0000", 16), Convert.ToInt64("0xFFEAFFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFE90000", 16), Convert.ToInt64("0xFFE9FFFF", 16));
            BlockMapVJGem.Add(Convert.ToInt64("0xFFE80000", 16), Convert.ToInt64("0xFFE8FFFF", 16));
        }

        /// <summary>
        /// Returns the zero-based position of the range that contains addr in the chosen layout, or
        /// -1 when the type code is unknown or no range contains the address. The scan is linear,
        /// takes at most 70 comparisons and stops at the first match; the ranges do not overlap, so
        /// at most one can match. Positions follow the dictionary's enumeration order, which in
        /// .NET's Dictionary follows the order of the Add calls as long as entries have only been
        /// added.
        /// </summary>
        public static int GetBlockNo(int gemType, long addr)
        {
            // -1 is the not-found result and stays unchanged when the map is null or the loop ends
            // without a match.
            int blockNo = -1;
            // May build the layout as a side effect, on the first lookup for a type or after its
            // map was emptied.
            Dictionary<long, long> BlockMap = GetGemMap(gemType);

            if (BlockMap != null)
            {
                long address_low;
                long address_high;

                // Counts the entries already passed, so it equals the block number when the match
                // is found.
                int index = 0;
                // Each item's Key is a block's first address and its Value is that block's last
                // address.
                foreach (var item in BlockMap)
                {
                    address_low = item.Key;
                    address_high = item.Value;

                    // Both bounds are inclusive. For example, with type 1 and addr 0xFFFF9000,
                    // entries 0 to 2 start at 0xFFFFE000, 0xFFFFC000 and 0xFFFFA000, which all lie
                    // above it. Entry 3 spans 0xFFFF8000 to 0xFFFF9FFF, so the result is 3. An
                    // address such as 0xFFDFFFFF lies below every range and gives -1.
                    if (addr >= address_low && addr <= address_high)
                    {
                        blockNo = index;
                        break;
                    }

                    // Incremented only after a miss, so a match at the first entry returns 0.
                    index++;
                }
            }

            return blockNo;
        }

        /// <summary>
        /// Parses a hex address given with or without a leading 0x and passes it to the numeric
        /// overload. For example, FFFF9000 and 0xFFFF9000 both become 4294938624, which is block 3
        /// for type 1.
        /// </summary>
        public static int GetBlockNo(int gemType, string addrStr)
        {
            long addr;

            // A null addrStr makes this call throw NullReferenceException. Only a lowercase 0x
            // counts as a prefix; text starting with 0X takes the other branch and gets a second
            // prefix, which Convert.ToInt64 rejects with a FormatException.
            if(addrStr.StartsWith("0x"))
            {
                addr = Convert.ToInt64(addrStr, 16);
            }
            else
            {
                // Adding the prefix makes both branches parse the same form. Non-hex characters or
                // more than 16 hex digits make Convert.ToInt64 throw instead of returning a value.
                addr = Convert.ToInt64("0x" + addrStr, 16);
            }

            // Whatever the string form, the result and its -1 cases are those of the numeric
            // overload.
            return GetBlockNo(gemType, addr);
        }
    }
}
