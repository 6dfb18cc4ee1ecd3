/*
 * Stand-in for AForge.Imaging, which no package registry here serves: exhaustive template
 * matching written from its callers in B_App. Every position of the template inside the image is
 * scored as 1 - (mean absolute pixel difference / 255); the positions at or above the threshold
 * come back best first. Both images must be 24 bpp RGB or both 8 bpp grayscale, and the template
 * must fit inside the image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge.Imaging
{
    /// <summary>
    /// Slides the template over every position and sums absolute byte differences row by row,
    /// stopping after any row that leaves the sum above what the threshold allows, then keeps the
    /// remaining positions sorted best first. GetBytes copies each bitmap with its stride, so
    /// offsets step by stride rather than width, and 8 bpp images are compared by their raw index
    /// bytes.
    /// </summary>
    public class TemplateMatch
    {
        public TemplateMatch(Rectangle rect, float similarity)
        {
            Rectangle = rect;
            Similarity = similarity;
        }

        public Rectangle Rectangle { get; private set; }
        public float Similarity { get; private set; }
    }

    public class ExhaustiveTemplateMatching
    {
        public ExhaustiveTemplateMatching(float similarityThreshold)
        {
            SimilarityThreshold = similarityThreshold;
        }

        public float SimilarityThreshold { get; set; }

        public TemplateMatch[] ProcessImage(Bitmap image, Bitmap template)
        {
            if (image.PixelFormat != template.PixelFormat)
                throw new ArgumentException("Source and template must have the same pixel format.");
            int bpp;
            if (image.PixelFormat == PixelFormat.Format24bppRgb)
                bpp = 3;
            else if (image.PixelFormat == PixelFormat.Format8bppIndexed)
                bpp = 1;
            else
                throw new ArgumentException("Only 24 bpp RGB and 8 bpp grayscale images are supported.");
            if (template.Width > image.Width || template.Height > image.Height)
                throw new ArgumentException("The template must not be larger than the source image.");

            int imgStride, tplStride;
            byte[] img = GetBytes(image, out imgStride);
            byte[] tpl = GetBytes(template, out tplStride);
            int tw = template.Width * bpp, th = template.Height;
            long maxDiff = (long)tw * th * 255;
            long allowed = (long)(maxDiff * (1.0 - SimilarityThreshold));

            List<TemplateMatch> matches = new List<TemplateMatch>();
            for (int y = 0; y <= image.Height - th; y++)
            {
                for (int x = 0; x <= image.Width - template.Width; x++)
                {
                    long diff = 0;
                    for (int ty = 0; ty < th && diff <= allowed; ty++)
                    {
                        int io = (y + ty) * imgStride + x * bpp, to = ty * tplStride;
                        for (int i = 0; i < tw; i++)
                            diff += Math.Abs(img[io + i] - tpl[to + i]);
                    }
                    if (diff > allowed)
                        continue;
                    float similarity = 1.0f - (float)diff / maxDiff;
                    matches.Add(new TemplateMatch(new Rectangle(x, y, template.Width, th), similarity));
                }
            }
            matches.Sort((a, b) => b.Similarity.CompareTo(a.Similarity));
            return matches.ToArray();
        }

        private static byte[] GetBytes(Bitmap bmp, out int stride)
        {
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);
            try
            {
                stride = Math.Abs(data.Stride);
                byte[] bytes = new byte[stride * bmp.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                return bytes;
            }
            finally
            {
                bmp.UnlockBits(data);
            }
        }
    }
}
