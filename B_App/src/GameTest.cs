/*
 * Lets the user edit test hands and rebuilds a game from them. Action opens an editing dialog for
 * one hand (dealer, player, split left or split right) and stores the result in the shared
 * Game_TestOrListen. It then runs RecalcAll, which works in three steps: BasicValidation drops
 * hands that conflict with the edited one, CardsValidation rebuilds every card from a fresh shoe,
 * and InitGame_HiL picks the hand in play and starts the game. SetCards fills a two-card player
 * hand and a dealer up-card directly and runs only the last step. All state lives in m_tol, which
 * GetTOL exposes to callers.
 */
using System;
using B_Core;

namespace B_App
{
    public class GameTest
    {
        /// <summary>
        /// The single holder of all hands and of the current game; every method here reads and
        /// overwrites its fields in place.
        /// </summary>
        protected Game_TestOrListen m_tol = null;

        public GameTest(SavedPlayerActions spa)
        {
            m_tol = new Game_TestOrListen(spa);
        }

        public Game_TestOrListen GetTOL()
        {
            return m_tol;
        }

        public enum ChangeType
        {
            Dealer = 0,
            Player = 1,
            Split_L = 2,
            Split_R = 3,
            Error = 4,
        };

        /// <summary>
        /// Any action other than the four hand kinds maps to Error.
        /// </summary>
        public static ChangeType ConvertIt(ActPl action)
        {
            ChangeType type = GameTest.ChangeType.Error;

            switch (action) { 
                case ActPl.Dealer:  type = ChangeType.Dealer; break;
                case ActPl.Player:  type = ChangeType.Player; break;
                case ActPl.Split_L: type = ChangeType.Split_L; break;
                case ActPl.Split_R: type = ChangeType.Split_R; break;
            }
            return type;
        }

        /// <summary>
        /// Error, or any unlisted value, maps to ActPl.Error.
        /// </summary>
        public static ActPl ConvertIt(ChangeType ct)
        {
            ActPl action = ActPl.Error;
            switch (ct)
            {
                case ChangeType.Dealer: action = ActPl.Dealer; break;
                case ChangeType.Player: action = ActPl.Player; break;
                case ChangeType.Split_L: action = ActPl.Split_L; break;
                case ChangeType.Split_R: action = ActPl.Split_R; break;
            }
            return action;
        }

        /// <summary>
        /// Error has no label and returns null, so callers must handle a null string.
        /// </summary>
        public static string ToString(ChangeType ct)
        {
            string str = null;
            switch (ct)
            {
                case ChangeType.Dealer: str = ct.ToString(); break;
                case ChangeType.Player: str = ct.ToString(); break;
                case ChangeType.Split_L: str = "Split L"; break;
                case ChangeType.Split_R: str = "Split R"; break;
            }
            return str;
        }

        /// <summary>
        /// Goes through ChangeType, so an action with no hand kind also yields null.
        /// </summary>
        public static string ToString(ActPl action)
        {
            GameTest.ChangeType ct = ConvertIt(action);
            return ToString(ct);
        }


        /// <summary>
        /// Only acts when both halves exist and each has at least one card. If their first cards
        /// differ in value, the half that was not just edited is discarded, so the latest edit
        /// wins. For example, if L starts with an 8 and the user edits R to start with a 9, L
        /// becomes null. Edits of other kinds change nothing here.
        /// </summary>
        private void BasicValidation_Split(ChangeType ct)
        {
            if (m_tol.m_cardsPlayer_SplitL == null) {
                return;
            }
            if (m_tol.m_cardsPlayer_SplitR == null) {
                return;
            }
            if (m_tol.m_cardsPlayer_SplitL.Count() < 1) {
                return;
            }
            if (m_tol.m_cardsPlayer_SplitR.Count() < 1) {
                return;
            }

            if (m_tol.m_cardsPlayer_SplitL.m_listCards[0].m_value != m_tol.m_cardsPlayer_SplitR.m_listCards[0].m_value)
            { 
                switch(ct)
                {
                    case ChangeType.Split_L: m_tol.m_cardsPlayer_SplitR = null; break;
                    case ChangeType.Split_R: m_tol.m_cardsPlayer_SplitL = null; break;
                }
            }
        }

