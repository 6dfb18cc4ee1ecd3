/*
 * Exhaustive template matching on 8 bpp grayscale images, for the grayscale similarity of
 * GameListener_LowL. GetGrayScale turns any bitmap into such an image (BT.709 weights).
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using AForge.Imaging;

namespace B_App
{
    /// <summary>
    /// Puts an 8 bpp format check in front of the AForge matcher and adds a converter that produces
    /// images in that format.
    /// </summary>
    public class AF_ETM_GS : ExhaustiveTemplateMatching
    {
        public AF_ETM_GS(float similarityThreshold)
            : base(similarityThreshold)
        {
        }

        /// <summary>
        /// This hides the base ProcessImage rather than overriding it, so the format check runs
        /// only when the call goes through an AF_ETM_GS-typed reference.
        /// </summary>
        public new TemplateMatch[] ProcessImage(Bitmap sourceImage_gs, Bitmap templateImage_gs)
        {
            if (sourceImage_gs.PixelFormat != PixelFormat.Format8bppIndexed || templateImage_gs.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                throw new ArgumentException("Both images must be 8 bpp grayscale.");
            }
            return base.ProcessImage(sourceImage_gs, templateImage_gs);
        }

        public static Bitmap GetGrayScale(Bitmap bmp)
        {
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            // Cloning to 24 bpp lets the loop below read every source as three bytes per pixel,
            // whatever format the source has.
            Bitmap bmpRGB = bmp.Clone(rect, PixelFormat.Format24bppRgb);
            Bitmap bmpGS = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format8bppIndexed);
            ColorPalette palette = bmpGS.Palette;
            // An identity gray palette makes each index byte its own gray level, from 0 for black
            // to 255 for white.
            for (int i = 0; i < 256; i++)
            {
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            bmpGS.Palette = palette;

            BitmapData dataRGB = bmpRGB.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            BitmapData dataGS = bmpGS.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            // Both buffers span the full stride of each row, because rows may be padded past the
            // pixel data. The padding bytes of gs stay zero.
            byte[] rgb = new byte[dataRGB.Stride * bmp.Height];
            byte[] gs = new byte[dataGS.Stride * bmp.Height];
            Marshal.Copy(dataRGB.Scan0, rgb, 0, rgb.Length);
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    // This is the offset of the blue byte of pixel x in row y. The three weights
                    // sum to 1, so a white pixel (255, 255, 255) maps to about 255, and the byte
                    // cast truncates any fraction.
                    int i = y * dataRGB.Stride + x * 3;
                    // 24 bpp pixels are stored as blue, green, red.
                    gs[y * dataGS.Stride + x] = (byte)(0.0721 * rgb[i] + 0.7154 * rgb[i + 1] + 0.2125 * rgb[i + 2]);
                }
            }
            Marshal.Copy(gs, 0, dataGS.Scan0, gs.Length);
            bmpGS.UnlockBits(dataGS);
            bmpRGB.UnlockBits(dataRGB);
            // Only the temporary 24 bpp clone is disposed here. The input bitmap and the returned
            // image stay with the caller.
            bmpRGB.Dispose();
            return bmpGS;
        }
    }
}
