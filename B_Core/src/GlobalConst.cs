/*
 * Process-wide switches: game type, validation, and whether ProbDis_Player spreads hit evaluation
 * over threads, how many and how often it polls.
 */
namespace B_Core
{
    public static class GlobalConst
    {
        public static Rules.GameType c_typeGame = Rules.GameType.MicroGaming_1;
        //
        public static bool m_bWithValidation = true;
        public static bool cMT = false;
        public static int cCPU_Count = 1;
        public static int cMainThreadSleep_ms = 25;

    }//class
}
