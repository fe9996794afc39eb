/*
 * Adds a heart rate entry to the search menu that opens a form for picking a heart rate service
 * and starting or stopping it. Start stores the chosen service in mCurrentService and passes it a
 * receiver. The receiver moves each callback to GuiMaster.callSerially, where it updates the value
 * text or fills a device list. That list appears on the first discovered device, with
 * mDeviceChoiceVector holding the choices at the same indices. Selecting an entry hands the choice
 * to the service, while Back stops receiving.
 */
namespace pelvabex.plugins.HeartRate {
    using System;
    using onyx.services;
    using pelvabex.lang;
    using pelvabex.gui;
    using pelvabex.apps.common;
    using pelvabex.util;
    using javax.microedition.lcdui;

    public class HeartRate : java.lang.ObjectJava, IMenuCallback {

        public static string getPluginName() {
            return "HeartRate";
        }
        
        /// <summary>
        /// Set by init and cleared by uninit; mInst is the callback for the menu entry.
        /// </summary>
        public static IApplication mApp = null;
        public static HeartRate mInst = null;
        
        public static void init(IApplication app) {
            mApp = app;
            mInst = new HeartRate();
            // mInst receives onMenuItemSelected when the entry is chosen.
            mApp.getSearchMenu().addMenuItem(StringTable.mHeartRatePlugin_Title,
                                             "history.png",null,
                                             mInst,null);
        }

        public static void uninit(IApplication app) {
            mApp = null;
            mInst = null;
        }
        
        /// <summary>
        /// Kept parallel: the n-th list entry is the n-th element of mDeviceChoiceVector; the list
        /// is null while no device list is open.
        /// </summary>
        public javax.microedition.lcdui.List mDeviceChoiceList = null;
        public VectorNS mDeviceChoiceVector = null;

        /// <summary>
        /// Creates and shows the list on first use, remembering the screen that was current so the
        /// listener can restore it; the ticker shows that the search is running until the last
        /// choice arrives. Later calls return the same list until the listener clears it.
        /// </summary>
        public virtual javax.microedition.lcdui.List getDeviceChoiceList() {
            if (mDeviceChoiceList == null) {
                mDeviceChoiceVector = new VectorNS();
                mDeviceChoiceList = new javax.microedition.lcdui.List(StringTable.mHeartRateDevices, javax.microedition.lcdui.Choice.IMPLICIT);
                Displayable previousDisplayable = GuiMaster.getDefaultDisplay().getCurrent();
                GuiMaster.getDefaultDisplay().setCurrent(mDeviceChoiceList);
                mDeviceChoiceList.setTicker(new Ticker(StringTable.mHeartRateBtLe_SearchForDevices));
                mDeviceChoiceList.addCommand(GuiMaster.BACK_CMD);
                mDeviceChoiceList.setCommandListener(new CommandListener__1(previousDisplayable,this));
            }
            return mDeviceChoiceList;
        }
        
        public class CommandListener__1 : javax.microedition.lcdui.CommandListener {
            private Displayable previousDisplayable;
            private HeartRate outerInstance;
            public CommandListener__1(Displayable previousDisplayable, HeartRate outerInstance) {
                this.previousDisplayable = previousDisplayable;
                this.outerInstance = outerInstance;
            }
            /// <summary>
            /// Select takes the choice at the selected index; any other command, such as Back,
            /// stops receiving instead. Either way the previous screen returns and
            /// mDeviceChoiceList is reset to null, so the next discovery builds a new list and
            /// vector.
            /// </summary>
            public void commandAction(javax.microedition.lcdui.Command c, Displayable d) {
                try {
                    if (c == javax.microedition.lcdui.List.SELECT_COMMAND) {
                        int index = outerInstance.mDeviceChoiceList.getSelectedIndex();
                        IHeartRateChoice deviceChoice = (IHeartRateChoice)outerInstance.mDeviceChoiceVector.elementAt(index);
                       Log.println("deviceChoice: " + deviceChoice);
                        if (deviceChoice != null) {
                            // A non-null choice is also stored with the service manager for the
                            // current service.
                            ServiceManager.me().storeHeartRateServiceChoice(outerInstance.mCurrentService, deviceChoice);
                        }
                        outerInstance.mCurrentService.selectChoice(deviceChoice);
                    }
                    else {
                        outerInstance.mCurrentService.stopReceive();
                    }
                    GuiMaster.getDefaultDisplay().setCurrent(previousDisplayable);
                    outerInstance.mDeviceChoiceList = null;
                }
                catch(Exception e) {
                    // On an exception the remaining steps are skipped, so the list stays on screen
                    // and stays assigned.
                    Log.logError("#Chose Device failed!", e);
                }
            }
        }
                
