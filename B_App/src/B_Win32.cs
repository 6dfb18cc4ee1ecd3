/*
 * Thin wrapper over the window functions of user32.dll: top-level windows and their children,
 * their titles, class names, positions and sizes, moving and activating them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace B_Win32
{
  /// <summary>
  /// Each public method wraps one user32 call and turns its raw result into a .NET type: a List, a
  /// string, a Rectangle or a bool.
  /// </summary>
  public static class HwndInterface
  {
    /// <summary>
    /// This is the callback shape shared by EnumWindows and EnumChildWindows. Returning true asks
    /// for the next window.
    /// </summary>
    public delegate bool EnumWindowsProc(IntPtr hwnd, IntPtr lParam);

    /// <summary>
    /// Sequential layout makes this match the Win32 RECT of four 32-bit ints. Right and Bottom are
    /// edge coordinates, not a width and height.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
      public int Left, Top, Right, Bottom;
    }

    [DllImport("user32.dll")]
    private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);
    [DllImport("user32.dll")]
    private static extern bool EnumChildWindows(IntPtr hwndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);
    [DllImport("user32.dll")]
    private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    [DllImport("user32.dll")]
    private static extern int GetWindowText(IntPtr hwnd, StringBuilder lpString, int nMaxCount);
    [DllImport("user32.dll")]
    private static extern int GetClassName(IntPtr hwnd, StringBuilder lpClassName, int nMaxCount);
    [DllImport("user32.dll")]
    private static extern bool GetWindowRect(IntPtr hwnd, out RECT lpRect);
    [DllImport("user32.dll")]
    private static extern bool MoveWindow(IntPtr hwnd, int x, int y, int nWidth, int nHeight, bool bRepaint);
    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hwnd);

    /// <summary>
    /// Collects every top-level handle through a closure over the list. The callback always returns
    /// true, so enumeration runs to the last window.
    /// </summary>
    public static List<IntPtr> GetWindows()
    {
      List<IntPtr> list = new List<IntPtr>();
      EnumWindows(delegate(IntPtr hwnd, IntPtr lParam) { list.Add(hwnd); return true; }, IntPtr.Zero);
      return list;
    }

    /// <summary>
    /// EnumChildWindows also reports the children of child windows, so the list is not limited to
    /// direct children.
    /// </summary>
    public static List<IntPtr> GetChildren(IntPtr hwndParent)
    {
      List<IntPtr> list = new List<IntPtr>();
      EnumChildWindows(hwndParent, delegate(IntPtr hwnd, IntPtr lParam) { list.Add(hwnd); return true; }, IntPtr.Zero);
      return list;
    }

    /// <summary>
    /// A null title makes FindWindow match on the class name alone. It returns IntPtr.Zero when no
    /// window matches.
    /// </summary>
    public static IntPtr FindWindowByClassName(string className)
    {
      return FindWindow(className, null);
    }

    /// <summary>
    /// A title longer than the buffer is cut to fit. When the call copies nothing, the result is an
    /// empty string.
    /// </summary>
    public static string GetHwndText(IntPtr hwnd)
    {
      StringBuilder sb = new StringBuilder(1024);
      GetWindowText(hwnd, sb, sb.Capacity);
      return sb.ToString();
    }

    public static string GetHwndClassName(IntPtr hwnd)
    {
      StringBuilder sb = new StringBuilder(256);
      GetClassName(hwnd, sb, sb.Capacity);
      return sb.ToString();
    }

    /// <summary>
    /// Gives the outer frame in screen coordinates. A failed call returns Rectangle.Empty, with
    /// every field zero.
    /// </summary>
    public static Rectangle GetHwndRect(IntPtr hwnd)
    {
      RECT r;
      if (!GetWindowRect(hwnd, out r))
      {
        return Rectangle.Empty;
      }
      // FromLTRB turns edges into a size. For example, Left 100 and Right 400 give X 100 and Width
      // 300.
      return Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom);
    }

    public static bool SetHwndRect(IntPtr hwnd, Rectangle rect)
    {
      // MoveWindow takes a width and height rather than right and bottom edges. The true argument
      // asks the window to repaint.
      return MoveWindow(hwnd, rect.X, rect.Y, rect.Width, rect.Height, true);
    }

    public static bool ActivateWindow(IntPtr hwnd)
    {
      return SetForegroundWindow(hwnd);
    }
  }

  /// <summary>
  /// Every property below queries or changes the live window on each access; nothing is cached in
  /// the object.
  /// </summary>
  public class HwndObject
  {
    public HwndObject(IntPtr hwnd)
    {
      Hwnd = hwnd;
    }

    public IntPtr Hwnd { get; private set; }

    public string Text
    {
      get { return HwndInterface.GetHwndText(Hwnd); }
    }

    public string ClassName
    {
      get { return HwndInterface.GetHwndClassName(Hwnd); }
    }

    public Point Location
    {
      get { return HwndInterface.GetHwndRect(Hwnd).Location; }
      // Setting Location reads the current Size first, so a move keeps the size. The Size setter
      // likewise keeps the current Location.
      set { HwndInterface.SetHwndRect(Hwnd, new Rectangle(value, Size)); }
    }

    public Size Size
    {
      get { return HwndInterface.GetHwndRect(Hwnd).Size; }
      set { HwndInterface.SetHwndRect(Hwnd, new Rectangle(Location, value)); }
    }

    public override string ToString()
    {
      return String.Format("Hwnd : {0}\r\nText : {1}\r\nLocation : {2}\r\nSize : {3}", Hwnd, Text, Location, Size);
    }

    private static List<HwndObject> ToObjects(List<IntPtr> hwnds)
    {
      List<HwndObject> list = new List<HwndObject>();
      foreach (IntPtr hwnd in hwnds)
      {
        list.Add(new HwndObject(hwnd));
      }
      return list;
    }

    public static List<HwndObject> GetWindows()
    {
      return ToObjects(HwndInterface.GetWindows());
    }

    public static List<HwndObject> GetChildren(HwndObject parent)
    {
      return ToObjects(HwndInterface.GetChildren(parent.Hwnd));
    }

    /// <summary>
    /// When no window has that class, this returns null instead of an object around a zero handle.
    /// </summary>
    public static HwndObject GetWindowByClassName(string className)
    {
      IntPtr hwnd = HwndInterface.FindWindowByClassName(className);
      if (hwnd == IntPtr.Zero)
      {
        return null;
      }
      return new HwndObject(hwnd);
    }
  }
}
