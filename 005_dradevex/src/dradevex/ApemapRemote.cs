/*
 * Wraps a native CApemapRemote pointer and can run its finalization on demand.
 */
using System;

using std;


namespace dradevex
{
	public unsafe partial class ApemapRemote
	{
		protected CApemapRemote* mNative;

		public void ReleaseNative()
		{
			System.GC.SuppressFinalize(this);

			Finalize();
		}
	}
}
