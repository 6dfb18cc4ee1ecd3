using System;
using System.Windows.Forms;

namespace B_Core
{
	///<summary>
	/// ActPl = Action of Player
	///</summary>
	public enum ActPl
	{
		/// <summary>
		/// Explicit numbers fix the order; Error marks no valid action.
		/// </summary>
		Stay = 0, //0
		Hit= 1, //1	
		DoDouble = 2, //2
		Split = 3, //3
		Error = 4,
		Dealer = 5,
		Player = 6,
		Split_L = 7,
		Split_R = 8,
	}

} // eof namespace
