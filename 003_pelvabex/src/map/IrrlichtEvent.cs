/*
 * Plain data holder for an action code and an x, y position, with no behavior.
 */
namespace pelvabex.map {
  public class IrrlichtEvent : java.lang.ObjectJava {
    public int mAction;
    public float mX;
    public float mY;
  }
}
