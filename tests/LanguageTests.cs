/*
 * Tests how the UI culture set when main is made reaches Dark, main's menu and the settings form.
 * Under en-US the title, captions and tooltip come from an English table; under ja-JP they stay
 * Japanese. The English test also toggles the noise view twice, to check that the box swaps
 * between Spots and Sample as the caption changes.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace b_IxviVan.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void EnglishTableConvertsDarkAndTheNoiseViewStillToggles()
        {
            using (main m = Helpers.NewMain("en-US"))
            {
                Dark d = Helpers.OpenDark(m);
                Button button2 = Helpers.Get<Button>(d, "button2");
                Assert.EndsWith(" Dark frame", d.Text);
                Assert.Equal("Clear sample", Helpers.Get<Button>(d, "button5").Text);
                Assert.Equal("Show dark noise", button2.Text);
                Assert.Equal("Shows the dark noise found in the file", Helpers.Get<ToolTip>(d, "toolTip").GetToolTip(button2));
                Assert.Equal("Dark frame", Helpers.Get<ToolStripMenuItem>(m, "DarkToolStripMenuItem").Text);

                // The 3 × 3 diagonal is white, so there are 3 spots.
                Helpers.LoadDarkFrame(d, Helpers.Image("en.bmp", 3, 3, (x, y) => x == y ? Color.White : Color.Black));
                PictureBox box = Helpers.Get<PictureBox>(d, "Darkfram");
                Helpers.Click(d, "button2_Click");
                Assert.Equal("End dark noise", button2.Text);
                Assert.Same(Helpers.Get<Bitmap>(d, "Spots"), box.Image);
                // Not in the table: stays Japanese.
                Assert.Equal("スポット数 3", Helpers.Get<Label>(d, "noofspots").Text);

                // The second click swaps the caption back and returns the box to the loaded
                // sample.
                Helpers.Click(d, "button2_Click");
                Assert.Equal("Show dark noise", button2.Text);
                Assert.Same(Helpers.Get<Bitmap>(d, "Sample"), box.Image);
                d.Close();
            }
        }

        [Fact]
        public void JapaneseCultureLeavesTheTexts()
        {
            using (main m = Helpers.NewMain("ja-JP"))
            {
                Dark d = Helpers.OpenDark(m);
                Assert.EndsWith(" ダークフレーム取得", d.Text);
                Assert.Equal("ダークノイズ表示", Helpers.Get<Button>(d, "button2").Text);
                Assert.Equal("スポットレベル", Helpers.Get<Label>(m.SETFORM, "label1").Text);
                d.Close();
            }
        }
    }
}
