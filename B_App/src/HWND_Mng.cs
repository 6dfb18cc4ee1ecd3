/*
 * Finds the top-level desktop window whose title contains the casino name, keeps it together with
 * its largest child, and then moves, sizes, saves and restores that window. The constructor works
 * out the default size from the OS version: each side frame is 6 pixels on Windows XP (version 5.1
 * or later) and 9 otherwise, added to a content width of 819, with the height capped to the usable
 * desktop. Position and size go to the registry as one string under a single key through Save2Reg.
 * GetXSize and GetRelSize turn the current width back into a content width and a scale against
 * 1023 pixels. Every window operation needs a successful FindBJWnd first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;

using B_Win32;

namespace B_App
{
  public class HWND_Mng
  {
    public const int cXSize_FrameL_XP = 6;
    public const int cXSize_FrameR_XP = 6;
    public const int cXSize_FrameL_W7 = 8;
    public const int cXSize_FrameR_W7 = 8;

    protected const int cXSize_Def = 819;  // Means the X-Size of the game application windows content with borer of L/R-width of 9 pixels
    protected const int cYSizeWin_Def = 730;

    public const int cXSize_100ptc = 1023;
    public const int cYSize_100ptc = 768;

    /// <summary>
    /// Equals 819 / 1023, the value GetRelSize returns when the content width is exactly
    /// cXSize_Def.
    /// </summary>
    public const float c_fRelSize_Def = 0.8005865f;  // Means 100% of me.

    protected string m_strCasinoName = "";

    public HwndObject m_hwndBJ = null;
    protected HwndObject m_hwndBJChild = null;

    protected Size m_sizeBJWin_Def = new Size(cXSize_Def + cXSize_FrameL_W7 + cXSize_FrameR_W7, cYSizeWin_Def);
    public Point m_locationBJWin_Def = new Point(1, 1);
    public int m_nXSize_FrameL = cXSize_FrameL_W7;
    public int m_nXSize_FrameR = cXSize_FrameR_W7;

    private static string m_cCasWndInfo = "CasWndInfo";

    /// <summary>
    /// When this is set before CalcSizeDef_Values runs, the measured frame widths in the _Calc
    /// fields replace the OS-based guess.
    /// </summary>
    public bool m_bXSize_Frame_Calc = false;
    public int m_nXSize_FrameL_Calc = cXSize_FrameL_W7;
    public int m_nXSize_FrameR_Calc = cXSize_FrameR_W7;

    public HWND_Mng()
    {
      CalcSizeDef_Values();
    }
    public void CalcSizeDef_Values()
    {
      if (m_bXSize_Frame_Calc)
      {
        m_nXSize_FrameL = m_nXSize_FrameL_Calc;
        m_nXSize_FrameR = m_nXSize_FrameR_Calc;
        m_sizeBJWin_Def.Width = m_nXSize_FrameL + cXSize_Def + m_nXSize_FrameR;
      }
      else
      {
        bool bWinXP = false;
        // Only NT-family systems with major version 5 and minor version 1 or more take the XP
        // frame widths; every other system falls through to the branch below.
        if ((System.Environment.OSVersion.Platform >= PlatformID.Win32NT) && (System.Environment.OSVersion.Version.Major >= 5))
        {
          if (System.Environment.OSVersion.Version.Major == 5)
          {
            if (System.Environment.OSVersion.Version.Minor >= 1)  // Win XP
            {
              m_sizeBJWin_Def.Width = cXSize_Def + cXSize_FrameL_XP + cXSize_FrameR_XP;
              m_nXSize_FrameL = cXSize_FrameL_XP;
              m_nXSize_FrameR = cXSize_FrameR_XP;
              bWinXP = true;
            }
          }
        }
        if (!bWinXP)
        {
          // Anything other than XP gets the W7 frame width plus one on each side, giving a default
          // width of 9 + 819 + 9 = 837.
          m_nXSize_FrameL = cXSize_FrameL_W7 + 1;
          m_nXSize_FrameR = cXSize_FrameR_W7 + 1;

          m_sizeBJWin_Def.Width = m_nXSize_FrameL + cXSize_Def + m_nXSize_FrameR;
        }
      }

      // The height is the maximized window height minus a tool caption and 2 pixels, capped at 730
      // + 68 = 798, so the default window fits on small screens.
      Size sizeDesktop = SystemInformation.PrimaryMonitorMaximizedWindowSize;
      sizeDesktop.Height -= 2 + SystemInformation.ToolWindowCaptionHeight;

      m_sizeBJWin_Def.Height = Math.Min(sizeDesktop.Height, cYSizeWin_Def + 68);
    }

    /// <summary>
    /// Checks only the first window of class IEFrame and shows a message box with its class names
    /// whenever one is found. It accepts the window only if the title contains the casino name, the
    /// top-left corner is not negative and a child has class Frame Tab.
    /// </summary>
    public bool FindBJWnd_OLD(string strCasinoName)
    {
      m_strCasinoName = strCasinoName;

      m_hwndBJ = null;
      m_hwndBJChild = null;

      string strClass_Top = "IEFrame";


      HwndObject hwnd_Top = HwndObject.GetWindowByClassName(strClass_Top);

      if (hwnd_Top != null)
      {
        string className = HwndInterface.GetHwndClassName(hwnd_Top.Hwnd);

        MessageBox.Show(hwnd_Top.ToString() + "\r\nClassName : " + hwnd_Top.ClassName + "\r\nClassName-Direct : " + className);
      }
      else
      {
        return false;
      }

      if ((hwnd_Top.ClassName == strClass_Top) || (string.IsNullOrEmpty(hwnd_Top.ClassName)))
      {
        if (hwnd_Top.Text.Contains(m_strCasinoName))
        {
          if ((hwnd_Top.Location.X >= 0) && (hwnd_Top.Location.Y >= 0))
          {
            List<HwndObject> children = HwndObject.GetChildren(hwnd_Top);

            foreach (HwndObject child in children)
            {
              if (child.ClassName == "Frame Tab")
              {
                m_hwndBJChild = child;
                break;
              }
            }

            if (m_hwndBJChild != null)
            {
              m_hwndBJ = hwnd_Top;
              return true;
            }

            return false;
          }
        }
      }

      return false;
    }

    public bool FindBJWnd(string strCasinoName)
    {
      m_strCasinoName = strCasinoName;

      m_hwndBJ = null;
      m_hwndBJChild = null;

      List<HwndObject> allTopX = HwndObject.GetWindows();

      // The first window in enumeration order whose title contains the name and whose top-left
      // corner is not negative wins.
      foreach (HwndObject hwnd_TopX in allTopX)
      {
        if (hwnd_TopX.Text.Contains(m_strCasinoName))
        {
          {
            if ((hwnd_TopX.Location.X >= 0) && (hwnd_TopX.Location.Y >= 0))
            {
              m_hwndBJ = hwnd_TopX;
              List<HwndObject> children = HwndObject.GetChildren(hwnd_TopX);

              // A child replaces the current pick only when it is at least as tall and as wide, so
              // an equal-sized later child wins and a child larger in one dimension only does not.
              foreach (HwndObject child in children)
              {
                if (m_hwndBJChild == null)
                {
                  m_hwndBJChild = child;
                }
                else
                {
                  if ((child.Size.Height >= m_hwndBJChild.Size.Height) &&
                    (child.Size.Width >= m_hwndBJChild.Size.Width))
                  {
                    m_hwndBJChild = child;
                  }
                }
              }

              // A matching window with no children leaves m_hwndBJ set to it while the search
              // moves on, even if false is finally returned.
              if (m_hwndBJChild != null)
              {
                m_hwndBJ = hwnd_TopX;
                return true;
              }
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Returns null rather than a manager that found nothing, so a non-null result always has
    /// m_hwndBJ set.
    /// </summary>
    public static HWND_Mng GetBJWnd(string strCasinoName)
    {
      HWND_Mng bjwnd = new HWND_Mng();
      if (bjwnd.FindBJWnd(strCasinoName))
      {
        return bjwnd;
      }
      return null;
    }


    public bool SavePos()
    {
      if (m_hwndBJ == null)
      {
        return false;
      }

      Save2Reg save2Reg = new Save2Reg();
      // Size and location are packed into one string and stored under the CasWndInfo key; the
      // result is Str2Reg's.
      string strSave = save2Reg.WinSL2RegData(m_hwndBJ.Size, m_hwndBJ.Location);

      return save2Reg.Str2Reg(m_cCasWndInfo, strSave);
    }
    public bool RestorePos()
    {
      if (m_hwndBJ == null)
      {
        return false;
      }

      Save2Reg save2Reg = new Save2Reg();
      string str = save2Reg.Reg2Str(m_cCasWndInfo);

      Size size =new Size(0, 0);
      Point point = new Point(0,0);
      // The window is changed only when the saved string parses; otherwise it is left where it is.
      if (!save2Reg.RegData2WinSL(str, ref size, ref point))
      {
        return false;
      }

      m_hwndBJ.Size = size;
      m_hwndBJ.Location = point;

      return true;
    }

    public bool DefaultPos()
    {
      if (m_hwndBJ == null)
      {
        return false;
      }

      Size size = m_sizeBJWin_Def;
      // A window taller than the default keeps its height, so only the width and the (1,1)
      // location are forced.
      if (m_hwndBJ.Size.Height > size.Height)
      {
        size.Height = m_hwndBJ.Size.Height;
      }
      m_hwndBJ.Size = size;
      m_hwndBJ.Location = m_locationBJWin_Def;

      return true;
    }

    public void Set2Foreground()
    {
      if (m_hwndBJ == null)
      {
        return;
      }

      HwndInterface.ActivateWindow(m_hwndBJ.Hwnd);
    }

    /// <summary>
    /// These getters read m_hwndBJ directly and need a window found beforehand.
    /// </summary>
    public Size GetWinSize()
    {
      return m_hwndBJ.Size;
    }
    public Point GetWinLocation()
    {
      return m_hwndBJ.Location;
    }

    public int GetXSize()
    {
      Size size = GetWinSize();
      // Removes the frame widths in use, e.g. 837 - (9 + 9) = 819.
      return size.Width - (m_nXSize_FrameL + m_nXSize_FrameR);
    }
    public float GetRelSize()
    {
      int nXSize = GetXSize();
      // Scale against the 1023-pixel reference, capped at 1.0: a content width of 819 gives about
      // 0.8006, and 1200 gives 1.0.
      float fRel = (float)nXSize / cXSize_100ptc;

      if (fRel > 1.0f)
      {
        fRel = 1.0f;
      }

      return fRel;
    }
  }
}
