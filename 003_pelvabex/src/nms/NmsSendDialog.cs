/*
 * Builds and runs one shared form for composing an NMS message to a phone number or URL, either
 * for sending from a map point or as a reusable template. create resets the shared instance, and
 * init rebuilds the visible items from the current state: whether the point is valid, the selected
 * transport, the emergency checkbox and any addresses picked through the address search dialog.
 * The transport is kept as a bit set in mType, changed by the item-state listener and by address
 * picks. Send and save run as UITask objects through Executor, and the send task's show clears
 * lockUI, which showProgress sets to block further commands.
 */
using System;

using onyx.services;

using java.lang;
using java.util;

using javax.microedition.lcdui;

using pelvabex.util;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.lang;

namespace pelvabex.nms
{
    /// <summary> Dialog for sending a NMS alarm.
    /// </summary>
    /// <version>  1.00
    /// </version>
    /// <since>  Jul 25, 2006
    /// 
    /// </since>
    public class NmsSendDialog:Form, CommandListener
    {
        /// <summary>
        /// Drops the shared instance so the next create builds a new form.
        /// </summary>
        public static void initStatic()
        {
            This = null;
        }
        public static NmsSendDialog create(Viewable prev)
        {
            return create(prev, null);
        }
        /// <summary>
        /// Reuses the one instance in This and resets every input, so values from a previous
        /// message do not carry over. A null point means a template is being edited: the template
        /// bit is set and the coordinate item shows the template label instead of a position.
        /// </summary>
        public static NmsSendDialog create(Viewable prev, Coordinate point)
        {
            if (This == null)
            {
                This = new NmsSendDialog();
            }
            This.mPreView = prev;
            This.mNms = null;
            This.mPoint = point;
            if (point == null)
            {
                This.mType = NMS.TYPE_TXT | NMS.TYPE_TEMPLATE;
                This.mCoordinateField.setText(StringTable.mNmsSendDlg_Vorlage);
            }
            else
            {
                This.mType = NMS.TYPE_TXT;
                This.setLocation(point);
            }
            
            This.setTitle(pelvabex.lang.StringTable.mNmsSendDlg_Title);
            
            // Index 0 of the transport choice is plain text, matching the TYPE_TXT bit set above.
            // The emergency box and all three choice checkboxes start cleared.
            This.mResponsable.setSelectedIndex(0, true);
            This.mEmergency.setSelectedIndex(0, false);
            for (int i = 0; i < This.mChoiceTextField.Length; i++)
            {
                This.mChoiceText.setSelectedIndex(i, false);
                This.mChoiceTextField[i].setString("");
            }
            
            This.mAddressFieldTel.setString("");
            This.mAddressFieldUrl.setString("");
            This.mMessageField.setString("");
            
            // init must run after the resets, because it decides from these values which items
            // appear.
            This.init();
            return This;
        }
        
        public StringItem mCoordinateField;
        public TextField mAddressFieldTel;
        public TextField mAddressFieldUrl;
        public TextField mMessageField;
        public TextField[] mChoiceTextField;
        public ChoiceGroup mChoiceText;
        public ChoiceGroup mResponsable;
        public ChoiceGroup mEmergency;
        public ChoiceGroup mAdrs;
        /// <summary>
        /// The commands are static, so every instance shares the same Command objects, which
        /// commandAction compares by reference.
        /// </summary>
        public static Command mSendCommand = new Command(StringTable.mSend, Command.OK, 1);
        public static Command mExitCommand = new Command(StringTable.mBack, Command.BACK, 2);
        public Coordinate mPoint;
        public static Command mSearchAddressCommand = new Command(StringTable.mNmsDlg_Addresses, Command.ITEM, 3);
        public static Command mSaveCommand = new Command(StringTable.mSave, Command.ITEM, 4);
        public static Command mTemplateCommand = new Command(StringTable.mNmsSendDlg_Template, Command.ITEM, 5);
        
        /// <summary>
        /// Stays true while a send is in progress. commandAction ignores non-back commands until
        /// the send task's show resets it.
        /// </summary>
        public bool lockUI;

        public static NmsSendDialog This;

