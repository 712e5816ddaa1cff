/*
 * Pins down, with fixed inputs and expected outputs, how AesUtil round-trips a password, how the
 * ParseXmlText extension renders escaped markup, and how FlashWriteUtil maps addresses to blocks
 * and reports the keypad address ranges.
 */
using DriveWizard.Extension;
using DriveWizard.Utils;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// Rules of 001's Utils and Extension that the log-in, document and flash-write jobs rest on.
    /// Runs apart from the other test classes: the Forms start-up it shares with them is not thread-safe.
    /// </summary>
    [Collection(nameof(UtilsTests))]
    public class UtilsTests
    {
        [Fact]
        public void StoredPasswordReadsBackAsTyped()
        {
            // The headless Forms platform is set up from the Android project's assembly before
            // AesUtil is called; this shared start-up is why the class runs in its own collection.
            FormsPlatform.Init(typeof(DriveWizard.Droid.MainActivity).Assembly);
            string stored = AesUtil.EncryptString("pass-1234");
            // The stored form must differ from the typed text, yet decrypting it must give that
            // text back exactly.
            Assert.NotEqual("pass-1234", stored);
            Assert.Equal("pass-1234", AesUtil.DecryptString(stored));
        }

        [Fact]
        public void DocumentTextTurnsEscapedSuperscriptIntoCharacter()
        {
            // The entity-escaped sup tags around 2 become the single superscript-two character,
            // while the middle dot passes through unchanged.
            Assert.Equal("kg\u00B7m\u00B2", "kg\u00B7m&lt;sup&gt;2&lt;/sup&gt;".ParseXmlText());
        }

        [Fact]
        public void FlashBlockOfAnAddressAndItsBounds()
        {
            // The hex-string overload places 0xFFFFC123 in block 1, and the next two lines give
            // block 1's bounds, 0xFFFFC000 to 0xFFFFDFFF, a span of 0x2000 bytes that holds that
            // address.
            Assert.Equal(1, FlashWriteUtil.GetBlockNo(1, "FFFFC123"));
            Assert.Equal(0xFFFFC000L, FlashWriteUtil.GetBlockStartAddress(1, 1));
            Assert.Equal(0xFFFFDFFFL, FlashWriteUtil.GetBlockEndAddress(1, 1));
            Assert.Equal(69, FlashWriteUtil.GetMaxBlockNo(1));
            Assert.Equal(8, FlashWriteUtil.GetBlockNo(2, 0xFFFF5000L));
            // The long overload returns -1 for an address that falls in no block under the given
            // first argument.
            Assert.Equal(-1, FlashWriteUtil.GetBlockNo(3, 0xFFE7FFFFL));
        }

        [Fact]
        public void KeypadImageMustLieInTheRomBlocksOrTheFlashSectors()
        {
            Assert.Equal(0xFFE60000L, FlashWriteUtil.GetKeypadRomBlockStartAddress());
            Assert.Equal(0xFFFFFFFFL, FlashWriteUtil.GetKeypadRomBlockEndAddress());
            Assert.Equal(0L, FlashWriteUtil.GetKeypadFlashSectorStartAddress());
            Assert.Equal(0x7FFFFFL, FlashWriteUtil.GetKeypadFlashSectorEndAddress());
        }
    }

    /// <summary>
    /// Turning off parallelization keeps this collection from running at the same time as any other
    /// test collection.
    /// </summary>
    [CollectionDefinition(nameof(UtilsTests), DisableParallelization = true)]
    public class UtilsTestsCollection
    {
    }
}
