/*
 * Checks bmp2avi's conversion end to end. Each test makes a main under the Japanese UI culture, so
 * the messages compare with fixed texts, and puts the image list and output path into the form's
 * private fields by reflection. It then calls start_Click with every message box closed and
 * collected, and reads the written AVI back. Dword and Slice pick values out of those bytes, and
 * Image makes the 4-row input files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace b_IxviVan.Tests
{
    public class Bmp2aviTests
    {
        // Runs start_Click on the files as in_ref_Click and out_ref_Click would leave them.
        static List<string> Convert(string avi, params string[] images)
        {
            using (main m = Helpers.NewMain("ja-JP"))
            using (bmp2avi f = new bmp2avi(m))
            {
                Helpers.Set(f, "BMPfilenames", images);
                Helpers.Set(f, "AVIfilename", avi);
                Helpers.Get<NumericUpDown>(f, "Framrate").Value = 5;
                return Helpers.ClosingDialogs(() => Helpers.Click(f, "start_Click"));
            }
        }

        /// <summary>
        /// Finds chunk by its four letters in the bytes read as ASCII, one char per byte, so the
        /// index is a byte index; it skips the 4-byte id and the 4-byte size, so an offset of -4
        /// reads the chunk's size.
        /// </summary>
        static uint Dword(byte[] avi, string chunk, int offset)
        {
            int at = Encoding.ASCII.GetString(avi).IndexOf(chunk, StringComparison.Ordinal);
            return BitConverter.ToUInt32(avi, at + 8 + offset);
        }

        static string Image(int w, Color c)
        {
            // The bottom row is white, so the frame's first row tells which way up it lies.
            return Helpers.Image("in.bmp", w, 4, (x, y) => y == 3 ? Color.White : c);
        }

        [Fact]
        public void ImagesOfOneSizeMakeAnAviOfThoseFrames()
        {
            string avi = Path.GetTempFileName();
            List<string> messages = Convert(avi, Image(6, Color.FromArgb(10, 20, 30)), Image(6, Color.Red), Image(6, Color.Blue));
            Assert.Equal(new[] { "AVI変換出力を完了しました。" }, messages);

            byte[] bytes = File.ReadAllBytes(avi);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(bytes, 0, 4));
            Assert.Equal((uint)bytes.Length - 8, BitConverter.ToUInt32(bytes, 4));
            Assert.Equal("AVI ", Encoding.ASCII.GetString(bytes, 8, 4));
            // In avih, offsets 16, 32 and 36 hold total frames, width and height; in strh, 20, 24
            // and 32 hold scale, rate and length, so rate / scale is the 5 set above; idx1 has one
            // 16-byte entry per frame, so 3 × 16 = 48.
            Assert.Equal(3u, Dword(bytes, "avih", 16));
            Assert.Equal(6u, Dword(bytes, "avih", 32));
            Assert.Equal(4u, Dword(bytes, "avih", 36));
            Assert.Equal(5u, Dword(bytes, "strh", 24) / Dword(bytes, "strh", 20));
            Assert.Equal(3u, Dword(bytes, "strh", 32));
            Assert.Equal(48u, Dword(bytes, "idx1", -4));

            // Rows are padded from 18 to 20 bytes; bottom-up, so the white row comes first.
            int frame = Encoding.ASCII.GetString(bytes).IndexOf("00db", StringComparison.Ordinal);
            // 80 = 20 padded bytes × 4 rows.
            Assert.Equal(80u, BitConverter.ToUInt32(bytes, frame + 4));
            Assert.Equal(new byte[] { 255, 255, 255 }, Slice(bytes, frame + 8, 3));
            // Pixels are stored blue, green, red, so the colour (10, 20, 30) reads 30, 20, 10.
            Assert.Equal(new byte[] { 30, 20, 10 }, Slice(bytes, frame + 8 + 20, 3));
            // Offset 60 is the fourth stored row, which is the image's top, and 15 is its sixth
            // pixel at 3 bytes each, the last one before the padding.
            Assert.Equal(new byte[] { 30, 20, 10 }, Slice(bytes, frame + 8 + 60 + 15, 3));
        }

        [Fact]
        public void AnImageOfAnotherSizeFailsAndAddsNoFrame()
        {
            string avi = Path.GetTempFileName();
            List<string> messages = Convert(avi, Image(6, Color.Red), Image(8, Color.Red), Image(6, Color.Red));
            Assert.Equal(new[] { "AVI変換出力に失敗しました。" }, messages);
            byte[] bytes = File.ReadAllBytes(avi);
            // Only the first frame is written: the third image, though 6 wide, is not added after
            // the failure, and idx1 holds one 16-byte entry.
            Assert.Equal(1u, Dword(bytes, "avih", 16));
            Assert.Equal(16u, Dword(bytes, "idx1", -4));
        }

        [Fact]
        public void AFirstFileThatIsGoneFails()
        {
            string gone = Image(6, Color.Red);
            File.Delete(gone);
            Assert.Equal(new[] { "AVI変換出力に失敗しました。" }, Convert(Path.GetTempFileName(), gone, Image(6, Color.Red)));
        }

        [Fact]
        public void StartAndCloseAreOffWhileConverting()
        {
            using (main m = Helpers.NewMain("ja-JP"))
            using (bmp2avi f = new bmp2avi(m))
            {
                Helpers.Set(f, "BMPfilenames", new[] { Image(6, Color.Red), Image(6, Color.Blue) });
                Helpers.Set(f, "AVIfilename", Path.GetTempFileName());
                Button start = Helpers.Get<Button>(f, "start");
                Button close = Helpers.Get<Button>(f, "close");
                start.Enabled = true;
                f.Show(m);
                bool[] during = null;
                // Runs at the loop's DoEvents, as a click of the user's would.
                f.BeginInvoke(new Action(() => during = new[] { start.Enabled, close.Enabled }));
                Assert.Equal(new[] { "AVI変換出力を完了しました。" }, Helpers.ClosingDialogs(() => Helpers.Click(f, "start_Click")));
                // during stays null unless the queued delegate ran inside start_Click, and a null
                // also fails this check.
                Assert.Equal(new[] { false, false }, during);
                Assert.True(start.Enabled && close.Enabled);
            }
        }

        static byte[] Slice(byte[] bytes, int at, int count)
        {
            byte[] part = new byte[count];
            Array.Copy(bytes, at, part, 0, count);
            return part;
        }
    }
}