        /// <summary>
        /// mPoint starts as the same placeholder coordinate that setLocation uses for null; create
        /// overwrites it before the form is shown.
        /// </summary>
        internal NmsSendDialog():base(StringTable.mNmsSendDlg_Title)
        {
            initMembers();
            
            mCoordinateField = new StringItem(StringTable.mNmsSendDlg_Coord, "");
            mAddressFieldUrl = new TextField(StringTable.mNmsSendDlg_Address, "", 48, TextField.URL);
            // When NMS.isUsedPIM is true, both address fields get an item command that opens the
            // address search. Otherwise the phone field is created without that command.
            if (NMS.isUsedPIM())
            {
                mAddressFieldTel = new TextField(StringTable.mNmsSendDlg_No, "", 16, TextField.PHONENUMBER);
                
                mAddressFieldTel.addCommand(mSearchAddressCommand);
                mAddressFieldUrl.addCommand(mSearchAddressCommand);
                mSearchListener = new ItemCommandListenerAnonymousInnerClassHelper(this);
                mAddressFieldTel.setItemCommandListener(mSearchListener);
                mAddressFieldUrl.setItemCommandListener(mSearchListener);
            }
            else
            {
                mAddressFieldTel = new TextField(StringTable.mNmsSendDlg_No, "", 16, TextField.PHONENUMBER);
            }
            mMessageField = new TextField(StringTable.mNmsSendDlg_Message, "", 120, TextField.ANY);
            
            mResponsable = new ChoiceGroup(StringTable.mNmsAdrDlg_Type, Choice.POPUP, NMS.NMS_TYPES, null);
            // The MULTIPLE choice type lets the emergency box work as a single checkbox at
            // index 0.
            mEmergency = new ChoiceGroup(null, Choice.MULTIPLE, new string[]{StringTable.mNmsSendDlg_HelpCallCheck}, null);
            mAdrs = new ChoiceGroup(null, Choice.MULTIPLE);

            // Three free-text choice fields, labelled 1., 2. and 3. plus the template-text label.
            // Their checkbox counterpart mChoiceText starts with empty labels that setNMS fills
            // from a template.
            mChoiceTextField = new TextField[3];
            for (int i = 0; i < mChoiceTextField.Length; i++)
            {
                mChoiceTextField[i] = new TextField((i + 1) + "." + StringTable.mNmsSendDlg_TxtTemplate, "", 32, TextField.ANY);
            }
            mChoiceText = new ChoiceGroup(StringTable.mNmsSendDlg_TxtTemplate, Choice.MULTIPLE, new string[]{"", "", ""}, null);
            
            ItemStateListener il = new ItemStateListenerAnonymousInnerClassHelper(this);
            
            setItemStateListener(il);

            // The send command is not added here; init adds or removes it depending on whether the
            // point is valid.
            this.addCommand(mExitCommand);
            this.addCommand(mSaveCommand);
            this.addCommand(mTemplateCommand);
            this.setCommandListener(this);
            
            mPoint = new Coordinate(0, 0, -1);
        }
        
        /// <summary>
        /// Always returns an array of three entries. Without a valid point (template editing) it
        /// returns every field's text. With a valid point only the entries whose box in mChoiceText
        /// is ticked are filled; the rest stay null, and the message builders skip them.
        /// </summary>
        public virtual string[] getChoice()
        {
            string[] choice = new string[mChoiceTextField.Length];
            if (mPoint == null || !mPoint.isValid())
            {
                for (int i = 0; i < mChoiceTextField.Length; i++)
                {
                    choice[i] = mChoiceTextField[i].getString();
                }
            }
            else
            {
                for (int i = 0; i < mChoiceTextField.Length; i++)
                {
                    if (mChoiceText.isSelected(i))
                    {
                        choice[i] = mChoiceTextField[i].getString();
                    }
                }
            }
            return choice;
        }

        public Vector mAdrList;

        private void  initMembers()
        {
            lockUI = false;
        }
        
        /// <summary>
        /// A null point is replaced by the placeholder coordinate, so mPoint is never null after
        /// this call. The coordinate item shows the point's ToString(1) text.
        /// </summary>
        public virtual void  setLocation(Coordinate point)
        {
            if (point == null)
            {
                point = new Coordinate(0, 0, - 1);
            }
            mCoordinateField.setText(point.ToString(1));
            mPoint = point;
        }

        public int mType;
        public pelvabex.gui.Viewable mPreView;
        public NMS mNms;