        public IHeartRateService mCurrentService = null;
        
        /// <summary>
        /// Puts the names of all services from ServiceManager into a popup whose indices match the
        /// services array, then adds a value line and start and stop buttons, and shows the form as
        /// a widget.
        /// </summary>
        public virtual void onMenuItemSelected(
                object        context) {
            //########################################
            //Begin show heart rate form
            //########################################
            Log.println("HeartRate - onMenuItemSelected");
            IHeartRateService[] services = ServiceManager.me().getHeartRateServices();
            Log.println("HearRateServices found: " + services.Length);
            string[] names = new string[services.Length];
            for (int i = 0; i < services.Length; i++) {
                Log.println("[" + i + "] " + services[i].getName());
                names[i] = services[i].getName();
            }
            Form main = new Form(StringTable.mHeartRatePlugin_Title);
            ChoiceGroup serviceChoice = new ChoiceGroup(StringTable.mHeartRatePlugin_Type, Choice.POPUP,names,null);
            main.append(serviceChoice);
            StringItem currentValue = new StringItem(StringTable.mHeartRatePlugin_CurrentValue,"");
            main.append(currentValue);
            main.append(new SimpleButton__1(StringTable.mStart
                 , services, serviceChoice, currentValue
                 , this) );
            main.append(new SimpleButton__2(StringTable.mStop, this) );
            GuiMaster.requestShowAsWidget(main);
            //########################################
            //END show heart rate form
            //########################################
        }

        public override string ToString() {
            return getPluginName();
        }
        
        public class SimpleButton__1 : onyx.microedition.lcdui.SimpleButton {
            private IHeartRateService[] services;
            private ChoiceGroup serviceChoice;
            private StringItem currentValue ;
            HeartRate outerInstance;
            public SimpleButton__1(System.String p0
                 , IHeartRateService[] services
                 , ChoiceGroup serviceChoice
                 , StringItem currentValue
                 , HeartRate outerInstance):base(p0){
                this.services = services;
                this.serviceChoice = serviceChoice;
                this.currentValue  = currentValue ;
                this.outerInstance = outerInstance;
            }
           public SimpleButton__1(System.String p0
                 , System.String p1
                 , IHeartRateService[] services
                 , ChoiceGroup serviceChoice
                 , StringItem currentValue
                 , HeartRate outerInstance):base(p0,p1){
                this.services = services;
                this.serviceChoice = serviceChoice;
                this.currentValue  = currentValue ;
                this.outerInstance = outerInstance;
            }            
        


            /// <summary>
            /// Nothing happens when no service is selected (index -1, e.g. when there are no
            /// services).
            /// </summary>
            public override void onClick(){
                int index = serviceChoice.getSelectedIndex();
                if (index < 0) return;
                // Set before startReceive, so the stop button and the device list act on this
                // service even if starting fails.
                outerInstance.mCurrentService = services[index];
                try{
                    // The device argument passed to startReceive is always null here.
                    IHeartRateChoice device = null;

                    outerInstance.mCurrentService.startReceive(new IHeartRateReceiver__1(currentValue, outerInstance), device);
                }catch(Exception e){
                    Log.logError("startReceive", e);
                }

            }
            
