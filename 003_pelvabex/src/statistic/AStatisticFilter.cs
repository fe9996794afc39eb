namespace pelvabex.statistic
{
	
	/// <summary>  
	/// This is the base Filter class. It holds the markers for undefined values.
	/// </summary>
	
	public abstract class AStatisticFilter : java.lang.ObjectJava
	{
		
		/// <summary>
		/// Marker for "no value"; a real value equal to -333333333 can't be told apart from it.
		/// </summary>
		public static long UNDEFINED_LONG = - 333333333L;
		
		/// <summary>
		/// Same marker for int and float fields; compare against it rather than against 0.
		/// </summary>
		public const int UNDEFINED = - 333333333;
		public const float UNDEFINED_FLOAT = - 333333333f;
		
		public AStatisticFilter()
		{
		}
	}
}
