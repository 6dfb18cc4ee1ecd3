/*
 * Computes a one-draw outcome distribution for a hand: from the hand's cards and the cards left to
 * draw it finds the total with ace handling, then spreads probability over bust, blackjack and
 * totals 2 to 21 by each card value's share of what is left. Derived classes get the protected
 * steps: ResetDis, then CalcAll to draw one card or CalcAll_Stay to keep the hand,
 * UpdateProbDis_New to replace one outcome by a further distribution, and GetValueBJ to recover
 * which card led to a total. Static helpers score any Cards set with the same ace rule.
 */
using System;

namespace B_Core
{
    public abstract class ProbDis_LowL
    {
        /// <summary>
        /// 22 probabilities: slot 0 bust, slot 1 blackjack and slot n for n from 2 to 21 the total
        /// n.
        /// </summary>
        public double[] m_dProbDis;

        public bool m_bBust;
        public bool m_bBlackJack;

        public const double cMaxDiff = 0.000001;
        // Internal:
        //+=========+==========+
        //|0        |         21|
        //+=========+==========+
        public const int cBustPos = 0;
        public const int cBJPos = 1;

        protected const int cProbDisCount = 22;
        /// <summary>
        /// Counts of the remaining cards by score value; slots 2 to 11 are used, 11 being the ace.
        /// </summary>
        private const int cCardDisCount = 12;
        protected int[] m_disCards2Hit;
        protected int m_countCards2Hit;

        /// <summary>
        /// Hand state filled by CalcSumMyCards from m_cardsMy: total with at most one ace counted
        /// 11, card count, ace count and whether an ace still counts 11.
        /// </summary>
        protected int m_sumMyCards;
        protected int m_countMyCards;
        protected int m_countA;
        protected bool m_bSoftHand;

        public Rules m_rules;
        public Cards m_cardsMy;
        public Cards m_cards2Hit;

        /// <summary>
        /// Leaves both arrays null; ResetDis creates them before use.
        /// </summary>
        protected ProbDis_LowL()
        { ; } // Nur für interne Zwecke. Achtung: Das Object ist unbenutzbar!

        public ProbDis_LowL
            (Rules rules, Cards cardsMy, Cards cards2Hit)
        {
            this.m_rules = rules;
            this.m_cardsMy = cardsMy;
            this.m_cards2Hit = cards2Hit;
            // Both arrays are created here and reused afterwards; the resets only zero them.
            this.ResetProbDis();
            this.ResetCardDis();
        }

        protected static double[] MakePDCopy(double[] dProbDis)
        {
            // Copies element by element, so later changes to one array leave the other alone.
            double[] dProbDis_Copy = new double[dProbDis.Length];
            for( int idx = 0; idx < dProbDis.Length; ++idx )
                dProbDis_Copy[idx] = dProbDis[idx];
            return dProbDis_Copy;
        }
        
        public string DistributionInfo()
        {
            string str = "";
            double dis_sum = 0;
            for (int idx = 0; idx < this.m_dProbDis.Length; idx++)
            {
                if (idx == ProbDis_LowL.cBustPos)
                {
                    str += "Bust : ";
                }
                else if (ProbDis_LowL.cBJPos == idx)
                {
                    str += "BlackJack : ";
                }
                else
                {
                    str += idx.ToString() + " : ";
                }
                str += this.m_dProbDis[idx].ToString();
                str += "\r\n";
                dis_sum += this.m_dProbDis[idx];
            }
            // Sum of all slots, 1 for a complete distribution apart from rounding.
            str += "CheckSum : " + dis_sum.ToString();
            str += "\r\n";
            return str;
        }

        private void ResetCardDis()
        {
            this.m_countCards2Hit = 0;
            if (this.m_disCards2Hit == null)
                this.m_disCards2Hit = new int[ProbDis_LowL.cCardDisCount];
            for (int idx = 0; idx < this.m_disCards2Hit.Length; idx++)
            {
                this.m_disCards2Hit[idx] = 0;
            }
        }
        protected void ResetProbDis()
        {
            if (this.m_dProbDis == null)
                this.m_dProbDis
                    = new double[ProbDis_LowL.cProbDisCount];
            for (int idx = 0; idx < this.m_dProbDis.Length; idx++)
            {
                this.m_dProbDis[idx] = 0;
            }
        }

        public static int GetProbDisValue(int nIdx)
        {
            // Rank for comparing outcomes: bust 0, blackjack 22 so it beats any 21, other slots
            // their total.
            int iRC = -1;
            if (nIdx == cBustPos)
                iRC = 0;
            else if (nIdx == cBJPos)
                iRC = ProbDis_LowL.cProbDisCount;
            else
                iRC = nIdx;
            return iRC;
        }

        protected void ResetDis()
        {
            this.m_bBust = false;
            this.m_bBlackJack = false;
            this.ResetProbDis();
            this.ResetCardDis();
        }

