/*
 * Wraps a native CGeogridInstall pointer; the two-argument constructor sets whether this wrapper
 * owns it, and Dispose deletes it only when it does.
 */
using System;
using System.Runtime.InteropServices;

using std;


namespace dradevex
{
	public unsafe partial class GeogridInstall : IDisposable
	{
		public CGeogridInstall* mNative;
		/// <summary>
		/// When false, Dispose leaves mNative alone; the one-argument constructor always sets it
		/// false.
		/// </summary>
		public bool mFree;

		public GeogridInstall(CGeogridInstall* native, [MarshalAs(UnmanagedType.U1)]bool free)
		{
			mNative = native;
			mFree = free;
		}

		public GeogridInstall(CGeogridInstall* native)
		{
			mNative = native;
			mFree = false;
		}

		public virtual void Dispose()
		{
			if(mFree)
			{
				Module1.delete(mNative);
				mNative = null;
			}
		}
		
		/// <summary>
		/// Suppresses the garbage collector's later finalizer call, then runs Finalize now.
		/// </summary>
		public void ReleaseNativeResources()
		{
			System.GC.SuppressFinalize(this);

			Finalize();
		}
	}
}
