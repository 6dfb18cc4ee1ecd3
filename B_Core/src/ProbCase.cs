/*
 * Holds one starting situation, two player cards and the dealer card, with its deal frequency, the
 * chosen action, stake, calculation time and the outcome comparisons set by CalcIt, plus a hit
 * counter used by Simulation. Its ISerializable methods write and read every field by name for
 * BinaryFormatter, turning null comparisons into empty objects on write and the per-action ones
 * back into null on read.
 */
using System;
using System.Runtime.Serialization;

namespace B_Core
{
    [Serializable]
    public class ProbCase : ISerializable
    {
        /// <summary>
        /// Error until CalcIt sets the best action.
        /// </summary>
        public ActPl m_action = ActPl.Error;
        /// <summary>
        /// Number of deals giving these card values, set by CalcFrq_General.
        /// </summary>
        public int m_nFrq;
        public Card[] m_cards;        
        public Cmp_ProbDis m_cmp;
        /// <summary>
        /// 1 or 2 stake units, set by CalcIt.
        /// </summary>
        public int m_nMoney;
        public TimeSpan m_ts;
        public Cmp_ProbDis m_cmpStay;
        public Cmp_ProbDis m_cmpHit;
        public Cmp_ProbDis m_cmpDouble;
        public Cmp_ProbDis m_cmpSplit;

        /// <summary>
        /// Number of Simulation games that dealt this case.
        /// </summary>
        public int m_nCount_Test;

        public ProbCase(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext ctxt)
        {
            m_nFrq = (int)info.GetValue("m_nFrq", typeof(int));
            m_cards = (Card[])info.GetValue("m_cards", typeof(Card[]));
            m_cmp = (Cmp_ProbDis)info.GetValue("m_cmp", typeof(Cmp_ProbDis));
            m_action = (ActPl)info.GetValue("m_action", typeof(ActPl));
            m_nMoney = (int)info.GetValue("m_nMoney", typeof(int));
            m_ts = (TimeSpan)info.GetValue("m_ts", typeof(TimeSpan));

            m_cmpStay = (Cmp_ProbDis)info.GetValue("m_cmpStay", typeof(Cmp_ProbDis));
            m_cmpHit = (Cmp_ProbDis)info.GetValue("m_cmpHit", typeof(Cmp_ProbDis));
            m_cmpDouble = (Cmp_ProbDis)info.GetValue("m_cmpDouble", typeof(Cmp_ProbDis));
            m_cmpSplit = (Cmp_ProbDis)info.GetValue("m_cmpSplit", typeof(Cmp_ProbDis));
            m_nCount_Test = (int) info.GetValue("m_nCount_Test", typeof(int));

            // Empty per-action comparisons written by GetObjectData turn back into null; m_cmp
            // does not, so a case saved without m_cmp loads with an empty object.
            if (m_cmpStay.IsEmpty())
                m_cmpStay = null;
            
            if (m_cmpHit.IsEmpty())
                m_cmpHit = null;

            if (m_cmpDouble.IsEmpty())
                m_cmpDouble = null;

            if (m_cmpSplit.IsEmpty())
                m_cmpSplit = null;

        }
        public void GetObjectData
                (SerializationInfo info, StreamingContext ctxt)
        {
            // Fills nulls on the live object before writing, so after a save these fields are no
            // longer null in memory.
            if( m_cmp == null )
                m_cmp = new Cmp_ProbDis();
            if( m_cmpStay == null )
                m_cmpStay = new Cmp_ProbDis();
            if( m_cmpHit == null )
                m_cmpHit = new Cmp_ProbDis();
            if( m_cmpDouble == null )
                m_cmpDouble = new Cmp_ProbDis();
            if( m_cmpSplit == null )
                m_cmpSplit = new Cmp_ProbDis();

            // Names must match the GetValue keys in the deserialization constructor, where a
            // missing key throws.
            info.AddValue("m_nFrq", m_nFrq);
            info.AddValue("m_cards", m_cards);
            info.AddValue("m_cmp", m_cmp);
            info.AddValue("m_action", m_action);
            info.AddValue("m_nMoney", m_nMoney);
            info.AddValue("m_ts", m_ts);

            info.AddValue("m_cmpStay", m_cmpStay);
            info.AddValue("m_cmpHit", m_cmpHit);
            info.AddValue("m_cmpDouble", m_cmpDouble);
            info.AddValue("m_cmpSplit", m_cmpSplit);
            info.AddValue("m_nCount_Test", m_nCount_Test);
        }

        public ProbCase(Card cardP1, Card cardP2, Card cardD)
        {
            // Order is player, player, dealer; CalcProb_V01 reads m_cards[2] as the dealer card.
            m_cards = new Card[3];
            m_cards[0] = cardP1;
            m_cards[1] = cardP2;
            m_cards[2] = cardD;
        }
    }
}
