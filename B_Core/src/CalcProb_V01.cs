/*
 * Enumerates every starting blackjack situation of two player cards and one dealer up-card,
 * weights each by how many deals produce it for the configured deck count, and works out the best
 * player action and its outcome comparison for each one. CalcIt_ProgressDlg hands itself to a
 * modal ProgressForm, and the IECAsyncWorker members act as its callbacks, with bwAsync_DoWork run
 * by a BackgroundWorker. bwAsync_DoWork builds m_listPCases with FillList, runs CalcIt on each
 * case and adds frequency-weighted totals through Add2Statistic; the dialog method reads those
 * totals and m_bWorkOK after the dialog closes. A complete run writes a semicolon CSV log and a
 * binary file, then shows and copies a summary. Simulation compares the frequencies with randomly
 * dealt games, and ReadFromFile reloads a saved case list.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using System.Runtime.InteropServices;

namespace B_Core
{
    [Serializable]
    public class CalcProb_V01 : IECAsyncWorker
    {
        /// <summary>
        /// Binary result file name, resolved against GlobalFunc.GetAppDir() by both WriteToFile and
        /// ReadFromFile, so every game type reads and writes the same file.
        /// </summary>
        protected static string m_strFileName = "dat2.dat";

        [DllImport("user32.dll")]
        static extern void MessageBeep(UInt32 uType);

        private const uint MB_OK = 0x00000000; 
        private const uint MB_ICONHAND = 0x00000010; 
        private const uint MB_ICONQUESTION = 0x00000020; 
        private const uint MB_ICONEXCLAMATION = 0x00000030; 
        private const uint MB_ICONASTERISK = 0x00000040;

        #region Members

        /// <summary>
        /// Card values of the slowest case, formatted in bwAsync_DoWork as "p1;p2-d" and printed
        /// next to m_ts_max in the summary.
        /// </summary>
        private string m_strInfo_ts_max;

        public Rules m_rules;
        /// <summary>
        /// One entry per starting situation, rebuilt by each FillList call; WriteToFile serializes
        /// it and ReadFromFile replaces it on a new instance.
        /// </summary>
        public List<ProbCase> m_listPCases;

        /// <summary>
        /// Sum of m_nFrq over all cases, set by FillList; it must equal GetAllCount and is compared
        /// with m_nCountCases after a run.
        /// </summary>
        private int m_nCountAllCases;

        #endregion

        public CalcProb_V01( Rules rules )
        {
            m_rules = rules;
        }

        private string MakeLogFileName()
        {
            // For example NetEnt_1 in single-thread mode gives CalcProb_NetEnt_1_ST.csv in the app
            // directory, so each game type and threading mode keeps its own log.
            string strFileName = "CalcProb_";
            strFileName += m_rules.m_type.ToString();
            if (GlobalConst.cMT)
                strFileName += "_MT";
            else
                strFileName += "_ST";
            strFileName += ".csv";
            string strAppDir = GlobalFunc.GetAppDir();
            return Path.Combine(strAppDir, strFileName);
        }
        public void WriteToLogFile(int nMaxIdx)
        {
            string fullpathFileName = MakeLogFileName();
            try
            {
                // The whole text, header and rows, is built in memory and written with one ASCII
                // write, replacing any earlier file of that name.
                string strLog = "Idx;Player 1. Card;Player 2. Card;Dealer 1. Card;";
                strLog += "Frequency;";
                strLog += "Calc Duration;";
                strLog += "Prob. Type;";
                strLog += "Money;";

                strLog += "Prob. Dealer; ";
                strLog += "Prob. Push;";
                strLog += "Prob. Player;";
                strLog += "WinChance";
                strLog += "\r\n";

                int nIdx = 0;
                string strLine;
                foreach (ProbCase pCase in m_listPCases)
                {
                    nIdx++;
                    // nIdx is incremented before the check, so rows are numbered from 1 and
                    // nMaxIdx 0 writes only the header.
                    if (nIdx > nMaxIdx)
                        break;

                    strLine = "";
                    
                    strLine += nIdx.ToString();
                    strLine += ";" + pCase.m_cards[0].m_value.ToString();
                    strLine += ";" + pCase.m_cards[1].m_value.ToString();
                    strLine += ";" + pCase.m_cards[2].m_value.ToString();

                    strLine += ";" + pCase.m_nFrq.ToString();
                    strLine += ";" + GlobalFunc.StopWatch_Str(pCase.m_ts);
                    strLine += ";" + pCase.m_action.ToString();
                    strLine += ";" + pCase.m_nMoney.ToString();

                    // m_cmp must already be set, which CalcIt does for each case during a run.
                    strLine += ";" + pCase.m_cmp.Dealer().ToString();
                    strLine += ";" + pCase.m_cmp.Push().ToString() ;
                    strLine += ";" + pCase.m_cmp.Player().ToString();
                    strLine += ";" + pCase.m_cmp.WinChance().ToString();
                    strLine += "\r\n";

                    strLog += strLine;
                }
                using (FileStream fs = File.Create(fullpathFileName))
                {
                    byte[] writeToFile = System.Text.Encoding.ASCII.GetBytes(strLog);
                    fs.Write(writeToFile, 0, writeToFile.Length);
                    fs.Close();
                }
            }
            catch (Exception)
            {
                // Any error while building or writing the log is swallowed, so the caller still
                // goes on to save the binary file and show the result.
                ;
            }
        }

        private bool CalcFrq_General( ProbCase pCase )
        {
            // Counts the deals that give these card values, treating each value as 4 cards per
            // deck (D decks give 4D cards of a value).
            int nFrqPlayer = 0;
            int nFrqDealer = 0;
            pCase.m_nFrq = 0;
            // Different player values: 4D ways for each player card, and the dealer card has 4D
            // choices, or 4D - 1 if it matches either player value; e.g. one deck, player 2 and 3,
            // dealer 2 gives 4 * 4 * 3 = 48.
            if (pCase.m_cards[0].m_value != pCase.m_cards[1].m_value)
            {
                nFrqPlayer = 4 * m_rules.GetDecksCount() *
                    4 * m_rules.GetDecksCount();

                if (
                    (pCase.m_cards[2].m_value != pCase.m_cards[0].m_value)
                    &&
                    (pCase.m_cards[2].m_value != pCase.m_cards[1].m_value)
                    )
                {
                    nFrqDealer = 4 * m_rules.GetDecksCount();
                }
                else
                    nFrqDealer = 4 * m_rules.GetDecksCount() - 1;
            }
            else
            {
                // A pair is an unordered choice of 2 of the 4D cards of its value; one deck, pair
                // of 5s, dealer 7 gives C(4,2) = 6 times 4 = 24, while dealer 5 gives 6 times 2 =
                // 12.
                nFrqPlayer = (int)Math_BJ.CombinationsNoRep(4 * m_rules.GetDecksCount(), 2);
                if (pCase.m_cards[2].m_value != pCase.m_cards[0].m_value)
                    nFrqDealer = 4 * m_rules.GetDecksCount();
                else
                    nFrqDealer = 4 * m_rules.GetDecksCount() - 2;
            }
            pCase.m_nFrq = nFrqPlayer * nFrqDealer;
            return true;
        }
        private bool CalcFrq( ProbCase pCase )
        {
            // Always returns true through CalcFrq_General, so FillList's frequency check never
            // stops the loop.
            return CalcFrq_General(pCase);
        }
        private long GetAllCount()
        {
            long nCountInOneDeck = Cards.CardsCountInOneDeck();
            long nDecksCount = m_rules.GetDecksCount();
            // Total number of deals: an unordered pair for the player from all cards, times any of
            // the remaining cards for the dealer.
            long dFreq_Sum_TEST =
                Math_BJ.CombinationsNoRep(nCountInOneDeck * nDecksCount, 2)
                *
                (nCountInOneDeck * nDecksCount - 2);
            // For 1 and 6 decks the total is compared with a fixed value and -1 makes FillList
            // fail; with 52 cards per deck, 1326 * 50 = 66300 and 48516 * 310 = 15039960. Other
            // deck counts are returned unchecked.
            if (m_rules.GetDecksCount() == 1)
            {
                if (dFreq_Sum_TEST != 66300)
                    return -1;
            }
            else if (m_rules.GetDecksCount() == 6)
            {
                if (dFreq_Sum_TEST != 15039960)
                    return -1;
            }
            return dFreq_Sum_TEST;
        }

        private void FillCard(Card card, int value, CardSuit cc)
        {
            card.m_value = value;
            card.m_cc = cc;
            // Values above 11 score 10, while 11 keeps 11, which ProbDis_LowL handles as the ace
            // counted 11 or 1.
            if (value > 11)
            {
                card.m_valueBJ = 10;
            }
            else
                card.m_valueBJ = value;
        }
        private bool FillList()
        {
            m_listPCases = new List<ProbCase>();
            
            int nCount = 0;
            // j starts at i, so each unordered player pair appears once; card values run from 2
            // upward and the three cards get different suits.
            for (int i = 0; i < Cards.cValueCount; ++i)
            {
                for (int j = i; j < Cards.cValueCount; ++j)
                {
                    for (int k = 0; k < Cards.cValueCount; ++k)
                    {
                        Card cardP1 = new Card();
                        FillCard(cardP1, i + 2, CardSuit.Herz);

                        Card cardP2 = new Card();
                        FillCard(cardP2, j + 2, CardSuit.Karo);

                        Card cardD = new Card();
                        FillCard(cardD, k + 2, CardSuit.Pik);

                        ProbCase probCaseNew = new ProbCase(cardP1, cardP2, cardD);
                        if (!CalcFrq(probCaseNew))
                            return false;
                        
                        m_listPCases.Add(probCaseNew);
                        ++nCount;
                    }
                }
            }
            // With Cards.cValueCount 13 this gives 13 * 14 / 2 = 91 player pairs times 13 dealer
            // cards = 1183 cases; any other count fails.
            if (nCount != 1183)
                return false;

            m_nCountAllCases = 0;
            foreach (ProbCase pCase in m_listPCases)
            {
                m_nCountAllCases += pCase.m_nFrq;
            }

            // The weighted total must match GetAllCount; a -1 from GetAllCount also fails here.
            if (m_nCountAllCases != GetAllCount())
                return false;

            return true;
        }

        private Cmp_ProbDis CalcIt(ProbCase pCase)
        {
            Cards cardsMy = new Cards();
            cardsMy.Add(pCase.m_cards[0]);
            cardsMy.Add(pCase.m_cards[1]);

            Cards cardsDealer = new Cards();
            cardsDealer.Add(pCase.m_cards[2]);

            // The draw pile starts with all cards of the configured decks and loses the three
            // dealt cards; a failed removal returns null, which ends the worker loop early.
            Cards cards2Hit = new Cards(m_rules.GetDecksCount());
            if (!cards2Hit.RemoveCards(cardsMy))
                return null;
            if (!cards2Hit.RemoveCards(cardsDealer))
                return null;

            // ProbDis_Player evaluates the hand against the dealer card; the best action's
            // comparison becomes m_cmp and the per-action comparisons are kept too.
            ProbDis_Player_LowL playerProp = new ProbDis_Player(m_rules, cardsMy, cards2Hit, cardsDealer);
            pCase.m_action = playerProp.GetBestAction();

            pCase.m_cmp = playerProp.GetBestProb();
            pCase.m_cmpStay = playerProp.m_cmpStay;
            pCase.m_cmpHit = playerProp.m_cmpHit;
            pCase.m_cmpDouble = playerProp.m_cmpDouble;
            pCase.m_cmpSplit = playerProp.m_cmpSplit;

            // Stake units, 2 for double or split and 1 otherwise, used to weight the money total
            // in Add2Statistic.
            pCase.m_nMoney = 1;
            if (
                (pCase.m_action == ActPl.DoDouble)
                ||
                (pCase.m_action == ActPl.Split)
                )
                pCase.m_nMoney = 2;

            return pCase.m_cmp;
        }
        /// <summary>
        /// Run totals reset before each bwAsync_DoWork loop: m_dWin is WinChance weighted by
        /// frequency, m_nCountCases the frequency sum and m_nCountMoney the frequency weighted by
        /// stake.
        /// </summary>
        private double m_dWin;
        private double m_dWinChance;
        private int m_nCountCases;
        private int m_nCountMoney;

        private void Add2Statistic(ProbCase pCase)
        {
            m_nCountCases += pCase.m_nFrq;
            m_nCountMoney += pCase.m_nFrq * pCase.m_nMoney;
            m_dWin += pCase.m_cmp.WinChance() * pCase.m_nFrq;
        }
        /// <summary>
        /// ShowDialog returns when the worker ends, or at once on Cancel. A run that failed or did
        /// not count every case keeps the saved file and the log and shows no result.
        /// </summary>
        public void CalcIt_ProgressDlg()
        {
            // The stopwatch spans the whole modal dialog, so the reported duration also covers
            // list building and UI time.
            GlobalFunc.StopWatch_Start();

            ProgressForm progressForm = new ProgressForm(this);
            progressForm.ShowDialog();
            string strCalcTime = GlobalFunc.StopWatch_Stop_Str();
            // m_bWorkOK is false after a cancel or a failed FillList; the count comparison catches
            // a run that ended at a null CalcIt result with the flag still true.
            if (!m_bWorkOK || (m_nCountCases != m_nCountAllCases))
                return;

            // Frequency-weighted WinChance over stake-weighted frequency; a single case with
            // frequency 48, stake 2 and WinChance 0.5 gives 24 / 96 = 0.25.
            m_dWinChance = m_dWin / m_nCountMoney;

            WriteToLogFile(m_listPCases.Count);
            WriteToFile(this);
            string str = "";
            str += "Win Probability : " + (m_dWinChance * 100).ToString() + " %";
            str += " ; " + m_rules.m_type.ToString();
            str += " ; Duration : " + strCalcTime;

            str += " ; MaxCalc : "
                + GlobalFunc.StopWatch_Str(m_ts_max)
                + " "
                + m_strInfo_ts_max;
            
            if (GlobalConst.cMT)
                str += " ; " +
                    GlobalConst.cMainThreadSleep_ms.ToString()
                    + "ms sleep (MT)";
            else
                str += " ; ST";

            // The second argument keeps the text on the clipboard after the application exits.
            Clipboard.SetDataObject(str, true);
            MessageBox.Show(str);
        }
        #region IECAsyncWorker

        string IECAsyncWorker.Get_Async_DoWork_Title()
        {
            // Gives for example "Probability Calculation MicroGaming_6 / MT".
            string strTitel = "Probability Calculation "
                + m_rules.m_type.ToString()
                + " / ";
            if (GlobalConst.cMT)
                strTitel += "MT";
            else
                strTitel += "ST";
            return strTitel;
        }
        /// <summary>
        /// Longest single-case calculation of the last run, reset at the start of bwAsync_DoWork.
        /// </summary>
        private TimeSpan m_ts_max = new TimeSpan(0);
        void IECAsyncWorker.bwAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            m_ts_max = new TimeSpan(0);
            Stopwatch sw = null;

            // Set true before the loop; bwAsync_Cancel can clear it while the loop runs, and it is
            // checked before each case.
            m_bWorkOK = true;

            bool bRC = false;
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.ReportProgress(0);
            if (FillList())
            {
                m_dWin = 0;
                m_dWinChance = 0;
                m_nCountCases = 0;
                m_nCountMoney = 0;
                int nCountCasesMax = m_listPCases.Count;
                int nCountCases = 0;
                foreach (ProbCase pCase in m_listPCases)
                {
                    // A cancel through bwAsync_Cancel returns without setting e.Cancel and leaves
                    // m_bWorkOK false.
                    if (!m_bWorkOK)
                        return;

                    if (worker.CancellationPending == true)
                    {
                        // A cancel through the BackgroundWorker marks the result cancelled and
                        // also clears m_bWorkOK for CalcIt_ProgressDlg.
                        e.Cancel = true;
                        m_bWorkOK = false;
                        return;
                    }

                    ++nCountCases;
                    sw = new Stopwatch();
                    sw.Start();
                    Cmp_ProbDis prop = CalcIt(pCase);
                    // Returns with the totals short of m_nCountAllCases, which CalcIt_ProgressDlg
                    // detects.
                    if (prop == null)
                        return;
                    Add2Statistic(pCase);
                    sw.Stop();
                    // The stopwatch covers CalcIt and Add2Statistic for this case only.
                    pCase.m_ts = sw.Elapsed;
                    if (pCase.m_ts > m_ts_max)
                    {
                        m_ts_max = pCase.m_ts;
                        m_strInfo_ts_max 
                            = String.Format("{0};{1}-{2}"
                            , pCase.m_cards[0].m_value
                            , pCase.m_cards[1].m_value
                            , pCase.m_cards[2].m_value
                            );
                    }
                    // Percentage of cases done; case 591 of 1183 gives 591 * (100.0 / 1183) ≈
                    // 49.96, reported as 50.
                    worker.ReportProgress(
                        Convert.ToInt32((nCountCases) * (100.0 / nCountCasesMax))
                        );
                }
                worker.ReportProgress(100);
                bRC = true;
            }
            // Ends false only when FillList fails; a completed loop sets it true.
            m_bWorkOK = bRC;
        }
        /// <summary>
        /// Shared between the worker and the UI side: set by bwAsync_DoWork, cleared by
        /// bwAsync_Cancel, read by CalcIt_ProgressDlg after the dialog closes.
        /// </summary>
        private bool m_bWorkOK = false;
        void IECAsyncWorker.bwAsync_Cancel()
        {
            // Only clears the flag; the loop notices it before the next case, so the current
            // CalcIt finishes first.
            m_bWorkOK = false;
        }
        bool IECAsyncWorker.CanCancel()
        {
            return true;
        }
        #endregion

        public string Simulation(int nrGames)
        {
            // FillList creates new cases, so every m_nCount_Test starts at zero.
            if (!FillList())
                return null;

            // Maps each case's three card values to the case; Dictionary.Add throws if two cases
            // produce the same key.
            Dictionary<int, ProbCase> dictProbCases = new Dictionary<int, ProbCase>();
            int nKey;
            foreach( ProbCase probCase in m_listPCases)
            {
                nKey = SavedPlayerActions.BuildDictKey(
                    probCase.m_cards[0].m_value,
                    probCase.m_cards[1].m_value,
                    probCase.m_cards[2].m_value
                    );
                dictProbCases.Add(
                    nKey, probCase
                    );
            }

            // Each game shuffles and deals anew and counts the case matching the first two player
            // cards and the dealer's first card; the dictionary indexer throws if a dealt
            // combination has no key.
            for (int i = 0; i < nrGames; i++)
            {
                Game game = new Game(m_rules);
                game.Shuffle();
                game.Deal();
                int nKey2 = SavedPlayerActions.BuildDictKey(
                    game.m_cardsPlayer.m_listCards[0].m_value,
                    game.m_cardsPlayer.m_listCards[1].m_value,
                    game.m_cardsDealer.m_listCards[0].m_value
                    );
                ProbCase probCase = dictProbCases[nKey2];
                probCase.m_nCount_Test++;
            }

            string strSimLog = "";
            double[] disDev = new double[m_listPCases.Count];
            double dCountSum = GetAllCount();
            int idx = -1;
            double dCheckSum = 0;
            double dAbsDeviation = 0;
            foreach (ProbCase probCase in m_listPCases)
            {
                ++idx;
                // x is the exact share of this case among all deals and y its observed share; both
                // sum to 1 over all cases, so dCheckSum stays near zero while dAbsDeviation
                // measures the total mismatch.
                double x = probCase.m_nFrq / dCountSum;
                double y = (double)probCase.m_nCount_Test / nrGames;
                disDev[idx] = x - y;
                dCheckSum += disDev[idx];
                dAbsDeviation += Math.Abs(disDev[idx]);
            }

            strSimLog = "Check-Sum :  ";
            // Both figures are printed as percentages with eight decimals.
            strSimLog += String.Format("{0:0.00000000}", dCheckSum * 100);
            strSimLog += " %";
            strSimLog += "\r\n";

            strSimLog += "Sum all deviation :  ";
            strSimLog += String.Format("{0:0.00000000}", dAbsDeviation * 100);
            strSimLog += " %";
            strSimLog += "\r\n";
            
            strSimLog += "UseRNGCrypto :  ";
            strSimLog += Cards.cUseRNGCrypto.ToString();
            strSimLog += "\r\n";

            strSimLog += "Nr Games :  ";
            strSimLog += nrGames.ToString();
            strSimLog += "\r\n";
            return strSimLog;
        }

        public static bool WriteToFile( CalcProb_V01 calcProb )
        {
            // Returns false when there is no list, e.g. before any FillList or after a failed
            // ReadFromFile.
            if (calcProb.m_listPCases == null)
                return false;

            string strAppDir = GlobalFunc.GetAppDir();
            string fullpathFileName = Path.Combine(strAppDir, m_strFileName);
            // FileMode.Create overwrites the file; a serialization error propagates to the caller
            // after finally closes the stream.
            FileStream fs
                = new FileStream(fullpathFileName, FileMode.Create, FileAccess.Write);
            try
            {
                // BinaryFormatter calls ProbCase.GetObjectData for each case in the list.
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fs, calcProb.m_listPCases);
            }
            finally
            {
                fs.Close();
            }
            return true;
        }
        public static bool ReadFromFile(ref CalcProb_V01 calcProb)
        {
            string strAppDir = GlobalFunc.GetAppDir();
            string fullpathFileName = Path.Combine(strAppDir, m_strFileName);

            // The caller's reference is replaced by a new instance that keeps only the caller's
            // rules; the rules are not read from the file.
            Rules rules = calcProb.m_rules;
            calcProb = new CalcProb_V01(rules);

            try
            {
                using (FileStream fs
                    = new FileStream(fullpathFileName, FileMode.Open, FileAccess.Read))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    calcProb.m_listPCases = (List<ProbCase>)formatter.Deserialize(fs);
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                // Any error, a missing file included, is shown in a message box and returns false,
                // leaving the caller with the new instance and a null list.
                MessageBox.Show(ex.Message);
                return false;
            }

            return true;
        }
    }
}
