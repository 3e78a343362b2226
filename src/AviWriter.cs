using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace b_IxviVan
{
    /// <summary>
    /// Writes an uncompressed AVI (RIFF 'AVI ', one 'vids' stream of 24-bit 'DIB ' frames).
    /// </summary>
    public class AviWriter
    {
        private BinaryWriter file;
        private int width;
        private int height;
        private int frameSize;
        private long moviStart;
        private List<long> frameOffsets = new List<long>();
        // Positions of the values that Close fills in.
        private long riffSizeAt, totalFramesAt, lengthAt, moviSizeAt;

        public void Open(string file, uint frameRate, int width, int height)
        {
            this.width = width;
            this.height = height;
            // Each row of a DIB is padded to 4 bytes.
            frameSize = ((width * 3 + 3) & ~3) * height;
            this.file = new BinaryWriter(new FileStream(file, FileMode.Create, FileAccess.Write));

            riffSizeAt = Chunk("RIFF", 0, "AVI ");
            Chunk("LIST", 4 + (8 + 56) + (12 + (8 + 56) + (8 + 40)), "hdrl");
            // avih: MainAVIHeader
            Chunk("avih", 56, null);
            Dwords(1000000 / frameRate, (uint)frameSize * frameRate, 0, 0x10 /* AVIF_HASINDEX */);
            totalFramesAt = this.file.BaseStream.Position;
            Dwords(0, 0, 1, (uint)frameSize, (uint)width, (uint)height, 0, 0, 0, 0);
            Chunk("LIST", 4 + (8 + 56) + (8 + 40), "strl");
            // strh: AVIStreamHeader
            Chunk("strh", 56, "vids");
            this.file.Write(Encoding.ASCII.GetBytes("DIB "));
            Dwords(0, 0, 0, 1, frameRate, 0);
            lengthAt = this.file.BaseStream.Position;
            Dwords(0, (uint)frameSize, 0xFFFFFFFF, 0);
            foreach (short edge in new short[] { 0, 0, (short)width, (short)height })
                this.file.Write(edge);
            // strf: BITMAPINFOHEADER, bottom-up 24-bit BI_RGB
            Chunk("strf", 40, null);
            Dwords(40, (uint)width, (uint)height);
            this.file.Write((short)1);
            this.file.Write((short)24);
            Dwords(0, (uint)frameSize, 0, 0, 0, 0);
            moviSizeAt = Chunk("LIST", 0, "movi");
            moviStart = moviSizeAt + 4;
        }

        /// <summary>
        /// Appends one '00db' frame: the bitmap's rows as they lie in memory, so the caller turns it
        /// upside down first.
        /// </summary>
        public void AddFrame(Bitmap bitmap)
        {
            if (bitmap.Width != width || bitmap.Height != height)
                throw new ArgumentException("frame size differs from the AVI size");
            int row = frameSize / height;
            byte[] frame = new byte[frameSize];
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int y = 0; y < height; y++)
                    Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), frame, y * row, width * 3);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            frameOffsets.Add(file.BaseStream.Position - moviStart);
            Chunk("00db", (uint)frameSize, null);
            file.Write(frame);
        }

        /// <summary>
        /// Writes the idx1 index, fills in the sizes and frame counts, and closes the file.
        /// </summary>
        public void Close()
        {
            if (file == null)
                return;
            long moviEnd = file.BaseStream.Position;
            Chunk("idx1", (uint)(16 * frameOffsets.Count), null);
            foreach (long offset in frameOffsets)
            {
                file.Write(Encoding.ASCII.GetBytes("00db"));
                Dwords(0x10 /* AVIIF_KEYFRAME */, (uint)offset, (uint)frameSize);
            }
            long end = file.BaseStream.Position;
            Patch(riffSizeAt, end - 8);
            Patch(totalFramesAt, frameOffsets.Count);
            Patch(lengthAt, frameOffsets.Count);
            Patch(moviSizeAt, moviEnd - moviSizeAt - 4);
            file.Close();
            file = null;
        }

        /// <summary>
        /// Writes a chunk id and size, and a list type if one is given; returns where the size stands.
        /// </summary>
        private long Chunk(string id, uint size, string type)
        {
            file.Write(Encoding.ASCII.GetBytes(id));
            long at = file.BaseStream.Position;
            file.Write(size);
            if (type != null)
                file.Write(Encoding.ASCII.GetBytes(type));
            return at;
        }

        private void Dwords(params uint[] values)
        {
            foreach (uint v in values)
                file.Write(v);
        }

        private void Patch(long at, long value)
        {
            file.BaseStream.Seek(at, SeekOrigin.Begin);
            file.Write((uint)value);
            file.BaseStream.Seek(0, SeekOrigin.End);
        }
    }
}
