using ObjectJava = java.lang.ObjectJava;

namespace pelvabex.gui
{
    /// <summary> Abstarct class to communicate between diffrent Dialogs.</summary>
    /// <version> 1.00
    /// </version>
    /// <since> May 2, 2006
    /// 
    /// </since>
    public abstract class Viewable : ObjectJava
    {
        /// <summary>
        /// Set by the dialog that uses this viewable, so hide can read that dialog's results back.
        /// </summary>
        public object mOwner;
        
        /// <summary>
        /// Empty defaults, so subclasses override only the callbacks they need.
        /// </summary>
        public virtual void  showDisplayable()
        {
        }
        
        public virtual void  hide()
        {
        }
        
        public virtual System.Object getOwner()
        {
            return mOwner;
        }
        
        public virtual void  setOwner(System.Object owner)
        {
            mOwner = owner;
        }
    }
}
