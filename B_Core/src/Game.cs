/*
 * Holds one hand's state: the rules, the player's and dealer's cards, an extra pile m_cardsOther
 * and m_cards2Hit, the shoe still to draw from. Shuffle builds a fresh shoe from the rules' deck
 * count, and Deal draws two player cards and one dealer card from it. The two-hand constructor
 * instead removes given hands from a new shoe. The count checks test that all piles together hold
 * cards-per-deck times the deck count. Split_LowL moves the second card of a splittable hand into
 * a new one-card hand.
 */
using System;
using System.Windows.Forms;

namespace B_Core
{
    public class Game
    { 
        public Rules m_rules = null;
        public Cards m_cardsPlayer = null;
        public Cards m_cardsDealer = null;
        public Cards m_cardsOther = null;
        public Cards m_cards2Hit = null;
        public InGame m_ingame = InGame._ERROR;

        /// <summary>
        /// Text filled by AddDealedCards2Log; GameSimulator.GoOne clears it at the start of each
        /// hand.
        /// </summary>
        public string m_strLog = null;

        public enum InGame { PLAYER, PLAYER_SPLIT_R, PLAYER_SPLIT_L, _ERROR, GameOver }

        public Game()
        {
            m_rules = new Rules();
        }

        public Game(Rules rules)
        {
            m_rules = rules;
        }

        /// <summary>
        /// m_rules must exist before the shoe is built, because the deck count comes from it. Each
        /// given hand is then taken out of that shoe, and the constructor throws if either removal
        /// reports false.
        /// </summary>
        public Game(Cards cardsPlayer, Cards cardsDealer)
        {
            if (cardsPlayer == null)
            {
                throw new System.ArgumentException("Parameter cannot be null", "cardsPlayer");
            }

            if (cardsDealer == null)
            {
                throw new System.ArgumentException("Parameter cannot be null", "cardsDealer");
            }

            m_rules = new Rules();
            m_cards2Hit = new Cards(m_rules.GetDecksCount());
            m_cardsPlayer = cardsPlayer;
            m_cardsDealer = cardsDealer;

            if (m_cards2Hit.RemoveCards(m_cardsPlayer) == false)
            {
                throw new System.ArgumentException("Parameter with wrong data", "cardsPlayer");
            }

            if (m_cards2Hit.RemoveCards(m_cardsDealer) == false)
            {
                throw new System.ArgumentException("Parameter with wrong data", "m_cardsDealer");
            }
        }


        /// <summary>
        /// Only the shoe is replaced. Hands still held in m_cardsPlayer or m_cardsDealer are now
        /// counted twice by the count checks until they are removed from the new shoe or dealt
        /// again.
        /// </summary>
        public void Shuffle()
        {
            m_cards2Hit = new Cards(m_rules.GetDecksCount());
        }


        /// <summary>
        /// Needs a shoe from Shuffle or the two-hand constructor first; with m_cards2Hit null the
        /// first draw throws NullReferenceException.
        /// </summary>
        public void Deal()
        {
            m_cardsPlayer = new Cards();
            m_cardsDealer = new Cards();

            m_cardsPlayer.Add(m_cards2Hit.GetACard());
            m_cardsPlayer.Add(m_cards2Hit.GetACard());
            m_cardsDealer.Add(m_cards2Hit.GetACard());
        }

        /// <summary>
        /// Piles must add up to decks times cards per deck. For example, 2 decks of 52 need 104, so
        /// a player holding 3, a split hand 2 and a dealer 4 leave exactly 95 in the shoe.
        /// m_cardsOther is not counted here, and a null split hand counts as 0.
        /// </summary>
        protected bool CardCountOK_LowL(Cards cardsPlayer_S)
        {
            int nCountPlayer_S = 0;
            if (cardsPlayer_S != null)
	            nCountPlayer_S = cardsPlayer_S.Count();

            if (Cards.CardsCountInOneDeck() * m_rules.GetDecksCount() != m_cardsPlayer.Count() + nCountPlayer_S + m_cards2Hit.Count() + m_cardsDealer.Count())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a fixed opening by hand: player two nines, dealer a six, each with m_value and
        /// m_valueBJ equal. It then takes these cards out of the existing shoe, so Shuffle must
        /// have run first.
        /// </summary>
        public void Deal_Test()
        {
            Card card = null;

            m_cardsPlayer = new Cards();
            card = new Card();
            card.m_cc = CardSuit.Herz;
            card.m_value = 9;
            card.m_valueBJ = 9;
            m_cardsPlayer.Add(card);
            card = new Card();
            card.m_cc = CardSuit.Kreuz;
            card.m_value = 9;
            card.m_valueBJ = 9;
            m_cardsPlayer.Add(card);

            m_cardsDealer = new Cards();
            card = new Card();
            card.m_cc = CardSuit.Pik;
            card.m_value = 6;
            card.m_valueBJ = 6;
            m_cardsDealer.Add(card);

            if (m_cards2Hit.RemoveCards(m_cardsPlayer) == false)
            {
                return;
            }

            if (m_cards2Hit.RemoveCards(m_cardsDealer) == false)
            {
                return;
            }

            CardCountOK_LowL(null);
        }


        /// <summary>
        /// Changes the hand passed in: index 1 is removed from it and returned as a new one-card
        /// hand, leaving index 0 behind. Returns null and changes nothing when CanSplit is false.
        /// It is static so the static GameSimulator.GoPlayer can call it.
        /// </summary>
        protected static Cards Split_LowL(Cards cardsPlayer)
        {
            if (cardsPlayer.CanSplit() == false)
            {
                return null;
            }
            Cards cardsSplit = new Cards();
            Card card2move = cardsPlayer.m_listCards[1];
            cardsSplit.Add(card2move);

            cardsPlayer.m_listCards.RemoveAt(1);


            return cardsSplit;
        }

        
        protected Cards Split()
        {
            return Split_LowL(m_cardsPlayer);
        }

        private void AddDealedCards2Log()
        {
            m_strLog += "Player : "; m_strLog += m_cardsPlayer.GetCardsInfoStr(true, false); m_strLog += " / ";
            m_strLog += "Dealer : "; m_strLog += m_cardsDealer.GetCardsInfoStr(true, false); 
            m_strLog += "\r\n"; 
        }

        /// <summary>
        /// Unlike CardCountOK_LowL, this tolerates null piles and includes m_cardsOther. A split
        /// hand kept outside these fields is not counted.
        /// </summary>
        public bool CardsOK()
        {
            int n_chk = m_rules.GetDecksCount() * Cards.CardsCountInOneDeck();
            int n = 0;

            if (m_cardsPlayer != null)
                n = n + m_cardsPlayer.Count();
            
            if (m_cardsDealer != null)
                n = n + m_cardsDealer.Count();
 
            if (m_cardsOther != null)
                n = n + m_cardsOther.Count();

            if (m_cards2Hit != null)
                n = n + m_cards2Hit.Count();


            if (n != n_chk)
                return false;
            

            return true;
        }
    }
}
