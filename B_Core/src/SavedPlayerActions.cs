/*
 * Looks up precomputed opening decisions for one game type. LoadActions reads cases through
 * CalcProb_V01.ReadFromFile and indexes them by the two player card values and the dealer card; it
 * returns null if reading fails. GetSavedAction answers only for a fresh two-card-against-one
 * opening and returns ActPl.Error otherwise, so callers fall back to computing the move.
 */
using System;
using System.Collections.Generic;

namespace B_Core
{
    public class SavedPlayerActions
    {
        Rules.GameType m_type;
        CalcProb_V01 m_calcProb = null;
        Dictionary<int, ProbCase> m_dictSA_ProbCase = null;

        public SavedPlayerActions(Rules.GameType type)
        {
            m_type = type;
        }

        /// <summary>
        /// Key is order-free in the player cards. For example, (10, 5, 7) and (5, 10, 7) both give
        /// 5*10000 + 10*100 + 7 = 51007. Keys stay unique while every value is below 100.
        /// </summary>
        public static int BuildDictKey(int p1, int p2, int d1)
        {
            int nKey_PP = 0;
            if (p1 < p2)
            {
                nKey_PP = p1 * 10000 + p2 * 100;
            }
            else 
            {
                nKey_PP = p2 * 10000 + p1 * 100;
            }

            return nKey_PP + d1;
        }

        public ProbCase GetSavedAction_ProbCase(Rules.GameType type, Cards cardsPlayer, Cards cards2Hit, Cards cardsDealer)
        {
            if (type != m_type)
	            return null;

            if (cardsPlayer.Count() != 2)
                return null;

            if (cardsDealer.Count() != 1)
                return null;

            // Only a shoe of exactly one deck minus the three dealt cards passes this check. A
            // shoe with more decks, or any later draw, gets null here.
            if (cards2Hit.Count() != Cards.CardsCountInOneDeck() - cardsPlayer.Count() - cardsDealer.Count())
                return null;

            int nKey = SavedPlayerActions.BuildDictKey(cardsPlayer.m_listCards[0].m_value,cardsPlayer.m_listCards[1].m_value,cardsDealer.m_listCards[0].m_value);
            if (m_dictSA_ProbCase.ContainsKey(nKey))
            {
                return m_dictSA_ProbCase[nKey];
            }


            return null;
        }

        public ActPl GetSavedAction(Rules.GameType type, Cards cardsPlayer, Cards cards2Hit, Cards cardsDealer)
        {
            ProbCase pc = GetSavedAction_ProbCase(type,cardsPlayer,cards2Hit,cardsDealer);
            if (pc == null)
                return ActPl.Error;

            return pc.m_action;
        }

        private bool LoadActions_CalcProb()
        {
            Rules rs = new Rules(m_type);

            CalcProb_V01 calcP = new CalcProb_V01(rs);

            if (CalcProb_V01.ReadFromFile(ref calcP) == false)
            {
                return false;
            }

            m_calcProb = calcP;
            m_dictSA_ProbCase = new Dictionary<int, ProbCase>();

            int nKey = 0;
            foreach (ProbCase pc in m_calcProb.m_listPCases)
            {
                // First two cards of each case fill the player slots and the third the dealer
                // slot. Dictionary.Add throws if two cases produce the same key, for example the
                // same pair listed in both orders.
                nKey = SavedPlayerActions.BuildDictKey(pc.m_cards[0].m_value, pc.m_cards[1].m_value, pc.m_cards[2].m_value);
                m_dictSA_ProbCase.Add(nKey, pc);
            }


            return true;
        }

        public static SavedPlayerActions LoadActions(Rules.GameType type)
        {
            SavedPlayerActions sp = new SavedPlayerActions(type);

            if (sp.LoadActions_CalcProb())
                return sp;

            return null;
        }


    }
}
