/*
 * Computes the dealer's final-total distribution like ProbDis_Dealer, but builds each child from
 * plain numbers: the shoe count array, the number of cards left, the hand total, the card count
 * and the ace count. The total after the next card is worked out locally instead of through
 * Add2MyCards_.
 */
using System.Windows.Forms;

namespace B_Core
{
    public class ProbDis_Dealer_Simple : ProbDis_LowL
    {
        
        protected ProbDis_Dealer_Simple()
        {
        }//

        public ProbDis_Dealer_Simple(Rules rules, Cards cardsMy, Cards cards2Hit)
            : base(rules, cardsMy, cards2Hit)
        {
        }//

        /// <summary>
        /// Takes disCards2Hit without copying; CalcProbDis_Dealer_Simple passes a fresh clone, so
        /// the parent's counts stay unchanged.
        /// </summary>
        public ProbDis_Dealer_Simple(Rules rules, int[] disCards2Hit, int countCards2Hit, int sumMyCards, int countMyCards, int countA)
        {
            ResetProbDis();
            m_rules = rules;
            m_disCards2Hit = disCards2Hit;
            m_countCards2Hit = countCards2Hit;
            m_sumMyCards = sumMyCards;
            m_countMyCards = countMyCards;
            m_countA = countA;
        }//

        /// <summary>
        /// Hits while any total from 2 to 16 still has probability, rather than checking the
        /// current sum.
        /// </summary>
        private bool DealerMustHit_Simple()
        {
            int i = 0;
            for (i = 2; i <= 16; i++) if (m_dProbDis[i] > 0d) return true;
            return false;
        }//DealerMustHit_Simple


        #region ProbDis

        protected void CalcProbDis_Dealer_Simple()
        {
            CalcProbDis();
            double[] prev = ProbDis_LowL.MakePDCopy(m_dProbDis);
            // Slots 2 to 16 are the totals on which the dealer draws again.
            for (int prevSum = 16, i = 2; i <= prevSum; i++)
            {
                if (prev[i] <= 0) continue;
                int valueBJ = GetValueBJ(i);
                if (!Card.IsValueBJ_OK(valueBJ))
                {
                    MessageBox.Show("???");
                    continue;
                }//if
                // Only the first ace counts 11, and later ones add 1. A total of 6 with no ace
                // plus an ace gives 17 and is not expanded. A total of 15 already holding one ace
                // plus an ace gives 16 and recurses.
                int nSumNew = m_sumMyCards;
                int nACountNew = m_countA;
                if (11 != valueBJ)
                {
                    //normal case
                    nSumNew += valueBJ;
                }
                else
                {
                    //one A counts as 11
                    nACountNew++;
                    if (nACountNew == 1)
                    {
                        //normal case with new A
                        nSumNew += valueBJ;
                    }
                    else
                    {
                        //one A counts as 1
                        nSumNew++;
                    }//else
                }//else
                // Totals of 17 or more keep their probability in this slot and are not expanded.
                if (nSumNew >= 17) continue;
                //
                int countCards2Hit_New = m_countCards2Hit - 1;
                int countMyCards_New = m_countMyCards + 1;
                int[] newArr = (int[])m_disCards2Hit.Clone();
                newArr[valueBJ]--;
                //
                ProbDis_Dealer_Simple pdsChild = new ProbDis_Dealer_Simple(m_rules, newArr, countCards2Hit_New, nSumNew, countMyCards_New, nACountNew);
                //
                pdsChild.CalcProbDis_Dealer_Simple();        
                ProbDis_LowL.UpdateProbDis_New(i, prev[i], m_dProbDis, pdsChild.m_dProbDis);
            }//for sum
        }//CalcProbDis_Dealer_Simple


        #endregion ProbDis

        #region De/Activate

        protected bool CalcDisDealer_Simple()
        {
            if (!CalcDistribution()) return false;
            if (!DealerMustHit_Simple()) return true;
            CalcProbDis_Dealer_Simple();
            return true;
        }//CalcDisDealer_Simple

        #endregion De/Activate




    }//class
}
