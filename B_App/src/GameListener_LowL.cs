/*
 * Locates parts of the game table by matching screenshots against reference images. The
 * constructor reads the window's relative size from the HWND_Mng and scales the default offsets
 * and sizes to it. It loads no images, so LoadBmpDict must fill m_dictBmp before LoadBMPs takes
 * the named bitmaps from it and rescales the button images. Reference images come from a
 * serialized dictionary file beside the application; when that file is missing, it is built from
 * the .bmp files in the B_Img folder. Search methods capture the whole virtual screen, may crop a
 * window region, and run AForge exhaustive template matching, while the capture helpers copy a
 * region to the clipboard instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.IO;

using AForge.Imaging;
using B_Core;

namespace B_App
{
    public class GameListener_LowL
    {
        /// <summary>
        /// File name of the serialized image cache; GetBmpDictFileName resolves it against the
        /// application directory.
        /// </summary>
        protected static string m_strBmpDictFileName = "dat1.dat";

        /// <summary>
        /// The _def values are offsets and sizes at relative size 1.0; InitSizes copies some of
        /// them into instance fields and scales those by m_fRelSize.
        /// </summary>
        protected static Size m_sizeRDH_def = new Size(65, 65);
        protected static Point m_posDealerDelta_def = new Point(-131, -542);
        protected static Size m_sizeDealer_def = new Size(70, 35);

        protected static Point m_posPlayerDelta_def = new Point(-63, -279);
        protected static Size m_sizePlayer_def = new Size(30, 30);

        protected static Point m_posP2PDelta_def = new Point(27, -6);
        protected static Point m_posP2RowDelta_def = new Point(7, 25);

        protected static Point m_posPlayerDelta_SplitL_def = new Point(-256, -340);
        protected static Point m_posPlayerDelta_SplitR_def = new Point(62, -340);

        protected static Size m_sizePlayerSum_def_s = new Size(17, 21);
        protected static Point m_posPlayerSumDelta_def_s = new Point(-76, -223);

        protected static Size m_sizeCheck_def_s = new Size(44, 44);
        /// <summary>
        /// The check offsets are added unscaled by the capture methods, whatever m_fRelSize is.
        /// </summary>
        protected static Point m_posCheckTopDelta_def_s = new Point(0, -351);
        protected static Point m_posCheckLeftDelta_def_s = new Point(-238, -153);

        /// <summary>
        /// The constructor replaces this literal with the result of GetImgDir.
        /// </summary>
        protected string m_strImgDir = @"C:\Temp\B_App\B_Img\";
        /// <summary>
        /// Factor applied to the _def positions, sizes and button images; at exactly 1.0, InitSizes
        /// and ResizeBMPs leave them unchanged.
        /// </summary>
        protected float m_fRelSize = 1.0f;
        protected int m_nXSize    = HWND_Mng.cXSize_100ptc;

        public const int cRDH_def_X = 535;
        public const int cRDH_def_Y = 739;

        /// <summary>
        /// Default match thresholds on AForge's 0 to 1 similarity scale; the constructor copies
        /// them into the instance thresholds.
        /// </summary>
        protected const float cMinSimilarity_def = 0.9f;
        protected const float cMinSimilarityPl_def = 0.8f;

        protected HWND_Mng m_hwndMng;
        protected Bitmap m_bmpScreen;
        /// <summary>
        /// Cache of reference images keyed by file name with extension, e.g. "deal_n.bmp". It is
        /// null until LoadBmpDict runs, so GetBmp throws if it is called before then.
        /// </summary>
        protected Dictionary<string, Bitmap> m_dictBmp;

        /// <summary>
        /// Button templates taken from m_dictBmp; ResizeBMPs replaces them with scaled copies when
        /// m_fRelSize is not 1.0.
        /// </summary>
        protected Bitmap m_bmpRebet;
        protected Bitmap m_bmpDeal;
        protected Bitmap m_bmpHit;
        protected Bitmap m_bmpInsurance;
        /// <summary>
        /// Indexed by the number in the file name; slots 0 and 1 of the dealer and player arrays
        /// stay null because loading starts at cFirstBmpIdx.
        /// </summary>
        protected Bitmap[] m_bmpDealer;
        protected Bitmap[] m_bmpPlayer_r;
        protected Bitmap[] m_bmpPlayer_b;
        protected Bitmap[] m_bmpPlayer_sum;

        protected Bitmap m_bmpSizeCheck_s;
        protected Bitmap m_bmpCheckTop_s;
        protected Bitmap m_bmpCheckLeft_s;

        protected Bitmap m_bmpPlayer_Empty;
        protected Bitmap m_bmpPlayer_Empty_S_L;
        protected Bitmap m_bmpPlayer_Empty_S_R;

        /// <summary>
        /// Instance thresholds, reset from the _def constants in the constructor.
        /// </summary>
        protected float cMinSimilarity = cMinSimilarity_def;

        protected float cMinSimilarityPl = cMinSimilarityPl_def;

        public enum GameState
        {
            Rebet,
            Deal,
            Hit,
            Insurance,

            _Error,
        }

        protected GameState m_gameState = GameState._Error;
        protected Point m_posRDH = new Point(0, 0);
        protected Size m_sizeRDH = new Size(60, 30);

        /// <summary>
        /// InitSizes overwrites these initializers in the constructor with the _def values, so at
        /// relative size 1.0 the dealer offset becomes (-131, -542).
        /// </summary>
        protected Point m_posDealerDelta = new Point(-131, -582);
        protected Point m_posDealer = new Point(0, 0);
        protected Size m_sizeDealer = m_sizeDealer_def;

        protected Point m_posPlayerDelta = new Point(-65, -319);
        protected Point m_posPlayer = new Point(0, 0);
        protected Size m_sizePlayer = new Size(28, 25);

        protected Point m_posPlayerSum = new Point(0, 0);

        protected Point m_posPlayerDelta_SplitL = new Point(-256, -380);
        protected Point m_posPlayerDelta_SplitR = new Point(62, -380);

        protected Point m_posPlayer_SplitL = new Point(0, 0);
        protected Point m_posPlayer_SplitR = new Point(0, 0);

        /// <summary>
        /// First index filled in the dealer and player card arrays; the lower slots stay null.
        /// </summary>
        protected const int cFirstBmpIdx = 2;

        /// <summary>
        /// InitRelSize must run before InitSizes, because InitSizes scales by m_fRelSize; in the
        /// reverse order every value would stay at the 1.0 scale.
        /// </summary>
        public GameListener_LowL(HWND_Mng hwndMng)
        {
            m_hwndMng = hwndMng;
            m_strImgDir = GetImgDir();
            InitRelSize();
            InitSizes();

            cMinSimilarity = cMinSimilarity_def;
            cMinSimilarityPl = cMinSimilarityPl_def;
        }

        public static string GetAppDir()
        {
            return GlobalFunc.GetAppDir();
        }

        /// <summary>
        /// Diagnostic that crops the given screen rectangle and shows, in a message box, the best
        /// similarity of every red and black player template anywhere inside it. Because Similarity
        /// uses threshold 0, each score is the best position's score rather than a pass or fail.
        /// Each template must fit inside the crop, or AForge throws. Always returns true.
        /// </summary>
        private bool GetPlayerSimilarity_All_LowL(Rectangle part)
        {
            Bitmap bmpScreen = CaptureScreen();
            // Only the crop and the matching are timed, because the screen is captured before the
            // stopwatch starts.
            GlobalFunc.StopWatch_Start();
            Bitmap bmp = CopyBitmap(bmpScreen, part);

            bmpScreen.Dispose();
            bmpScreen = null;

            float fSimilarity = 0.0f;
            String strMes = "";
            // Starts at cFirstBmpIdx, because the slots below it are null.
            for (int i = cFirstBmpIdx; i < m_bmpPlayer_r.Length; i++)
            {
                String str = "";

                fSimilarity = Similarity(bmp, m_bmpPlayer_r[i]);
                str += "Red " + i + " = " + fSimilarity + "\r\n";

                fSimilarity = Similarity(bmp, m_bmpPlayer_b[i]);
                str += "Black " + i + " = " + fSimilarity + "\r\n";

                strMes += str;
            }

            bmp.Dispose();
            bmp = null;

            GlobalFunc.StopWatch_Stop_MB();

            MessageBox.Show(strMes);

            return true;
        }

        /// <summary>
        /// Runs the diagnostic on two fixed 160x60 screen rectangles at the same height, first at x
        /// 451 and then at x 200. These coordinates are absolute and are not scaled by m_fRelSize.
        /// </summary>
        internal bool GetPlayerSimilarity_All()
        {
            Rectangle part = new Rectangle(451, 423, 160, 60);
            if(!GetPlayerSimilarity_All_LowL(part))
            {
                return false;
            }

            part = new Rectangle(200, 423, 160, 60);
            if (!GetPlayerSimilarity_All_LowL(part))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies a rectangle given in screen coordinates to the clipboard, so it can be saved as a
        /// new reference image. As usual for Windows Forms clipboard access, this needs an STA
        /// thread.
        /// </summary>
        internal void CaptureBmp(Point location, Size size)
        {
            Rectangle part = new Rectangle(location, size);

            Bitmap bmpScreen = CaptureScreen();
            Bitmap bmp = CopyBitmap(bmpScreen, part);
            Clipboard.SetImage(bmp);

            bmpScreen.Dispose();
            bmpScreen = null;

            bmp.Dispose();
            bmp = null;
        }

        internal void SaveNewRDHBmp()
        {
            // Gives a 35x35 square centred 40 pixels above m_posRDH: 35/2 is 17, so with m_posRDH
            // at (535, 739) the square starts at (518, 682).
            Point location = new Point(m_posRDH.X - 17, m_posRDH.Y - 40 - 17);
            Size size = new Size(35, 35);

            CaptureBmp(location, size);
        }

        internal void CaptureCheckTopBmp_s()
        {
            Size size = new Size(36, 36);

            // Centres a 36x36 square on m_posRDH (36/2 = 18) and then shifts it by the unscaled
            // top check offset, so from (535, 739) it starts at (517, 370).
            Point location = new Point(m_posRDH.X - size.Width / 2, m_posRDH.Y - size.Width / 2);
            location.X += m_posCheckTopDelta_def_s.X;
            location.Y += m_posCheckTopDelta_def_s.Y;

            CaptureBmp(location, size);
        }

        internal void CaptureCheckLeftBmp_s()
        {
            Size size = new Size(36, 36);

            // Uses the same centring as the top capture but shifts by the left offset instead, so
            // from (535, 739) the square starts at (279, 568).
            Point location = new Point(m_posRDH.X - size.Width / 2, m_posRDH.Y - size.Width / 2);
            location.X += m_posCheckLeftDelta_def_s.X;
            location.Y += m_posCheckLeftDelta_def_s.Y;

            CaptureBmp(location, size);
        }

        /// <summary>
        /// Returns the B_Img folder under the application directory, with a trailing backslash.
        /// InitLoadBmpDict depends on that backslash, because it joins the folder and the file name
        /// by plain concatenation.
        /// </summary>
        public static string GetImgDir()
        {
            string strAppDir = GetAppDir();
            strAppDir = Path.Combine(strAppDir, "B_Img");
            strAppDir += "\\";

            return strAppDir;
        }

        /// <summary>
        /// Both values come from the window manager; m_fRelSize then drives InitSizes, ResizeBitmap
        /// and ResizeBMPs.
        /// </summary>
        protected void InitRelSize()
        {
            m_nXSize = m_hwndMng.GetXSize();
            m_fRelSize = m_hwndMng.GetRelSize();
        }

        /// <summary>
        /// Scales each coordinate and truncates toward zero, so negative offsets also shrink toward
        /// 0: (-131, -542) at 0.8 gives (-104.8, -433.6) and then (-104, -433).
        /// </summary>
        public static Point Resize(Point p, float fRelSize)
        {
            PointF pf = p;

            pf.X = pf.X * fRelSize;
            pf.Y = pf.Y * fRelSize;

            return Point.Truncate(pf);
        }

        /// <summary>
        /// Sizes are truncated the same way: 65x65 at 0.8 becomes 52x52, and 70x35 at 0.9 becomes
        /// 63x31, because 31.5 is truncated.
        /// </summary>
        public static Size Resize (Size s, float fRelSize)
        {
            SizeF sf = s;

            sf.Width = sf.Width * fRelSize;
            sf.Height = sf.Height * fRelSize;

            return Size.Truncate(sf);
        }

        /// <summary>
        /// Resets the scaled fields from the _def values before scaling, so calling it again after
        /// m_fRelSize changes does not apply the factor twice.
        /// </summary>
        protected void InitSizes()
        {
            m_sizeRDH = m_sizeRDH_def;
            m_sizeDealer = m_sizeDealer_def;

            m_posDealerDelta = m_posDealerDelta_def;

            m_posPlayerDelta = m_posPlayerDelta_def;

            m_sizePlayer = m_sizePlayer_def;

            m_posPlayerDelta_SplitL = m_posPlayerDelta_SplitL_def;
            m_posPlayerDelta_SplitR = m_posPlayerDelta_SplitR_def;

            // Skipped at exactly 1.0, where scaling would leave every value unchanged anyway.
            if (m_fRelSize != 1.0f)
            {
                m_sizeRDH = Resize( m_sizeRDH, m_fRelSize);
                m_sizeDealer = Resize (m_sizeDealer, m_fRelSize);

                m_posDealerDelta = Resize (m_posDealerDelta, m_fRelSize);

                m_posPlayerDelta = Resize ( m_posPlayerDelta, m_fRelSize);

                m_sizePlayer = Resize(m_sizePlayer, m_fRelSize);

                m_posPlayerDelta_SplitL = Resize(m_posPlayerDelta_SplitL, m_fRelSize);
                m_posPlayerDelta_SplitR = Resize(m_posPlayerDelta_SplitR, m_fRelSize);
            }
        }

        public float GetRelSize()
        {
            return m_fRelSize;
        }

        public Point GetPosRDH()
        {
            return m_posRDH;
        }

        /// <summary>
        /// Builds a rectangle of the given size centred on the point using integer halves, so
        /// centre (535, 739) with size 65x65 gives left-top (503, 707).
        /// </summary>
        protected Rectangle GetRect(Point center, Size size)
        {
            Point lt = new Point(center.X - size.Width / 2, center.Y - size.Height / 2);

            return new Rectangle(lt, size);
        }

        /// <summary>
        /// Copies part of the source 1:1 into a new 24bpp RGB bitmap at the origin. The fixed
        /// format matters because AForge template matching accepts only 24bpp RGB or 8bpp grayscale
        /// and needs source and template in the same format. The caller owns the result and must
        /// dispose it.
        /// </summary>
        protected Bitmap CopyBitmap(Bitmap source, Rectangle part)
        {
            Bitmap bitmap = new Bitmap(part.Width, part.Height, PixelFormat.Format24bppRgb);
            Graphics grbitsrc = Graphics.FromImage(bitmap);

            grbitsrc.DrawImage(source, 0, 0, part, GraphicsUnit.Pixel);
            
            grbitsrc.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Captures the whole virtual screen into a new 24bpp bitmap that the caller must dispose.
        /// Every search method takes a fresh capture, so results reflect the screen at the moment
        /// of the call.
        /// </summary>
        protected Bitmap CaptureScreen()
        {
            Bitmap bitmapsrc;
            Graphics grbitsrc;

            Rectangle rSS = SystemInformation.VirtualScreen;
           
            bitmapsrc = new Bitmap(rSS.Width, rSS.Height, PixelFormat.Format24bppRgb);
            grbitsrc = Graphics.FromImage(bitmapsrc);
            // Bitblt from the windows handle from desktop window into our bitmap
            grbitsrc.CopyFromScreen(0, 0, 0, 0, bitmapsrc.Size);

            grbitsrc.Dispose();

            return bitmapsrc;
        }

        /// <summary>
        /// With threshold 0 every template position qualifies, and AForge returns the matches
        /// sorted best first. Element 0 is therefore the highest similarity, from 0 to 1, anywhere
        /// in the source; a template the same size as the source has exactly one position.
        /// </summary>
        protected float Similarity(Bitmap sourceImage, Bitmap templateImage)
        {
            ExhaustiveTemplateMatching tm = new ExhaustiveTemplateMatching(0);
            TemplateMatch[] matchings = tm.ProcessImage(sourceImage, templateImage);

            return matchings[0].Similarity;
        }

        /// <summary>
        /// Grayscale variant of Similarity using AF_ETM_GS with threshold 0; both images are
        /// expected to be converted already.
        /// </summary>
        protected float Similarity_GS_LowL (Bitmap sourceImage_gs, Bitmap templateImage_gs)
        {
            AF_ETM_GS tm = new AF_ETM_GS(0);
            TemplateMatch[] matchings = tm.ProcessImage(sourceImage_gs, templateImage_gs);

            return matchings[0].Similarity;
        }

        /// <summary>
        /// Converts both images with AF_ETM_GS.GetGrayScale before matching. Any exception is shown
        /// in a message box and reported as 0, which is below every threshold, so a failure reads
        /// as no match.
        /// </summary>
        protected float Similarity_GS(Bitmap sourceImage, Bitmap templateImage)
        {
            try
            {
                using (Bitmap bmpA = AF_ETM_GS.GetGrayScale(sourceImage))
                using (Bitmap bmpB = AF_ETM_GS.GetGrayScale(templateImage))
                {
                    return Similarity_GS_LowL(bmpA, bmpB);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0.0f;
            }
        }

        /// <summary>
        /// Finds the best position of the template in the source at or above MinSimilarity. rect is
        /// set only on success, so on failure it keeps whatever the caller passed in.
        /// </summary>
        protected bool GetPos(Bitmap sourceImage, Bitmap templateImage, ref Rectangle rect, float MinSimilarity)
        {
            ExhaustiveTemplateMatching tm = new ExhaustiveTemplateMatching( MinSimilarity);
            TemplateMatch[] matchings = tm.ProcessImage(sourceImage, templateImage);

            if (matchings.Length > 0)
            {
                rect = matchings[0].Rectangle;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Searches the whole capture, and the returned rectangle is in the capture's pixel
        /// coordinates.
        /// </summary>
        protected bool GetPosOnScreen(Bitmap templateImage, ref Rectangle rect, float MinSimilarity)
        {
            bool br = false;
            Bitmap bitmapsrc;

            bitmapsrc = CaptureScreen();

            if (bitmapsrc == null)
            {
                return false;
            }

            br = GetPos(bitmapsrc, templateImage, ref rect, MinSimilarity);

            bitmapsrc.Dispose();
            bitmapsrc = null;

            return br;
        }

        /// <summary>
        /// Limits the search to the middle third of the window's width in its lower half, so
        /// matches elsewhere on screen are not considered.
        /// </summary>
        protected bool GetPosOnScreen_DealButt(Bitmap templateImage, ref Rectangle rect, float MinSimilarity)
        {
            Bitmap bitmapsrc;

            bitmapsrc = CaptureScreen();

            if (bitmapsrc == null)
            {
                return false;
            }

            Size sz = m_hwndMng.GetWinSize();
            Point lt = m_hwndMng.GetWinLocation();

            // For a window at (100, 50) sized 900x600, the region starts at (400, 350) and is
            // 300x300.
            Size szS = new Size(sz.Width / 3, sz.Height / 2);
            Point ltS = new Point(lt.X + sz.Width / 3, lt.Y + sz.Height / 2);

            Rectangle rSS = new Rectangle(ltS, szS);

            Bitmap bitmapDest = CopyBitmap(bitmapsrc, rSS);
            Rectangle rect1;
            rect1 = new Rectangle();
            bool br1 = GetPos(bitmapDest, templateImage, ref rect1, MinSimilarity);
            if (br1)
            {
                // Moves the match from crop coordinates back to capture coordinates by adding the
                // crop's left-top corner.
                rect = Rectangle.FromLTRB(rect1.Left + ltS.X, rect1.Top + ltS.Y, rect1.Right + ltS.X, rect1.Bottom + ltS.Y);
            }

            bitmapsrc.Dispose();
            bitmapsrc = null;

            bitmapDest.Dispose();
            bitmapDest = null;

            return br1;
        }

        /// <summary>
        /// Works like the deal-button search but over the window's top-left area: the left third of
        /// its width and the upper half of its height, starting at the window's own corner.
        /// </summary>
        protected bool GetPosOnScreen_SizeCheck(Bitmap templateImage, ref Rectangle rect, float MinSimilarity)
        {
            Bitmap bitmapsrc;

            bitmapsrc = CaptureScreen();

            if (bitmapsrc == null)
            {
                return false;
            }

            Size sz = m_hwndMng.GetWinSize();
            Point lt = m_hwndMng.GetWinLocation();

            Size szS = new Size(sz.Width / 3, sz.Height / 2);
            Point ltS = new Point(lt.X, lt.Y);

            Rectangle rSS = new Rectangle(ltS, szS);

            Bitmap bitmapDest = CopyBitmap(bitmapsrc, rSS);
            Rectangle rect1;
            rect1 = new Rectangle();
            bool br1 = GetPos(bitmapDest, templateImage, ref rect1, MinSimilarity);
            if (br1)
            {
                rect = Rectangle.FromLTRB(rect1.Left + ltS.X, rect1.Top + ltS.Y, rect1.Right + ltS.X, rect1.Bottom + ltS.Y);
            }

            bitmapsrc.Dispose();
            bitmapsrc = null;

            bitmapDest.Dispose();
            bitmapDest = null;

            return br1;
        }

        /// <summary>
        /// Stretches the whole bitmap to the requested size in a new 24bpp bitmap and leaves the
        /// source as it is.
        /// </summary>
        protected Bitmap ResizeBitmap(Bitmap b, int nWidth, int nHeight)
        {
            Bitmap newsize = new Bitmap(nWidth, nHeight, PixelFormat.Format24bppRgb);
            using (Graphics gr = Graphics.FromImage(newsize))
            {
                gr.DrawImage(b, 0, 0, nWidth, nHeight);    // масштабируем изображение
            }

            return newsize;
        }

        /// <summary>
        /// Scales by m_fRelSize with the same truncation as Resize.
        /// </summary>
        protected Bitmap ResizeBitmap(Bitmap b)
        {
            Size sz = b.Size;

            sz = Resize(sz, m_fRelSize);

            return ResizeBitmap(b, sz.Width, sz.Height);
        }

        /// <summary>
        /// Only the four button templates are rescaled; card, sum and check templates keep their
        /// stored pixel size. The original bitmaps stay in m_dictBmp, so the fields then refer to
        /// new objects while the dictionary still holds the unscaled ones.
        /// </summary>
        protected bool ResizeBMPs()
        {
            if (m_fRelSize == 1.0f)
            {
                return true;
            }

            m_bmpRebet = ResizeBitmap(m_bmpRebet);
            m_bmpDeal = ResizeBitmap(m_bmpDeal);
            m_bmpHit = ResizeBitmap(m_bmpHit);
            m_bmpInsurance = ResizeBitmap(m_bmpInsurance);

            return true;
        }

        /// <summary>
        /// Returns the cached instance itself, shared with m_dictBmp and every other caller. It
        /// returns null for an empty name or a name not in the cache; keys include the .bmp
        /// extension and are compared case-sensitively.
        /// </summary>
        protected Bitmap GetBmp(string nameBmp)
        {
            if (String.IsNullOrEmpty(nameBmp) == true)
            {
                return null;
            }

            if (m_dictBmp.ContainsKey(nameBmp) == true)
            {
                return m_dictBmp[nameBmp];
            }

            return null;
        }

        public static string GetBmpDictFileName()
        {
            string strBmpDictFileDir = GetAppDir();
            return Path.Combine(strBmpDictFileDir, m_strBmpDictFileName);
        }

        /// <summary>
        /// Serializes the whole dictionary, bitmaps included, into the cache file with
        /// BinaryFormatter. Errors propagate as exceptions, so whenever it returns, the result is
        /// true.
        /// </summary>
        public static bool WriteBmpDict(Dictionary<string, Bitmap> dictBmp)
        {
            string strBmpDictFileName = GetBmpDictFileName();

            FileStream fileStr = new FileStream(strBmpDictFileName, FileMode.Create, FileAccess.Write);
            try
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter
                  = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(fileStr, dictBmp);
            }
            finally
            {
                fileStr.Close();
            }

            return true;
        }

        /// <summary>
        /// Replaces dictBmp with the deserialized dictionary. A missing file, or a type rejected by
        /// BmpDictBinder, throws instead of returning false.
        /// </summary>
        public static bool ReadBmpDict(ref Dictionary<string, Bitmap> dictBmp)
        {
            string strBmpDictFileName = GetBmpDictFileName();

            dictBmp = new Dictionary<string, Bitmap>();

            FileStream fileStr = new FileStream(strBmpDictFileName, FileMode.Open, FileAccess.Read);
            try
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter
                  = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Binder = new BmpDictBinder();
                dictBmp = (Dictionary<string, Bitmap>)formatter.Deserialize(fileStr);
            }
            finally
            {
                fileStr.Close();
            }

            return true;
        }

        // Only the types that make up the image dictionary may be read from the file.
        private sealed class BmpDictBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the type without throwing and accepts only exact matches: the dictionary,
            /// its key/value pair types, Bitmap, and the default string equality comparer type that
            /// a serialized Dictionary records. Any other type makes Deserialize fail with
            /// SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);

                if (type != null &&
                    (type == typeof(Dictionary<string, Bitmap>) ||
                     type == typeof(KeyValuePair<string, Bitmap>) ||
                     type == typeof(KeyValuePair<string, Bitmap>[]) ||
                     type == typeof(Bitmap) ||
                     type == EqualityComparer<string>.Default.GetType()))
                {
                    return type;
                }

                throw new SerializationException("Unexpected type in image dictionary: " + typeName);
            }
        }

        /// <summary>
        /// Loads every .bmp directly inside the B_Img folder, keyed by file name with extension.
        /// Directory.GetFiles throws if the folder does not exist, and an empty folder gives an
        /// empty dictionary and true.
        /// </summary>
        public static bool InitLoadBmpDict(ref Dictionary<string, Bitmap> dictBmp)
        {
            string strDir = GetImgDir();
            string pattern = "*.bmp";

            dictBmp = new Dictionary<string, Bitmap>();

            // указываем директорию и шаблон имени файла
            string[] fileNames = Directory.GetFiles(strDir, pattern);

            foreach (string fileName in fileNames)
            {
                string s = Path.GetFileName(fileName);

                Bitmap b = null;
                b = new Bitmap(strDir + s);

                if (b == null)
                {
                    return false;
                }

                dictBmp.Add(s, b);
            }

            return true;
        }

        /// <summary>
        /// Uses the cache file when it exists; only when it is absent are the folder images loaded
        /// and a new cache written. Once the cache exists, images added to or changed in B_Img are
        /// not seen until the cache file is removed.
        /// </summary>
        protected bool LoadBmpDict()
        {
            m_dictBmp = new Dictionary<string, Bitmap>();

            string strFileName = GetBmpDictFileName();

            if (File.Exists(strFileName))
            {
                if (!ReadBmpDict( ref m_dictBmp))
                {
                    return false;
                }
            }
            else
            {
                if (!InitLoadBmpDict (ref m_dictBmp))
                {
                    return false;
                }

                WriteBmpDict(m_dictBmp);
            }

            return true;
        }

        /// <summary>
        /// Takes named templates from m_dictBmp and stops at the first missing one, returning false
        /// with the fields loaded so far already set.
        /// </summary>
        protected bool LoadBMPs_LowL()
        {
            m_bmpRebet = GetBmp("rebet_n.bmp");
            if (m_bmpRebet == null)
            {
                return false;
            }

            m_bmpDeal = GetBmp("deal_n.bmp");
            if (m_bmpDeal == null)
            {
                return false;
            }

            m_bmpHit = GetBmp("hit_n.bmp");
            if (m_bmpHit == null)
            {
                return false;
            }

            m_bmpInsurance = GetBmp("insurance_n.bmp");
            if (m_bmpInsurance == null)
            {
                return false;
            }

            int i = 0;
            string s = null;

            // Fills dealer slots 2 to 11, from x_d_2_s.bmp to x_d_11_s.bmp.
            m_bmpDealer = new Bitmap[12];
            for (i = cFirstBmpIdx; i < m_bmpDealer.Length; i++)
            {
                s = string.Format("x_d_{0}_s.bmp", i);
                m_bmpDealer[i] = GetBmp(s);

                if (m_bmpDealer[i] == null)
                {
                    return false;
                }
            }

            // Fills player slots 2 to 14, each with an r and a b image, e.g. x_p_2r_s.bmp and
            // x_p_2b_s.bmp.
            m_bmpPlayer_r = new Bitmap[15];
            m_bmpPlayer_b = new Bitmap[15];
            for (i = cFirstBmpIdx; i < m_bmpPlayer_r.Length; i++)
            {
                Bitmap b = null;

                s = string.Format("x_p_{0}r_s.bmp", i);
                b = GetBmp(s);
                if (b == null)
                {
                    return false;
                }
                m_bmpPlayer_r[i] = b;

                s = string.Format("x_p_{0}b_s.bmp", i);
                b = GetBmp(s);
                if (b == null)
                {
                    return false;
                }
                m_bmpPlayer_b[i] = b;
            }

            // Fills indices 0 to 9, from y_p_0_s.bmp to y_p_9_s.bmp; unlike the card arrays, this
            // one starts at 0.
            m_bmpPlayer_sum = new Bitmap[10];
            for (i = 0; i < m_bmpPlayer_sum.Length; i++)
            {
                s = string.Format("y_p_{0}_s.bmp", i);

                m_bmpPlayer_sum[i] = GetBmp(s);
                if (m_bmpPlayer_sum[i] == null)
                {
                    return false;
                }
            }

            m_bmpCheckTop_s = GetBmp("__check_top_s.bmp");
            if (m_bmpCheckTop_s == null)
            {
                return false;
            }

            m_bmpCheckLeft_s = GetBmp("__check_left_s.bmp");
            if (m_bmpCheckLeft_s == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loading must come before resizing, because ResizeBMPs reads the fields that
        /// LoadBMPs_LowL sets. LoadBmpDict must already have filled m_dictBmp.
        /// </summary>
        protected bool LoadBMPs()
        {
            if (!LoadBMPs_LowL ())
            {
                return false;
            }

            if (!ResizeBMPs())
            {
                return false;
            }

            return true;
        }
    }
}
