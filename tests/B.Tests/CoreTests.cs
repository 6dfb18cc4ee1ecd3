/*
 * Tests for the blackjack probability core: best moves for single-deck hands, the dealer's
 * final-total distribution, the full table of deals with its file round trip, simulations and
 * randomness reports, and the card and rule helpers. The Hands helpers build hands by drawing
 * named card values from a fresh shoe. Several tests switch the static GlobalConst.cMT and
 * GlobalConst.cCPU_Count to take the threaded path, so parallel test runs are turned off for the
 * assembly. Each such test sets these flags back in a finally block.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using B_Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace B.Tests
{
    /// <summary>
    /// Builds test hands by drawing cards by value from a new shoe, so tests can name hands as
    /// plain numbers.
    /// </summary>
    public static class Hands
    {
        /// <summary>
        /// Player cards, dealer card and the rest of a single deck, as CalcProb_V01 builds them.
        /// </summary>
        public static ProbDis_Player Player(int p1, int p2, int d1)
        {
            Rules rules = new Rules(Rules.GameType.MicroGaming_1);
            // One shoe supplies all three cards and is then passed whole to ProbDis_Player, which
            // works over whatever GetCardByValue leaves in it.
            Cards shoe = new Cards(rules.GetDecksCount());
            Cards player = new Cards();
            player.Add(shoe.GetCardByValue(p1));
            player.Add(shoe.GetCardByValue(p2));
            Cards dealer = new Cards();
            dealer.Add(shoe.GetCardByValue(d1));
            return new ProbDis_Player(rules, player, shoe, dealer);
        }

        /// <summary>
        /// Cards come from a throwaway one-deck shoe, so the result is a loose hand with no
        /// remaining deck attached.
        /// </summary>
        public static Cards Of(params int[] values)
        {
            Cards shoe = new Cards(1);
            Cards cards = new Cards();
            foreach (int v in values) cards.Add(shoe.GetCardByValue(v));
            return cards;
        }
    }

    public class BestActionTests
    {
        /// <summary>
        /// Cases: pair of eights against 6 splits, 11 against 6 doubles, 20 against 6 stays, and 12
        /// against 4 hits.
        /// </summary>
        [Theory]
        [InlineData(8, 8, 6, ActPl.Split)]
        [InlineData(6, 5, 6, ActPl.DoDouble)]
        [InlineData(10, 10, 6, ActPl.Stay)]
        [InlineData(10, 2, 4, ActPl.Hit)]
        public void BestActionOnSingleDeck(int p1, int p2, int d1, ActPl expected)
        {
            Assert.Equal(expected, Hands.Player(p1, p2, d1).GetBestAction());
        }

        /// <summary>
        /// Runs the same hand once with the current flags and once with cMT on and two CPUs. It
        /// expects the same move, and hit and stay win chances that agree to 10 decimal places.
        /// </summary>
        [Fact]
        public void ThreadedPathGivesTheSameResult()
        {
            ProbDis_Player single = Hands.Player(10, 2, 4);
            ActPl actSingle = single.GetBestAction();
            // The flags are static and shared, so they are saved here and put back in finally even
            // if an assertion throws.
            bool bMT = GlobalConst.cMT;
            int nCPU = GlobalConst.cCPU_Count;
            try
            {
                GlobalConst.cMT = true;
                GlobalConst.cCPU_Count = 2;
                ProbDis_Player threaded = Hands.Player(10, 2, 4);
                Assert.Equal(actSingle, threaded.GetBestAction());
                Assert.Equal(single.m_cmpHit.WinChance(), threaded.m_cmpHit.WinChance(), 10);
                Assert.Equal(single.m_cmpStay.WinChance(), threaded.m_cmpStay.WinChance(), 10);
            }
            finally
            {
                GlobalConst.cMT = bMT;
                GlobalConst.cCPU_Count = nCPU;
            }
        }

        /// <summary>
        /// The first pass is single-threaded and records the split value in dSingle. The second
        /// pass is threaded and must match it to 10 places. Both passes must beat the no-DAS split
        /// value by more than 0.01.
        /// </summary>
        [Fact]
        public void DoubleAfterSplitRaisesTheSplitValue()
        {
            ProbDis_Player noDas = Hands.Player(8, 8, 6);
            Assert.Equal(ActPl.Split, noDas.GetBestAction());
            bool bMT = GlobalConst.cMT;
            int nCPU = GlobalConst.cCPU_Count;
            double dSingle = 0;
            try
            {
                foreach (bool bThreads in new bool[] { false, true })
                {
                    GlobalConst.cMT = bThreads;
                    GlobalConst.cCPU_Count = 2;
                    ProbDis_Player das = Hands.Player(8, 8, 6);
                    // The rule is changed on the instance after construction but before
                    // GetBestAction. The assertions that follow expect the split value to reflect
                    // it.
                    das.m_rules.m_bDAS = true;
                    Assert.Equal(ActPl.Split, das.GetBestAction());
                    Assert.True(das.m_cmpSplit.WinChance() > noDas.m_cmpSplit.WinChance() + 0.01);
                    Assert.True(das.m_cmpSplit.IsValid());
                    // On the first pass dSingle is still 0, so the comparison runs only on the
                    // threaded pass, after the single-threaded value has been stored.
                    if (bThreads) Assert.Equal(dSingle, das.m_cmpSplit.WinChance(), 10);
                    dSingle = das.m_cmpSplit.WinChance();
                }
            }
            finally
            {
                GlobalConst.cMT = bMT;
                GlobalConst.cCPU_Count = nCPU;
            }
        }

        [Fact]
        public void BlackjackStaysAndPaysTheBlackjackOdd()
        {
            // Ace and queen against 6 form a blackjack. Stay pays 1.5 times the bet, and no hit
            // comparison is built at all.
            ProbDis_Player pdp = Hands.Player(11, 13, 6);
            Assert.Equal(ActPl.Stay, pdp.GetBestAction());
            Assert.Equal(1.5, pdp.m_cmpStay.m_dFactor);
            Assert.Null(pdp.m_cmpHit);
        }
    }

    public class DealerTests
    {
        /// <summary>
        /// Uses default Rules and fails the test at once if CalcDisDealer returns false.
        /// </summary>
        private static ProbDis_Dealer Dealer(params int[] values)
        {
            Cards shoe = new Cards(1);
            Cards dealer = new Cards();
            foreach (int v in values) dealer.Add(shoe.GetCardByValue(v));
            ProbDis_Dealer pdd = new ProbDis_Dealer(new Rules(), dealer, shoe);
            Assert.True(pdd.CalcDisDealer());
            return pdd;
        }

        [Fact]
        public void DistributionSumsToOneAndTheDealerStandsFrom17()
        {
            // m_dProbDis is indexed by final total. Totals 2 to 16 must be zero because the dealer
            // keeps drawing below 17. The bust slot must exceed 0.3 with a 6 up.
            double[] dis = Dealer(6).m_dProbDis;
            double dSum = 0;
            foreach (double d in dis) dSum += d;
            Assert.Equal(1.0, dSum, 9);
            for (int i = 2; i < 17; i++) Assert.Equal(0.0, dis[i], 12);
            Assert.True(dis[ProbDis_LowL.cBustPos] > 0.3);
        }

        [Fact]
        public void AceUpCanEndInBlackjack()
        {
            // With an ace up, the blackjack slot is simply the chance that the next card counts
            // ten: 16/51, about 0.3137.
            double[] dis = Dealer(11).m_dProbDis;
            // 16 of the 51 cards left count ten.
            Assert.Equal(16.0 / 51.0, dis[ProbDis_LowL.cBJPos], 6);
        }
    }

    public class AllDealsTests
    {
        /// <summary>
        /// The worker's DoWork is wired straight to the calculator's handler, and the test polls
        /// IsBusy every 200 ms until the run ends.
        /// </summary>
        [Fact]
        public void AllDealsAreCalculatedSavedAndReadBack()
        {
            CalcProb_V01 calc = new CalcProb_V01(new Rules(Rules.GameType.MicroGaming_1));
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += ((IECAsyncWorker)calc).bwAsync_DoWork;
            // Two threads, as the progress dialog runs it with GlobalConst.cMT set, halve the run.
            GlobalConst.cMT = true;
            GlobalConst.cCPU_Count = 2;
            try
            {
                worker.RunWorkerAsync();
                while (worker.IsBusy) Thread.Sleep(200);
            }
            finally
            {
                // Set back to single-threaded with one CPU in finally, whether the run finished or
                // threw.
                GlobalConst.cMT = false;
                GlobalConst.cCPU_Count = 1;
            }

            Assert.Equal(1183, calc.m_listPCases.Count);
            int nFrq = 0;
            foreach (ProbCase pc in calc.m_listPCases)
            {
                nFrq += pc.m_nFrq;
                Assert.NotEqual(ActPl.Error, pc.m_action);
            }
            // 66300 is every ordered deal of a single deck: 1326 two-card player hands times the
            // 50 cards left for the dealer.
            Assert.Equal(66300, nFrq);

            // Each case holds the player's two cards at indexes 0 and 1 and the dealer's card at
            // index 2.
            ProbCase pc886 = calc.m_listPCases.Find(pc => pc.m_cards[0].m_value == 8 && pc.m_cards[1].m_value == 8 && pc.m_cards[2].m_value == 6);
            Assert.Equal(ActPl.Split, pc886.m_action);
            Assert.Equal(2, pc886.m_nMoney);

            // The table is written out, then read back into a fresh calculator through ref. Only
            // the case count is compared.
            Assert.True(CalcProb_V01.WriteToFile(calc));
            CalcProb_V01 read = new CalcProb_V01(new Rules());
            Assert.True(CalcProb_V01.ReadFromFile(ref read));
            Assert.Equal(calc.m_listPCases.Count, read.m_listPCases.Count);

            SavedPlayerActions spa = SavedPlayerActions.LoadActions(Rules.GameType.MicroGaming_1);
            // The stored case lists the player's cards as 6 then 10, even though this hand was
            // drawn as 10 and 6. The saved action must match that stored case for the same dealer
            // ten.
            ProbDis_Player pdp = Hands.Player(10, 6, 10);
            Assert.Equal(calc.m_listPCases.Find(pc => pc.m_cards[0].m_value == 6 && pc.m_cards[1].m_value == 10 && pc.m_cards[2].m_value == 10).m_action,
                spa.GetSavedAction(Rules.GameType.MicroGaming_1, pdp.m_cardsMy, pdp.m_cards2Hit, Hands.Of(10)));
        }
    }

    public class SimulationTests
    {
        [Fact]
        public void DealSimulationComparesDealtHandsWithTheirFrequencies()
        {
            string str = new CalcProb_V01(new Rules()).Simulation(5000);
            Assert.Contains("Nr Games :  5000", str);
            // Takes the text between the report's first ':' and its first '%' as a deviation. That
            // deviation must be smaller than 0.001 in magnitude.
            string strCheck = str.Substring(str.IndexOf(':') + 1, str.IndexOf('%') - str.IndexOf(':') - 1).Trim();
            Assert.True(Math.Abs(double.Parse(strCheck)) < 0.001, str);
        }

        [Fact]
        public void RandomTestReportsEveryPosition()
        {
            // The report must start with its checksum and have rows up to position 52 but none for
            // 53, one per card of a single deck.
            string str = Cards.TestCardsRnd(52000);
            Assert.StartsWith("Check-Sum :", str);
            Assert.Contains("Random-Test : 52000", str);
            Assert.Contains("\r\n52 ", str);
            Assert.DoesNotContain("\r\n53 ", str);

            // Six decks in crypto mode: every one of the 312 positions can be drawn.
            int nMax = 0;
            // Results must stay below 312, and the largest of 3000 draws must reach at least 255.
            // For a uniform draw, missing that has a chance of (255/312)^3000, which is
            // negligible.
            for (int i = 0; i < 3000; i++) nMax = Math.Max(nMax, Cards.RNGCryptoIdx(312));
            Assert.InRange(nMax, 255, 311);
        }

        [Fact]
        public void GameSimulationWritesItsLogAndCheckFile()
        {
            // Separators are swapped for the platform's own, so the same literal works where '\\'
            // is not the separator.
            string strDir = @"C:\Temp\".Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(strDir);
            DateTime dtStart = DateTime.Now.AddSeconds(-1);
            new GameSimulator().Go(Rules.GameType.MicroGaming_1, 20, 1, false);

            // The game count 20 appears zero-padded to six digits in the log name. Only a log
            // written since one second before the run counts, so older logs in the folder are
            // ignored.
            string[] files = Directory.GetFiles(strDir, "MicroGaming_1 000020 *");
            string strLog = Array.Find(files, f => File.GetLastWriteTime(f) >= dtStart);
            Assert.NotNull(strLog);
            Assert.Contains("-- End --", File.ReadAllText(strLog));
            // The check file sits next to the log, named "Check " plus the log's name, and needs
            // at least one line per game.
            string strCheck = Path.Combine(Path.GetDirectoryName(strLog), "Check " + Path.GetFileName(strLog));
            Assert.True(File.ReadAllLines(strCheck).Length >= 20);
        }
    }

    public class RulesTests
    {
        [Fact]
        public void SumsAndBlackjackScoring()
        {
            // The flag decides whether ace and queen score 22 or 21. A bust such as 10+6+9=25 is
            // reported as 0.
            Assert.Equal(22, ProbDis_LowL.GetSum(Hands.Of(11, 13), false));
            Assert.Equal(21, ProbDis_LowL.GetSum(Hands.Of(11, 13), true));
            Assert.Equal(21, ProbDis_LowL.GetSum(Hands.Of(7, 7, 7), false));
            Assert.Equal(0, ProbDis_LowL.GetSum(Hands.Of(10, 6, 9), false));
            // Soft 17 drops its ace to 1 rather than busting; a second ace counts 1.
            Assert.Equal(16, ProbDis_LowL.CalcSumMyCards(Hands.Of(11, 6, 9)));
            // Three aces count 11+1+1=13.
            Assert.Equal(13, ProbDis_LowL.CalcSumMyCards(Hands.Of(11, 11, 11)));
            // A soft hand reports both totals, low first: ace and 6 give "7 / 17".
            Assert.Equal("7 / 17", Hands.Of(11, 6).GetCardsSumInfoStr());
        }

        [Fact]
        public void RemoveCardsStopsAtTheFirstMissingCard()
        {
            Cards shoe = new Cards(1);
            Assert.True(shoe.RemoveCards(Hands.Of(5, 5)));
            Assert.Equal(50, shoe.Count());
            Cards same = Hands.Of(5, 5);
            // Asking again for the same pair must return false and leave the count at 50.
            Assert.False(shoe.RemoveCards(same));
            Assert.Equal(50, shoe.Count());
        }

        [Fact]
        public void OnlyEqualRanksSplit()
        {
            Assert.True(Hands.Of(8, 8).CanSplit());
            // 10 and 13 both count ten but are different ranks, so they do not split. A third
            // eight also rules out splitting.
            Assert.False(Hands.Of(10, 13).CanSplit());
            Assert.False(Hands.Of(8, 8, 8).CanSplit());
        }

        [Fact]
        public void CombinationsAndFactorial()
        {
            // 52*51/2=1326 and 5! = 120. Both 0! and choosing 3 from 2 return -1.
            Assert.Equal(1326, Math_BJ.CombinationsNoRep(52, 2));
            Assert.Equal(120, Math_BJ.factorial(5));
            Assert.Equal(-1, Math_BJ.factorial(0));
            Assert.Equal(-1, Math_BJ.CombinationsNoRep(2, 3));
        }

        [Fact]
        public void RulesFollowTheGameType()
        {
            Rules mg1 = new Rules(Rules.GameType.MicroGaming_1);
            Rules mg6 = new Rules(Rules.GameType.MicroGaming_6);
            Rules ne1 = new Rules(Rules.GameType.NetEnt_1);
            // The game type alone sets decks, soft-17 rule, doubling totals and whether the dealer
            // peeks for blackjack.
            Assert.Equal(1, mg1.GetDecksCount());
            Assert.Equal(6, mg6.GetDecksCount());
            Assert.True(mg1.m_bDS_Soft17);
            Assert.False(ne1.m_bDS_Soft17);
            Assert.Equal(new int[] { 10, 11 }, ne1.m_nDoubleAllowed);
            Assert.Equal(new int[] { 9, 10, 11 }, mg1.m_nDoubleAllowed);
            Assert.True(ne1.m_bDealerPeeks4BJ);
        }

        [Fact]
        public void CardSurvivesSerialization()
        {
            Card card = new Card();
            card.m_cc = CardSuit.Pik;
            card.m_value = 13;
            card.m_valueBJ = 10;
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                // The card is round-tripped through BinaryFormatter and compared with Equals.
                // Value 13 must print as "Q".
                formatter.Serialize(ms, card);
                ms.Position = 0;
                Card read = (Card)formatter.Deserialize(ms);
                Assert.Equal(card, read);
                Assert.Equal("Q", read.GetStrValue());
            }
        }
    }
}
