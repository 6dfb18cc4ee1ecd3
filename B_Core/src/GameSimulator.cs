/*
 * Simulates many hands of blackjack and logs the money result. Go sets the split-simulation flag,
 * then Go_LowL loads the rules and the saved opening actions and calls GoOne once per hand while
 * keeping running totals, minimums and day and month summaries. GoOne rebuilds the shoe and deals.
 * GoPlayer then picks moves from the saved table or a fresh ProbDis_Player estimate, the dealer
 * draws to 17, and WinLos scores each hand. The log file is rewritten on every write. A check list
 * of per-hand lines builds up in m_listCheck and is written to a second file at the end, so
 * Go_LowL must run before any hand is played.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace B_Core
{
    public class GameSimulator : Game
    {
        /// <summary>
        /// Summaries treat 1500 hands as a day and 30000 hands, that is 20 days, as a month. Twice
        /// the month figure, 60000, also caps the check list.
        /// </summary>
        const int cHandsPerDay = 1500;
        const int cHandsPerMonth = 30000;
        private List<string> m_listCheck = null;

        private string m_strLogFile = @"C:\Temp\SimLog.txt";
        private string m_strCheckFile = @"C:\Temp\Check SimLog.txt";
        private string m_strLogFilePath = @"C:\Temp\";

        /// <summary>
        /// Null when the saved table could not be read; GoPlayer then works out every move from
        /// ProbDis_Player.
        /// </summary>
        private SavedPlayerActions m_spa = null;
        /// <summary>
        /// When set, every hand starts from GetCard(2) twice for the player and GetCard(7) for the
        /// dealer instead of a random deal, and the file names get a "Split " prefix.
        /// </summary>
        private bool m_bSplitSim = false;

        public GameSimulator() : base()
        {

        }


        /// <summary>
        /// Name is "&lt;type&gt; &lt;hands, 6 digits&gt; &lt;year&gt;.&lt;month&gt;.&lt;day&gt;
        /// &lt;hour&gt;-&lt;minute&gt;-&lt;second&gt; &lt;nIdx&gt;.txt", without zero padding in
        /// the date and time parts. For example, 30000 hands and nIdx 2 give "… 030000 … 2.txt".
        /// The check file uses the same name with "Check " in front, in the same directory.
        /// </summary>
        private void MakeLogFileName(int nMaxHands, int nIdx)
        {
            string strCount = String.Format("{0:000000}", nMaxHands);
            DateTime dtNow = DateTime.Now;
            string strDay = String.Format("{0}.{1}.{2}", dtNow.Year, dtNow.Month, dtNow.Day);
            string strHMS = String.Format("{0}-{1}-{2}", dtNow.Hour, dtNow.Minute, dtNow.Second);
            string strLogFile = "";

            strLogFile = String.Format("{0} {1} {2} {3}.txt", strCount, strDay, strHMS, nIdx.ToString());
            strLogFile = m_rules.m_type.ToString() + " " + strLogFile;
            if (m_bSplitSim)
                strLogFile = "Split " + strLogFile;

            m_strLogFile = "";
            m_strLogFile += m_strLogFilePath;
            m_strLogFile += strLogFile;

            m_strCheckFile = "";
            m_strCheckFile += m_strLogFilePath;
            m_strCheckFile += "Check ";
            m_strCheckFile += strLogFile;
        }
        /// <summary>
        /// Hand number is i+1 padded to five digits. The percentage is win / money * 100; for
        /// example, -12.5 on 1000 staked prints -1.25000000 %.
        /// </summary>
        private string GetInfo(double dMoneyAll, double dWinAll, int i)
        {
            string str = "";

            str += String.Format("{0:00000}",i+1);
            str += " Win/Money: ";
            str += "\t";
            str += String.Format("{0,3:0.00}", dWinAll);
            str += " / ";
            str += String.Format("{0,3:0.00}", dMoneyAll);
            str += " = ";
            str += String.Format("{0:0.00000000}", (dWinAll / dMoneyAll) * 100.0);
            str += " %";

            return str;
        }

        /// <summary>
        /// Rereads the whole existing log as ASCII, appends the new line plus CRLF and writes
        /// everything back through OpenWrite. The content only grows, so the rewrite covers the old
        /// bytes. Each call costs time in proportion to the file size, and characters outside ASCII
        /// come out as '?'. All exceptions are caught and ignored, so a logging failure never stops
        /// the simulation.
        /// </summary>
        public void WriteToLogFile(string str, bool bWithDateTime)
        {
            try 
	        {	
                string str2Write = "";

                if(System.IO.File.Exists(m_strLogFile))
                {
                    System.IO.FileStream infile = System.IO.File.OpenRead(m_strLogFile);

                    int nChars = (int)infile.Length;
                    System.Byte[] utf8vals = new System.Byte[nChars];
                    infile.Read(utf8vals, 0, utf8vals.Length);
                    str2Write += System.Text.Encoding.ASCII.GetString(utf8vals);

                    infile.Close();
                }

                if (bWithDateTime)
                {
                    str2Write += DateTime.Now.ToString() + " : ";
                }
                str2Write += str;
                str2Write += "\r\n";

                System.IO.FileStream outfile = System.IO.File.OpenWrite(m_strLogFile);
                System.Byte[] utf8Write = System.Text.Encoding.ASCII.GetBytes(str2Write);

                outfile.Write(utf8Write, 0, utf8Write.GetLength(0));
                outfile.Close();
	        }
	        catch(System.Exception)
	        {
	        }
        }

        /// <summary>
        /// Line format is player cards, then D, S or N for double, split or neither, then dealer
        /// cards, then "MW;" with the running money and win totals. The split-plus-double "Error"
        /// entry is added before the size cap is checked, so it is never dropped.
        /// </summary>
        private void Add2CheckList(Cards cardsPlayer, Cards cardsDealer, bool bSplit, bool bDouble, double dMoneyAll_Temp, double dWinAll_Temp)
        {
            if (bSplit && bDouble)
            {
                m_listCheck.Add("Error");
                return;
            }

            if(m_listCheck.Count >= cHandsPerMonth*2)
                return;


            string strAdd = "";
            strAdd += cardsPlayer.GetCardsInfoStr(false, false);
            if (bDouble)
            {
                strAdd += "D;";
            }
            else if (bSplit)
            {
                strAdd += "S;";
            }
            else
            {
                strAdd += "N;";
            }
            strAdd += cardsDealer.GetCardsInfoStr(false, false);

            strAdd += "MW;";
            strAdd += dMoneyAll_Temp.ToString();
            strAdd += ";";
            strAdd += dWinAll_Temp.ToString();
            strAdd += ";";

            m_listCheck.Add(strAdd);
        }

        /// <summary>
        /// Runs once per simulation from Go_LowL. All entries are joined with CRLF and written to
        /// the check file in one go.
        /// </summary>
        private void WriteCheckList()
        {
            string strAdd = null;
            foreach (string s in m_listCheck)
            {
                strAdd += s;
                strAdd += "\r\n";
            }

            
            System.IO.FileStream outfile = System.IO.File.OpenWrite(m_strCheckFile);
            System.Byte[] utf8 = System.Text.Encoding.ASCII.GetBytes(strAdd);
            outfile.Write(utf8, 0, utf8.GetLength(0));
            outfile.Close();
            
        }

        /// <summary>
        /// Plays one player hand in place, drawing from cards2Hit. The saved table is asked first;
        /// ActPl.Error from it means no entry, and ProbDis_Player then decides. Hit draws and asks
        /// again. DoDouble draws one card, sets bDouble and stops. Split moves the second card to
        /// cardsPlayer_S. If m_bHit_SplitAces is false, both hands get one card and play ends;
        /// otherwise the first hand continues without split or double. After the loop, the split
        /// hand is played by a recursive call with both options off.
        /// </summary>
        private static void GoPlayer(SavedPlayerActions spa, Rules rules, Cards cardsPlayer, Cards cards2Hit, Cards cardsDealer, bool bSplitAllowed, ref Cards cardsPlayer_S, bool bDoubleAllowed,ref bool bDouble)
        {
            ActPl actPl = ActPl.Error;
            ProbDis_Player_LowL pdp = null;
            // Callers can rely on a null cardsPlayer_S meaning no split took place on this hand.
            cardsPlayer_S = null;


            if (spa != null)
            {
                actPl = spa.GetSavedAction(rules.m_type, cardsPlayer, cards2Hit, cardsDealer);
            }


            if (actPl == ActPl.Error)
            {
                pdp = new ProbDis_Player(rules, cardsPlayer, cards2Hit, cardsDealer);
                pdp.m_bSplitAllowed = bSplitAllowed;
                pdp.m_bDoubleAllowed = bDoubleAllowed;
                actPl = pdp.GetBestAction();
            }



            while (actPl != ActPl.Stay)
            {
                switch (actPl)
                {
                    case ActPl.Hit:
                        cardsPlayer.Add(cards2Hit.GetACard());
                        pdp = new ProbDis_Player(rules, cardsPlayer, cards2Hit, cardsDealer);
                        pdp.m_bSplitAllowed = bSplitAllowed;
                        pdp.m_bDoubleAllowed = bDoubleAllowed;
                        actPl = pdp.GetBestAction();
                        break;

                    case ActPl.DoDouble:
                        cardsPlayer.Add(cards2Hit.GetACard());
                        actPl = ActPl.Stay;
                        bDouble = true;
                        break;
                    
                    case ActPl.Split:
                        cardsPlayer_S = Split_LowL(cardsPlayer);

                        // This rule flag is consulted on every split here, whatever the rank of
                        // the pair.
                        if (rules.m_bHit_SplitAces == false)
                        {
                            cardsPlayer.Add(cards2Hit.GetACard());
                            cardsPlayer_S.Add(cards2Hit.GetACard());
                            actPl = ActPl.Stay;
                        }
                        else
                        {
                            pdp = new ProbDis_Player(rules, cardsPlayer, cards2Hit, cardsDealer);
                            bSplitAllowed = false;
                            bDoubleAllowed = false;
                            pdp.m_bSplitAllowed = bSplitAllowed;
                            pdp.m_bDoubleAllowed = bDoubleAllowed;
                            actPl = pdp.GetBestAction();
                        }
                        break;

                    // A computed Error ends play at once and leaves the hand as it stands; the
                    // split hand, if any, is not played on.
                    case ActPl.Error:
                        return;
                }
            }

            // Split and double are both false for the second hand, so the recursion goes only one
            // level deep.
            if (rules.m_bHit_SplitAces && cardsPlayer_S != null)
            {
                bool bSplitAllowed_S = false;
                Cards cardsPlayer_S_Split = null;
                bool bDoubleAllowed_S = false;
                bool bDouble_S = false;

                GoPlayer(spa, rules,
                    cardsPlayer_S, cards2Hit, cardsDealer,
                    bSplitAllowed_S, ref cardsPlayer_S_Split,
                    bDoubleAllowed_S, ref bDouble_S);
            }
        }

        /// <summary>
        /// Draws from the shared shoe while CalcSumMyCards stays below 17. For example, a 6 drawing
        /// a 10 reaches 16 and draws again.
        /// </summary>
        private void GoDealer()
        {
            int n_Sum_Dealer = ProbDis_LowL.CalcSumMyCards(m_cardsDealer);
            while (17 > n_Sum_Dealer)
            {
                m_cardsDealer.Add(m_cards2Hit.GetACard());
                n_Sum_Dealer = ProbDis_LowL.CalcSumMyCards(m_cardsDealer);
            }
        }

        /// <summary>
        /// Scores a hand from the sums as the code reads them. Player 0 loses the stake whatever
        /// the dealer has. Player 22 pushes against a dealer 22 and otherwise wins m_dBJ_odd times
        /// the stake. Otherwise the higher sum wins. For example, 20 against 18 with stake 2
        /// returns +2, and 22 with m_dBJ_odd 1.5 and stake 1 returns +1.5.
        /// </summary>
        private double WinLos(int SumPlayer,int SumDealer, double dMoney)
        {
            double dRet = 0;

            if (0 == SumPlayer)
            {
                dRet = -1.0 * dMoney;
            }
            else if (22 == SumPlayer)
            {
                if (22 == SumDealer)
                {
                    dRet = 0;
                }
                else
                {
                    dRet = m_rules.m_dBJ_odd * dMoney;
                }
            }
            else if (SumPlayer > SumDealer)
            {
                dRet = dMoney;
            }
            else if (SumPlayer == SumDealer)
            {
                dRet = 0;
            }
            else if (SumPlayer < SumDealer)
            {
                dRet = -1.0 * dMoney;
            }

            return dRet;
        }

        /// <summary>
        /// bPlayer only labels the log line, telling whether the check ran after the player's or
        /// the dealer's turn. With bRepair, the shoe is rebuilt and every hand removed from it
        /// again, and the recount decides the result; GoOne ignores that result.
        /// </summary>
        private bool CardCountOK(bool bPlayer, Cards cardsPlayer_S, bool bInform, bool bRepair)
        {
            if (CardCountOK_LowL(cardsPlayer_S) == false)
            {
                if (bInform)
                {
                    string str2Write = "Error: No Cards ??? " + bPlayer.ToString() + "\r\n";
                    str2Write += "Player : ";
                    str2Write += m_cardsPlayer.GetCardsInfoStr(false, false);
                    str2Write += "\r\n";

                    if (cardsPlayer_S != null)
                    {
                        str2Write += "Player_S : ";
                        str2Write += cardsPlayer_S.GetCardsInfoStr(false, false);
                        str2Write += "\r\n";
                    }

                    str2Write += "Dealer : ";
                    str2Write += m_cardsDealer.GetCardsInfoStr(false, false);
                    str2Write += "\r\n";
                    str2Write += "Unused : ";
                    str2Write += m_cards2Hit.GetCardsInfoStr(false, false);
                    str2Write += " Count : " + m_cards2Hit.Count() + "\r\n";

                    WriteToLogFile(str2Write, true);
                }

                if (bRepair)
                {
                    Shuffle();

                    if (m_cards2Hit.RemoveCards(m_cardsPlayer) == false)
                    {
                        return false;
                    }

                    if (cardsPlayer_S != null)
                    {
                        if (m_cards2Hit.RemoveCards(cardsPlayer_S) == false)
                        {
                            return false;
                        }
                    }

                    if (m_cards2Hit.RemoveCards(m_cardsDealer) == false)
                    {
                        return false;
                    }

                    return CardCountOK_LowL(cardsPlayer_S);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Aces (m_valueBJ 11) count as 1, so this is the lowest possible total. It reports true
        /// when that total passes 21 before the last card, meaning a card was drawn after the hand
        /// was already over 21. For example, 10, 9, 5, 2 reaches 24 at the third of four cards and
        /// returns true. 10, 9, 5 passes 21 only at its last card and returns false.
        /// </summary>
        private bool PlayerOverBust(Cards cardsPlayer, bool bInform)
        {
            if (cardsPlayer == null)
                return false;

            int nSum = 0;
            int nCC = 0;

            foreach (Card card in cardsPlayer.m_listCards)
            {
                nCC++;

                if (11 == card.m_valueBJ)
                    nSum += 1;
                else
                    nSum += card.m_valueBJ;

                if (nSum > 21 && nCC < cardsPlayer.m_listCards.Count)
                {
                    if (bInform)
                    {
                        string str2Write = "Error: Player-OverBust ??? \r\n";
                        str2Write += "Player : ";
                        str2Write += cardsPlayer.GetCardsInfoStr(false, false);
                        str2Write += "\r\n";
                        WriteToLogFile(str2Write, true);
                    }

                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Each hand uses a brand-new shoe, so no hand depends on earlier ones. dMoney comes back
        /// to the caller as the stake: 1, or 2 after a split or a double. The return value is the
        /// net win or loss for this hand.
        /// </summary>
        private double GoOne(ref double dMoney, double dMoneyAll_Temp, double dWinAll_Temp)
        {
            m_strLog = "";

            bool bDouble = false;
            double dWinLos = 0;

            // Deal
            Shuffle();

            if (m_bSplitSim)
            {
                m_cardsPlayer = new Cards();
                m_cardsDealer = new Cards();

                m_cardsPlayer.Add(m_cards2Hit.GetCard(2));
                m_cardsPlayer.Add(m_cards2Hit.GetCard(2));
                m_cardsDealer.Add(m_cards2Hit.GetCard(7));
            }
            else
            {
                Deal();
            }



            int nSumPlayer = 0;
            int nSumPlayer_S = 0;
            int nSumDealer = 0;
            Cards cardsPlayer_S = null;
            bool bSplitAllowed = true;
            bool bDoubleAllowed = true;

            GoPlayer(m_spa, m_rules,
                        m_cardsPlayer, m_cards2Hit, m_cardsDealer,
                        bSplitAllowed, ref cardsPlayer_S,
                        bDoubleAllowed, ref bDouble);

            
            CardCountOK(true, cardsPlayer_S, true, true);
            PlayerOverBust(m_cardsPlayer, true);
            PlayerOverBust(cardsPlayer_S, true);


            dMoney = 1.0;
            if (cardsPlayer_S != null)
                dMoney += 1.0;
            else if (bDouble)
                dMoney += 1.0;

            // Vergleich
            nSumPlayer = ProbDis_LowL.GetSum(m_cardsPlayer, (cardsPlayer_S == null) ? false : true);
            nSumPlayer_S = 0;
            if (cardsPlayer_S != null)
                nSumPlayer_S = ProbDis_LowL.GetSum(cardsPlayer_S, true);
            if (cardsPlayer_S != null)
            {
                if (22 == nSumPlayer)
                    nSumPlayer = 21;

                if (22 == nSumPlayer_S)
                    nSumPlayer_S = 21;
            }



            // The dealer plays on every hand, even when the player's sum is 0.
            GoDealer();
            
            CardCountOK(false, cardsPlayer_S, true, true);

            nSumDealer = ProbDis_LowL.GetSum(m_cardsDealer, false);

            if (cardsPlayer_S == null)
            {
                dWinLos = WinLos(nSumPlayer, nSumDealer, dMoney);

                Add2CheckList(m_cardsPlayer, m_cardsDealer, false, bDouble, dMoneyAll_Temp + dMoney, dWinAll_Temp + dWinLos);
            }
            else
            {
                // Each split half carries stake 1 (dMoney / 2). The first check entry shows the
                // totals after only the first half; the second shows them after both halves.
                dWinLos = WinLos(nSumPlayer, nSumDealer, dMoney / 2.0);

                Add2CheckList(m_cardsPlayer, m_cardsDealer, true, bDouble, dMoneyAll_Temp + (dMoney / 2.0), dWinAll_Temp + dWinLos);

                dWinLos += WinLos(nSumPlayer_S, nSumDealer, dMoney / 2.0);

                Add2CheckList(cardsPlayer_S, m_cardsDealer, true, bDouble, dMoneyAll_Temp + dMoney, dWinAll_Temp + dWinLos);
            }



            return dWinLos;
        }

        /// <summary>
        /// Cards.sRndType is static, so setting it affects every Cards built afterwards: nIdx 1 to
        /// 3 is used as is, and anything else falls back to 1. The progress interval is nMaxHands /
        /// 100 clamped to 10..100. For example, 500 hands give 10, 5000 give 50 and 30000 give 100.
        /// </summary>
        private void Go_LowL(Rules.GameType type, int nMaxHands, int nIdx)
        {
            m_rules = new Rules(type);
            m_spa = SavedPlayerActions.LoadActions(m_rules.m_type);
            m_listCheck = new List<string>();

            // Nur Test
            if (1 <= nIdx && nIdx <= 3)
            {
                Cards.sRndType = nIdx;
            }
            else
            {
                Cards.sRndType = 1;
            }
            double dMoney = 0;
            double dMoneyAll = 0;
            double dWinLos = 0;
            double dWinAll = 0;
            double dWinAll_Old = 0;
            // 1000000 marks "no minimum yet". dDayMin keeps it when fewer than 1500 hands are run.
            double dDayMin = 1000000;
            double dDayMin2 = 1000000;
            double dAllTimeMin = 1000000;
            double dLoseDayChain = 0;
            double dLoseDayChain_Temp = 0;
            string str2Print = "";

            int nDays = 0;

            int nAnz2Print = (nMaxHands / 100);
            if (nAnz2Print < 10)
                nAnz2Print = 10;
            if (nAnz2Print > 100)
                nAnz2Print = 100;

            MakeLogFileName(nMaxHands, nIdx);
            // Removes any earlier log under the same name, so the first WriteToLogFile starts a
            // new file.
            System.IO.File.Delete(m_strLogFile);
            WriteToLogFile(GlobalFunc.AssemblyVersion + " --- Start --- UseRNGCrypto=" + Cards.cUseRNGCrypto.ToString(), true);

            for (int i = 0; i < nMaxHands; i++)
            {
                // GoOne is given the totals from before this hand, so its check entries can show
                // totals that include this hand.
                dWinLos = GoOne(ref dMoney, dMoneyAll, dWinAll);

                // From here dMoneyAll holds the total staked and dWinAll the net result. The day,
                // minimum and chain figures all follow dWinAll.
                dMoneyAll += dMoney;
                dWinAll += dWinLos;

                if (dWinAll < dAllTimeMin)
                {
                    dAllTimeMin = dWinAll;
                }

                // Measured from the last day boundary after every hand, so dDayMin2 records the
                // lowest point inside a day, while dDayMin only looks at day ends.
                double dDayWin = dWinAll - dWinAll_Old;
                if (dDayMin2 > dDayWin)
                {
                    dDayMin2 = dDayWin;
                }

                if ((i + 1) % nAnz2Print == 0)
                {
                    str2Print = GetInfo(dMoneyAll, dWinAll, i);
                    WriteToLogFile(str2Print, true);
                }

                if ((i + 1) % cHandsPerDay == 0)
                {
                    nDays++;
                    double dDayWin_Temp = dWinAll - dWinAll_Old;
                    if (dDayMin > dDayWin_Temp)
                    {
                        dDayMin = dDayWin_Temp;
                    }
                    // Consecutive losing days are added up, and a day at or above zero resets the
                    // chain. For example, days -5, -3, +1, -10 give chains -8 and then -10, so -10
                    // is kept.
                    if (dDayWin_Temp >= 0.0)
                    {
                        dLoseDayChain_Temp = 0.0;
                    }
                    else
                    {
                        dLoseDayChain_Temp += dDayWin_Temp;
                        if (dLoseDayChain_Temp < dLoseDayChain)
                        {
                            dLoseDayChain = dLoseDayChain_Temp;
                        }
                    }
                    str2Print = "";
                    str2Print += "----------------------------------------------------------------\r\n";
                    str2Print += nDays.ToString() + ". Day Win : ";
                    str2Print += String.Format("{0,3:0.00}", dWinAll - dWinAll_Old);
                    str2Print += " / Day Min: ";
                    str2Print += String.Format("{0,3:0.00}", dDayMin);
                    str2Print += " / Day Min2: ";
                    str2Print += String.Format("{0,3:0.00}", dDayMin2);
                    str2Print += " / LoseDayChain: ";
                    str2Print += String.Format("{0,3:0.00}", dLoseDayChain);
                    str2Print += " / All Time Min: ";
                    str2Print += String.Format("{0,3:0.00}", dAllTimeMin);
                    str2Print += "\r\n";
                    str2Print += "----------------------------------------------------------------\r\n";

                    // Every 30000 hands (20 days) a month ends and nDays starts again from 0.
                    if ((i + 1) % cHandsPerMonth == 0)
                    {
                        str2Print += "End of Month\r\n";
                        str2Print += "----------------------------------------------------------------\r\n";

                        nDays = 0;
                    }

                    WriteToLogFile(str2Print, false);
                    // Updated only after the day summary, so the next day is measured from here.
                    dWinAll_Old = dWinAll;
                }

            }

            // Final line reports the totals over all nMaxHands hands.
            str2Print = GetInfo(dMoneyAll, dWinAll, nMaxHands - 1);
            WriteToLogFile(str2Print, true);

            str2Print = "-- End -- \r\n" + "UseRNGCrypto=" + Cards.cUseRNGCrypto.ToString() + " \r\n";
            str2Print += "Day Min2: ";
            str2Print += String.Format("{0,3:0.00}", dDayMin2);
            str2Print += " / LoseDayChain: ";
            str2Print += String.Format("{0,3:0.00}", dLoseDayChain);
            str2Print += " / All Time Min: ";
            str2Print += String.Format("{0,3:0.00}", dAllTimeMin);
            str2Print += "\r\n";
            WriteToLogFile(str2Print, true);

            // Check list is written once and then replaced, so a later run starts empty.
            WriteCheckList();
            m_listCheck = new List<string>();
        }

        /// <summary>
        /// m_bSplitSim must be set before Go_LowL, because both the file name and every deal read
        /// it.
        /// </summary>
        public void Go(Rules.GameType type, int nMaxHands, int nIdx, bool bSplitSim)
        {
            m_bSplitSim = bSplitSim;
            Go_LowL(type, nMaxHands, nIdx);
        }
    }
}
