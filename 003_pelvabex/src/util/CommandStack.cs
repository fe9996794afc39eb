/*
 * A fixed-capacity ring buffer works as an undo-style stack: when pushes exceed capacity the
 * oldest entry is overwritten, and popping returns entries newest first until the count reaches
 * zero.
 */
using java.util;

using java.lang;
using pelvabex.apps.common;
using pelvabex.util;

namespace pelvabex.util
{
public class CommandStack : ObjectJava
{
	public ICommand[] mCommands;
	public int mSize;
	public int mPos;

	public CommandStack(int maxLength)
	{
		mCommands = new ICommand[maxLength];
		reset();
	}
	public virtual void reset()
	{
		for (int i = 0; i < mCommands.Length; i++)
		{
			mCommands[i] = null;
		}
		mSize = 0;
		mPos = -1;
	}
	public virtual void pushCommand(ICommand cmd)
	{
		// With capacity 3 and mPos 2, the new entry goes to index 0 and replaces the oldest one,
		// while mSize stays capped at 3.
		int pos = (mPos + 1) % mCommands.Length;
		mCommands[pos] = cmd;
		mSize++;
		if (mSize > mCommands.Length)
		{
			mSize = mCommands.Length;
		}
		mPos = pos;
	}

	public virtual ICommand popCommand()
	{
		if (mSize <= 0)
			return null;
		ICommand cmd = mCommands[mPos];
		mPos--;
		mSize--;
		if (mPos < 0 && mSize > 0)
		{
			mPos += mCommands.Length;
		}
		return cmd;
	}
}
}
