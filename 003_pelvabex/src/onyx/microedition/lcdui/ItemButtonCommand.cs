/*
 * Command that asks to be shown as a button. The constructor has this effect only when the
 * concrete subclass also implements ICommandEx.
 */
namespace onyx.microedition.lcdui {
  public class ItemButtonCommand : javax.microedition.lcdui.Command {

    public ICommandEx mCommandEx;
    /// <summary>
    /// The default priority is 99.
    /// </summary>
    public ItemButtonCommand (string commandName, int commandType) : this(commandName, commandType, 99)
    {
    }
    public ItemButtonCommand (string commandName, int commandType, int prio) : base(commandName, commandType, prio)
    {
      // The cast succeeds only for subclasses that implement ICommandEx, otherwise mCommandEx
      // stays null.
      if (this is ICommandEx)
        mCommandEx = (ICommandEx)this;

      if (mCommandEx != null)
        mCommandEx.setDisplayAsButton(true);
    }
    /// <summary>
    /// The single-argument form uses the ITEM command type.
    /// </summary>
    public ItemButtonCommand(string commandName)
        : this(commandName, javax.microedition.lcdui.Command.ITEM)
    {
    }
  }
}
