/*
 * Holds a pointer to a native CMessageManager and a flag saying whether this wrapper should free
 * it; Dispose cancels finalization, then calls FreeNative.
 */
using System;
using System.Runtime.InteropServices;

namespace dradevex
{
	public unsafe partial class MessageManagerBase : IDisposable
	{
		public unsafe MessageManagerBase(CMessageManager* native, [MarshalAs(UnmanagedType.U1)] bool free)
		{
			this.mNative = native;
			this.mFree = free;
		}

		/// <summary>
		/// Sets mFree to false.
		/// </summary>
		public unsafe MessageManagerBase(CMessageManager* native)
		{
			this.mNative = native;
			this.mFree = false;
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			FreeNative();
		}

		private static MessageManagerBase mInstance = null;

		public unsafe CMessageManager* mNative;

		public bool mFree;
	}
}
