using System;

namespace pelvabex.util
{
	/// <summary> Converts a Thread to runnableParam. No big deal - but one important
	/// member for asynchronous callbacks with this Thread.
	/// 
	/// Remark: Do neither compile with bc++ (resources) or source-gen-bean.
	/// </summary>
	public class Runnable2RunnableWithParams:java.lang.ObjectJava,java.lang.Runnable
	{
		public Runnable2RunnableWithParams(RunnableWithParams runnable, System.Object param)
		{
			// Stored as given and handed unchanged to the callback on every run. The
			// three-argument constructor passes a three-element array here.
			mRunnableWithParams = runnable;
			mParam = param;
		}
		/// <summary> The parameters are handed on as one array, in this order. </summary>
		public Runnable2RunnableWithParams(RunnableWithParams runnable, System.Object param1, System.Object param2, System.Object param3)
			: this(runnable, new System.Object[] { param1, param2, param3 })
		{
		}
		public virtual void  run()
		{
			// With no callback, run does nothing instead of throwing.
			if (mRunnableWithParams != null)
				mRunnableWithParams.run(mParam);
		}
		/// <summary> callback of the run-with-params method </summary>
		public RunnableWithParams mRunnableWithParams;
		/// <summary> parameter for run method </summary>
		public System.Object mParam;
	}
	
	// EndOf: class Runnable2RunnableWithParams
}
