/*
 * Tests where Dark takes its spot level. With the settings form shown, Dark uses its spotlevel
 * control and offers button3 to pass the dark-frame file on; with the form hidden, the level comes
 * from setting.current. The passed file and level reach the settings only when ok_Click applies
 * them, and closing the form hides it without applying.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace b_IxviVan.Tests
{
    public class SettingTests
    {
        // Two bright pixels: 140 is a spot at the default level 128, not at 150.
        static string DarkFrame()
        {
            return Helpers.Image("dark.bmp", 5, 4, (x, y) =>
                x == 2 && y == 1 ? Color.FromArgb(140, 0, 0) :
                x == 4 && y == 3 ? Color.FromArgb(0, 200, 0) : Color.Black);
        }

        [Fact]
        public void VisibleSettingsFormGivesTheLevelAndTakesTheAcceptedFile()
        {
            string path = DarkFrame();
            using (main m = Helpers.NewMain("ja-JP"))
            {
                m.SETFORM.Show();
                m.SETFORM.spotlevel.Value = 150;
                Dark d = Helpers.OpenDark(m);
                Helpers.LoadDarkFrame(d, path);
                Helpers.Click(d, "button2_Click");
                // At 150 only the 200 pixel counts, so there is 1 spot.
                Assert.Equal("スポット数 1", Helpers.Get<Label>(d, "noofspots").Text);
                Assert.True(Helpers.Get<Button>(d, "button3").Visible);

                Helpers.Click(d, "button3_Click");
                Assert.Null(Helpers.Get<Dark>(m, "dark"));
                // button3_Click closes Dark, but darkfile stays empty until ok_Click applies it.
                Assert.Equal("", m.setting.current.darkfile);
                Helpers.Click(m.SETFORM, "ok_Click");
                Assert.Equal(path, m.setting.current.darkfile);
                Assert.Equal(150, m.setting.current.spotlevel);
                Assert.False(m.SETFORM.Visible);

                m.setting.current.spotlevel = 20;
                m.SETFORM.Show();
                // Showing the form again reloads the control from the settings.
                Assert.Equal(20, m.SETFORM.spotlevel.Value);
                // The close box hides the one instance without applying.
                m.SETFORM.spotlevel.Value = 30;
                m.SETFORM.Close();
                Assert.False(m.SETFORM.IsDisposed);
                Assert.False(m.SETFORM.Visible);
                Assert.Equal(20, m.setting.current.spotlevel);
            }
        }

        [Fact]
        public void HiddenSettingsFormLeavesTheLevelToTheSettings()
        {
            using (main m = Helpers.NewMain("ja-JP"))
            {
                Dark d = Helpers.OpenDark(m);
                Helpers.LoadDarkFrame(d, DarkFrame());
                Helpers.Click(d, "button2_Click");
                // Here the level is the settings' 128, so both bright pixels count and button3
                // stays hidden.
                Assert.Equal("スポット数 2", Helpers.Get<Label>(d, "noofspots").Text);
                Assert.False(Helpers.Get<Button>(d, "button3").Visible);
                d.Close();
            }
        }
    }
}
