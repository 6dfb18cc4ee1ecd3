/*
 * Keeps short strings in the current user's registry, under one subkey of the program's own, and
 * packs a window's size and location into one such string ("width;height;x;y"). Mono keeps the
 * registry in a file of the user's.
 */
using System;
using System.Drawing;
using Microsoft.Win32;

namespace B_App
{
  public class Save2Reg
  {
    private const string cRegSubKey = @"Software\B_App";

    public string WinSL2RegData(Size size, Point location)
    {
      return String.Format("{0};{1};{2};{3}", size.Width, size.Height, location.X, location.Y);
    }

    public bool RegData2WinSL(string str, ref Size size, ref Point location)
    {
      if (String.IsNullOrEmpty(str))
      {
        return false;
      }
      string[] parts = str.Split(';');
      int[] n = new int[4];
      if (parts.Length != n.Length)
      {
        return false;
      }
      for (int i = 0; i < n.Length; i++)
      {
        if (!Int32.TryParse(parts[i], out n[i]))
        {
          return false;
        }
      }
      size = new Size(n[0], n[1]);
      location = new Point(n[2], n[3]);
      return true;
    }

    public bool Str2Reg(string key, string value)
    {
      try
      {
        using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(cRegSubKey))
        {
          regKey.SetValue(key, value);
        }
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    public string Reg2Str(string key)
    {
      using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(cRegSubKey))
      {
        if (regKey == null)
        {
          return null;
        }
        return regKey.GetValue(key) as string;
      }
    }
  }
}
