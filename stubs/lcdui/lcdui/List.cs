// Stands in for javax.microedition.lcdui.List (Java ME): a screen-filling WinForms list box.
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public class List : Displayable
    {
        public const int EXCLUSIVE = Choice.EXCLUSIVE;
        public const int MULTIPLE = Choice.MULTIPLE;
        public const int IMPLICIT = Choice.IMPLICIT;

        /// <summary>The command an IMPLICIT list gives when an entry is chosen, unless setSelectCommand changed it.</summary>
        public static readonly Command SELECT_COMMAND = new Command("", Command.SCREEN, 0);

        private readonly ChoiceModel mModel;
        private Command mSelectCommand = SELECT_COMMAND;

        public List(string title, int listType)
            : this(title, listType, new string[0], null)
        {
        }

        /// <summary>
        /// Unlike Java ME, which throws IllegalArgumentException when imageElements differs in
        /// length from stringElements, a shorter array gives IndexOutOfRangeException here and
        /// extra images are ignored.
        /// </summary>
        public List(string title, int listType, string[] stringElements, Image[] imageElements)
            : base(title)
        {
            mModel = new ChoiceModel(listType);
            for (int i = 0; i < stringElements.Length; i++)
                mModel.append(stringElements[i], imageElements != null ? imageElements[i] : null);
        }

        public virtual int append(string stringPart, Image imagePart)
        {
            int n = mModel.append(stringPart, imagePart);
            changed();
            return n;
        }

        public virtual void insert(int elementNum, string stringPart, Image imagePart)
        {
            mModel.insert(elementNum, stringPart, imagePart);
            changed();
        }

        public virtual void set(int elementNum, string stringPart, Image imagePart)
        {
            mModel.set(elementNum, stringPart, imagePart);
            changed();
        }

        public virtual void delete(int elementNum)
        {
            mModel.delete(elementNum);
            changed();
        }

        public virtual void deleteAll()
        {
            mModel.deleteAll();
            changed();
        }

        public virtual int size()
        {
            return mModel.size();
        }

        public virtual string getString(int elementNum)
        {
            return mModel.getString(elementNum);
        }

        public virtual Image getImage(int elementNum)
        {
            return mModel.getImage(elementNum);
        }

        public virtual bool isSelected(int elementNum)
        {
            return mModel.isSelected(elementNum);
        }

        public virtual int getSelectedIndex()
        {
            return mModel.getSelectedIndex();
        }

        public virtual void setSelectedIndex(int elementNum, bool selected)
        {
            mModel.setSelectedIndex(elementNum, selected);
            changed();
        }

        public virtual int getSelectedFlags(bool[] selectedArray_return)
        {
            return mModel.getSelectedFlags(selectedArray_return);
        }

        public virtual void setSelectedFlags(bool[] selectedArray)
        {
            mModel.setSelectedFlags(selectedArray);
            changed();
        }

        /// <summary>Sets the command an IMPLICIT list gives on a choice (null: none) and puts it in the menu.</summary>
        public virtual void setSelectCommand(Command command)
        {
            if (mModel.mType != IMPLICIT)
                return;
            if (mSelectCommand != null && mSelectCommand != SELECT_COMMAND)
                removeCommand(mSelectCommand);
            mSelectCommand = command;
            if (command != null && command != SELECT_COMMAND)
                addCommand(command);
        }

        public override void removeCommand(Command cmd)
        {
            if (cmd == mSelectCommand)
                mSelectCommand = null;
            base.removeCommand(cmd);
        }

        /// <summary>Entries are shown on one line each, however long.</summary>
        public virtual void setFitPolicy(int fitPolicy)
        {
        }

        /// <summary>All entries show in the list box's font.</summary>
        public virtual void setFont(int elementNum, Font font)
        {
        }

        private void changed()
        {
            DisplayWindow.post(() =>
            {
                Control v = mView;
                if (v != null)
                    fill(v);
            });
        }

        internal override Control createView()
        {
            ListBox box = mModel.multiple ? new CheckedListBox() : new ListBox();
            box.IntegralHeight = false;
            box.Font = Font.getFont(Font.FACE_SYSTEM, Font.STYLE_PLAIN, Font.SIZE_LARGE).mFont;
            fill(box);
            if (mModel.multiple)
            {
                var clb = (CheckedListBox)box;
                clb.CheckOnClick = true;
                clb.ItemCheck += (s, e) =>
                {
                    if (e.Index < mModel.size())
                        mModel.setSelectedIndex(e.Index, e.NewValue == CheckState.Checked);
                };
            }
            else
            {
                box.SelectedIndexChanged += (s, e) =>
                {
                    if (box.SelectedIndex >= 0 && box.SelectedIndex < mModel.size())
                        mModel.setSelectedIndex(box.SelectedIndex, true);
                };
            }
            if (mModel.mType == IMPLICIT)
            {
                box.MouseClick += (s, e) =>
                {
                    int i = box.IndexFromPoint(e.Location);
                    if (i >= 0)
                        choose(i);
                };
                box.KeyDown += (s, e) =>
                {
                    if (e.KeyCode == Keys.Enter && box.SelectedIndex >= 0)
                        choose(box.SelectedIndex);
                };
            }
            return box;
        }

        private void choose(int i)
        {
            mModel.setSelectedIndex(i, true);
            Command c = mSelectCommand;
            if (c != null)
                DisplayWindow.safe(() => fireCommand(c));
        }

        private void fill(Control v)
        {
            var box = (ListBox)v;
            string[] strings = mModel.strings();
            box.BeginUpdate();
            box.Items.Clear();
            box.Items.AddRange(strings);
            if (mModel.multiple)
            {
                var clb = (CheckedListBox)box;
                for (int i = 0; i < strings.Length; i++)
                    clb.SetItemChecked(i, mModel.isSelected(i));
            }
            else
            {
                int sel = mModel.getSelectedIndex();
                box.SelectedIndex = sel < strings.Length ? sel : -1;
            }
            box.EndUpdate();
        }
    }
}
