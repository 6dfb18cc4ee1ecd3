/*
 * Represents one playing card as a suit, a rank value and a separate value used for blackjack
 * totals. The serialization constructor reads these three fields back under the same fixed names
 * that GetObjectData writes.
 */
using System;
using System.Runtime.Serialization;

namespace B_Core
{
    [Serializable()]
    public class Card : ISerializable
    {
        public CardSuit m_cc = CardSuit.Herz;
        /// <summary>
        /// Rank value: GetStrValue shows 11 as A and 12, 13, 14 as J, Q, K, and Cards.Init fills it
        /// with 2 to 14.
        /// </summary>
        public int m_value = 2;
        /// <summary>
        /// Counting value: Cards.Init copies m_value and lowers 12 to 14 to 10, so an ace keeps 11.
        /// </summary>
        public int m_valueBJ = 2;
        #region serialization

        public Card(SerializationInfo info, StreamingContext ctxt)
        {
            // Keys must match those written in GetObjectData, and a key renamed on either side
            // makes stored cards unreadable.
            m_cc = (CardSuit)info.GetValue("m_cc", typeof(CardSuit));
            m_value = (int)info.GetValue("m_value", typeof(int));
            m_valueBJ = (int)info.GetValue("m_valueBJ", typeof(int));
        }//

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("m_cc", m_cc);
            info.AddValue("m_value", m_value);
            info.AddValue("m_valueBJ", m_valueBJ);
        }//

        #endregion serialization

        public Card()
        {
            m_cc = CardSuit.Herz;
            m_value = 2;
            m_valueBJ = 2;
        }//

        /// <summary>
        /// Compares all three fields, so two distinct Card objects with the same suit and values
        /// are equal. Cards.RemoveCard relies on this to find a card.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            Card other = obj as Card;
            if (other == null) return false;
            if (m_cc != other.m_cc) return false;
            if (m_value != other.m_value) return false;
            if (m_valueBJ != other.m_valueBJ) return false;
            return true;
        }//Equals

        public static bool IsValueBJ_OK(int valueBJ)
        {
            // Accepts 2 through 11: a 10 passes, while 1 or 12 fail.
            if (valueBJ < 2) return false;
            if (valueBJ > 11) return false;
            return true;
        }//IsValueBJ_OK

        public void CopyFrom(Card c)
        {
            if (c == null) return;
            m_cc = c.m_cc;
            m_value = c.m_value;
            m_valueBJ = c.m_valueBJ;
        }//CopyFrom

        public string GetStrValue()
        {
            string s = null;
            switch (m_value)
            {
                case 11:
                    s = "A";
                    break;
                case 12:
                    s = "J";
                    break;
                case 13:
                    s = "Q";
                    break;
                case 14:
                    s = "K";
                    break;
                default:
                    s = m_value.ToString();
                    break;
            }//switch
            return s;
        }//GetStrValue



    }//class Card
}
