/*
 * Checks the advice logic without a casino window: TestHandsTests edits hands on GameTest's
 * Game_TestOrListen as the hand dialog does and checks which hands survive and what is advised,
 * while BasicStrategyTests checks the table BasicStrategy_Calc writes and the saved-action lookup.
 * Edit reaches the private RecalcAll by reflection, since that call is what rebuilds or drops
 * m_game after a hand changes.
 */
using System.Reflection;
using B_App;
using B_Core;
using Xunit;

namespace B.Tests
{
    public class TestHandsTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test starts from its own GameTest.
        /// </summary>
        private readonly GameTest m_gameTest = new GameTest(SavedPlayerActions.LoadActions(GlobalConst.c_typeGame));

        /// <summary>
        /// What GameTest.Action does once the hand dialog closes with OK.
        /// </summary>
        private void Edit(GameTest.ChangeType ct, Cards cards)
        {
            Game_TestOrListen tol = m_gameTest.GetTOL();
            switch (ct)
            {
                case GameTest.ChangeType.Dealer: tol.m_cardsDealer = cards; break;
                case GameTest.ChangeType.Player: tol.m_cardsPlayer = cards; break;
                case GameTest.ChangeType.Split_L: tol.m_cardsPlayer_SplitL = cards; break;
                case GameTest.ChangeType.Split_R: tol.m_cardsPlayer_SplitR = cards; break;
            }
            // GetMethod finds RecalcAll by name only, so renaming it makes GetMethod return null
            // and Invoke throw.
            typeof(GameTest).GetMethod("RecalcAll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_gameTest, new object[] { ct });
        }

        [Fact]
        public void TestHandIsAdvised()
        {
            // A pair of eights against a dealer six, read below as hard 16 against 6.
            Assert.True(m_gameTest.SetCards(8, 8, 6));
            Game_TestOrListen tol = m_gameTest.GetTOL();
            Assert.Equal(ActPl.Split, tol.CalcBestAction());
            Assert.Equal("8,8", tol.GetPlayersCards_Str());
            Assert.Equal("6", tol.GetDealerSum());
            Assert.Equal("16", tol.GetPlayerSum());
            Assert.True(tol.m_cmpSplit.WinChance() > tol.m_cmpHit.WinChance());
        }

        [Fact]
        public void EmptyPlayerHandOrTwoDealerCardsGiveNoAdvice()
        {
            Edit(GameTest.ChangeType.Dealer, Hands.Of(6));
            Edit(GameTest.ChangeType.Player, new Cards());
            Assert.Null(m_gameTest.GetTOL().m_game);
            Assert.Null(m_gameTest.GetTOL().m_cardsPlayer);
            Assert.Equal(ActPl.Error, m_gameTest.GetTOL().CalcBestAction());

            Edit(GameTest.ChangeType.Player, Hands.Of(10, 2));
            Assert.NotNull(m_gameTest.GetTOL().m_game);
            // Two dealer cards drop the game although the player hand is valid, and CalcBestAction
            // then leaves m_cmpStay unset.
            Edit(GameTest.ChangeType.Dealer, Hands.Of(6, 5));
            Assert.Null(m_gameTest.GetTOL().m_game);
            Assert.Equal(ActPl.Error, m_gameTest.GetTOL().CalcBestAction());
            Assert.Null(m_gameTest.GetTOL().m_cmpStay);
        }

        [Fact]
        public void SplitHalvesArePlayedAsSplit()
        {
            Game_TestOrListen tol = m_gameTest.GetTOL();
            tol.m_cardsDealer = Hands.Of(6);
            Assert.True(tol.InitGame(Hands.Of(5, 5), null, Game.InGame.PLAYER));
            tol.CalcBestAction();
            Assert.NotNull(tol.m_cmpSplit);
            Assert.NotNull(tol.m_cmpDouble);

            // Set again so the second InitGame does not depend on what the first left in
            // m_cardsDealer.
            tol.m_cardsDealer = Hands.Of(6);
            // Given PLAYER_SPLIT_L, the same 5,5 is played as a split half, which may neither
            // split again nor double.
            Assert.True(tol.InitGame(Hands.Of(5, 5), null, Game.InGame.PLAYER_SPLIT_L));
            tol.CalcBestAction();
            Assert.Null(tol.m_cmpSplit);
            Assert.Null(tol.m_cmpDouble);
            Assert.NotNull(tol.m_cmpHit);
        }

        [Fact]
        public void ConflictingHandsAreDropped()
        {
            Game_TestOrListen tol = m_gameTest.GetTOL();
            Edit(GameTest.ChangeType.Dealer, Hands.Of(6));
            Edit(GameTest.ChangeType.Player, Hands.Of(8, 8));
            // A left half 8,3 next to the unsplit 8,8 drops the unsplit hand and moves the game to
            // the left half.
            Edit(GameTest.ChangeType.Split_L, Hands.Of(8, 3));
            Assert.Null(tol.m_cardsPlayer);
            Assert.Equal(Game.InGame.PLAYER_SPLIT_L, tol.m_game.m_ingame);

            Edit(GameTest.ChangeType.Split_R, Hands.Of(9, 2));
            Assert.Null(tol.m_cardsPlayer_SplitL);
            Assert.Null(tol.m_game);

            // A one-card left half lets play move on to the right half, and m_cardsOther holds one
            // card, as many as the left half has.
            Edit(GameTest.ChangeType.Split_L, Hands.Of(9));
            Assert.Equal(Game.InGame.PLAYER_SPLIT_R, tol.m_game.m_ingame);
            Assert.Equal(1, tol.m_game.m_cardsOther.Count());

            // An unsplit hand clears both halves and the game returns to PLAYER.
            Edit(GameTest.ChangeType.Player, Hands.Of(10, 7));
            Assert.Null(tol.m_cardsPlayer_SplitL);
            Assert.Null(tol.m_cardsPlayer_SplitR);
            Assert.Equal(Game.InGame.PLAYER, tol.m_game.m_ingame);
        }

        [Fact]
        public void CardTheShoeNoLongerHoldsDropsTheHand()
        {
            Edit(GameTest.ChangeType.Dealer, Hands.Of(8));
            // With the dealer's eight this makes five eights, more than the shoe is expected to
            // hold, so the dealer hand is dropped and no game is built.
            Edit(GameTest.ChangeType.Player, Hands.Of(8, 8, 8, 8));
            Assert.Null(m_gameTest.GetTOL().m_cardsDealer);
            Assert.Null(m_gameTest.GetTOL().m_game);
            Assert.False(m_gameTest.SetCards(8, 8, 15));
        }
    }

