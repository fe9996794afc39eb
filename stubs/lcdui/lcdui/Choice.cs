// Stands in for javax.microedition.lcdui.Choice (Java ME): the choice types, and the entries and selection that List and ChoiceGroup share.
using System.Collections.Generic;

namespace javax.microedition.lcdui
{
    /// <summary>
    /// In MIDP, Choice is an interface that List and ChoiceGroup implement, and it carries the
    /// entry and selection methods; this stub is a class that holds only the constants.
    /// </summary>
    public class Choice
    {
        public const int EXCLUSIVE = 1;
        public const int MULTIPLE = 2;
        public const int IMPLICIT = 3;
        public const int POPUP = 4;
        public const int TEXT_WRAP_DEFAULT = 0;
        public const int TEXT_WRAP_ON = 1;
        public const int TEXT_WRAP_OFF = 2;
    }

    /// <summary>Strings, images and selection flags; in a single-choice type one entry is always selected.
    /// A ChoiceGroup of type 3 (IMPLICIT) is a row of on/off boxes: each entry toggles on its own.</summary>
    internal sealed class ChoiceModel
    {
        internal readonly int mType;
        internal bool mToggles;
        private readonly List<string> mStrings = new List<string>();
        private readonly List<Image> mImages = new List<Image>();
        private readonly List<bool> mSelected = new List<bool>();

        internal ChoiceModel(int type)
        {
            mType = type;
        }

        internal bool multiple
        {
            get { return mType == Choice.MULTIPLE || mToggles; }
        }

        private void fixSingle()
        {
            if (multiple || mSelected.Count == 0 || mSelected.Contains(true))
                return;
            mSelected[0] = true;
        }

        internal int append(string s, Image img)
        {
            if (s == null)
                throw new java.lang.NullPointerException();
            lock (this)
            {
                mStrings.Add(s);
                mImages.Add(img);
                mSelected.Add(false);
                fixSingle();
                return mStrings.Count - 1;
            }
        }

        internal void insert(int n, string s, Image img)
        {
            if (s == null)
                throw new java.lang.NullPointerException();
            lock (this)
            {
                mStrings.Insert(n, s);
                mImages.Insert(n, img);
                mSelected.Insert(n, false);
                fixSingle();
            }
        }

        internal void set(int n, string s, Image img)
        {
            if (s == null)
                throw new java.lang.NullPointerException();
            lock (this)
            {
                mStrings[n] = s;
                mImages[n] = img;
            }
        }

        internal void delete(int n)
        {
            lock (this)
            {
                mStrings.RemoveAt(n);
                mImages.RemoveAt(n);
                mSelected.RemoveAt(n);
                fixSingle();
            }
        }

        internal void deleteAll()
        {
            lock (this)
            {
                mStrings.Clear();
                mImages.Clear();
                mSelected.Clear();
            }
        }

        internal int size()
        {
            lock (this)
                return mStrings.Count;
        }

        internal string getString(int n)
        {
            lock (this)
                return mStrings[n];
        }

        internal Image getImage(int n)
        {
            lock (this)
                return mImages[n];
        }

        internal string[] strings()
        {
            lock (this)
                return mStrings.ToArray();
        }

        internal bool isSelected(int n)
        {
            lock (this)
                return mSelected[n];
        }

        internal int getSelectedIndex()
        {
            lock (this)
                return mType == Choice.MULTIPLE ? -1 : mSelected.IndexOf(true);
        }

        internal void setSelectedIndex(int n, bool selected)
        {
            lock (this)
            {
                if (n < 0 || n >= mSelected.Count)
                    throw new java.lang.IndexOutOfBoundsException("index " + n);
                if (multiple)
                {
                    mSelected[n] = selected;
                }
                else if (selected)
                {
                    for (int i = 0; i < mSelected.Count; i++)
                        mSelected[i] = i == n;
                }
            }
        }

        internal int getSelectedFlags(bool[] flags)
        {
            lock (this)
            {
                int count = 0;
                // MIDP's getSelectedFlags throws IllegalArgumentException when the array is
                // shorter than the number of entries; this stub fills only the array's length and
                // counts only those entries. For such an array, setSelectedFlags fails with an
                // index error rather than that exception.
                for (int i = 0; i < flags.Length; i++)
                {
                    flags[i] = i < mSelected.Count && mSelected[i];
                    if (flags[i])
                        count++;
                }
                return count;
            }
        }

        internal void setSelectedFlags(bool[] flags)
        {
            lock (this)
            {
                for (int i = 0; i < mSelected.Count; i++)
                    mSelected[i] = flags[i];
                if (!multiple)
                {
                    int first = mSelected.IndexOf(true);
                    for (int i = 0; i < mSelected.Count; i++)
                        mSelected[i] = i == System.Math.Max(first, 0);
                }
            }
        }
    }
}
