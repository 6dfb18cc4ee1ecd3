/*
 * Runs the stub casino as a separate mono process per test and checks HWND_Mng and GameListener
 * against it: Casino finds the window by a unique title and sends commands, reading back the one
 * table line each accepted command prints. The tests move and resize the window, then check that
 * the listener reads the dealt cards and advises as a fresh ProbDis_Player does.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using B_App;
using B_Core;
using Xunit;

namespace B.Tests
{
    /// <summary>
    /// Runs the stand-in casino (stubs/Casino) under its own title and talks to it through its
    /// standard input and output.
    /// </summary>
    public sealed class Casino : IDisposable
    {
        private readonly Process m_process;
        /// <summary>
        /// A random suffix keeps GetBJWnd from matching a window left by another run.
        /// </summary>
        public readonly string m_strTitle = "Casino Test " + Guid.NewGuid().ToString("N").Substring(0, 8);
        public string m_strLastLine;

        public Casino()
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Casino.exe") + "\" \"" + m_strTitle + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            m_process = Process.Start(psi);
            // The stub prints a table line from its constructor, so this read waits for it to
            // start; null means it exited, and its error output is thrown.
            m_strLastLine = m_process.StandardOutput.ReadLine();
            if (m_strLastLine == null) throw new InvalidOperationException(m_process.StandardError.ReadToEnd());
            Thread.Sleep(1000);
            Find();
        }

        /// <summary>
        /// The window as HWND_Mng finds it by title, waiting up to ten seconds for it to show.
        /// </summary>
        public HWND_Mng Find()
        {
            HWND_Mng hwndMng = HWND_Mng.GetBJWnd(m_strTitle);
            for (int i = 0; i < 100 && hwndMng == null; i++)
            {
                Thread.Sleep(100);
                hwndMng = HWND_Mng.GetBJWnd(m_strTitle);
            }
            return hwndMng;
        }

        /// <summary>
        /// Sends deal, hit, stand or rebet and returns the table line it prints, such as
        /// "Hit | Dealer 6r | Player 8b Kr (18) | ".
        /// </summary>
        public string Do(string strCmd)
        {
            m_process.StandardInput.WriteLine(strCmd);
            m_process.StandardInput.Flush();
            // Reads one line, but the stub prints only for a command that fits its state, so an
            // ignored command would block here; the sleep lets the window repaint before it is
            // read.
            m_strLastLine = m_process.StandardOutput.ReadLine();
            Thread.Sleep(700);
            return m_strLastLine;
        }

        public void Dispose()
        {
            if (!m_process.HasExited) m_process.Kill();
            m_process.WaitForExit();
        }
    }

    public class CasinoTests
    {
        [Fact]
        public void WindowIsFoundByTitleAndKeepsItsPosition()
        {
            using (Casino casino = new Casino())
            {
                Assert.Null(HWND_Mng.GetBJWnd("No Such Casino Title"));
                HWND_Mng hwndMng = casino.Find();
                Assert.NotNull(hwndMng);
                // At 1041 wide the stub's scale is (1041 - 18) / 1023 = 1.0.
                Assert.Equal(new Size(1041, 798), hwndMng.GetWinSize());
                Assert.Equal(1.0f, hwndMng.GetRelSize());

                hwndMng.m_hwndBJ.Location = new Point(40, 30);
                Thread.Sleep(500);
                Assert.True(hwndMng.DefaultPos());
                Thread.Sleep(500);
                Assert.Equal(new Point(1, 1), hwndMng.GetWinLocation());
                // DefaultPos is expected to shrink the window to 837 wide, which the stub scales
                // by (837 - 18) / 1023, about 0.8.
                Assert.Equal(837, hwndMng.GetWinSize().Width);

                Assert.True(hwndMng.SavePos());
                hwndMng.m_hwndBJ.Location = new Point(50, 60);
                Thread.Sleep(500);
                Assert.Equal(new Point(50, 60), hwndMng.GetWinLocation());
                Assert.True(hwndMng.RestorePos());
                Thread.Sleep(500);
                Assert.Equal(new Point(1, 1), hwndMng.GetWinLocation());
                Assert.Equal(837, hwndMng.GetWinSize().Width);
            }
        }

        private static int Rank(string strCard)
        {
            // Drops the colour letter and maps A, J, Q, K to 11 to 14: "Kr" gives 14, "10b" gives
            // 10.
            int nIdx = Array.IndexOf(new string[] { "A", "J", "Q", "K" }, strCard.Substring(0, strCard.Length - 1));
            return nIdx >= 0 ? 11 + nIdx : int.Parse(strCard.Substring(0, strCard.Length - 1));
        }

        /// <summary>
        /// Checks that the listener read the table line's hand and advises as ProbDis_Player does.
        /// </summary>
        private static void AssertReadAndAdvised(GameListener listener, string strLine)
        {
            ActPl action = listener.Listen();
            string[] parts = strLine.Split('|');
            // For "Hit | Dealer 6r | Player 8b Kr (18) | " the parts are state, dealer, player and
            // result; word 0 of each hand is its label.
            string[] strDealer = parts[1].Trim().Split(' ');
            string[] strPlayer = parts[2].Trim().Split(' ');
            // Face cards count 10, but Min would also turn an ace (11) into 10, so the next line
            // restores it: "Kr" gives 10, "Ar" gives 11.
            int nDealer = Math.Min(10, Rank(strDealer[1]));
            if (Rank(strDealer[1]) == 11) nDealer = 11;

            Game_TestOrListen tol = listener.GetTOL();
            Assert.Equal(nDealer, tol.GetDealersCards().m_listCards[0].m_valueBJ);
            Cards player = tol.GetPlayersCards();
            Assert.Equal(strPlayer.Length - 2, player.Count());
            for (int i = 0; i < player.Count(); i++)
            {
                Assert.Equal(Rank(strPlayer[i + 1]), player.m_listCards[i].m_value);
            }

            Game game = tol.m_game;
            ProbDis_Player pdp = new ProbDis_Player(game.m_rules, new Cards(game.m_cardsPlayer), new Cards(game.m_cards2Hit), new Cards(game.m_cardsDealer));
            Assert.Equal(pdp.GetBestAction(), action);
        }

        [Fact]
        public void ListenerReadsTheDealtHandAndAdvises()
        {
            using (Casino casino = new Casino())
            {
                GameListener listener = new GameListener(casino.Find(), SavedPlayerActions.LoadActions(GlobalConst.c_typeGame));
                Assert.Null(listener.Init());
                Assert.Equal(new Point(535, 739), listener.GetPosRDH());

                AssertReadAndAdvised(listener, casino.Do("deal"));
                string strLine = casino.Do("hit");
                // A hit may bust and end the round, and the stub ignores stand outside the Hit
                // state, which would block Do, so stand is sent only while the line still starts
                // with Hit.
                if (strLine.StartsWith("Hit"))
                {
                    AssertReadAndAdvised(listener, strLine);
                    casino.Do("stand");
                }
                // Once the round has ended by bust or stand, Listen is expected to give Error and
                // mark the game GameOver.
                Assert.Equal(ActPl.Error, listener.Listen());
                Assert.Equal(Game.InGame.GameOver, listener.GetTOL().m_game.m_ingame);
            }
        }

        [Fact]
        public void ListenerFollowsTheDefaultPosition()
        {
            using (Casino casino = new Casino())
            {
                HWND_Mng hwndMng = casino.Find();
                hwndMng.DefaultPos();
                Thread.Sleep(1000);
                // Built after the move, so Init reads the table at the smaller scale, with no
                // saved actions.
                GameListener listener = new GameListener(hwndMng, null);
                Assert.Null(listener.Init());
                AssertReadAndAdvised(listener, casino.Do("deal"));
            }
        }

        [Fact]
        public void StartNeedsTheDealButton()
        {
            using (Casino casino = new Casino())
            {
                casino.Do("deal");
                GameListener listener = new GameListener(casino.Find(), null);
                // With the Hit image at the RDH point Init refuses with one message, and after
                // stand, with the Rebet image showing, with another.
                Assert.Equal(B_App_Strings.STR_GameListener_02, listener.Init());
                casino.Do("stand");
                listener = new GameListener(casino.Find(), null);
                Assert.Equal(B_App_Strings.STR_GameListener_03, listener.Init());
            }
        }
    }
}
