/*
 * Makes a set of menu-bar buttons behave as radio buttons. Each added button reports its pressed
 * changes back to the group, and a press releases all the others. The group records the button
 * that was pressed when the latest change was reported, so cancelLastChange can press it again.
 */
namespace pelvabex.gui {
    using java.lang;
    using pelvabex.util;

    public class MenuBarButtonRadioGroup : ObjectJava, IMenuBarItemStateListener {
        public VectorNS<MenuBarButtonBase> mButtons;

        public MenuBarButtonBase mPreviousButton;

        private void initMembers() {
            mButtons = new VectorNS<MenuBarButtonBase>();
        }

        public MenuBarButtonRadioGroup() {
            initMembers();
        }

        public MenuBarButtonRadioGroup(MenuBarButtonBase[] buttons) {
            initMembers();
            foreach (MenuBarButtonBase button in buttons) {
                this.addButton(button);
            }
        }

        /// <summary>
        /// Registers the group as the button's state listener. Adding the same button twice puts it
        /// in the list twice.
        /// </summary>
        public virtual MenuBarButtonBase addButton(MenuBarButtonBase button) {
            mButtons.addElement(button);
            button.setMenuBarItemStateListener(this);
            return button;
        }

        public virtual void setCurrentButton(MenuBarButtonBase button) {
            button.setPressed(true, true);
        }

        public virtual void cancelLastChange() {
            if (mPreviousButton != null) {
                mPreviousButton.setPressed(true, true);
            }
        }

        /// <summary>
        /// Returns the first pressed button in insertion order, or null when none is pressed.
        /// </summary>
        public virtual MenuBarButtonBase getCurrentSelectedButton() {
            foreach (MenuBarButtonBase button in mButtons) {
                if (button.getPressed()) {
                    return button;
                }
            }
            return null;
        }

        public virtual bool onPressedChanged(IMenuBarItem button, bool pressed) {
            // Captured before any button is released, so it reflects the pressed state as it
            // stands when the change is reported.
            mPreviousButton = getCurrentSelectedButton();
            if (pressed) {
                foreach (MenuBarButtonBase default_button in this.mButtons) {
                    if (button != default_button) {
                        // Other buttons are released with false as the second argument, unlike
                        // setCurrentButton and cancelLastChange, which pass true.
                        default_button.setPressed(false, false);
                    }
                }
                // The return value simply echoes pressed.
                return true;
            } else {
                return false;
            }
        }
    }
}
