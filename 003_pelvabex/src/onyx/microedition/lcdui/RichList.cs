using java.lang;
using System;
using javax.microedition.lcdui;

namespace onyx.microedition.lcdui
{
/// <summary>
/// List that can use the extended ListEx features and falls back to plain List calls when they are
/// absent.
/// </summary>
public class RichList : ListEx
{
/** Ext/Old version
* If ListEx exists (IDisplayableEx.hasExtendedSupport()) it is used (mListEx != null),
* otherwise ListEx calls are translated to old calls (mListEx == null)
*/
public ListEx mListEx;
public java.util.Hashtable mItemCommands;
public bool mIsDialog;
public RichList(string title, int style) : base(title, style)
{
// Style bit 16 decides the dialog flag; it is set when that bit is clear.
mIsDialog = ((style & 16) == 0);
if (this != null)
{
mListEx = this;
}
}
public virtual bool isEx()
{
return ((mListEx) != (null));
}
public virtual bool isNewLayout()
{
if (mListEx == null)
{
return false;
}
return mListEx.isLayoutChanged();
}

// <Item Add Methodes with "Ex" postfix>
public virtual int appendEx(ListItem item)
{
// in extended mode.
if (mListEx != null)
{
return mListEx.append(item);
}

// old mode.
if (item.mCommands != null)
{
for (int i = 0, _end = item.mCommands.Length; i < _end; i++)
{
appendItemCommandIfNotAvailable(item.mCommands[i]);
}
}
return append(item.mText, item.mIcon);
}
public virtual void appendItemCommandIfNotAvailable(javax.microedition.lcdui.Command command)
{
if (command == null)
{
return;
}

if (mItemCommands == null)
{
mItemCommands = new java.util.Hashtable();
}
string key = command.getLabel();
// Two commands with the same label count as duplicates, so only the first one is added.
if (mItemCommands.get(key) == null)
{
mItemCommands.put(key, command);
this.addCommand(command);
}
}

/** Determines the itemId of the item with the given name.
   * @param name  the name of the item to look for
   * @return id of the item, -1 if not found
   */
public virtual int getItemIdByItemNameExt(string name)
{
if (((mListEx) != (null)))
{
return mListEx.getItemIdByItemName(name);
}
int size = this.size();
for (int i = 0; i < size; i++)
{
string s = getString(i);
// Returns the first exact match; getString must not return null here.
if (s.Equals(name))
{
return i;
}
}
return -1;
}

public virtual bool isWidgetModeFull()
{
// in extended mode.
if (mListEx != null)
{
IWidget widget = ((IDisplayableEx) mListEx).getWidget();
if (widget != null)
{
// Visible mode 2 counts as full mode; the plain mode never reports it.
return widget.getVisibleMode() == 2;
}
}

// old mode.
return false;
}

public virtual void setVisualisationModeEx(VisualisationMode mode)
{
if (((mListEx) != (null)))
{
((IDisplayableEx) mListEx).setVisualisationMode(mode);
}
}

public virtual VisualisationMode getVisualisationModeEx()
{
if (((mListEx) != (null)))
{
return ((IDisplayableEx) mListEx).getVisualisationMode();
}
return VisualisationMode.Default;
}
}

}