            public class IHeartRateReceiver__1 : IHeartRateReceiver {
                private StringItem currentValue ;
                private HeartRate outerInstance;
                public IHeartRateReceiver__1(StringItem currentValue , HeartRate outerInstance) {
                    this.currentValue  = currentValue ;
                    this.outerInstance = outerInstance;
                }
                /// <summary>
                /// Each callback only queues a Runnable via callSerially, so screen items are
                /// changed from GuiMaster's serial queue rather than inside the callback.
                /// </summary>
                public void onHeartRateStateChanged(bool ok, string errorInfo) {
                    GuiMaster.callSerially(new Runnable__1(ok, currentValue , errorInfo));
                }
                public void onHeartRateSampleReceived(long estTimestamp, int heartRate) {
                    GuiMaster.callSerially(new Runnable__2(heartRate, currentValue , estTimestamp));
                }
                public void onHeartRateAddingChoice(
                        IHeartRateChoice       choice,
                        bool             isLast) {
                    GuiMaster.callSerially(new Runnable__3(choice, isLast,
                outerInstance)) ;
                }
                public class Runnable__1 : java.lang.Runnable {
                    private bool ok;
                    private StringItem currentValue ;
                    private string errorInfo;
                    public Runnable__1(bool ok, StringItem currentValue , string errorInfo) {
                        this.ok = ok;
                        this.currentValue  = currentValue ;
                        this.errorInfo = errorInfo;
                    }
                    public void run() {
                        // E.g. ok false with errorInfo "timeout" shows "Not Running timeout".
                        currentValue.setText((ok ? "Running" : "Not Running") + " " + errorInfo);
                    }
                }
                public class Runnable__2 : java.lang.Runnable {
                    private int heartRate;
                    private StringItem currentValue ;
                    private long estTimestamp;
                    public Runnable__2(int heartRate, StringItem currentValue , long estTimestamp) {
                        this.heartRate = heartRate;
                        this.currentValue  = currentValue ;
                        this.estTimestamp = estTimestamp;
                    }
                    public void run() {
                        // E.g. 72 at timestamp 1000 shows "72 (time: 1000)".
                        currentValue.setText(heartRate + " (time: " + estTimestamp + ")");
                    }
                }
                public class Runnable__3 : java.lang.Runnable {
                    private IHeartRateChoice choice;
                    private bool isLast;
                    private HeartRate outerInstance;
                    public Runnable__3(IHeartRateChoice choice, bool isLast, HeartRate outerInstance) {
                        this.choice = choice;
                        this.isLast = isLast;
                        this.outerInstance = outerInstance;
                    }
                    public void run() {
                        // A choice creates the list if needed; a null choice only touches a list
                        // that is already open and is dropped when none is open, e.g. after the
                        // user has left the list.
                        javax.microedition.lcdui.List List = (choice != null) ? outerInstance.getDeviceChoiceList() : outerInstance.mDeviceChoiceList;
                        if (List == null) return;
                        if (choice != null) {
                            // Vector and list grow together, keeping their indices aligned for the
                            // listener.
                            outerInstance.mDeviceChoiceVector.addElement(choice);
                            List.append(choice.getName(), null);
                        }
                        // The last report removes the searching ticker.
                        if (isLast) {
                            List.setTicker(null);
                        }
                    }
                }
            }
}
        
        public class SimpleButton__2 : onyx.microedition.lcdui.SimpleButton {
            HeartRate outerInstance;
            public SimpleButton__2(System.String p0
                 , HeartRate outerInstance):base(p0){
                this.outerInstance = outerInstance;
            }

           public SimpleButton__2(System.String p0
                 , System.String p1
                 , HeartRate outerInstance):base(p0,p1){
                this.outerInstance = outerInstance;
            }
            
            

            /// <summary>
            /// Stops the service that Start picked, if any; failures are logged.
            /// </summary>
            public override void onClick(){
                if (outerInstance.mCurrentService != null) {
                    try{
                        outerInstance.mCurrentService.stopReceive();
                    }catch(Exception e){
                        Log.logError("Stop",e);
                    }
                }
            }
}
}
}
