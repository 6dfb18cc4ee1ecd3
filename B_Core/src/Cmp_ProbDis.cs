/*
 * Holds, for one player hand value, the probabilities that the dealer wins, that the hand pushes,
 * or that the player wins. It is built directly, by copying, or by comparing the player value
 * against a dealer outcome distribution whose indices ProbDis_LowL.GetProbDisValue maps to dealer
 * values. Weighted instances can be summed with Add and ranked by WinChance. The five fields are
 * serialized under their own names.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace B_Core
{
	///<summary>
	///dealer, push and player probabilities of a player hand value
	///</summary>	
	[Serializable]
	public class Cmp_ProbDis : ISerializable
	{			
		public double m_dDealer;		
		public double m_dPush;		
		public double m_dPlayer;		
		/// <summary>
		/// Stays -1 unless set by the array constructor, the copy constructor or deserialization.
		/// </summary>
		private int m_nValue_Player = -1;
		/// <summary>
		/// Applied only in WinChance; Add neither scales by it nor changes it.
		/// </summary>
		public double m_dFactor = 1.0;

		#region serialization
		public Cmp_ProbDis(SerializationInfo info, StreamingContext ctxt)
		{
			m_nValue_Player = (int)info.GetValue("m_nValue_Player", typeof(int));
			m_dDealer = (double)info.GetValue("m_dDealer", typeof(double));
			m_dPush = (double)info.GetValue("m_dPush", typeof(double));
			m_dPlayer = (double)info.GetValue("m_dPlayer", typeof(double));
			m_dFactor = (double)info.GetValue("m_dFactor", typeof(double));
		}
		 
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("m_nValue_Player", m_nValue_Player);
			info.AddValue("m_dDealer", m_dDealer);
			info.AddValue("m_dPush", m_dPush);
			info.AddValue("m_dPlayer", m_dPlayer);
			info.AddValue("m_dFactor", m_dFactor);
		}
		#endregion

		public Cmp_ProbDis()
		{			
			m_nValue_Player = -1;
			m_dDealer = 0.0;
			m_dPush = 0.0;
			m_dPlayer = 0.0;
			m_dFactor = 1.0;
		}

		/// <summary>
		/// m_nValue_Player stays -1 and m_dFactor stays 1.0 from the field initializers.
		/// </summary>
		public Cmp_ProbDis(double dDealer, double dPush, double dPlayer)
		{			
			m_dDealer = dDealer;
			m_dPush = dPush;
			m_dPlayer = dPlayer;
		}

		public Cmp_ProbDis(Cmp_ProbDis cmp)
		{			
			m_nValue_Player = cmp.m_nValue_Player;
			m_dDealer = cmp.m_dDealer;
			m_dPush = cmp.m_dPush;
			m_dPlayer = cmp.m_dPlayer;
			m_dFactor = cmp.m_dFactor;
		}

		/// <summary>
		/// The player value must be set before CompareSimple runs, because the comparison reads it.
		/// </summary>
		public Cmp_ProbDis(double[] dProbDis_Dealer , int nValue_Player )
		{			
			m_nValue_Player = nValue_Player;
			CompareSimple(dProbDis_Dealer);
		}	

		public bool IsEmpty()
		{
			// Uses exact zero tests, so a hand with tiny nonzero probabilities is not empty.
			if ((m_dDealer == 0.0) && (m_dPush == 0.0) && (m_dPlayer == 0.0))
				return true;
			return false;
		}

		public bool IsValid()
		{
			if (GlobalConst.m_bWithValidation == false)
				return true;
			// Passes when the three parts sum to 1 within cMaxDiff. For example, 0.4 + 0.1 + 0.49
			// fails unless cMaxDiff exceeds 0.01.
			if (Math.Abs(1.0 - (m_dDealer + m_dPush + m_dPlayer)) < ProbDis_LowL.cMaxDiff)
				return true;
			return false;
		}

		public void Add(Cmp_ProbDis cmp, double factor)
		{
			// Adding a record with Dealer 0.4 at factor 0.25 raises m_dDealer by 0.1.
			m_dDealer += cmp.Dealer() * factor;
			m_dPush += cmp.Push() * factor;
			m_dPlayer += cmp.Player() * factor;
		}

		///<summary>
		///informs how much the player might win
		///</summary>
		public double WinChance()
		{
			// With Player 0.5, Dealer 0.3 and factor 2, the result is 0.4. Push counts for
			// nothing.
			double dValue = Player() - Dealer();
			return dValue * m_dFactor;
		}

		public static bool operator > (Cmp_ProbDis x , Cmp_ProbDis y)
		{
			if (x.WinChance() > y.WinChance())
				return true;
			return false;
		}

		public static bool operator < (Cmp_ProbDis x , Cmp_ProbDis y)
		{		
			if (x.WinChance() < y.WinChance())
				return true;
			return false;
		}

		///<summary>
		///how often dealer wins against this player hand value
		///</summary>
		public double Dealer()
		{
			return m_dDealer;
		}

		///<summary>
		///how often a tie appears against this player hand value
		///</summary>
		public double Push()
		{
			return m_dPush;
		}

		///<summary>
		///how often player wins player against this player hand value
		///</summary>
		public double Player()
		{			
			return m_dPlayer;
		}

		private void CompareSimple(double[] dProbDis_Dealer)
		{
			m_dDealer = 0.0;
			m_dPush = 0.0;
			m_dPlayer = 0.0;

			if (dProbDis_Dealer == null)
				return;
			
			// A player value of 0 gives the dealer probability 1, whatever the distribution holds.
			if (m_nValue_Player == 0)
			{
				m_dDealer = 1.0;
				return;
			}

			// Each index adds its probability to exactly one bucket. If index k maps to 17 and the
			// player holds 18, it goes to m_dPlayer. At 18 it goes to m_dPush, and at 19 to
			// m_dDealer.
			for (int k = 0; k < dProbDis_Dealer.Length; k++)
			{
				int nValue_ProbDis = ProbDis_LowL.GetProbDisValue(k);
				double dProb_ProbDis = dProbDis_Dealer[k];
				if (m_nValue_Player > nValue_ProbDis)
				{
					m_dPlayer = m_dPlayer + dProb_ProbDis;
					continue;
				}
				if (m_nValue_Player == nValue_ProbDis)
				{
					m_dPush = m_dPush + dProb_ProbDis;
					continue;
				}
				m_dDealer = m_dDealer + dProb_ProbDis;
			}
		}

		///<summary>
		///returns 1 : x > y  ,  -1 : x &lt; y ,  0 : x = y
		///</summary>
		public static int CompareTwo(Cmp_ProbDis x , Cmp_ProbDis y)
		{						
			// Equal WinChance values return 0, so the sign matches a Comparison delegate for
			// sorting.
			if (x < y) 			
				return -1; 	
			if (x > y) 			
				return 1; 	
			return 0;
		}

		public string GetInfo()
		{
			string sInfo = "";
			sInfo += "Dealer : " + m_dDealer.ToString() + "\r\n";
			sInfo += "Push : " + m_dPush.ToString() + "\r\n";
			sInfo += "Player : " + m_dPlayer.ToString() + "\r\n";			
			return sInfo;
		}

	} // eof class
} // eof namespace