        /// <summary>
        /// Loads a stored NMS into the form and shows it.
        /// </summary>
        public virtual void  setNMS(NMS nms)
        {
            mNms = nms;
            if (nms.isTemplate())
            {
                //not from map
                if (mPoint == null)
                {
                    // Editing a template: mNms stays set, so a save updates that template instead
                    // of creating a new one.
                    mCoordinateField.setText(StringTable.mNmsSendDlg_Vorlage);
                    mType = nms.getType();
                }
                else
                {
                    //from map
                    mType = nms.getType();
                    // A template used from the map becomes an ordinary message. The template bit
                    // is cleared, the map point replaces the stored location, and mNms is reset so
                    // that save builds a new NMS and init offers the template command again.
                    mType &= ~ NMS.TYPE_TEMPLATE;
                    setLocation(mPoint);
                    mNms = null;
                }
            }
            else
            {
                mType = nms.getType();
                setLocation(nms.getLocation());
            }
            
            mMessageField.setString(nms.getMessage());
            // The SMS test comes first because the SMS transport also carries the text bit (see
            // the item-state listener), so an SMS message would also match isTXT. Indices follow
            // the listener: 0 text, 1 HTTP, 2 SMS.
            if (nms.isSMS())
            {
                mResponsable.setSelectedIndex(2, true);
            }
            else if (nms.isTXT())
            {
                mResponsable.setSelectedIndex(0, true);
            }
            else if (nms.isHTTP())
            {
                mResponsable.setSelectedIndex(1, true);
            }
            if (nms.isHTTP())
            {
                mAddressFieldUrl.setString(nms.getAddress());
            }
            else
            {
                // The phone number is rewritten for the phone field: a plus becomes 00 and hyphens
                // are dropped, so "+12-345" is shown as "0012345".
                string number = nms.getAddress();
                StringBuffer sb = new StringBuffer();
                for (int i = 0; i < number.Length; i++)
                {
                    char c = number[i];
                    if (c == '+')
                    {
                        sb.append("00");
                        continue;
                    }
                    if (c != '-')
                    {
                        sb.append(c);
                    }
                }
                mAddressFieldTel.setString(sb.ToString());
            }
            if (nms.mName != null)
            {
                this.setTitle("NMS (" + nms.mName + ")");
            }
            else
            {
                this.setTitle(pelvabex.lang.StringTable.mNmsSendDlg_Title);
            }
            // Only an emergency template restores the choice texts. They go both into the checkbox
            // labels used when sending and into the editable fields used for templates, the latter
            // only up to the three fields.
            if (nms.isEmergency() && nms.isTemplate())
            {
                if (nms.mChoice != null)
                {
                    string[] ss = nms.mChoice;
                    for (int i = 0; i < ss.Length; i++)
                    {
                        mChoiceText.set(i, ss[i], null);
                        if (i < mChoiceTextField.Length)
                        {
                            mChoiceTextField[i].setString(ss[i]);
                        }
                    }
                }
                else
                {
                    // Without stored choices, the checkboxes and fields are cleared as in create.
                    for (int i = 0; i < This.mChoiceTextField.Length; i++)
                    {
                        mChoiceText.setSelectedIndex(i, false);
                        mChoiceTextField[i].setString("");
                    }
                }
                mEmergency.setSelectedIndex(0, true);
            }
            else
            {
                mEmergency.setSelectedIndex(0, false);
            }
            // showDisplayable rebuilds the form through init, so the loaded values decide which
            // items appear.
            showDisplayable();
        }