    public class BasicStrategyTests
    {
        [Fact]
        public void StrategyTableFromTheShippedCalculation()
        {
            string strFile = System.IO.Path.Combine(GlobalFunc.GetAppDir(), "BasicStrategy_Test.csv");
            BasicStrategy_Calc bsCalc = new BasicStrategy_Calc();
            Assert.True(bsCalc.CalcIt(strFile));
            string[] lines = System.IO.File.ReadAllLines(strFile);
            Assert.Equal("Hands;Frq;Action;WinChance", lines[0]);
            Assert.Contains(lines, l => l.StartsWith("x_08-08_06;") && l.Contains(";Split;"));
            // Per up-card: 10 pairs, hard 5 to 19 and soft 13 to 21.
            Assert.Equal(1 + 10 * (10 + 15 + 9), lines.Length);
            // The ten-card pairs (10, J, Q, K) merge into one row: C(16, 2) hands times 4 sixes.
            Assert.Contains(lines, l => l.StartsWith("x_10-10_06;480;Stay;"));
            // 66300 is C(52, 2) = 1326 player hands times the 50 cards left for the up-card,
            // counted the same way as the 480 above.
            Assert.Equal(66300, bsCalc.m_nCountFrq);
            Assert.True(bsCalc.m_dWinChance < 0.05 && bsCalc.m_dWinChance > -0.05);
        }

        [Fact]
        public void SavedActionsAnswerOnlyAFreshSingleDeck()
        {
            SavedPlayerActions spa = SavedPlayerActions.LoadActions(Rules.GameType.MicroGaming_1);
            ProbDis_Player pdp = Hands.Player(8, 8, 6);
            Assert.Equal(ActPl.Split, spa.GetSavedAction(Rules.GameType.MicroGaming_1, pdp.m_cardsMy, pdp.m_cards2Hit, Hands.Of(6)));
            pdp.m_cards2Hit.GetCard(10);
            // After GetCard(10) changes the remaining cards, the saved table no longer answers and
            // the lookup gives Error.
            Assert.Equal(ActPl.Error, spa.GetSavedAction(Rules.GameType.MicroGaming_1, pdp.m_cardsMy, pdp.m_cards2Hit, Hands.Of(6)));
            Assert.Null(spa.GetSavedAction_ProbCase(Rules.GameType.NetEnt_1, pdp.m_cardsMy, new Cards(1), Hands.Of(6)));
        }
    }
}
