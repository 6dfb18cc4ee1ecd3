/*
 * Chooses the player's action for one hand by comparing outcome summaries for stay, hit, double
 * and split. GetBestAction is the entry point: it settles busts and blackjacks early, otherwise
 * evaluates split and double, then stay against hit, and SelectBestAction picks the winner. Stay
 * is scored from a dealer distribution built on the same shoe. Hit recurses over every possible
 * next card on copied hands and shoes, and each child chooses its own best of stay and hit.
 * ProbDis_Player can split the top-level hit evaluation across threads that claim next-card slots
 * from static shared arrays.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace B_Core
{
    public abstract class ProbDis_Player_LowL : ProbDis_LowL
    {
        /// <summary>
        /// Dealer's cards; GetCmpStay builds the dealer distribution from them.
        /// </summary>
        protected Cards m_cardsDealer = null;

        public string m_strLog = null;

        /// <summary>
        /// Results of the last evaluation for each action, null when not evaluated or not allowed.
        /// SelectBestAction and GetBestProb read them.
        /// </summary>
        public Cmp_ProbDis m_cmpStay = null;
        public Cmp_ProbDis m_cmpHit = null;
        public Cmp_ProbDis m_cmpDouble = null;
        public Cmp_ProbDis m_cmpSplit = null;
        
        /// <summary>
        /// Marks a hand produced by a split. It reaches GetSumCmpValue and DoublesSecondCard and
        /// keeps the blackjack odds out of GetBestAction.
        /// </summary>
        public bool m_bInSplit = false;
        protected ActPl m_actionBest = ActPl.Error;

        protected abstract Cmp_ProbDis GetBestAct_LowL_FirstCall();

        /// <summary>
        /// Every child is a ProbDis_Player, so recursion in the abstract base still builds the
        /// concrete type.
        /// </summary>
        protected static ProbDis_Player_LowL CreateNew_PDP(Rules rules, Cards cardsMy, Cards cards2Hit, Cards cardsDealer, bool bInSplit)
        {
            ProbDis_Player pdp = new ProbDis_Player(rules, cardsMy, cards2Hit, cardsDealer);
            pdp.m_bInSplit = bInSplit;
            return pdp;
        }//CreateNew_PDP

        /// <summary>
        /// Cleared on split children so they do not split again; m_bDoubleAllowed also follows
        /// m_rules.m_bDAS there.
        /// </summary>
        public bool m_bSplitAllowed = true;
        public bool m_bDoubleAllowed = true;

        public ProbDis_Player_LowL(Rules rules, Cards cardsMy, Cards cards2Hit, Cards cardsDealer)
            : base(rules, cardsMy, cards2Hit)
        {
            m_cardsDealer = cardsDealer;
        }//

        private void ResetDecision()
        {
            m_actionBest = ActPl.Error;
            m_cmpStay = null;
            m_cmpHit = null;
            m_cmpDouble = null;
            m_cmpSplit = null;
        }//ResetDecison

        /// <summary>
        /// Stay value: the dealer distribution from the dealer's cards and this hand's remaining
        /// shoe, compared against this hand's total through GetSumCmpValue.
        /// </summary>
        protected Cmp_ProbDis GetCmpStay(bool bLog)
        {
            Cmp_ProbDis cmpStay = null;
            ProbDis_Dealer pdd = new ProbDis_Dealer(m_rules, m_cardsDealer, m_cards2Hit);
            pdd.CalcDisDealer();
            cmpStay = new Cmp_ProbDis(pdd.m_dProbDis, GetSumCmpValue(m_bInSplit));
            if (bLog)
            {
                m_strLog += cmpStay.GetInfo();
                m_strLog += "\r\n";
                m_strLog += pdd.DistributionInfo();
            }
            return cmpStay;
        }//

        /// <summary>
        /// Returns the better of stay and hit for this hand and stores both, setting m_actionBest
        /// only when the hand totals 21.
        /// </summary>
        public Cmp_ProbDis GetBestAct_LowL()
        {
            if (!CalcDistribution())
            {
                return null;
            }
            Cmp_ProbDis cmpStay = GetCmpStay(false);
            if (m_sumMyCards == 21)
            {
                m_actionBest = ActPl.Stay;
                m_cmpStay = cmpStay;
                return cmpStay;
            }
            Cmp_ProbDis cmpHit = new Cmp_ProbDis(0, 0, 0);
            // Slot i is the total after one more card, and GetValueBJ(i) gives the counting value
            // of that card. One card of that value is taken from a copy of the shoe, so sibling
            // branches keep the full shoe. Each branch is weighted by its probability times the
            // child's stake factor.
            for (int i = 2; i <= 21; i++)
            {
                if (m_dProbDis[i] <= 0) continue;
                int valueBJ = GetValueBJ(i);
                Cards cardsMy = new Cards(m_cardsMy);
                Cards cards2Hit = new Cards(m_cards2Hit);
                Card card = cards2Hit.GetCard(valueBJ);
                if (card == null)
                {
                    MessageBox.Show("Error : " + m_cardsMy.GetCardsInfoStr(true, false));
                    return null;
                }//if
                cardsMy.Add(card);

                ProbDis_Player_LowL pd = CreateNew_PDP(m_rules, cardsMy, cards2Hit, m_cardsDealer, m_bInSplit);
                Cmp_ProbDis cmpChild = ChildOrDouble(pd, pd.GetBestAct_LowL());
                cmpHit.Add(cmpChild, m_dProbDis[i] * cmpChild.m_dFactor);
            }//for i
            // Busting is not recursed; it enters as a fixed Cmp_ProbDis(1, 0, 0) at the bust
            // probability.
            if (m_dProbDis[cBustPos] > 0d)
            {
                Cmp_ProbDis cmpBust = new Cmp_ProbDis(1, 0, 0);
                cmpHit.Add(cmpBust, m_dProbDis[cBustPos]);
            }
            cmpHit = PerStake(cmpHit);
            if (!cmpStay.IsValid())
            {
                MessageBox.Show("(!cmpStay.IsValid())");
                return null;
            }
            if (!cmpHit.IsValid())
            {
                MessageBox.Show("(!cmpHit.IsValid())");
                return null;
            }
            m_cmpStay = cmpStay;
            m_cmpHit = cmpHit;
            // Stay must be strictly better; on a tie, hit is returned.
            if (cmpStay > cmpHit) return cmpStay;
            return cmpHit;
        }//GetBestAct

        /// <summary>
        /// Needs a two-card hand, the flag set, and a total listed in m_rules.m_nDoubleAllowed. If
        /// that list holds 10 and 11, a two-card 10 may double and a 9 may not.
        /// </summary>
        private bool IsDoubleAllowed()
        {           
            if (!m_bDoubleAllowed) return false;
            if (m_countMyCards != 2) return false;

            bool bAllowed = false;
            foreach (int i in m_rules.m_nDoubleAllowed)
            {
                if (m_sumMyCards == i)
                {
                    bAllowed = true;
                    break;
                }//if
            }//foreach
            if (!bAllowed) return false;
            return true;
        }//IsDoubleAllowed

        /// <summary>
        /// One card and then stay: each child is scored only by GetCmpStay, so no further choices
        /// and no stake factors enter. This serves doubling and split aces that may not hit.
        /// </summary>
        protected Cmp_ProbDis GetHit1CardAct_LowL()
        {
            CalcDistribution();
            bool bSplitAce = false;
            // A one-card hand is a split hand, so only then is the child marked as in a split.
            if (m_countMyCards == 1)
            {
                bSplitAce = true;
            }//if
            Cmp_ProbDis cmpHit = new Cmp_ProbDis(0, 0, 0);
            for (int i = 2; i <= 21; i++)
            {
                if (m_dProbDis[i] <= 0) continue;
                int valueBJ = GetValueBJ(i);
                Cards cardsMy = new Cards(m_cardsMy);
                Cards cards2Hit = new Cards(m_cards2Hit);
                Card card = cards2Hit.GetCard(valueBJ);
                if (card == null)
                {
                    MessageBox.Show("Error : " + m_cardsMy.GetCardsInfoStr(true, false));
                    return null;
                }//if
                cardsMy.Add(card);

                ProbDis_Player_LowL pd = CreateNew_PDP(m_rules, cardsMy, cards2Hit, m_cardsDealer, bSplitAce);
                pd.CalcDistribution();
                Cmp_ProbDis cmpChild = pd.GetCmpStay(false);
                cmpHit.Add(cmpChild, m_dProbDis[i]);
            }//for i
            if (m_dProbDis[cBustPos] > 0d)
            {
                Cmp_ProbDis cmpBust = new Cmp_ProbDis(1, 0, 0);
                cmpHit.Add(cmpBust, m_dProbDis[cBustPos]);
            }
            if (!cmpHit.IsValid())
            {
                MessageBox.Show("(!cmpHit.IsValid())");
                return null;
            }
            return cmpHit;
        }//GetHit1CardAct

        /// <summary>
        /// Clears the previous result first, so a disallowed double leaves m_cmpDouble null and
        /// SelectBestAction skips it.
        /// </summary>
        protected Cmp_ProbDis GetDoubleAct()
        {
            m_cmpDouble = null;
            if (!IsDoubleAllowed()) return null;
            m_cmpDouble = GetHit1CardAct_LowL();
            //factor 2....
            return m_cmpDouble;
        }//

        /// <summary>
        /// True for a split hand of one card that may double on its second card (m_bDAS).
        /// </summary>
        private bool DoublesSecondCard()
        {
            return m_bInSplit && (m_countMyCards == 1) && m_bDoubleAllowed;
        }//DoublesSecondCard

        /// <summary>
        /// With m_bDAS a split hand of one card may double on its second card. pd is that two-card
        /// child and cmpChild its best of stay and hit; the double, with factor 2 for its second
        /// unit, is returned when it wins more.
        /// </summary>
        protected Cmp_ProbDis ChildOrDouble(ProbDis_Player_LowL pd, Cmp_ProbDis cmpChild)
        {
            if (!DoublesSecondCard()) return cmpChild;
            if (pd.GetDoubleAct() == null) return cmpChild;
            // Set here because SelectBestAction never runs on pd, and the caller multiplies the
            // branch weight by this factor.
            pd.m_cmpDouble.m_dFactor = 2;
            if (pd.m_cmpDouble > cmpChild) return pd.m_cmpDouble;
            return cmpChild;
        }//ChildOrDouble

        /// <summary>
        /// The hit branches were added weighted by their stakes, so after ChildOrDouble the shares
        /// sum to the mean stake. They become shares per unit staked, and the mean stake becomes
        /// m_dFactor.
        /// </summary>
        protected Cmp_ProbDis PerStake(Cmp_ProbDis cmpHit)
        {
            if (!DoublesSecondCard()) return cmpHit;
            // Example: branches of weight 0.4 with factor 2 and 0.6 with factor 1, each summing to
            // 1, give shares totalling 0.8 + 0.6 = 1.4. These are scaled by 1/1.4, and m_dFactor
            // becomes 1.4.
            double dStake = cmpHit.Dealer() + cmpHit.Push() + cmpHit.Player();
            Cmp_ProbDis cmpPerStake = new Cmp_ProbDis(0, 0, 0);
            cmpPerStake.Add(cmpHit, 1 / dStake);
            cmpPerStake.m_dFactor = dStake;
            return cmpPerStake;
        }//PerStake

        /// <summary>
        /// Only one hand is built, from the first card of the pair, and evaluated; SelectBestAction
        /// later doubles the result's factor, for the two hands. Re-splitting is switched off, and
        /// doubling after the split follows m_bDAS.
        /// </summary>
        protected Cmp_ProbDis GetSplitAct()
        {
            m_cmpSplit = null;
            if (!m_cardsMy.CanSplit()) return null;
            Cards cardsMy = new Cards();
            cardsMy.Add(m_cardsMy.m_listCards[0]);
            Cards cards2Hit = new Cards(m_cards2Hit);
            Cmp_ProbDis cmpSplitResult = null;
            ProbDis_Player_LowL pd = CreateNew_PDP(m_rules, cardsMy, cards2Hit, m_cardsDealer, true);
            pd.m_bSplitAllowed = false;
            if (!m_rules.m_bDAS)
            {
                pd.m_bDoubleAllowed = false;
            }
            // When split aces may not hit, the ace hand gets exactly one card and stands.
            if (!m_rules.m_bHit_SplitAces && (m_cardsMy.m_listCards[0].m_valueBJ == 11)) 
            {
                cmpSplitResult = pd.GetHit1CardAct_LowL();
            }
            else
            {
                // pd holds one card, so it has no double of its own; doubling on its second card
                // enters through ChildOrDouble.
                cmpSplitResult = pd.GetBestAct_LowL_FirstCall();
                pd.SelectBestAction();
                // pd starts at ActPl.Error, and SelectBestAction leaves it there only when no
                // comparison was stored.
                if (pd.m_actionBest == ActPl.Error) cmpSplitResult = null;
            }//else
            //factor 2...
            m_cmpSplit = cmpSplitResult;
            return cmpSplitResult;
        }//GetSplitAct

        /// <summary>
        /// CompareTwo sorts ascending, so the last entry is the best. Double gets factor 2 and split
        /// doubles the stake of its hand on every call. An empty list leaves m_actionBest unchanged.
        /// </summary>
        protected void SelectBestAction()
        {
            List<Cmp_ProbDis> daList = new List<Cmp_ProbDis>();
            if (m_cmpStay != null) daList.Add(m_cmpStay);
            if (m_cmpHit != null) daList.Add(m_cmpHit);
            if (m_cmpDouble != null)
            {
                m_cmpDouble.m_dFactor = 2;
                daList.Add(m_cmpDouble);
            }//if
            if (m_cmpSplit != null)
            {
                m_cmpSplit.m_dFactor *= 2;
                daList.Add(m_cmpSplit);
            }//if
            if (daList.Count <= 0) return;
            daList.Sort(Cmp_ProbDis.CompareTwo);
            Cmp_ProbDis cmpProbDis_Last = daList[daList.Count - 1];

            m_actionBest = ActPl.Error;
            if (m_cmpStay == cmpProbDis_Last) m_actionBest = ActPl.Stay;
            if (m_cmpHit == cmpProbDis_Last) m_actionBest = ActPl.Hit;
            if (m_cmpDouble == cmpProbDis_Last) m_actionBest = ActPl.DoDouble;
            if (m_cmpSplit == cmpProbDis_Last) m_actionBest = ActPl.Split;
        }//SelectBestAction

        public ActPl GetBestAction()
        {
            m_strLog = "";
            ResetDis();
            CalcAll_Stay();
            // Computed before the early exits so the blackjack case can store it.
            Cmp_ProbDis cmpProbDisStay = GetCmpStay(false);
            // Both early exits read the distribution filled by CalcAll_Stay. The bust slot returns
            // Stay without storing any comparison.
            if (m_dProbDis[cBustPos] == 1) return ActPl.Stay;
            if (m_dProbDis[cBJPos] == 1)
            {
                m_cmpStay = cmpProbDisStay;
                if (!m_bInSplit)
                {
                    // A blackjack outside a split takes m_rules.m_dBJ_odd as its factor.
                    m_cmpStay.m_dFactor = m_rules.m_dBJ_odd;
                }
                SelectBestAction();
                return m_actionBest;
            }//if
            // Clears earlier results so actions not evaluated in this call stay null.
            ResetDecision();
            // Split and double run before stay and hit. GetSplitAct may itself use the static
            // thread arrays of ProbDis_Player, so these evaluations must finish one after another.
            if (m_bSplitAllowed) GetSplitAct();
            if (m_bDoubleAllowed) GetDoubleAct();
            GetBestAct_LowL_FirstCall();
            SelectBestAction();
            Decision2Log();
            return m_actionBest;
        }//GetBestAction

        /// <summary>
        /// Comparison for the action chosen by the last GetBestAction; null after Error.
        /// </summary>
        public Cmp_ProbDis GetBestProb()
        {
            switch (m_actionBest)
            {
                case ActPl.Stay:
                    return m_cmpStay;
                case ActPl.Hit:
                    return m_cmpHit;
                case ActPl.DoDouble:
                    return m_cmpDouble;
                case ActPl.Split:
                    return m_cmpSplit;
                case ActPl.Error:
                    return null;
            }//switch
            return null;
        }//GetBestProb

        /// <summary>
        /// Appends each stored comparison to m_strLog, which GetBestAction empties at its start.
        /// </summary>
        private void Decision2Log()
        {
            if (m_cmpStay != null)
            {
                m_strLog += "Stay : \r\n";
                m_strLog += m_cmpStay.GetInfo();
            }
            if (m_cmpHit != null)
            {
                m_strLog += "Hit : \r\n";
                m_strLog += m_cmpHit.GetInfo();
            }
            if (m_cmpDouble != null)
            {
                m_strLog += "Double : \r\n";
                m_strLog += m_cmpDouble.GetInfo();
            }
            if (m_cmpSplit != null)
            {
                m_strLog += "Split : \r\n";
                m_strLog += m_cmpSplit.GetInfo();
            }
        }//Decison2Log

    }//class ProbDis_Player_LowL
}



namespace B_Core
{
    public class ProbDis_Player : ProbDis_Player_LowL
    {
        /// <summary>
        /// Per-thread state: the thread, its own copy of the player built in StartBestActThread,
        /// and the running sum of its branches.
        /// </summary>
        private class infoBestActThread
        {
            public System.Threading.Thread m_thread = null;

            public ProbDis_Player m_pdpMain = null;
            public Cmp_ProbDis m_cmpProbDis = null;
        }//class

        /// <summary>
        /// Static, so only one multi-threaded evaluation may run at a time in the process.
        /// m_bBestActDone marks next-card slots already claimed by a thread.
        /// </summary>
        private static infoBestActThread[] m_threadsBestAct = null;
        private static bool[] m_bBestActDone = null;


        public ProbDis_Player(Rules rules, Cards cardsMy, Cards cards2Hit, Cards cardsDealer)
            : base(rules, cardsMy, cards2Hit, cardsDealer)
        {
        }//

        private int ThreadCount()
        {
            // Uses at most one thread per CPU and no more than 21 minus the hand total. With 4
            // CPUs a total of 19 gives 2 threads, and a total of 21 or more gives 1.
            int cnt = Math.Min(21 - m_sumMyCards, GlobalConst.cCPU_Count);
            if (cnt < 1) cnt = 1;
            return cnt;
        }//ThreadCount
        
        private bool InitBestActThreadArray()
        {
            int i = 0;
            int cnt = ThreadCount();
            m_threadsBestAct = new infoBestActThread[cnt];
            for (i = 0; i < m_threadsBestAct.Length; i++) m_threadsBestAct[i] = null;
            m_bBestActDone = new bool[cProbDisCount];
            for (i = 0; i < cProbDisCount; i++) m_bBestActDone[i] = false;
            return true;
        }//InitBestActThreadArray

        /// <summary>
        /// Each thread walks slots 2 to 21 and claims a slot under the lock before working on it,
        /// so each claimed slot is evaluated by exactly one thread however the work falls. Branches
        /// add up in this thread's own m_cmpProbDis with the same weights as in GetBestAct_LowL.
        /// </summary>
        public static void BestActThreadFunc(Object o)
        {
            int nArrayIdx = Convert.ToInt32(o);
            int i = -1;
            m_threadsBestAct[nArrayIdx].m_cmpProbDis = new Cmp_ProbDis(0, 0, 0);
            bool bValueChecked = false;
            for (i = 2; i <= 21; i++)
            {
                if (m_threadsBestAct[nArrayIdx].m_pdpMain.m_dProbDis[i] <= 0) continue;
                bValueChecked = false;
                lock (m_bBestActDone)
                {
                    if (!m_bBestActDone[i])
                    {
                        m_bBestActDone[i] = true;
                        bValueChecked = true;
                    }//if
                }//lock
                //
                if (!bValueChecked) continue;
                int valueBJ = m_threadsBestAct[nArrayIdx].m_pdpMain.GetValueBJ(i);
                Cards cardsMy = new Cards(m_threadsBestAct[nArrayIdx].m_pdpMain.m_cardsMy);
                Cards cards2Hit = new Cards(m_threadsBestAct[nArrayIdx].m_pdpMain.m_cards2Hit);
                Card card = cards2Hit.GetCard(valueBJ);
                if (card == null)
                {
                    // Ends this thread with the branches it has summed so far.
                    return;
                }//if
                cardsMy.Add(card);
                //
                ProbDis_Player pd = new ProbDis_Player(m_threadsBestAct[nArrayIdx].m_pdpMain.m_rules,
                    cardsMy, cards2Hit, m_threadsBestAct[nArrayIdx].m_pdpMain.m_cardsDealer);
                pd.m_bInSplit = m_threadsBestAct[nArrayIdx].m_pdpMain.m_bInSplit;
                // ChildOrDouble runs on the copy, whose m_bInSplit and m_bDoubleAllowed were set
                // from this player, so the double check matches the single-threaded path.
                Cmp_ProbDis cmpChild = m_threadsBestAct[nArrayIdx].m_pdpMain.ChildOrDouble(pd, pd.GetBestAct_LowL());
                m_threadsBestAct[nArrayIdx].m_cmpProbDis.Add(cmpChild, m_threadsBestAct[nArrayIdx].m_pdpMain.m_dProbDis[i] * cmpChild.m_dFactor);
                //
            }//for i
        }//BestActThreadFunc

        /// <summary>
        /// Gives the thread fresh rules and copied hands and shoe, so threads do not share player,
        /// hand or shoe objects. The copy's distribution is computed before the thread starts. A
        /// failure leaves the slot null, which the wait loop skips.
        /// </summary>
        protected bool StartBestActThread(int nIdx)
        {
            infoBestActThread interim = new infoBestActThread();
            Rules rls = new Rules(m_rules.m_type);
            Cards cardsMy = new Cards(m_cardsMy);
            Cards cards2Hit = new Cards(m_cards2Hit);
            Cards cardsDealer = new Cards(m_cardsDealer);
            interim.m_pdpMain = new ProbDis_Player(rls, cardsMy, cards2Hit, cardsDealer);
            interim.m_pdpMain.m_bInSplit = m_bInSplit;
            interim.m_pdpMain.m_bDoubleAllowed = m_bDoubleAllowed;
            if (!interim.m_pdpMain.CalcDistribution())
            {
                return false;
            }//if
            interim.m_thread = new System.Threading.Thread(BestActThreadFunc);
            interim.m_cmpProbDis = null;
            m_threadsBestAct[nIdx] = interim;
            interim.m_thread.Start(nIdx);
            return true;
        }//StartBestActThread

        protected override Cmp_ProbDis GetBestAct_LowL_FirstCall()
        {
            if (!GlobalConst.cMT || (GlobalConst.cCPU_Count <= 1)) return GetBestAct_LowL();
            if (!CalcDistribution())
            {
                return null;
            }
            Cmp_ProbDis cmpStay = GetCmpStay(false);
            if (m_sumMyCards == 21)
            {
                m_actionBest = ActPl.Stay;
                m_cmpStay = cmpStay;
                return cmpStay;
            }//if
            if (!InitBestActThreadArray()) return null;
            Cmp_ProbDis cmpHit = new Cmp_ProbDis(0, 0, 0);
            // Bust enters before the threads start. The thread sums are added later with weight 1,
            // since they already carry their branch weights.
            if (m_dProbDis[cBustPos] > 0d)
            {
                Cmp_ProbDis cmpBust = new Cmp_ProbDis(1, 0, 0);
                cmpHit.Add(cmpBust, m_dProbDis[cBustPos]);
            }
            int i = -1;
            for (i = 0; i < m_threadsBestAct.Length; i++)
            {
                StartBestActThread(i);
            }//for i
            // Starts at 1 only to enter the loop. Each pass sleeps cMainThreadSleep_ms, then
            // collects the result of every finished thread and clears its slot, until none remain.
            int nThreadsRunning = 1;
            while (nThreadsRunning > 0)
            {
                System.Threading.Thread.Sleep(GlobalConst.cMainThreadSleep_ms);
                nThreadsRunning = 0;
                for (i = 0; i < m_threadsBestAct.Length; i++)
                {
                    if (m_threadsBestAct[i] == null) continue;
                    nThreadsRunning++;
                    if (!m_threadsBestAct[i].m_thread.IsAlive)
                    {
                        cmpHit.Add(m_threadsBestAct[i].m_cmpProbDis, 1);
                        m_threadsBestAct[i] = null;
                        nThreadsRunning--;
                    }//if
                }//for i
            }//while
            cmpHit = PerStake(cmpHit);
            if (!cmpStay.IsValid())
            {
                MessageBox.Show("(!cmpStay.IsValid())");
                return null;
            }
            if (!cmpHit.IsValid())
            {
                MessageBox.Show("(!cmpHit.IsValid())");
                return null;
            }
            m_cmpStay = cmpStay;
            m_cmpHit = cmpHit;
            if (cmpStay > cmpHit) return cmpStay;
            return cmpHit;
        }//GetBestAct_LowL_FirstCall

      

    }//class ProbDis_Player
}
