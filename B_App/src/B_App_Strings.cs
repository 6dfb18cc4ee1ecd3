/*
 * Static, publicly writable strings for user-facing messages: confirmation before acting on the
 * casino game, status while it is monitored, and instructions for when its window, buttons or game
 * variant cannot be found. CRLF pairs inside each text produce blank lines between sentences when
 * shown.
 */
using System;
using System.Windows.Forms;

namespace B_App
{
    public static class B_App_Strings
    {
        /// <summary>
        /// Worded as a yes/no question, so it fits a confirmation prompt before a button press is
        /// passed to the casino game.
        /// </summary>
        public static string STR_MainInfo_01 = "Casino game reacts on pressing this button\r\n in the same way as by pressing the buttons from the casino window.\r\n\r\nDo you want to proceed?";
        public static string STR_MainInfo_02 = "Now the application is monitoring the game from the casino window.\r\n\r\nThe buttons from the casino appear also in the application.\r\n\r\nCasino game reacts on pressing these buttons in the same way as by pressing the buttons from the casino window.";
        /// <summary>
        /// This part ends with a space and the next part starts with one, so any text placed
        /// between them stays separated by spaces.
        /// </summary>
        public static string STR_MainInfo_03a = "Blackjack window from casino ";
        public static string STR_MainInfo_03b = " cannot be found !!!";

        /// <summary>
        /// Lists every setup step at once: hidden toolbars and status bar, maximum browser height,
        /// and the right game selected.
        /// </summary>
        public static string STR_GameListener_01 = "Cannot initialize.\r\n\r\nPlease disable all toolbars and status bar in your browser.\r\nSet max possible height for the browser window.\r\nBe sure you selected 'Classic Blackjack Gold' game.\r\nAfter that try again.\r\n\r\nWe recommend using the latest version of Internet Explorer or Google Chrome or Firefox.";
        public static string STR_GameListener_02 = "Can not find the 'Deal' button in the casino window.\r\nPlease finish the last game and then press again the 'Start' button in the Application.";
        public static string STR_GameListener_03 = "Place bets or press the 'Rebet' button in the casino window.\r\nAfter that press again the 'Start' button in the Application.";
        public static string STR_GameListener_04 = "Please select 'Classic Blackjack Gold' game.\r\n(Single hand)";
        public static string STR_GameListener_05 = "Please select the Single-hand-Version of 'Classic Blackjack Gold' game";
    }
}
