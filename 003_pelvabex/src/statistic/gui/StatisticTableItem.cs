/*
 * Shows one statistic value as a row of a dynamic table and lets the user edit its priority and
 * its enlarged state. The item registers itself as the value's listener. Change notifications with
 * reason 0 queue run on the GUI thread, which copies the value's formatted text into the row.
 * Priority and enlargement are read from the value's mInits table and written back to it, followed
 * by updateProperty, so they are kept with the value. openOptions builds a dialog whose nested
 * listeners turn the choice groups into a priority number and apply it when the user continues.
 */
using java.lang;
using pelvabex.gui.widget;
using pelvabex.statistic.values;
using pelvabex.gui;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.apps.common;
using pelvabex.track;
using pelvabex.util;
using java.util;
using System;

namespace pelvabex.statistic.gui
{
    public class StatisticTableItem : DynamicTable.TableItem, IStatisticListener, java.lang.Runnable
    {
        /// <summary>
        /// Priority used when the value's stored settings contain none.
        /// </summary>
        public static int DEFAULT_PRIORITY = 20;
        public static string KEY_PRIORITY = "Priority";
        public static string KEY_ENLARGEMENT = "Enlargement";
        public AStatisticValue mValue;
        public StatisticTable mTable;

        public StatisticTableItem(AStatisticValue value, StatisticTable table)
        : base(value.getImage(), value.getName())
        {
            value.setListener((IStatisticListener)this);
            this.mValue = value;
            this.mTable = table;
            // Calls the base setters, so restoring the settings in the constructor does not write
            // them straight back to mInits.
            base.setPriority(this.getPriority());
            base.setEnlargement(this.getEnlargement());
            // Fills the row text once right away, through the same path as a later reason-0
            // notification.
            this.notifyStatisticValueChange(0);
        }

        public override void setEnlargement(bool e)
        {
            base.setEnlargement(e);
            ((Hashtable)this.mValue.mInits).put((object)StatisticTableItem.KEY_ENLARGEMENT, (object)((object)this.mEnlargement).ToString());
            this.mValue.updateProperty();
        }

        public virtual bool getEnlargement()
        {
            return this.mValue.mInits.getBool(StatisticTableItem.KEY_ENLARGEMENT);
        }

        public override void setPriority(int p)
        {
            base.setPriority(p);
            ((Hashtable)this.mValue.mInits).put((object)StatisticTableItem.KEY_PRIORITY, (object)((object)p).ToString());
            this.mValue.updateProperty();
        }

        public virtual int getPriority()
        {
            // A stored priority comes back as setPriority wrote it; an item that never had one
            // gets 20.
            if (this.mValue.mInits.contains(StatisticTableItem.KEY_PRIORITY))
                return this.mValue.mInits.getInt(StatisticTableItem.KEY_PRIORITY);
            return StatisticTableItem.DEFAULT_PRIORITY;
        }

        public virtual void notifyStatisticValueChange(int reason)
        {
            // Only reason 0 refreshes the text, and callSerially moves the update onto the GUI
            // thread.
            if (reason != 0)
                return;
            GuiMaster.callSerially((java.lang.Runnable)this);
        }

        public virtual void layout()
        {
            this.mTable.relayoutTable();
        }

        public virtual void run()
        {
            base.setText(this.mValue.getFromatedValue());
        }

        public override string ToString()
        {
            return this.mValue.getName();
        }

