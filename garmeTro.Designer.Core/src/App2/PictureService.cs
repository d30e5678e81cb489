/*
 * Turns picture bytes into other picture bytes and keeps no state. Each public method except
 * ReadAllBytes decodes its input with Image.FromStream over a MemoryStream and re-encodes it
 * through Save into a new byte array. Compress writes JPEG and Decompress writes BMP, while
 * Transform first redraws the picture at a reduced size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace App2
{
    /// <summary>
    /// Reads, scales and encodes pictures with System.Drawing. Transform scales a picture so that
    /// its longer side is at most the given size and stores it as JPEG.
    /// </summary>
    public class PictureService : IPictureService
    {
        private const int ThumbSize = 64;

        public byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        public byte[] Compress(byte[] data)
        {
            return Encode(data, ImageFormat.Jpeg);
        }

        public byte[] Decompress(byte[] data)
        {
            return Encode(data, ImageFormat.Bmp);
        }

        public byte[] Transform(byte[] bytes)
        {
            return Transform(bytes, ThumbSize);
        }

        public byte[] Transform(byte[] bytes, int size)
        {
            using (var image = Image.FromStream(new MemoryStream(bytes)))
            {
                // The scale is capped at 1.0, so pictures only shrink: a 200×100 picture with size
                // 64 gives 64/200 = 0.32 and becomes 64×32, while a 50×40 picture keeps scale 1
                // and stays 50×40.
                var scale = Math.Min(1.0, (double)size / Math.Max(image.Width, image.Height));
                // Max(1, …) keeps a thin picture's short side from rounding to zero: 1000×2 at
                // size 64 gives 2×0.064 = 0.128, which rounds to 0 and is raised to 1.
                var width = Math.Max(1, (int)Math.Round(image.Width * scale));
                var height = Math.Max(1, (int)Math.Round(image.Height * scale));
                using (var scaled = new Bitmap(width, height))
                {
                    using (var graphics = Graphics.FromImage(scaled))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(image, 0, 0, width, height);
                    }
                    // Save runs inside the using block, while the scaled bitmap is still alive.
                    return Save(scaled, ImageFormat.Jpeg);
                }
            }
        }

        private static byte[] Encode(byte[] data, ImageFormat format)
        {
            using (var image = Image.FromStream(new MemoryStream(data)))
                return Save(image, format);
        }

        private static byte[] Save(Image image, ImageFormat format)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, format);
                // ToArray copies the written bytes out before the stream is disposed.
                return stream.ToArray();
            }
        }
    }
}
