/*
 * Turns a file of per-hand outcome probabilities into a strategy table. CalcIt reads the file,
 * gives each case a key from its first two cards and the card at index 2, and merges cases sharing
 * a key into one BS_case by frequency-weighted averaging. Each merged case then keeps its best
 * action, and the overall win chance is the frequency-weighted win sum divided by money staked.
 * The table is written as semicolon-separated text, so the steps must run in this order on the
 * shared dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using B_Core;

namespace B_App
{
    /// <summary>
    /// One strategy row: the merged stay, hit, double and split outcomes for a key, its total
    /// frequency and the chosen action.
    /// </summary>
    public class BS_case
    {
        public string m_strKey;
        public int m_nFrq;
        public Cmp_ProbDis m_cmp;
        public Cmp_ProbDis m_cmpStay, m_cmpHit;
        public Cmp_ProbDis m_cmpDouble, m_cmpSplit;
        public ActPl m_action = ActPl.Error;

        //
        //	--- basic methods ...
        //
        public BS_case(string key)
        {
            m_strKey = key;
        }

        /// <summary>
        /// Gathers the non-null options and sorts them with CompareTwo. The last one after sorting
        /// becomes m_cmp, and the action is found by matching references. Double and split get
        /// factor 2 before sorting, marking a doubled stake. With no options at all, m_cmp and
        /// m_action stay unchanged.
        /// </summary>
        public void SelectBestAction()
        {
            List<Cmp_ProbDis> probs = new List<Cmp_ProbDis>();

            if (m_cmpStay != null) { probs.Add(m_cmpStay); }
            if (m_cmpHit != null) { probs.Add(m_cmpHit); }
            if (m_cmpDouble != null) { m_cmpDouble.m_dFactor = 2; probs.Add(m_cmpDouble); }
            if (m_cmpSplit != null) { m_cmpSplit.m_dFactor = 2; probs.Add(m_cmpSplit); }

            if (probs.Count <= 0) { return; }

            probs.Sort(Cmp_ProbDis.CompareTwo);
            m_cmp = probs[probs.Count - 1];
            m_action = ActPl.Error;
            if (m_cmpStay == m_cmp) { m_action = ActPl.Stay; }
            if (m_cmpHit == m_cmp) { m_action = ActPl.Hit; }
            if (m_cmpDouble == m_cmp) { m_action = ActPl.DoDouble; }
            if (m_cmpSplit == m_cmp) { m_action = ActPl.Split; }
        }

        /// <summary>
        /// Prints only the key when no action was chosen; otherwise the output follows the
        /// Hands;Frq;Action;WinChance header.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            str += m_strKey + ";";
            if (m_cmp != null)
            {
                str += m_nFrq + ";" + m_action.ToString() + ";" + m_cmp.WinChance();
            }
            return str;
        }
    }

	public class BasicStrategy_Calc
	{
        private string m_strFileName;
        private CalcProb_V01 m_calcProb;
        
        private Dictionary<string, BS_case> m_dictBSCases;

        public double m_dWin, m_dMoney;
        public double m_dWinChance;
        public int m_nCountFrq;

		public BasicStrategy_Calc()
		{
		}

        //
        //	--- reading a calculated file ...
        //
        private bool ReadCalcProb()
        {
            Rules rules = new Rules(Rules.GameType.MicroGaming_1);
            CalcProb_V01 calcProb = new CalcProb_V01(rules);
            if (!CalcProb_V01.ReadFromFile(ref calcProb)) { return false; }
            m_calcProb = calcProb;

            return true;
        }

        /// <summary>
        /// Builds the whole text in memory and writes it as ASCII, replacing any existing file;
        /// errors show up in a message box and are not passed to the caller.
        /// </summary>
        public void WriteToFile()
        {
            try
            {
                string str = "Hands;Frq;Action;WinChance\r\n";
                BS_case cs;
                string strcs;
                foreach (KeyValuePair<string, BS_case> kvp in m_dictBSCases)
                {
                    cs = kvp.Value;
                    strcs = "";
                    strcs += cs.ToString();
                    strcs += "\r\n";
                    str += strcs;
                }
                using (FileStream fs = File.Create(m_strFileName))
                {
                    byte[] buffer = System.Text.Encoding.ASCII.GetBytes(str);
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
            }
            catch (Exception E)
            {
                System.Windows.Forms.MessageBox.Show(E.Message);
            }
        }

        //
        //  --- calculating basic strategy case by case ...
        //
        private string MakeKey(ProbCase probCase)
        {
            string key = null;
            if (probCase.m_cards[0].m_valueBJ == probCase.m_cards[1].m_valueBJ)
            {
                key = string.Format("x_{0:00}-{1:00}_{2:00}", probCase.m_cards[0].m_valueBJ, probCase.m_cards[1].m_valueBJ, probCase.m_cards[2].m_valueBJ);
            }
            else
            {
                Cards cards = null;
                int nCountCards = 0, nCountA = 0; bool bSoft = false; int nOptimumSum = 0;
                cards = new Cards();
                cards.Add(probCase.m_cards[0]);
                cards.Add(probCase.m_cards[1]);
                ProbDis_LowL.CalcSumMyCards_(cards, ref nCountCards, ref nCountA, ref bSoft, ref nOptimumSum);
                if (bSoft)
                {
                    key = string.Format("s_{0:00}_{1:00}", nOptimumSum, probCase.m_cards[2].m_valueBJ);
                }
                else
                {
                    key = string.Format("h_{0:00}_{1:00}", nOptimumSum, probCase.m_cards[2].m_valueBJ);
                    }
            }

            return key;
        }

        /// <summary>
        /// Frequency-weighted mean: 0.4 at frequency 3 merged with 0.6 at frequency 1 gives
        /// (1.2+0.6)/4 = 0.45.
        /// </summary>
        private double Add(double dMain, int nFrqMain, double d2Add, int nFrq2Add)
        {
            return (dMain * nFrqMain + d2Add * nFrq2Add) / (nFrqMain + nFrq2Add);
        }

        /// <summary>
        /// An absent incoming option changes nothing; a missing main option becomes a copy of the
        /// incoming one. Always returns true.
        /// </summary>
        private bool AddCmp(ref Cmp_ProbDis cmpMain, int nFrqMain, Cmp_ProbDis cmp2Add, int nFrq2Add)
        {
            if (cmp2Add != null)
            {
                if (cmpMain == null)
                {
                    cmpMain = new Cmp_ProbDis(cmp2Add);
                }
                else
                {
                    cmpMain.m_dDealer = Add(cmpMain.m_dDealer, nFrqMain, cmp2Add.m_dDealer, nFrq2Add);
                    cmpMain.m_dPush = Add(cmpMain.m_dPush, nFrqMain, cmp2Add.m_dPush, nFrq2Add);
                    cmpMain.m_dPlayer = Add(cmpMain.m_dPlayer, nFrqMain, cmp2Add.m_dPlayer, nFrq2Add);
                }
            }
            return true;
        }

        /// <summary>
        /// The first case copies its options so later merges never change the source ProbCase.
        /// Frequency grows only after all four merges, because each merge weights by the old total.
        /// </summary>
        private bool AddProbCase(BS_case bsCase, ProbCase probCase)
        {
            if (bsCase.m_nFrq <= 0)
            {
                bsCase.m_nFrq = probCase.m_nFrq;
                if (probCase.m_cmpStay != null) { bsCase.m_cmpStay = new Cmp_ProbDis(probCase.m_cmpStay); }
                if (probCase.m_cmpHit != null) { bsCase.m_cmpHit = new Cmp_ProbDis(probCase.m_cmpHit); }
                if (probCase.m_cmpDouble != null) { bsCase.m_cmpDouble = new Cmp_ProbDis(probCase.m_cmpDouble); }
                if (probCase.m_cmpSplit != null) { bsCase.m_cmpSplit = new Cmp_ProbDis(probCase.m_cmpSplit); }
            }
            else
            {
                if (!AddCmp(ref bsCase.m_cmpStay, bsCase.m_nFrq, probCase.m_cmpStay, probCase.m_nFrq)) { return false; }
                if (!AddCmp(ref bsCase.m_cmpHit, bsCase.m_nFrq, probCase.m_cmpHit, probCase.m_nFrq)) { return false; }
                if (!AddCmp(ref bsCase.m_cmpDouble, bsCase.m_nFrq, probCase.m_cmpDouble, probCase.m_nFrq)) { return false; }
                if (!AddCmp(ref bsCase.m_cmpSplit, bsCase.m_nFrq, probCase.m_cmpSplit, probCase.m_nFrq)) { return false; }
                bsCase.m_nFrq = bsCase.m_nFrq + probCase.m_nFrq;
            }

            return true;
        }

        /// <summary>
        /// Looks up or creates the row for the key; an empty key stops the whole calculation.
        /// </summary>
        private bool AddProbCase(ProbCase probCase)
        {
            string key = MakeKey(probCase);
            if (string.IsNullOrEmpty(key)) { return false; }

            BS_case bsCase = null;
            if (m_dictBSCases.ContainsKey(key))
            {
                bsCase = m_dictBSCases[key];
            }
            else
            {
                bsCase = new BS_case(key);
                m_dictBSCases.Add(key, bsCase);
            }

            if (!AddProbCase(bsCase, probCase)) { return false; }

            return true;
        }

        /// <summary>
        /// Example: stay at frequency 10 with win chance 0.4, plus double at frequency 5 with 0.6,
        /// gives win 4+3=7 and money 10+5*2=20, so 0.35.
        /// </summary>
        private void SelectBestAction()
        {
            m_dWin = 0; m_dMoney = 0; m_dWinChance = 0; m_nCountFrq = 0;
            BS_case cs;
            foreach (KeyValuePair<string, BS_case> kvp in m_dictBSCases)
            {
                cs = kvp.Value;
                cs.SelectBestAction();
                m_dWin = m_dWin + cs.m_cmp.WinChance() * cs.m_nFrq;
                if (cs.m_cmp.m_dFactor < 2)
                {
                    m_dMoney = m_dMoney + cs.m_nFrq;
                }
                else
                {
                    m_dMoney = m_dMoney + cs.m_nFrq * cs.m_cmp.m_dFactor;
                }
                m_nCountFrq = m_nCountFrq + cs.m_nFrq;
            }
            m_dWinChance = m_dWin / m_dMoney;
        }

        /// <summary>
        /// The return value reflects only read and merge failures; write errors are reported by
        /// message box inside WriteToFile.
        /// </summary>
        public bool CalcIt(string strFileName)
        {
            m_strFileName = strFileName;
            m_calcProb = null;
            if (!ReadCalcProb()) { return false; }
            m_dictBSCases = new Dictionary<string, BS_case>();

            foreach (ProbCase probCase in m_calcProb.m_listPCases)
            {
                if (!AddProbCase(probCase)) { return false; }
            }

            SelectBestAction();

            this.WriteToFile();

            return true;
        }
	}
}
