using System;

namespace B_Core
{
	///<summary>
	/// card suit
	///</summary>
	[Serializable]
	public enum CardSuit
	{
		/// <summary>
		/// Values 0 to 3 are fixed for serialized data.
		/// </summary>
		Kreuz = 0, 
		Pik = 1,
		Karo = 2,
		Herz = 3,
	}
} // eof namespace
