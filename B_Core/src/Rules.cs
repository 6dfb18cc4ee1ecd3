/*
 * Holds the table rules for one game type: deck count, the dealer soft-17 setting, allowed double
 * totals, dealer peek, hitting split aces, m_dBJ_odd, and the split, double-after-split and
 * surrender settings. init sets them from a GameType, and the ISerializable methods write and read
 * every setting by name.
 */
using System;
using System.Runtime.Serialization;

namespace B_Core
{
    [Serializable]
    public class Rules : ISerializable
    {
        /// <summary>
        /// Set only by init and the deserialization constructor; read through GetDecksCount, which
        /// sizes the frequency counts and the draw pile in CalcProb_V01.
        /// </summary>
        private int m_nDecks = 1;
        public bool m_bDS_Soft17 = true;
        /// <summary>
        /// Wenn Double down 9 Allowed ist, dann
        /// ist auch Doule down 10 zulässig!
        /// </summary>
        public int[] m_nDoubleAllowed = { 9, 10, 11 };
        public bool m_bDealerPeeks4BJ;
        public bool m_bHit_SplitAces = true;
        public double m_dBJ_odd = 1.5;
        public bool m_bDAS;
        public GameType m_type;
        public Rules(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext ctxt)
        {
            // Keys must match those written by GetObjectData; a missing key throws.
            this.m_type = (GameType)info.GetValue("m_type", typeof(GameType));
            this.m_nDecks = (int)info.GetValue("m_nDecks", typeof(int));
            this.m_bDS_Soft17 = (bool)info.GetValue("m_bDS_Soft17", typeof(bool));
            this.m_nDoubleAllowed = (int[])info.GetValue("m_nDoubleAllowed", typeof(int[]));
            this.m_bDealerPeeks4BJ = (bool)info.GetValue("m_bDealerPeeks4BJ", typeof(bool));
            this.m_bHit_SplitAces = (bool)info.GetValue("m_bHit_SplitAces", typeof(bool));
            this.m_dBJ_odd = (double)info.GetValue("m_dBJ_odd", typeof(double));
            this.m_bDAS = (bool)info.GetValue("m_bDAS", typeof(bool));
            this.m_nReSplitH = (int)info.GetValue("m_nReSplitH", typeof(int));
            this.m_bSurrender = (bool)info.GetValue("m_bSurrender", typeof(bool));
        }
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            info.AddValue("m_type", this.m_type);
            info.AddValue("m_nDecks", this.m_nDecks);
            info.AddValue("m_bDS_Soft17", this.m_bDS_Soft17);
            info.AddValue("m_nDoubleAllowed", this.m_nDoubleAllowed);
            info.AddValue("m_bDealerPeeks4BJ", this.m_bDealerPeeks4BJ);
            info.AddValue("m_bHit_SplitAces", this.m_bHit_SplitAces);
            info.AddValue("m_dBJ_odd", this.m_dBJ_odd);
            info.AddValue("m_bDAS", this.m_bDAS);
            info.AddValue("m_nReSplitH", this.m_nReSplitH);
            info.AddValue("m_bSurrender", this.m_bSurrender);
        }

        /// <summary>
        /// Die maximale Anzahl der Teilungen in einer Hand (Max. 3)
        /// </summary>
        public int m_nReSplitH = 2;

        public bool m_bSurrender;

        public Rules()
        {
            // Takes the game type from GlobalConst.c_typeGame.
            this.init(GlobalConst.c_typeGame);
        }
        public Rules(GameType type)
        {
            this.init(type);
        }
        /// <summary>
        /// Returns the private deck count, 1 or 6 for the listed types.
        /// </summary>
        public int GetDecksCount()
        {
            return this.m_nDecks;
        }

        private void init(GameType type)
        {
            this.m_type = type;
            // Settings shared by all types are reset first, then the switch sets the per-type
            // ones; a type not listed keeps the field initializer values: 1 deck, m_bDS_Soft17
            // true, doubles on 9 to 11, m_bHit_SplitAces true and no peek.
            this.m_dBJ_odd = 1.5;
            this.m_bDAS = false;
            this.m_nReSplitH = 2;
            this.m_bSurrender = false;
            switch (this.m_type)
            {
                // No Surrender, No Split After Aces Split, No Double After Split
                // Dealer Hits on Soft 17
                case GameType.MicroGaming_1:
                    this.m_nDecks = 1;
                    this.m_bDS_Soft17 = true;
                    this.m_bHit_SplitAces = true;
                    this.m_bDealerPeeks4BJ = false;

                    this.m_nDoubleAllowed = new int[3];
                    this.m_nDoubleAllowed[0] = 9; // umrechnen auf soft 
                    this.m_nDoubleAllowed[1] = 10;
                    this.m_nDoubleAllowed[2] = 11;
                    break;

                case GameType.MicroGaming_6:
                    // Differs from MicroGaming_1 only in the deck count.
                    this.m_nDecks = 6;
                    this.m_bDS_Soft17 = true;
                    this.m_bHit_SplitAces = true;
                    this.m_bDealerPeeks4BJ = false;

                    this.m_nDoubleAllowed = new int[3];
                    this.m_nDoubleAllowed[0] = 9; // umrechnen auf soft
                    this.m_nDoubleAllowed[1] = 10;
                    this.m_nDoubleAllowed[2] = 11;
                    break;

                // No Surrender, No Split After Aces Split, No Double After Split
                // Dealer Stands on All 17
                // Double Down on 10 and 11 Only
                case GameType.NetEnt_1:
                    this.m_nDecks = 1;
                    this.m_bDS_Soft17 = false;
                    this.m_bHit_SplitAces = false;
                    // Of the three types, only this one sets m_bDealerPeeks4BJ true and
                    // m_bHit_SplitAces false.
                    this.m_bDealerPeeks4BJ = true;

                    this.m_nDoubleAllowed = new int[2];
                    this.m_nDoubleAllowed[0] = 10; // umrechnen auf soft
                    this.m_nDoubleAllowed[1] = 11;
                    break;
            }
        }
        /// <summary>
        /// The names appear via ToString in the CalcProb log file name, the dialog title and the
        /// result summary.
        /// </summary>
        public enum GameType
        {
            MicroGaming_1,
            MicroGaming_6,
            NetEnt_1
        }
    }
}
