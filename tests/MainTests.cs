/*
 * Tests main's side of Dark. The menu item keeps one Dark open at a time and turns
 * setting.current.dark off while it is open, a captured frame reaches Dark's box through
 * capture_CaptureCompleted, and get_SPOTs finds the bright pixels of an image file. Each test
 * makes its own main under ja-JP.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace b_IxviVan.Tests
{
    public class MainTests
    {
        [Fact]
        public void DarkMenuOpensOneDarkAndOwariForgetsIt()
        {
            using (main m = Helpers.NewMain("ja-JP"))
            {
                m.setting.current.dark = true;
                Dark d = Helpers.OpenDark(m);
                Assert.True(d.Visible);
                Assert.False(m.setting.current.dark);
                Assert.Same(d, Helpers.OpenDark(m));

                // Closing Dark clears main's field and sets dark back to true, so the next menu
                // click makes a new form.
                d.Close();
                Assert.Null(Helpers.Get<Dark>(m, "dark"));
                Assert.True(m.setting.current.dark);

                Dark again = Helpers.OpenDark(m);
                Assert.NotSame(d, again);
                again.Close();
            }
        }

        [Fact]
        public void CapturedFrameShowsInDarkWhileItHoldsNoSample()
        {
            using (main m = Helpers.NewMain("ja-JP"))
            {
                Dark d = Helpers.OpenDark(m);
                PictureBox box = Helpers.Get<PictureBox>(d, "Darkfram");
                using (Bitmap frame = new Bitmap(8, 6))
                    m.GetType().GetMethod("capture_CaptureCompleted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(m, new object[] { frame });
                Assert.Equal(new Size(8, 6), box.Image.Size);

                Helpers.LoadDarkFrame(d, Helpers.Image("sample.bmp", 4, 3, (x, y) => Color.Black));
                using (Bitmap frame = new Bitmap(8, 6))
                    d.load_image(frame);
                // A loaded sample wins over later live frames: the box keeps the 4 × 3 sample.
                Assert.Equal(new Size(4, 3), box.Image.Size);
                d.Close();
            }
        }

        [Fact]
        public void SpotsArePixelsAboveTheLevel()
        {
            string path = Helpers.Image("spots.bmp", 4, 3, (x, y) =>
                x == 1 && y == 0 ? Color.FromArgb(200, 0, 0) :
                x == 3 && y == 2 ? Color.FromArgb(0, 0, 129) :
                x == 0 && y == 1 ? Color.FromArgb(0, 128, 0) : Color.FromArgb(90, 90, 90));
            using (main m = Helpers.NewMain("ja-JP"))
            {
                Size size = Size.Empty;
                // At level 128, red 200 and blue 129 count and green 128 does not, so a pixel
                // counts when one channel is above the level; grey 90 is never counted even though
                // its channels sum past 128. size comes back as the image's size.
                Assert.Equal(new[] { new Point(1, 0), new Point(3, 2) }, m.get_SPOTs(path, 128, ref size));
                Assert.Equal(new Size(4, 3), size);
                Assert.Null(m.get_SPOTs(path + ".missing", 128, ref size));
                Assert.Null(m.get_SPOTs("", 128, ref size));
            }
        }
    }
}
