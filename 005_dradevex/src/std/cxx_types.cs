/*
 * Declares native value types whose copy, destroy and assign steps call Module1 routines.
 */
namespace std
{
	/// <summary>
	/// Size=28 makes this fieldless struct 28 bytes long.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=28)]
	unsafe struct NativeBlock
	{
		public static void Copy(NativeBlock* d, NativeBlock* f)
		{
			Module1.byz(d, f);
		}

		public static void Destroy(NativeBlock* d)
		{
			Module1.bza(d);
		}
	}

	unsafe struct NativeHandle
	{
		public static void Assign(NativeHandle* d, NativeHandle* f)
		{
			Module1.aop(d, f);
		}
	}
}