        /// <summary>
        /// A hand is either unsplit or split, never both. Editing the player hand clears both
        /// halves, and editing either half clears the player hand. A dealer edit keeps all of them.
        /// </summary>
        private void BasicValidation(ChangeType ct)
        { 
            switch(ct)
            {
                case ChangeType.Player:
                    m_tol.m_cardsPlayer_SplitL = null;
                    m_tol.m_cardsPlayer_SplitR = null;
                    break;
                case ChangeType.Split_L:
                    m_tol.m_cardsPlayer = null;
                    break;
                case ChangeType.Split_R:
                    m_tol.m_cardsPlayer = null;
                    break;
            }
            BasicValidation_Split( ct );
        }

        /// <summary>
        /// Rebuilds the hand by looking up each card's value in cards2Hit. It returns null for a
        /// null or empty hand, or when any value is not found, so a hand is dropped whole rather
        /// than kept in part.
        /// </summary>
        private Cards CardsValidation( Cards cards2Hit, Cards cardsPlayer)
        {
            if (cards2Hit == null) return null;
            if (cardsPlayer == null) return null;
            if (cardsPlayer.Count() <= 0) return null;

            Cards cards = new Cards();

            foreach (Card card in cardsPlayer.m_listCards)
            {
                Card card2Hit = cards2Hit.GetCardByValue(card.m_value);
                if (card2Hit == null) return null;
                cards.Add(card2Hit);
            }
            
            return cards;
        }

        /// <summary>
        /// Builds a fresh shoe from the configured deck count. Each player hand is rebuilt from it,
        /// and a hand that fails becomes null. The dealer is checked only when it holds exactly one
        /// card, and any other count is left as it is. Lookup tries m_value first and then
        /// m_valueBJ. If both fail, the dealer hand is cleared.
        /// </summary>
        private void CardsValidation()
        {
            Rules rules = new Rules();
            Cards cards2Hit = new Cards(rules.GetDecksCount());

            m_tol.m_cardsPlayer = CardsValidation(cards2Hit, m_tol.m_cardsPlayer);
            m_tol.m_cardsPlayer_SplitR = CardsValidation(cards2Hit, m_tol.m_cardsPlayer_SplitR);
            m_tol.m_cardsPlayer_SplitL = CardsValidation(cards2Hit, m_tol.m_cardsPlayer_SplitL);
            if (m_tol.m_cardsDealer != null && m_tol.m_cardsDealer.Count() == 1)
            {
                Card card = cards2Hit.GetCardByValue(m_tol.m_cardsDealer.m_listCards[0].m_value);
                if (card == null)
                {
                    card = cards2Hit.GetCard(m_tol.m_cardsDealer.m_listCards[0].m_valueBJ);
                    if (card == null)
                    {
                        m_tol.m_cardsDealer = null;
                    }
                    else
                    {
                        m_tol.m_cardsDealer = new Cards();
                        m_tol.m_cardsDealer.Add(card);
                    }
                }
                else
                {
                    m_tol.m_cardsDealer = new Cards();
                    m_tol.m_cardsDealer.Add(card);
                }
            }
        }

        /// <summary>
        /// Needs exactly one dealer card and at least one player hand. An unsplit hand needs two or
        /// more cards. With only L present, L needs two. With both halves present, R needs two and
        /// L at least one. A full L is played first with R as the second hand. Otherwise R is
        /// played and the single-card L waits; for example, L={8} and R={8,3} gives inGame Split_R.
        /// </summary>
        private bool InitGame_HiL()
        {
            if (m_tol.m_cardsDealer == null) return false;
            if (m_tol.m_cardsDealer.Count() != 1) return false;

            if (m_tol.m_cardsPlayer_SplitL == null &&
                m_tol.m_cardsPlayer_SplitR == null &&
                m_tol.m_cardsPlayer        == null) return false;

            Cards cardsP = null, cardsP2 = null;
            Game.InGame inGame = Game.InGame.PLAYER;

            if (m_tol.m_cardsPlayer != null)
            { 
                if (m_tol.m_cardsPlayer.Count() <= 1) return false;

                cardsP = m_tol.m_cardsPlayer;
                cardsP2 = null;
                inGame = Game.InGame.PLAYER;
            }
            else
            {
                if (m_tol.m_cardsPlayer_SplitR == null)
                {
                    if (m_tol.m_cardsPlayer_SplitL.Count() < 2) return false;
                    
                    cardsP = m_tol.m_cardsPlayer_SplitL;
                    cardsP2 = null;
                    inGame = Game.InGame.PLAYER_SPLIT_L;
                }
                else
                {
                    if (m_tol.m_cardsPlayer_SplitL == null || m_tol.m_cardsPlayer_SplitR == null) return false;
                    
                    if (m_tol.m_cardsPlayer_SplitR.Count() < 2) return false;
                    if (m_tol.m_cardsPlayer_SplitL.Count() < 1) return false;
                    
                    if (m_tol.m_cardsPlayer_SplitL.Count() > 1)
                    {
                        cardsP = m_tol.m_cardsPlayer_SplitL;
                        cardsP2 = m_tol.m_cardsPlayer_SplitR;
                        inGame = Game.InGame.PLAYER_SPLIT_L;
                    }
                    else // L is single, R is full
                    {
                        cardsP = m_tol.m_cardsPlayer_SplitR;
                        cardsP2 = m_tol.m_cardsPlayer_SplitL;
                        inGame = Game.InGame.PLAYER_SPLIT_R;
                    }
                }
            }
            // The sum is calculated for the hand that goes into play, before the game is
            // initialised.
            m_tol.CalcPlayerCardsSum( cardsP );

            if ( !m_tol.InitGame( cardsP, cardsP2, inGame ) ) return false;
            
            return true;
        }

