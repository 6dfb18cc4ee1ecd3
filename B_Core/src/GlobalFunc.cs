/*
 * Helpers shared across the program: one static stopwatch for timing a run, the executing
 * assembly's version string, and that assembly's directory with a trailing backslash.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace B_Core
{
    public static class GlobalFunc
    {
        #region Stopwatch

        /// <summary>
        /// Shared by all callers. StopWatch_Start must run before either stop method, which
        /// otherwise finds it null.
        /// </summary>
        private static System.Diagnostics.Stopwatch cStopWatch = null;

        public static void StopWatch_Start()
        {
            cStopWatch = new System.Diagnostics.Stopwatch();
            cStopWatch.Start();
        }

        /// <summary>
        /// Shows hours, minutes, seconds and milliseconds. TimeSpan.Hours excludes whole days, so a
        /// 25-hour span prints as 01:00:00.000.
        /// </summary>
        public static string StopWatch_Str(TimeSpan ts)
        {
            return String.Format("{0:00}:{1:00}:{2:00}.{3:000}",
                ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds);
        }

        public static string StopWatch_Stop_Str()
        {
            cStopWatch.Stop();
            return StopWatch_Str(cStopWatch.Elapsed);
        }

        public static void StopWatch_Stop_MB()
        {
            MessageBox.Show(StopWatch_Stop_Str());

        }//StopWatch_Stop_MB



        #endregion Stopwatch

        #region Version

        public static string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }//get
        }//AssemblyVersion

        #endregion Version

        #region GetAppDir

        /// <summary>
        /// Appends the separator so callers can concatenate a file name directly.
        /// </summary>
        public static string GetAppDir()
        {
            string str = Assembly.GetExecutingAssembly().Location;
            str = System.IO.Path.GetDirectoryName(str);
            str += "\\";
            return str;
        }//GetAppDir


        #endregion GetAppDir



    }//clas GlobalFunc
}//namespace B_Core
