/*
 * Defines an ITEM-type command with priority 0 and a caller-supplied label.
 */
using System;

using Command = javax.microedition.lcdui.Command;

namespace onyx.microedition.lcdui
{
    public class CommandDeleteItem : Command
    {
        public CommandDeleteItem(System.String label) : base(label, Command.ITEM, 0)
        {
        }
    }
}