        public override void openOptions()
        {
            javax.microedition.lcdui.TextField textField = new javax.microedition.lcdui.TextField(StringTable.mPrioValueStatItemInfo, "", 4, javax.microedition.lcdui.TextField.DECIMAL);
            javax.microedition.lcdui.CommandListener commandListener = new CommandListener__1(textField, this);
            javax.microedition.lcdui.ItemStateListener itemStateListener = new ItemStateListener__1(textField, this);
            javax.microedition.lcdui.ChoiceGroup prioChoice = new javax.microedition.lcdui.ChoiceGroup(StringTable.mPrioStatItemInfo, javax.microedition.lcdui.ChoiceGroup.EXCLUSIVE);
            prioChoice.append(StringTable.mPrioRange1StatItemInfo, (javax.microedition.lcdui.Image)null);
            prioChoice.append(StringTable.mPrioRange2StatItemInfo, (javax.microedition.lcdui.Image)null);
            prioChoice.append(StringTable.mPrioRange3StatItemInfo, (javax.microedition.lcdui.Image)null);
            prioChoice.append(StringTable.mPrioRange4StatItemInfo, (javax.microedition.lcdui.Image)null);
            int p = this.getPriority();
            // Priorities fall into four bands of ten, listed from highest to lowest. 30-39 selects
            // entry 0, 20-29 entry 1, 10-19 entry 2 and 0-9 entry 3, while 40 and above leave no
            // entry selected.
            switch (p / 10)
            {
                case 0:
                    prioChoice.setSelectedIndex(3, true);
                    break;
                case 1:
                    prioChoice.setSelectedIndex(2, true);
                    break;
                case 2:
                    prioChoice.setSelectedIndex(1, true);
                    break;
                case 3:
                    prioChoice.setSelectedIndex(0, true);
                    break;
            }
            // The text field holds the exact number; the band choice only proposes a value for it.
            textField.setString(((object)p).ToString());
            javax.microedition.lcdui.ChoiceGroup sizeChoice = new javax.microedition.lcdui.ChoiceGroup(StringTable.mSizeStatItemInfo, javax.microedition.lcdui.ChoiceGroup.IMPLICIT);
            sizeChoice.append(StringTable.mBigSizeStatItemInfo, (javax.microedition.lcdui.Image)null);
            sizeChoice.setSelectedIndex(0, this.getEnlargement());
            javax.microedition.lcdui.Item[] _items = new javax.microedition.lcdui.Item[4]
            {
                (javax.microedition.lcdui.Item) new javax.microedition.lcdui.StringItem((string) null, this.mValue.getDescription(), javax.microedition.lcdui.Item.HYPERLINK),
                (javax.microedition.lcdui.Item) prioChoice,
                (javax.microedition.lcdui.Item) textField,
                (javax.microedition.lcdui.Item) sizeChoice
            };
            AlertBox.showChoice(this.mValue.getName(), _items, this.mValue.getImage(), commandListener, itemStateListener, new javax.microedition.lcdui.Command[2]
            {
                GuiMaster.BACK_CMD,
                AlertBox.CONTINUING
            });
        }

        /// <summary>
        /// Handles the dialog's commands and then restores the screen that was current when the
        /// dialog was built.
        /// </summary>
        public class CommandListener__1 : javax.microedition.lcdui.CommandListener
        {
            public javax.microedition.lcdui.Displayable prev;
            private javax.microedition.lcdui.TextField prioNum;
            private StatisticTableItem This;

            public CommandListener__1(javax.microedition.lcdui.TextField _prioNum, StatisticTableItem _this)
            {
                this.prioNum = _prioNum;
                this.This = _this;
                this.initMembers();
            }

            private void initMembers()
            {
                // Captured in the constructor, before AlertBox.showChoice replaces the current
                // screen.
                this.prev = GuiMaster.getDefaultDisplay().getCurrent();
            }

            public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d)
            {
                if ((object)c == (object)AlertBox.CONTINUING)
                {
                    int num = 0;
                    try
                    {
                        // An empty or non-numeric field leaves num at 0, which is then applied as
                        // priority 0.
                        num = java.lang.IntegerJava.parseInt(this.prioNum.getString());
                    }
                    catch (System.Exception)
                    {
                    }
                    // Only 0-39 is applied; any other value is dropped without notice, and the
                    // dialog still closes.
                    if (0 <= num && 40 > num)
                    {
                        this.This.setPriority(num);
                        this.This.layout();
                    }
                }
                // Every command, BACK included, returns to the screen that was current before the
                // dialog.
                GuiMaster.getDefaultDisplay().setCurrent(this.prev);
            }
        }

        /// <summary>
        /// Keeps the dialog in step as the user picks choices. The band group rewrites the number
        /// field, and the single-entry size group applies enlargement at once.
        /// </summary>
        public class ItemStateListener__1 : javax.microedition.lcdui.ItemStateListener
        {
            private javax.microedition.lcdui.TextField prioNum;
            private StatisticTableItem This;

            public ItemStateListener__1(javax.microedition.lcdui.TextField _prioNum, StatisticTableItem _this)
            {
                this.prioNum = _prioNum;
                this.This = _this;
            }

            public virtual void itemStateChanged(javax.microedition.lcdui.Item item)
            {
                int val = 0;
                bool flag = false;
                if (item is javax.microedition.lcdui.ChoiceGroup)
                {
                    javax.microedition.lcdui.ChoiceGroup choiceGroup = (javax.microedition.lcdui.ChoiceGroup)item;
                    // The band group is the one with several entries. Selecting entry 1 of 4
                    // writes (4 - 1 - 1) * 10 = 20 into the field, the lower end of that band.
                    if (choiceGroup.size() > 1)
                    {
                        val = (choiceGroup.size() - 1 - choiceGroup.getSelectedIndex()) * 10;
                        this.prioNum.setString(((object)val).ToString());
                    }
                    else
                    {
                        // The size group takes effect immediately, without waiting for the
                        // continue command.
                        flag = choiceGroup.isSelected(0);
                        this.This.setEnlargement(flag);
                    }
                }
            }
        }
    }
}
