/*
 * Cycles through a fixed list of strings: each getNextChar call moves mPos one step and returns
 * that entry, wrapping back to the first after the last. A null or empty list yields an empty
 * string.
 */
using System;
using java.lang;
using pelvabex.gui;

namespace pelvabex.gui
{
    public class CharacterAnimation : ObjectJava
    {
        public String[] mCharacters;
        public int mPos;

        private void initMembers()
        {
            mCharacters = null;
            // Starting at -1 makes the first getNextChar call return index 0.
            mPos = -1;
        }

        public CharacterAnimation(String[] anim_chars)
        {
            initMembers();
            mCharacters = anim_chars;
        }

        public virtual String getNextChar()
        {
            if (mCharacters == null || mCharacters.Length == 0)
            {
                return "";
            }
            mPos = (mPos + 1) % mCharacters.Length;
            return mCharacters[mPos];
        }
    }
}
