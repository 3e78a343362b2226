/*
 * Tests what Dark's picture box shows in several cases: live frames arriving through load_image, a
 * sample loaded as its file button would leave it, the noise view toggled, the sample cleared and
 * a grab cancelled. Each test opens Dark from main's menu, feeds it a live frame first and closes
 * the form itself.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace b_IxviVan.Tests
{
    public class DarkTests
    {
        [Fact]
        public void ClearingAndLoadingAgainShowsTheSpotCountAgain()
        {
            using (main m = Helpers.NewMain("ja-JP"))
            {
                Dark d = Helpers.OpenDark(m);
                PictureBox box = Helpers.Get<PictureBox>(d, "Darkfram");
                Label count = Helpers.Get<Label>(d, "noofspots");
                using (Bitmap live = new Bitmap(6, 6))
                    d.load_image(live);

                // The white left column gives one spot per row, 4 in all.
                Helpers.LoadDarkFrame(d, Helpers.Image("a.bmp", 4, 4, (x, y) => x == 0 ? Color.White : Color.Black));
                Helpers.Click(d, "button2_Click");
                Assert.True(count.Visible);
                Assert.Equal("スポット数 4", count.Text);
                // The second click leaves the noise view before the sample is cleared.
                Helpers.Click(d, "button2_Click");

                Helpers.Click(d, "button5_Click");
                Assert.Same(Helpers.Get<Bitmap>(d, "BM"), box.Image);
                Assert.Equal(6, box.Image.Width);
                box.Refresh();

                // Only (0, 0), (1, 1) and (2, 2) are white, so there are 3 spots, and the count
                // shows again after the clear.
                Helpers.LoadDarkFrame(d, Helpers.Image("b.bmp", 4, 4, (x, y) => x == y && x < 3 ? Color.White : Color.Black));
                Helpers.Click(d, "button2_Click");
                Assert.True(count.Visible);
                Assert.Equal("スポット数 3", count.Text);
                d.Close();
            }
        }

        [Fact]
        public void ACancelledGrabKeepsWhatTheBoxShows()
        {
            using (main m = Helpers.NewMain("ja-JP"))
            {
                Dark d = Helpers.OpenDark(m);
                PictureBox box = Helpers.Get<PictureBox>(d, "Darkfram");
                using (Bitmap live = new Bitmap(6, 6))
                    d.load_image(live);

                // With no sample, the box goes on with the live frames.
                Helpers.ClosingDialogs(() => Helpers.Click(d, "button1_Click"));
                using (Bitmap live = new Bitmap(8, 8))
                    d.load_image(live);
                // BM now holds the 8-wide frame, so the box follows load_image while no sample is
                // shown.
                Assert.Same(Helpers.Get<Bitmap>(d, "BM"), box.Image);

                // A shown sample stays shown, and whole.
                Helpers.LoadDarkFrame(d, Helpers.Image("c.bmp", 4, 4, (x, y) => Color.Black));
                Helpers.ClosingDialogs(() => Helpers.Click(d, "button1_Click"));
                Assert.Same(Helpers.Get<Bitmap>(d, "Sample"), box.Image);
                Assert.Equal(4, box.Image.Width);
                d.Close();
            }
        }
    }
}