        /// <summary>
        /// On any failure the previous game is cleared, so no stale result remains.
        /// </summary>
        private bool RecalcAll_LowL()
        {
            if ( !InitGame_HiL() )
            {
                m_tol.m_game = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The order matters. Conflicting hands are removed before the card lookup, and the lookup
        /// runs before the game init, because InitGame_HiL checks the counts of the rebuilt hands.
        /// </summary>
        private bool RecalcAll(ChangeType ct)
        {
            BasicValidation(ct);
            CardsValidation();

            if (!RecalcAll_LowL()) return false;

            return true;
        }

        /// <summary>
        /// Only OK writes the edited cards back and recalculates; Cancel leaves every hand
        /// untouched. The method always returns true, even when recalculation fails, because
        /// RecalcAll's result is ignored.
        /// </summary>
        public bool Action(ActPl action)
        {
            ChangeType ct = ConvertIt(action);
            Cards cards = null;
            
            switch(ct)
            {
                case ChangeType.Dealer:  cards = m_tol.m_cardsDealer; break;
                case ChangeType.Player:  cards = m_tol.m_cardsPlayer; break;
                case ChangeType.Split_L: cards = m_tol.m_cardsPlayer_SplitL; break;
                case ChangeType.Split_R: cards = m_tol.m_cardsPlayer_SplitR; break;
            }
            Form_GameTest form = new Form_GameTest(ct, cards);

            // use the modified cards
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                switch(ct)
                {
                    case ChangeType.Dealer:  m_tol.m_cardsDealer = form.m_cards; break;
                    case ChangeType.Player:  m_tol.m_cardsPlayer = form.m_cards; break;
                    case ChangeType.Split_L: m_tol.m_cardsPlayer_SplitL = form.m_cards; break;
                    case ChangeType.Split_R: m_tol.m_cardsPlayer_SplitR = form.m_cards; break;
                }
                RecalcAll(ct);
            }
            form.Dispose();

            return true;
        }

        /// <summary>
        /// Clears all hands and the game, then builds a two-card player hand and a one-card dealer
        /// hand by value. An unfound value returns false, with no game, and leaves the hands built
        /// up to that point.
        /// BasicValidation and CardsValidation are skipped because the cards already come from the
        /// shoe.
        /// </summary>
        public bool SetCards(int p1, int p2, int d1)
        {
            m_tol.m_cardsDealer = null;
            m_tol.m_cardsPlayer = null;
            m_tol.m_cardsPlayer_SplitL = null;
            m_tol.m_cardsPlayer_SplitR = null;
            m_tol.m_game = null;

            Card card = null;
            Rules rules = new Rules();
            Cards cards2Hit = new Cards(rules.GetDecksCount());

            m_tol.m_cardsPlayer = new Cards();

            card = cards2Hit.GetCardByValue(p1);
            if (card == null) return false;
            m_tol.m_cardsPlayer.Add(card);

            card = cards2Hit.GetCardByValue(p2);
            if (card == null) return false;
            m_tol.m_cardsPlayer.Add(card);


            m_tol.m_cardsDealer = new Cards();

            card = cards2Hit.GetCardByValue(d1);
            if (card == null) return false;
            m_tol.m_cardsDealer.Add(card);
            

            return RecalcAll_LowL();
        }
    }
}