        /// <summary>
        /// Without a management dialog instance, any command returns to the previous view and shows
        /// an info alert. BACK returns the same way without the alert.
        /// </summary>
        public virtual void  commandAction(Command c, Displayable d)
        {
            NmsManagementDialog nmsD = NmsManagementDialog.getInstance();
            if (nmsD == null || c.getCommandType() == Command.BACK)
            {
                mPreView.hide();
                if (nmsD == null)
                {
                    pelvabex.gui.AlertBox.showInfo(StringTable.mNmsDlg_Title, StringTable.mNmsNotAvailable);
                }
            }
            else
            {
                // Commands that arrive while a send is in progress are dropped.
                if (lockUI)
                {
                    return;
                }
                if (c == mSendCommand)
                {
                    // With no active NMS service the send is abandoned and the form stays as it
                    // is. If a service object exists, it is asked to install itself.
                    INmsService nmsService = ServiceManager.me().getNmsService();
                    if (nmsService == null || !nmsService.isActive())
                    {
                        if (nmsService != null)
                        {
                            nmsService.tryToInstall();
                        }
                        return;
                    }
                    // The progress view replaces the form and locks it before the message is
                    // assembled.
                    showProgress();
                    nmsD.setLocation(null);
                    string message = mMessageField.getString();
                    string[] choice = getChoice();
                    if (message == null)
                        return;
                    StringBuffer msg = new StringBuffer(System.StringEx.trim(message));
                    // With the emergency box ticked, non-empty choices are appended in brackets
                    // and the trailing comma becomes the closing bracket. Message "help " with
                    // choices {"a", null, "b"} becomes "help(a,b)".
                    if (message != null && choice != null && mEmergency.isSelected(0) && choice.Length > 0)
                    {
                        msg.append('(');
                        for (int i = 0; i < choice.Length; i++)
                        {
                            if (choice[i] != null && choice[i].Length > 0)
                            {
                                msg.append(choice[i]);
                                msg.append(',');
                            }
                        }
                        msg.setCharAt(msg.Length() - 1, ')');
                    }
                    
                    string ff = msg.ToString();
                    // The assembled text goes to the send task. mAdrList is kept so that task can
                    // read the picked addresses.
                    Executor.exec(new UITaskAnonymousInnerClassHelper(ff, this));
                }
                else if (c == mSaveCommand)
                {
                    // Save runs the second task, which reads the form's current contents.
                    nmsD.setLocation(null);
                    Executor.exec(new UITaskAnonymousInnerClassHelper2(this));
                }
                else if (c == mTemplateCommand)
                {
                    // Passes the map point to the management dialog and opens its template list,
                    // passing this dialog.
                    nmsD.setLocation(mPoint);
                    nmsD.show(NMS.TYPE_TEMPLATE, true, this);
                }
                else
                {
                    mPreView.hide();
                }
            }
            // Every command except a send that runs clears the picked addresses, so the next init
            // shows the single address field again. The send task clears them once it has finished.
            if (c != mSendCommand || nmsD == null)
            {
                mAdrList = null;
            }
        }

        /// <summary>
        /// Replaces all items with an hourglass icon and the waiting text, then makes the form
        /// current. init rebuilds the normal items later.
        /// </summary>
        public virtual void  showProgress()
        {
            deleteAll();
            append(Icons.getDialogIcon("hourglass.png"));
            append(pelvabex.lang.StringTable.mWaiting);
            GuiMaster.getDefaultDisplay().setCurrent(this);
            lockUI = true;
        }
        
        /// <summary>
        /// Rebuilds the form from scratch in a fixed order: message, one address item, transport
        /// choice, emergency items, and the coordinate last.
        /// </summary>
        public virtual void  init()
        {
            deleteAll();
            append(mMessageField);
            // More than one picked address shows the address checklist instead of a single field.
            // Index 1 of the transport choice (HTTP) shows the URL field; any other index shows
            // the phone field.
            if (mAdrList != null && mAdrList.size() > 1)
            {
                append(mAdrs);
            }
            else if (mResponsable.isSelected(1))
            {
                mAddressFieldUrl.setLabel(pelvabex.lang.StringTable.mNmsSendDlg_Address);
                append(mAddressFieldUrl);
            }
            else
            {
                mAddressFieldTel.setLabel(pelvabex.lang.StringTable.mNmsSendDlg_No);
                append(mAddressFieldTel);
            }
            append(mResponsable);
            bool emergency = mEmergency.isSelected(0);
            // Without a valid point the form edits a template. It shows the emergency box and,
            // when that is ticked, the three editable choice texts, and it does not offer sending.
            if (mPoint == null || !mPoint.isValid())
            {
                append(mEmergency);
                if (emergency)
                {
                    for (int i = 0; i < mChoiceTextField.Length; i++)
                    {
                        append(mChoiceTextField[i]);
                    }
                }
                removeCommand(mSendCommand);
            }
            else
            {
                // With a valid point sending is offered. An emergency message also shows the
                // choice checkboxes, whose labels came from a template.
                if (emergency)
                {
                    append(mChoiceText);
                    addCommand(mSendCommand);
                }
                else
                {
                    addCommand(mSendCommand);
                }
            }
            
            // The template command appears only for a valid point and a form not currently holding
            // a loaded NMS.
            if (mPoint != null && mPoint.isValid() && mNms == null)
            {
                addCommand(mTemplateCommand);
            }
            else
            {
                removeCommand(mTemplateCommand);
            }
            append(mCoordinateField);
        }

