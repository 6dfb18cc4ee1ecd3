/*
 * Computes the distribution of the dealer's final total by recursion. Each total still below 17 is
 * expanded by every card that can come next. The expansion uses a child object that holds the
 * dealer's hand after that card and a shoe count reduced by it.
 */
using System.Windows.Forms;

namespace B_Core
{
    public class ProbDis_Dealer : ProbDis_LowL
    {

        
        public ProbDis_Dealer(Rules rules, Cards cardsMy, Cards cards2Hit)
            : base(rules, cardsMy, cards2Hit)
        {

        }//

        /// <summary>
        /// Child for one more card of counting value valueBJ. If the new total reaches 17, it
        /// returns before copying the rules or the shoe, since such a child is never expanded.
        /// Otherwise it takes a cloned shoe count minus that card, leaving the parent's array
        /// intact for sibling branches.
        /// </summary>
        public ProbDis_Dealer(ProbDis_Dealer prev, int valueBJ )
        {
            m_countMyCards = prev.m_countMyCards;
            m_sumMyCards = prev.m_sumMyCards;
            m_countA = prev.m_countA;
            m_bSoftHand = prev.m_bSoftHand;
            ProbDis_LowL.Add2MyCards_(valueBJ, ref m_countMyCards, ref m_countA, ref m_bSoftHand, ref m_sumMyCards);
            if (m_sumMyCards >= 17) return;
            m_rules = prev.m_rules;
            ResetProbDis();
            m_countCards2Hit = prev.m_countCards2Hit;
            m_disCards2Hit = (int[])prev.m_disCards2Hit.Clone();
            //
            m_countCards2Hit--;
            m_disCards2Hit[valueBJ]--;
        }//

        private bool DealerMustHit()
        {
            if (m_sumMyCards >= 17) return false;
            return true;
        }//DealerMustHit


        #region ProbDis

        protected void CalcProbDis_Dealer()
        {
            CalcProbDis();
            // Weights come from this copy because m_dProbDis itself is handed to UpdateProbDis_New
            // on every step. Slot i is read as the total after the next card, which the check on
            // pds.m_sumMyCards confirms; slots 2 to 16 are the totals the dealer must draw on.
            double[] prev = ProbDis_LowL.MakePDCopy(m_dProbDis);
            for (int prevSum = 16, i = 2; i <= prevSum; i++)
            {
                if (prev[i] <= 0) continue;
                int valueBJ = GetValueBJ(i);
                if (!Card.IsValueBJ_OK(valueBJ))
                {
                    MessageBox.Show("Error !!!");
                    return;
                }//if
                ProbDis_Dealer pds = new ProbDis_Dealer(this, valueBJ);
                if (pds.m_sumMyCards != i)
                {
                    MessageBox.Show("Error : pdsChild.m_sumMyCards !!!");
                    return;
                }//if
                pds.CalcProbDis_Dealer();
                ProbDis_LowL.UpdateProbDis_New(i, prev[i], m_dProbDis, pds.m_dProbDis);
            }//for sum
        }//CalcProbDis_Dealer


        #endregion ProbDis

        #region De/Activate

        public bool CalcDisDealer()
        {
            if (!CalcDistribution())
            {
                return false;
            }
            if (!DealerMustHit()) return true;
            CalcProbDis_Dealer();
            return true;
        }//CalcDisDealer

     
        #endregion De/Activate

 
    }//class
}
