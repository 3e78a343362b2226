using System;

namespace b_IxviVan
{
    /// <summary>
    /// The program's settings while it runs. Nothing reads or writes a settings file.
    /// </summary>
    public class Setting
    {
        public Values current = new Values();

        public class Values
        {
            // 動画ファイルの既定フォルダ
            public string livefilefolder = myfolder();
            // ダークフレーム補正の有無
            public bool dark = false;
            // ダークノイズと見なす明るさ (0-255)
            public int spotlevel = 128;
            // 確定したダークフレーム・ファイル
            public string darkfile = "";
        }

        /// <summary>
        /// The program's own folder.
        /// </summary>
        public static string myfolder()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