        public ItemCommandListener mSearchListener;

        /// <summary>
        /// Opens the address search dialog from either address field. A failure to create it is
        /// logged without a UI message.
        /// </summary>
        public class ItemCommandListenerAnonymousInnerClassHelper:ItemCommandListener
        {
            public ItemCommandListenerAnonymousInnerClassHelper(NmsSendDialog enclosingInstance)
            {
                InitBlock(enclosingInstance);
            }
            private void  InitBlock(NmsSendDialog enclosingInstance)
            {
                this.outerInstance = enclosingInstance;
            }
            private NmsSendDialog outerInstance;
            public virtual void commandAction(Command A, Item B)
            {
                try
                {
                    NmsAdrSearchDialog.create(new ViewableAnonymousInnerClassHelper(this)).showDisplayable();
                }
                catch (System.Exception e)
                {
                    Log.logErrorNoUi("can't cerate NmsAdrSearchDialog", e);
                }
            }
            /// <summary>
            /// Acts as the previous view of the search dialog. Its hide expects getOwner to return
            /// that NmsAdrSearchDialog and copies the picked addresses back into the send form.
            /// </summary>
            public class ViewableAnonymousInnerClassHelper:Viewable
            {
                public ViewableAnonymousInnerClassHelper(ItemCommandListenerAnonymousInnerClassHelper enclosingInstance)
                {
                    InitBlock(enclosingInstance);
                }
                private void  InitBlock(ItemCommandListenerAnonymousInnerClassHelper enclosingInstance)
                {
                    this.outerInstance = enclosingInstance;
                }
                private ItemCommandListenerAnonymousInnerClassHelper outerInstance;
                public override void  hide()
                {
                    NmsAdrSearchDialog nas = (NmsAdrSearchDialog) getOwner();
                    outerInstance.outerInstance.mAdrList = nas.getSelectedAdr();
                    if (outerInstance.outerInstance.mAdrList != null)
                    {
                        // A single pick fills the matching field and switches the transport bits.
                        // A URL selects HTTP; anything else selects text, with a leading plus
                        // rewritten as 00, so "+123" becomes "00123".
                        if (outerInstance.outerInstance.mAdrList.size() == 1)
                        {
                            NMS.Adr adr = (NMS.Adr) outerInstance.outerInstance.mAdrList.elementAt(0);
                            if (adr.isUrl())
                            {
                                outerInstance.outerInstance.mResponsable.setSelectedIndex(1, true);
                                outerInstance.outerInstance.mAddressFieldUrl.setString(adr.mAdr);
                                outerInstance.outerInstance.mType &= ~ NMS.TYPE_TXT;
                                outerInstance.outerInstance.mType |= NMS.TYPE_HTTP;
                            }
                            else
                            {
                                outerInstance.outerInstance.mResponsable.setSelectedIndex(0, true);
                                if (System.StringEx.startsWith(adr.mAdr, "+"))
                                {
                                    outerInstance.outerInstance.mAddressFieldTel.setString("00" + adr.mAdr.Substring(1));
                                }
                                else
                                {
                                    outerInstance.outerInstance.mAddressFieldTel.setString(adr.mAdr);
                                }
                                outerInstance.outerInstance.mType &= ~ NMS.TYPE_HTTP;
                                outerInstance.outerInstance.mType |= NMS.TYPE_TXT;
                            }
                        }
                        else if (outerInstance.outerInstance.mAdrList.size() > 1)
                        {
                            // Several picks fill the checklist with the address names, all ticked
                            // and in list order. Index j of mAdrs therefore matches element j of
                            // mAdrList, as the send task requires.
                            outerInstance.outerInstance.mAdrs.deleteAll();
                            for (int i = outerInstance.outerInstance.mAdrList.size(), j = 0; j < i; j++)
                            {
                                NMS.Adr adr = (NMS.Adr) outerInstance.outerInstance.mAdrList.elementAt(j);
                                outerInstance.outerInstance.mAdrs.append(adr.mName, null);
                                outerInstance.outerInstance.mAdrs.setSelectedIndex(j, true);
                            }
                        }
                    }
                    // Rebuilding through showDisplayable lets init show either the checklist or
                    // the single field.
                    This.showDisplayable();
                }
            }
        }
        public virtual void  showDisplayable()
        {
            init();
            GuiMaster.getDefaultDisplay().setCurrent(this);
        }
        