        private void CalcCards2HitDis()
        {
            foreach (Card card in this.m_cards2Hit.m_listCards)
            {
                // Adds to the counts without clearing them, so ResetCardDis must run first, as
                // ResetDis does in CalcDistribution.
                ++this.m_disCards2Hit[card.m_valueBJ];
            }
            m_countCards2Hit = this.m_cards2Hit.Count();
        }

        public static void Add2MyCards_(
            int valueBJ
            , ref int countMyCards
            , ref int countA
            , ref bool bSoftHand
            , ref int sumMyCards
            )
        {
            ++countMyCards;
            // The first ace counts 11 and makes the hand soft, later aces count 1; going over 21
            // while soft turns that ace into 1 once. Ace and 6 is soft 17, a 9 then gives 26,
            // reduced to hard 16.
            if (valueBJ == 11)
            {
                ++countA;
                if (countA == 1)
                {
                    sumMyCards += 11;
                    bSoftHand = true;
                }
                else
                {
                    sumMyCards += 1;
                }
            }
            else
                sumMyCards += valueBJ;

            if (sumMyCards > 21)
            {
                if (bSoftHand)
                {
                    bSoftHand = false;
                    sumMyCards -= 10;
                }
            }
        }
        public static void CalcSumMyCards_(
            Cards cards
            , ref int countMyCards
            , ref int countA
            , ref bool bSoftHand
            , ref int sumMyCards
            )
        {
            // Starts from zero, so the result depends only on the given cards.
            countMyCards = 0;
            countA = 0;
            bSoftHand = false;
            sumMyCards = 0;
            foreach (Card card in cards.m_listCards)
            {
                ProbDis_LowL.Add2MyCards_(
                    card.m_valueBJ
                    , ref countMyCards
                    , ref countA
                    , ref bSoftHand
                    , ref sumMyCards
                    );
            }
        }
        public static int CalcSumMyCards( Cards cards )
        {
            int countMyCardsTMP = 0;
            int countATMP = 0;
            bool bSoftHandTMP = false;
            int sumMyCardsTMP = 0;
            ProbDis_LowL.CalcSumMyCards_(
                cards
                , ref countMyCardsTMP
                , ref countATMP
                , ref bSoftHandTMP
                , ref sumMyCardsTMP
                );
            return sumMyCardsTMP;        
        }
        private static int GetSumCmpValue_(
            int countMyCards, int sumMyCards, bool bInSplit
        )
        {
            int nRC = -1;
            // Same ranking as GetProbDisValue: over 21 gives 0, a two-card 21 gives 22 unless
            // bInSplit, where it counts as plain 21.
            if (sumMyCards < 21)
                nRC = sumMyCards;
            else if (sumMyCards == 21)
            {
                if (countMyCards == 2)
                {
                    if (bInSplit == true)
                        nRC = 21;
                    else
                        nRC = cProbDisCount;
                }
                else
                    nRC = 21;
            }
            else
                nRC = 0;
            return nRC;
        }
        public static int GetSum( Cards cards , bool bInSplit)
        {
            int countMyCardsTMP = 0;
            int countATMP = 0;
            bool bSoftHandTMP = false;
            int sumMyCardsTMP = 0;
            ProbDis_LowL.CalcSumMyCards_(
                cards
                , ref countMyCardsTMP
                , ref countATMP
                , ref bSoftHandTMP
                , ref sumMyCardsTMP
                );
            return GetSumCmpValue_(countMyCardsTMP, sumMyCardsTMP, bInSplit);
        }
        private void CalcSumMyCards()
        {
            ProbDis_LowL.CalcSumMyCards_(
                m_cardsMy
                , ref m_countMyCards
                , ref m_countA
                , ref m_bSoftHand
                , ref m_sumMyCards
                );
        }
        public int GetSumCmpValue( bool bInSplit )
        {
            return GetSumCmpValue_(m_countMyCards, m_sumMyCards, bInSplit);
        }
        
        
        protected void CalcProbDis_Stay()
        {
            // Keeping the hand puts all probability on its current outcome: bust, blackjack for a
            // two-card 21, otherwise the total.
            this.ResetProbDis();
            if (this.m_sumMyCards > 21)
            {
                this.m_bBust = true;
                this.m_dProbDis[ProbDis_LowL.cBustPos] = 1;
            }
            else if (this.m_sumMyCards == 21)
            {
                if (this.m_countMyCards == 2)
                {
                    this.m_bBlackJack = true;
                    this.m_dProbDis[ProbDis_LowL.cBJPos] = 1;
                }
                else
                {
                    this.m_dProbDis[this.m_sumMyCards] = 1;
                }
            }
            else
            {
                this.m_dProbDis[this.m_sumMyCards] = 1;
            }
        }
        protected void CalcProbDis()
        {
            this.ResetProbDis();
            // Each card value 2 to 11 adds its share of the remaining cards to the slot the hand
            // reaches with it; a hard 12 with 16 tens among 49 cards gets 16/49 added to bust.
            for (int i = 2; i < ProbDis_LowL.cCardDisCount; i += 1)
            {
                double dPropab_value = (double)this.m_disCards2Hit[i] / this.m_countCards2Hit;
                int value = i;
                // With an ace already in the hand, a drawn ace counts 1.
                if (this.m_countA > 0)
                {
                    if (value == 11)
                        value = 1;
                }
                // ! bust
                if (this.m_sumMyCards + value > 21)
                {
                    // SoftHandling! 
                    if (this.m_bSoftHand)
                    {
                        // A soft hand going over 21 counts its ace as 1: soft 17 drawing a 9 gives
                        // 17 + 9 - 10 = 16.
                        int value2 = this.m_sumMyCards + value - 10;
                        if(value2 > 21)
                            this.m_dProbDis[ProbDis_LowL.cBustPos] += dPropab_value;
                        else
                            this.m_dProbDis[value2] += dPropab_value;
                    }
                    else if (value == 11)
                    {
                        // A hard hand that cannot take a drawn ace as 11 takes it as 1: hard 15
                        // drawing an ace gives 16.
                        int value2 = this.m_sumMyCards + value - 10;
                        if (value2 > 21)
                            this.m_dProbDis[ProbDis_LowL.cBustPos] += dPropab_value;
                        else
                            this.m_dProbDis[value2] += dPropab_value;
                    }
                    else
                    {
                        this.m_dProbDis[ProbDis_LowL.cBustPos] += dPropab_value;
                    }
                }
                // Player Only. NOT Dealer!
                else if (
                        this.m_sumMyCards + value == 21
                        &&
                        this.m_countMyCards == 1
                        &&
                        (this is ProbDis_Player_LowL)
                        )
                {
                    // A player's single card reaching 21 is a plain 21, not blackjack; this branch
                    // must stay before the next one, which has the same test without the type
                    // check.
                    this.m_dProbDis[this.m_sumMyCards + value] += dPropab_value;
                }
                else if (
                    this.m_sumMyCards + value == 21
                    &&
                    this.m_countMyCards == 1
                    )
                {
                    // Other one-card hands, such as a dealer showing 10 and drawing an ace, reach
                    // blackjack.
                    this.m_dProbDis[ProbDis_LowL.cBJPos] += dPropab_value;
                }

                // normal case
                else
                {
                    this.m_dProbDis[this.m_sumMyCards + value] += dPropab_value;
                }
            }
        }
        protected static void UpdateProbDis_New(int idx, double dProbDis_idx, double[] dProbDis_Main, double[] dProbDis_2Add)
        {
            // Moves the mass dProbDis_idx out of slot idx and spreads it by dProbDis_2Add; slot 12
            // holding 0.3 and a distribution with 0.4 bust adds 0.12 to bust. The total is
            // unchanged when dProbDis_2Add sums to 1.
            dProbDis_Main[idx] = dProbDis_Main[idx] - dProbDis_idx;

            for (int i = 0; i < dProbDis_Main.Length; ++i)
            {
                dProbDis_Main[i] =
                    dProbDis_Main[i] + ( dProbDis_2Add[i] * dProbDis_idx );
            }
        }
        protected int GetValueBJ( int ProbDisIdx )
        {
            // Slots 0 and 1 and anything above 21 give -1.
            if (ProbDisIdx < 2)
                return -1;
            if (ProbDisIdx > 21)
                return -1;
            int nValueBJ = -1;
            // Soft hand: a higher total came from adding the card to the soft sum, a difference of
            // 1 meaning an ace; a lower or equal total means the hand turned hard, so soft 17 to
            // 13 is 13 - 7 = 6.
            if (this.m_bSoftHand)
            {
                if (ProbDisIdx > this.m_sumMyCards)
                {
                    nValueBJ = ProbDisIdx - this.m_sumMyCards;
                    if (1 == nValueBJ)
                        nValueBJ = 11;
                }
                else
                    nValueBJ = ProbDisIdx - (this.m_sumMyCards - 10);
            }
            else
            {
                // Hard hand: the difference, where 1 is an ace counted 1 and is reported as 11.
                nValueBJ = ProbDisIdx - this.m_sumMyCards;
                if (1 == nValueBJ)
                    nValueBJ = 11;
            }
            return nValueBJ;
        }

        protected void CalcAll()
        {
            // Card counts first, then the hand state, since CalcProbDis needs both.
            this.CalcCards2HitDis();
            this.CalcSumMyCards();
            this.CalcProbDis();
        }
        protected void CalcAll_Stay()
        {
            this.CalcCards2HitDis();
            this.CalcSumMyCards();
            this.CalcProbDis_Stay();
        }

        public bool CalcDistribution()
        {
            // ResetDis clears the card counts CalcCards2HitDis adds to; without it a second call
            // would double them.
            this.ResetDis();
            this.CalcAll();
            this.m_bBust = false;
            // Flags are set only when the whole probability sits on bust or blackjack, compared
            // exactly with 1.0.
            if (this.m_dProbDis[ProbDis_LowL.cBustPos] == 1.0)
            {
                this.m_bBust = true;
            }
            this.m_bBlackJack = false;
            if (this.m_dProbDis[ProbDis_LowL.cBJPos] == 1.0)
            {
                this.m_bBlackJack = true;
            }

            return true;
        }
    }
}
