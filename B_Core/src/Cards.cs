/*
 * Keeps an ordered list of cards that serves both as a shoe of one or more full decks and as a
 * hand. Cards are drawn at a random index, either from a process-wide System.Random or, when
 * cUseRNGCrypto is set, from a cryptographic generator. Draws remove the card from the list, and
 * there is no separate shuffle step. Lookup methods take the first card matching a counting value,
 * rank or colour, and the copy constructors build independent Card objects. Text helpers format a
 * hand's values or its total, and TestCardsRnd reports how evenly the random index spreads over
 * one deck.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace B_Core
{
    public class Cards
    {
        public const int cValueCount = 13;
        /// <summary>
        /// Creates the shared generator once, on first use, so later changes to sRndType have no
        /// effect. Type 1 uses the default seed, and types 2 to 4 seed from TickCount plus an
        /// offset that depends on the type. Any other type creates nothing and returns sRandNum as
        /// it stands, which is null if no generator exists yet.
        /// </summary>
        private static System.Random GetRnd()
        {
            switch (sRndType)
            {
                case 1:
                    if (sRandNum == null)
                    {
                        sRandNum = new Random();
                    } //end if
                    break;
                case 2:
                    if (sRandNum == null)
                    {
                        sRandNum = new Random(System.Environment.TickCount + sRndType * 1621 * 1009 * 10);
                    } //end if
                    break;
                case 3:
                    if (sRandNum == null)
                    {
                        sRandNum = new Random(System.Environment.TickCount + sRndType * 1621 * 1009 * 10);
                    } //end if
                    break;
                case 4:
                    if (sRandNum == null)
                    {
                        sRandNum = new Random(System.Environment.TickCount + sRndType * 1621 * 1009 * 10);
                    } //end if
                    break;
            }//end switch
            return sRandNum;
        }//GetRnd

        /// <summary>
        /// When true, RandomIdx uses RNGCryptoIdx instead of the shared System.Random.
        /// </summary>
        public static bool cUseRNGCrypto = false;

        /// <summary>
        /// NumSides is raised to at least 1 before the modulo. Example: for 52 cards the result is
        /// the unsigned value modulo 52, in 0..51. A new provider is created and disposed on every
        /// call.
        /// </summary>
        public static int RNGCryptoIdx(int NumSides)
        {
            if (NumSides < 1) NumSides = 1;
            //
            byte[] randomNumber = new byte[4];
            using (System.Security.Cryptography.RNGCryptoServiceProvider rndGen =
                new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rndGen.GetBytes(randomNumber);
            }
            UInt32 randomValue = BitConverter.ToUInt32(randomNumber, 0);
            return (int)(randomValue % (UInt32)NumSides);
        }//RNGCryptoIdx

        private static System.Random sRandNum = null;
        /// <summary>
        /// Selects the seeding in GetRnd, and is read only when the generator is first created.
        /// </summary>
        public static int sRndType = 1;

        /// <summary>
        /// Returns an index in 0..Count-1. With an empty list both sources yield 0, so callers such
        /// as GetACard need at least one card.
        /// </summary>
        private int RandomIdx()
        {
            if (cUseRNGCrypto)
            {
                return RNGCryptoIdx(m_listCards.Count);
            }//if
            return GetRnd().Next(m_listCards.Count);
        }//RandomIdx

        /// <summary>
        /// Number of decks Init builds; the constructors that take a list or another set leave it
        /// at 0.
        /// </summary>
        private int m_nDecks = 1;
        public List<Card> m_listCards = null;

        /// <summary>
        /// Fixed at 52, and TestCardsRnd sizes its counters with it.
        /// </summary>
        public static int CardsCountInOneDeck()
        {
            return 52;
        }//CardsCOuntInOneDeck

        /// <summary>
        /// Empty set with no decks, filled through Add, such as the one-card hand GetSplitAct
        /// builds.
        /// </summary>
        public Cards()
        {
            m_nDecks = 0;
            m_listCards = new List<Card>();
        }//Constructor

        public Cards(int nDecks)
        {
            Init(nDecks);
        }//Cards

        public Cards(List<Card> listCards)
        {
            m_nDecks = 0;
            CopyCards(listCards);
        }//Cards

        /// <summary>
        /// ProbDis_Player copies hands and shoes through this before drawing, so each branch works
        /// on its own cards.
        /// </summary>
        public Cards(Cards cards)
        {
            m_nDecks = 0;
            CopyCards(cards.m_listCards);
        }//Cards

        /// <summary>
        /// Copies each card into a new Card, so later changes to these cards leave the source
        /// untouched. A null list gives an empty set.
        /// </summary>
        private void CopyCards(List<Card> listCards)
        {
            m_listCards = new List<Card>();
            if (listCards == null) return;
            foreach (Card c in listCards)
            {
                Card newC = new Card();
                newC.CopyFrom(c);
                m_listCards.Add(newC);
            }//foreach
        }//CopyCards

        /// <summary>
        /// Builds the list deck by deck, then rank by rank from 2 to 14, then one card per CardSuit
        /// value in enum order. Ranks above 11 count 10: index 10 gives m_value 12 and m_valueBJ
        /// 10, while index 9 gives 11 and keeps 11. The previous list is replaced, not extended.
        /// </summary>
        public void Init(int nDecks)
        {
            m_nDecks = nDecks;
            m_listCards = new List<Card>();
            for (int i = 0; i < m_nDecks; i++)
            {
                for (int valueIdx = 0; valueIdx < cValueCount; valueIdx++)
                {
                    foreach (CardSuit cc in Enum.GetValues(typeof(CardSuit)))
                    {
                        Card c = new Card();
                        c.m_cc = cc;
                        c.m_value = valueIdx + 2;
                        c.m_valueBJ = c.m_value;
                        if (c.m_valueBJ > 11) c.m_valueBJ = 10;
                        m_listCards.Add(c);
                    }//foreach
                }//for valueIdx
            }//for i
        }//Init


        /// <summary>
        /// Restores every dealt card by rebuilding the full shoe. The order stays fixed, because
        /// randomness comes only from RandomIdx at draw time.
        /// </summary>
        private void ShuffleCards()
        {
            Init(m_nDecks);
        }//ShuffleCards

        public int Count()
        {
            return m_listCards.Count;
        }//Count

        /// <summary>
        /// Leaves the card in the list, so repeated calls can return the same card.
        /// </summary>
        public Card ShowACard()
        {
            int idx = RandomIdx();
            return m_listCards[idx];
        }//ShowACard

        /// <summary>
        /// Removes the drawn card, so the set shrinks by one per call.
        /// </summary>
        public Card GetACard()
        {
            int idx = RandomIdx();
            Card c = m_listCards[idx];
            m_listCards.RemoveAt(idx);
            return c;
        }//GetACard

        /// <summary>
        /// Takes the first card in list order whose counting value matches, so asking for 10
        /// returns whichever 10, J, Q or K comes first. Returns null if none is left.
        /// </summary>
        public Card GetCard(int valueBJ)
        {
            for (int i = 0; i < m_listCards.Count; i++)
            {
                Card c = m_listCards[i];
                if (c.m_valueBJ == valueBJ)
                {
                    m_listCards.RemoveAt(i);
                    return c;
                }//if
            }//for i
            return null;
        }//GetCard

        /// <summary>
        /// Same search on m_value, so 10 and 12 are told apart here; returns null when absent.
        /// </summary>
        public Card GetCardByValue(int value)
        {
            for (int i = 0; i < m_listCards.Count; i++)
            {
                Card c = m_listCards[i];
                if (c.m_value == value)
                {
                    m_listCards.RemoveAt(i);
                    return c;
                }//if
            }//for i
            return null;
        }//GetCardByValue

        /// <summary>
        /// bRed accepts Herz or Karo, otherwise Pik or Kreuz. A card of the right rank but the
        /// other colour is skipped and the search goes on.
        /// </summary>
        public Card GetCard(int value, bool bRed)
        {
            for (int i = 0; i < m_listCards.Count; i++)
            {
                Card c = m_listCards[i];
                if (c.m_value == value)
                {
                    bool bColorOK = false;
                    if (bRed)
                    {
                        if ((c.m_cc == CardSuit.Herz) || (c.m_cc == CardSuit.Karo)) bColorOK = true;
                    }
                    else
                    {
                        if ((c.m_cc == CardSuit.Pik) || (c.m_cc == CardSuit.Kreuz)) bColorOK = true;
                    }//else
                    if (bColorOK)
                    {
                        m_listCards.RemoveAt(i);
                        return c;
                    }//if
                }//if
            }//for i
            return null;
        }//GetCard

        /// <summary>
        /// Stores the given object itself, not a copy.
        /// </summary>
        public void Add(Card card)
        {
            m_listCards.Add(card);
        }//Add

        /// <summary>
        /// Matches by Card.Equals, so the first card with equal suit and values is removed, which
        /// need not be the same object.
        /// </summary>
        public bool RemoveCard(Card card)
        {
            for (int i = 0; i < m_listCards.Count; i++)
            {
                Card c = m_listCards[i];
                if (c.Equals(card))
                {
                    m_listCards.RemoveAt(i);
                    return true;
                }//if
            }//for i
            return false;
        }//RemoveCard

        /// <summary>
        /// Stops at the first card that cannot be found and returns false, and cards removed before
        /// that stay removed. A null argument counts as success.
        /// </summary>
        public bool RemoveCards(Cards cards)
        {
            if (cards == null) return true;
            foreach (Card c in cards.m_listCards)
            {
                if (!RemoveCard(c)) return false;
            }//foreach
            return true;
        }//RemoveCards

        /// <summary>
        /// Needs exactly two cards with the same m_value, so a 10 with a K cannot split although
        /// both count 10.
        /// </summary>
        public bool CanSplit()
        {
            if (m_listCards.Count != 2) return false;
            if (m_listCards[0].m_value != m_listCards[1].m_value) return false;
            return true;
        }//CanSplit

        /// <summary>
        /// bBJvalues takes precedence over bStrValue. With bLastWithDel the delimiter follows every
        /// card, otherwise it goes only between cards. With ";" an ace and a K give "A;K;" or "A;K"
        /// as string values and "11;10;" as counting values. An empty set gives an empty string.
        /// </summary>
        public string GetCardsInfoStr_LowL(bool bBJvalues, bool bStrValue, string del, bool bLastWithDel)
        {
            string s = "";
            int j = -1;
            int i = m_listCards.Count;
            foreach (Card c in m_listCards)
            {
                j++;
                if (bBJvalues)
                {
                    s = s + c.m_valueBJ;
                }
                else
                {
                    if (bStrValue)
                    {
                        s = s + c.GetStrValue();
                    }
                    else
                    {
                        s = s + c.m_value;
                    }//if
                }//else
                if (bLastWithDel)
                {
                    s = s + del;
                }
                else
                {
                    if (j != (i - 1)) s = s + del;
                }//else
            }//foreach
            return s;
        }//GetCardsInfoStr

        public string GetCardsInfoStr(bool bBJvalues, bool bStrValue)
        {
            return GetCardsInfoStr_LowL(bBJvalues, bStrValue, ";", true);
        }//GetCardsInfoStr

        /// <summary>
        /// The total comes from ProbDis_LowL.CalcSumMyCards_. A soft hand other than 21 shows both
        /// readings, so sum21 17 gives "7 / 17". Any other hand shows one number, and an empty hand
        /// gives an empty string.
        /// </summary>
        public string GetCardsSumInfoStr()
        {
            if (Count() <= 0) return "";
            int countMyCards = -1;
            int sumMyCards = -1;
            bool bSoftHand = false;
            int sum21 = -1;
            ProbDis_LowL.CalcSumMyCards_(this, ref countMyCards, ref sumMyCards, ref bSoftHand, ref sum21);
            string str = "";
            if ((bSoftHand) && (sum21 != 21))
            {
                str = (sum21 - 10).ToString() + " / " + sum21.ToString();
            }
            else
            {
                str = sum21.ToString();
            }//else
            return str;
        }//GetCardsSumInfoStr

        /// <summary>
        /// Draws nMax random indices from a fresh single deck without removing cards and counts the
        /// hits per index. Each deviation is 1/52 minus the observed share: with nMax 5200 and 110
        /// hits it is 0.0192308 - 0.0211538, printed as -0.19230769 %. The shares sum to 1, so
        /// Check-Sum stays near 0 apart from rounding, while the sum of absolute deviations
        /// measures the spread.
        /// </summary>
        public static string TestCardsRnd(int nMax)
        {
            int cnt = CardsCountInOneDeck();            
            int i = 0;
            Cards cardsDeck = new Cards(1);
            int idx = 0;
            int[] counter = new int[cnt];
            for(i=0; i<cnt; i++) counter[i] = 0;
            for (i = 0; i < nMax; i++)
            {
                idx = cardsDeck.RandomIdx();
                counter[idx]++;
            }//for i
            double prob1 = 1.0 / cnt;
            double[] devArr = new double[cnt];
            for(i=0; i<cnt; i++) 
            {
                devArr[i] = prob1 - (((double)counter[i]) / nMax);
            }//for i
            //
            string str = "";
            double dSum1 = 0d;
            double dSum2 = 0d;
            //
            str += "Random-Test : " + nMax + "\r\n\r\n";
            for(i=0; i<cnt; i++) 
            {                
                str += (i+1).ToString() + " ";
                str += String.Format("{0:0.00000000}", devArr[i]*100);
                str += " %";
                str += "\r\n";
                dSum1 += devArr[i];
                dSum2 += Math.Abs(devArr[i]);
            }//for i
            // The per-index lines built above go after this summary block in the returned text.
            string strBottom = "";
            strBottom += "Check-Sum :  ";
            strBottom += String.Format("{0:0.00000000}", dSum1 * 100);
            strBottom += " %";
            strBottom += "\r\n";
            strBottom += "Sum all deviation :  ";
            strBottom += String.Format("{0:0.00000000}", dSum2 * 100);
            strBottom += " %";
            strBottom += "\r\n";

            strBottom += "UseRNGCrypto :  ";
            strBottom += cUseRNGCrypto.ToString();
            strBottom += "\r\n";
            //
            return strBottom + str;
        }//
        
    }//class Cards
}