        /// <summary>
        /// Keeps mType in step with the transport choice and rebuilds the form.
        /// </summary>
        public class ItemStateListenerAnonymousInnerClassHelper:ItemStateListener
        {
            public ItemStateListenerAnonymousInnerClassHelper(NmsSendDialog enclosingInstance)
            {
                InitBlock(enclosingInstance);
            }
            private void  InitBlock(NmsSendDialog enclosingInstance)
            {
                this.outerInstance = enclosingInstance;
            }
            private NmsSendDialog outerInstance;
            public virtual void itemStateChanged(Item i)
            {
                if (outerInstance.mResponsable != null && outerInstance.mResponsable == i)
                {
                    switch (outerInstance.mResponsable.getSelectedIndex())
                    {
                        // Text and HTTP each clear both of the other transport bits.
                        case 0:
                            outerInstance.mType &= ~ (NMS.TYPE_HTTP | NMS.TYPE_SMS);
                            outerInstance.mType |= NMS.TYPE_TXT;
                            break;

                        case 1:
                            outerInstance.mType &= ~ (NMS.TYPE_TXT | NMS.TYPE_SMS);
                            outerInstance.mType |= NMS.TYPE_HTTP;
                            break;

                        // SMS sets both the SMS bit and the text bit and clears only the HTTP bit.
                        // Switching to index 0 or 1 clears the SMS bit again.
                        case 2:
                            outerInstance.mType &= ~ NMS.TYPE_HTTP;
                            outerInstance.mType |= (NMS.TYPE_SMS | NMS.TYPE_TXT);
                            break;

                    }
                    outerInstance.init();
                }
                else if (outerInstance.mEmergency != null && outerInstance.mEmergency == i)
                {
                    // Ticking the emergency box replaces the message with the mNmsSendDlg_HelpCall
                    // text. Unticking it empties the message, discarding anything that was typed.
                    if (outerInstance.mEmergency.isSelected(0))
                    {
                        outerInstance.mMessageField.setString(pelvabex.lang.StringTable.mNmsSendDlg_HelpCall);
                    }
                    else
                    {
                        outerInstance.mMessageField.setString("");
                    }
                    outerInstance.showDisplayable();
                }
            }
        }
        /// <summary>
        /// Sends the assembled message and reports the outcome. l holds the result of the last
        /// NMS.send; a negative value stops the address loop and counts as failure in show.
        /// </summary>
        public class UITaskAnonymousInnerClassHelper:UITask
        {
            private string message;
            public UITaskAnonymousInnerClassHelper(string message, NmsSendDialog enclosingInstance)
            {
                this.message = message;
                InitBlock(enclosingInstance);
            }
            public UITaskAnonymousInnerClassHelper(bool allowCancel, string message, NmsSendDialog enclosingInstance):base(allowCancel)
            {
                this.message = message;
                InitBlock(enclosingInstance);
            }
            private void  InitBlock(NmsSendDialog enclosingInstance)
            {
                this.outerInstance = enclosingInstance;
                initMembers();
            }
            private NmsSendDialog outerInstance;
            private void  initMembers()
            {
                l = 0;
            }


