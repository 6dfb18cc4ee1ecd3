using System.ComponentModel;


namespace B_Core
{
	///<summary>
	///Interface for the asnyc worker class
	///</summary>
	public interface IECAsyncWorker
	{
		///<summary>
		///designate the title or description of the work that the worker executes
		///</summary>		
		string Get_Async_DoWork_Title();		

		///<summary>
		///the asnyc work that should be executed
		///</summary>
		void					 bwAsync_DoWork(object sender , DoWorkEventArgs e);

		///<summary>
		///tell the worker that he may cancel the work 
		///</summary>
		void					 bwAsync_Cancel();

		///<summary>
		///tell the asnyc worker if work may be canceled
		///</summary>
		bool					 CanCancel();
	}

} // eof namespace
