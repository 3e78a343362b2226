using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace b_IxviVan
{
    /// <summary>
    /// 文言の多言語化対応: the program's texts are Japanese. Where the user's UI language is not
    /// Japanese they are turned into English from english.txt beside the program (one pair a
    /// line, Japanese TAB English). A text that the table lacks stays as it is.
    /// </summary>
    public class LanguageConverter
    {
        private Dictionary<string, string> table = new Dictionary<string, string>();

        public LanguageConverter()
        {
            if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja")
                return;
            foreach (string line in File.ReadAllLines(Path.Combine(Setting.myfolder(), "english.txt"), Encoding.UTF8))
            {
                string[] pair = line.Split(new char[] { '\t' }, 2);
                if (pair.Length == 2)
                    table[pair[0]] = pair[1];
            }
        }

        public string get_massage(string text)
        {
            string converted;
            if (text != null && table.TryGetValue(text, out converted))
                return converted;
            return text;
        }

        /// <summary>
        /// Every control's text and tool tip, the controls inside them and the items of a menu strip.
        /// </summary>
        public void convert(Control.ControlCollection controls, ToolTip toolTip)
        {
            foreach (Control c in controls)
            {
                string text = get_massage(c.Text);
                if (text != c.Text)
                    c.Text = text;
                string tip = toolTip.GetToolTip(c);
                if (tip != "")
                    toolTip.SetToolTip(c, get_massage(tip));
                if (c is ToolStrip)
                    convert(((ToolStrip)c).Items);
                convert(c.Controls, toolTip);
            }
        }

        private void convert(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                item.Text = get_massage(item.Text);
                item.ToolTipText = get_massage(item.ToolTipText);
                if (item is ToolStripMenuItem)
                    convert(((ToolStripMenuItem)item).DropDownItems);
            }
        }

        public DialogResult MessageBox_Show(string text)
        {
            return MessageBox.Show(get_massage(text));
        }
    }
}