            public int l;
            public override void  init()
            {
                // With several picked addresses, one NMS goes to each ticked, non-empty address,
                // and its transport is forced to match that address. A non-URL address with the
                // HTTP bit gets text instead; a URL with the text bit gets HTTP.
                if (outerInstance.mAdrList != null && outerInstance.mAdrList.size() > 1)
                {
                    for (int i = outerInstance.mAdrList.size(), j = 0; j < i && l >= 0; j++)
                    {
                        if (outerInstance.mAdrs.isSelected(j))
                        {
                            NMS.Adr adr = (NMS.Adr) outerInstance.mAdrList.elementAt(j);
                            if (adr.mAdr != null && adr.mAdr.Length > 0)
                            {
                                if (!adr.isUrl())
                                {
                                    NMS nms = new NMS(outerInstance.mType, null, adr.mAdr, message, outerInstance.mPoint);
                                    if (nms.isHTTP())
                                    {
                                        nms.setHTTP(false);
                                        nms.setTXT(true);
                                    }
                                    l = nms.send();
                                }
                                else
                                {
                                    NMS nms = new NMS(outerInstance.mType, null, adr.mAdr, message, outerInstance.mPoint);
                                    if (nms.isTXT())
                                    {
                                        nms.setTXT(false);
                                        nms.setHTTP(true);
                                    }
                                    l = nms.send();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With a single address, the HTTP bit decides whether the trimmed URL field or
                    // the trimmed phone field is used.
                    NMS nms = new NMS(outerInstance.mType, null, null, message, outerInstance.mPoint);
                    if (nms.isHTTP())
                    {
                        nms.setAddress(System.StringEx.trim(outerInstance.mAddressFieldUrl.getString()));
                    }
                    else
                    {
                        nms.setAddress(System.StringEx.trim(outerInstance.mAddressFieldTel.getString()));
                    }
                    l = nms.send();
                }
                
                Thread.sleep(100);
            }

            /// <summary>
            /// Unlocks the form first. A negative result rebuilds the form over the progress view
            /// and shows the mNmsSendDlg_MsgToBig text followed by l. Success, or an error in mErr,
            /// clears the picks and returns to the previous view; an error is also printed and
            /// logged.
            /// </summary>
            public override void  show()
            {
                outerInstance.lockUI = false;
                if (mErr == null)
                {
                    if (l < 0)
                    {
                        NmsSendDialog.This.init();
                        AlertBox.showInfo("NMS", pelvabex.lang.StringTable.mNmsSendDlg_MsgToBig + l);
                    }
                    else
                    {
                        outerInstance.mAdrList = null;
                        outerInstance.mPreView.hide();
                    }
                }
                else
                {
                    System.ExceptionEx.printStackTrace(mErr);
                    outerInstance.mAdrList = null;
                    outerInstance.mPreView.hide();
                    Log.logError(StringTable.mError_0079, mErr);
                }
            }
        }


        /// <summary>
        /// Saves the form as an NMS, using the loaded mNms when there is one and otherwise a new
        /// NMS built from the current type and point. It then returns to the previous view and logs
        /// any error.
        /// </summary>
        public class UITaskAnonymousInnerClassHelper2:UITask
        {
            public UITaskAnonymousInnerClassHelper2(NmsSendDialog enclosingInstance)
            {
                InitBlock(enclosingInstance);
            }
            public UITaskAnonymousInnerClassHelper2(bool allowCancel, NmsSendDialog enclosingInstance):base(allowCancel)
            {
                InitBlock(enclosingInstance);
            }
            private void  InitBlock(NmsSendDialog enclosingInstance)
            {
                this.outerInstance = enclosingInstance;
            }
            private NmsSendDialog outerInstance;
            public override void  init()
            {
                NMS nms = outerInstance.mNms != null?outerInstance.mNms:new NMS(outerInstance.mType, null, null, null, outerInstance.mPoint);
                // The current transport bits overwrite the stored type, so transport changes made
                // in the form are kept.
                nms.setType((short) outerInstance.mType);
                if (nms.isHTTP())
                {
                    // Unlike in the send task, the address is stored without trimming.
                    nms.setAddress(outerInstance.mAddressFieldUrl.getString());
                }
                else
                {
                    nms.setAddress(outerInstance.mAddressFieldTel.getString());
                }
                nms.setEmergency(outerInstance.mEmergency.isSelected(0));
                StringBuffer ms = new StringBuffer(outerInstance.mMessageField.getString());
                // For an emergency template, the choices are stored separately in mChoice. For
                // other emergency messages they are appended to the text in brackets, as when
                // sending.
                if (nms.isEmergency())
                {
                    string[] choice = outerInstance.getChoice();
                    if (nms.isTemplate())
                    {
                        nms.mChoice = choice;
                    }
                    else
                    {
                        if (choice != null && choice.Length > 0)
                        {
                            ms.append('(');
                            for (int i = 0; i < choice.Length; i++)
                            {
                                if (choice[i] != null && choice[i].Length > 0)
                                {
                                    ms.append(choice[i]);
                                    ms.append(',');
                                }
                            }
                            ms.setCharAt(ms.Length() - 1, ')');
                        }
                    }
                }
                nms.setMessage(ms.ToString());
                nms.save();
            }

            public override void  show()
            {
                outerInstance.mPreView.hide();
                if (mErr != null)
                {
                    Log.logError(StringTable.mError_0080, mErr);
                }
            }
        }
    }
}
