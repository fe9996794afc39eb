using pelvabex.gui;
using pelvabex.util;

namespace pelvabex.map
{
    /// <summary>
    /// Dialog for after-hoc selection map-groups of a map (e.g. to mass-move maps from one group to another)
    /// </summary>
    public abstract class MapGroupDialog : javax.microedition.lcdui.Form
        , javax.microedition.lcdui.CommandListener
    { 
        // CONSTANTS
        public static javax.microedition.lcdui.Command CMD_BACK = GuiMaster.BACK_CMD;
        /// <summary>
        /// Static and shared by every dialog instance; commandAction compares commands by reference
        /// against these objects.
        /// </summary>
        public static javax.microedition.lcdui.Command CMD_OK = new javax.microedition.lcdui.Command("Hinzufügen", javax.microedition.lcdui.Command.OK, 1);

        // MEMBER
        public javax.microedition.lcdui.TextField mNewGroupField = null;
        public javax.microedition.lcdui.ChoiceGroup mGroups = null;

        public abstract override void hide();

        // initMembers
        private void initMembers()
        {
            this.mGroups = null;
        }

        /// <summary>
        /// Constructor (from extended class).
        /// Creates the alert-dialog to ask the user where the new map should be put.
        /// Also member objects are created.
        /// </summary>
        /// <param name="gr">a WMVector containing all map-groups of the currently opened map)</param>
        public MapGroupDialog(VectorNS gr)
            : base("Kartengruppen") {
        
            // call method for initialising the member objects
            initMembers();

            //add the (obligatory) textfield for entering a new mapgroup
            this.mNewGroupField = new javax.microedition.lcdui.TextField("Neue Gruppe", "", 32, javax.microedition.lcdui.TextField.ANY);
            this.append(this.mNewGroupField);

            //create a spacer between the obligatory textfield and the optional ChoiceGroup with a height of 5pixels
            this.append(new javax.microedition.lcdui.Spacer(5, 5));

            //add the (optional) ChoiceGroup for selecting existing map groups
            //that is fill the ChoiceGroup with all map groups existing in the currently opened map
            this.mGroups = new javax.microedition.lcdui.ChoiceGroup("oder bestehende Kartengruppe wählen", javax.microedition.lcdui.ChoiceGroup.IMPLICIT); 
            // Items are added in the order of gr, so a selected index maps back to the same
            // position in gr.
            for(int i = gr.size(), n = 0; n < i; n++) {
                this.mGroups.append((string)gr.elementAt(n), (javax.microedition.lcdui.Image)Icons.getMapDialogIcon(true, true, false));
            }
            this.append(this.mGroups);
        
            //add buttons
            this.addCommand(CMD_OK);
            this.addCommand(CMD_BACK);
            // The form handles its own commands, so commandAction sees both OK and BACK.
            this.setCommandListener(this);
        }

        /// <summary>
        /// Method to handle the control buttons of the device (e.g. exits dialog if "back" was pressed,
        /// passes the entered or selected group to setGroup if "ok" was pressed) 
        /// </summary>
        /// <param name="c">Command c determines which button was pressed</param>
        /// <param name="d">Displayable d is required by the method definition, but is NOT used here</param>
        public virtual void commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d)
        {
            //here it is checked which button was pressed
            //exit dialog if "back" was pressed
            if(CMD_BACK == c) {
                // hide is abstract, so the extending class decides what the display returns to.
                this.hide();
                return;
            }

            //the user hat "ok" pressed
            if(CMD_OK == c) {
                // validate the new group entry in the textField first
                string groupEntry = this.mNewGroupField.getString();
                // A non-empty typed name takes priority over any selection in the list of existing
                // groups.
                if(groupEntry != null && groupEntry.Length > 0) {
                    //do nothing here (keep value of groupEntry)

                } else {
                    //if the textfield "mNewGroupField" was left empty, then take the selection of a existing map group
                    //from the "mGroups" choic group as new map group
                    int selected = this.mGroups.getSelectedIndex();
                    if(selected < 0) {
                        return;
                    }
                    groupEntry = this.mGroups.getString(selected);
                }

                // setGroup gets either the typed name or the name of the selected existing group.
                this.setGroup(groupEntry);
            }//end if(CMD_OK == c)
        }//end commandAction (method)

        /// <summary>
        /// In this method the group which the user decided upon is stored.
        /// This method is abstract and is implemented in classes extending MapGroupDialog </summary>
        /// <param name="group">The mapgroup to be set</param>
        public abstract void setGroup(string group);
    }//end MapGroupDialog (class)
}
