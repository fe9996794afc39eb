// Stands in for javax.microedition.lcdui.ChoiceGroup (Java ME): radio buttons, check boxes or a drop-down list in a Form;
// as on the platform the program was written for, type 3 (IMPLICIT) makes on/off boxes, and an entry may have no label.
using System.Drawing;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    /// <summary>
    /// Keeps the entries and the selection in a ChoiceModel and calls changed() after the API
    /// changes them. createBody builds a drop-down list for POPUP, or a column of check boxes or
    /// radio buttons; the user's edits there go back to the model and call userChanged().
    /// </summary>
    public class ChoiceGroup : Item
    {
        public const int EXCLUSIVE = Choice.EXCLUSIVE;
        public const int MULTIPLE = Choice.MULTIPLE;
        public const int IMPLICIT = Choice.IMPLICIT;
        public const int POPUP = Choice.POPUP;

        private readonly ChoiceModel mModel;

        public ChoiceGroup(string label, int choiceType)
            : this(label, choiceType, new string[0], null)
        {
        }

        public ChoiceGroup(string label, int choiceType, string[] stringElements, Image[] imageElements)
            : base(label)
        {
            mModel = new ChoiceModel(choiceType);
            // Java ME rejects IMPLICIT here with IllegalArgumentException, but this stub accepts
            // it and sets mToggles.
            mModel.mToggles = choiceType == IMPLICIT;
            for (int i = 0; i < stringElements.Length; i++)
                mModel.append(stringElements[i], imageElements != null ? imageElements[i] : null);
        }

        public virtual int append(string stringPart, Image imagePart)
        {
            // A null label becomes an empty string here, where Java ME throws
            // NullPointerException.
            int n = mModel.append(stringPart ?? "", imagePart);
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

        internal override int contentHeight(int width)
        {
            int line = Font.getDefaultFont().getHeight() + 8;
            return mModel.mType == POPUP ? line : line * System.Math.Max(1, mModel.size());
        }

        internal override Control createBody(int width)
        {
            string[] strings = mModel.strings();
            if (mModel.mType == POPUP)
            {
                var combo = new ComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                combo.Width = width;
                combo.Items.AddRange(strings);
                combo.SelectedIndex = mModel.getSelectedIndex() < strings.Length ? mModel.getSelectedIndex() : -1;
                combo.SelectedIndexChanged += (s, e) =>
                {
                    if (combo.SelectedIndex >= 0)
                    {
                        mModel.setSelectedIndex(combo.SelectedIndex, true);
                        userChanged();
                    }
                };
                return combo;
            }
            var panel = new Panel();
            panel.Width = width;
            int y = 0;
            for (int i = 0; i < strings.Length; i++)
            {
                int index = i;
                ButtonBase b;
                if (mModel.multiple)
                {
                    var cb = new CheckBox();
                    cb.Checked = mModel.isSelected(i);
                    cb.CheckedChanged += (s, e) =>
                    {
                        mModel.setSelectedIndex(index, cb.Checked);
                        userChanged();
                    };
                    b = cb;
                }
                else
                {
                    var rb = new RadioButton();
                    rb.Checked = mModel.isSelected(i);
                    rb.CheckedChanged += (s, e) =>
                    {
                        if (rb.Checked)
                        {
                            mModel.setSelectedIndex(index, true);
                            userChanged();
                        }
                    };
                    b = rb;
                }
                b.Text = strings[i];
                b.Location = new Point(0, y);
                b.Width = width;
                b.Height = Font.getDefaultFont().getHeight() + 8;
                panel.Controls.Add(b);
                y += b.Height;
            }
            panel.Height = System.Math.Max(1, y);
            return panel;
        }
    }
}
