/*
 * Parses an XML response with SAX into a list of dialog forms and a property table, then shows the
 * dialogs one after another. While parsing, the temporary fields hold the open element. dialog
 * opens curDialog, select opens curChoice, and preactions or postactions collect actions. Each of
 * these is attached to its parent on the matching end tag. show displays the dialog at
 * mCurDialogIdx with a NextDialogCallback. On state 0 that callback moves on to the next dialog,
 * and at the end it reports to the caller's callback.
 */
using System;
using System.Collections;
using javax.microedition.io;
using java.io;
using java.util;
using pelvabex.util;
using pelvabex.apps.common;
using javax.microedition.lcdui;
using org.xml.sax.helpers;
using javax.xml.parsers;
using org.xml.sax;
namespace pelvabex.license.payment 
{
	public class ApemapLicenseResponse: DefaultHandler, IDialog
	{
		#region state
		public java.util.Vector mDialogs;
		public int		 mCurDialogIdx;
		public pelvabex.util.MyHashtable mProperties;
		#endregion

		#region temporary state
		/// <summary>
		/// These fields are only meaningful during parsing, except curDialog, which show later sets
		/// to the dialog on screen.
		/// </summary>
		public DlgForm   curDialog;
		public DlgForm.DlgChoice   curChoice;
		public java.util.Vector 	 curActions;
		#endregion
		void  initMembers() {
			mDialogs=new java.util.Vector();
			mCurDialogIdx=0;
			mProperties=new pelvabex.util.MyHashtable();
			curDialog=null;
			curChoice=null;
			curActions=null;
		
		}
		#region accessors
		public virtual pelvabex.util.MyHashtable getProperties() {
			return  mProperties;
		}
		#endregion
		#region constructors
		public ApemapLicenseResponse(InputStream istr):base() {
			initMembers();
			fill(istr);
		}
		#endregion
		#region methods
		public virtual int getDialogCount() {
			return  ((java.util.Vector<object>)this.mDialogs).size();
		}
		public virtual DlgForm getDialog(int idx) {
			return  (DlgForm)((java.util.Vector<object>)this.mDialogs).elementAt(idx);
		}
		public virtual string getErrorInfo() {
			if(getDialogCount()>0) {
				return  getDialog(0).getErrorInfo();
			}
			return  null;
		}
		public virtual bool isLast() {
			// True only when the current index is at or past the last dialog and the property last
			// equals "true". With an empty list, size minus one is -1, so the index check always
			// passes.
			return ((this.mCurDialogIdx>=((java.util.Vector<object>)this.mDialogs).size()-1)&&this.mProperties.getString("last").Equals("true"));
		}
		public virtual void  cancel() {
			if(this.curDialog!=null) {
				curDialog.hide();
			}
		}
		public virtual void onMoreData(pelvabex.util.MyHashtable props) {
			if(this.curDialog!=null) {
				curDialog.onMoreData(props);
			}
		}
		
		/// <summary>
		/// With no dialogs, the caller's callback gets state 0 at once. Otherwise the previous
		/// dialog is linked to the one shown, and curDialog tracks it so that cancel and onMoreData
		/// reach it.
		/// </summary>
		public virtual void  show(IDialogFinished finishedCallback,pelvabex.util.MyHashtable hash) {
			ApemapLicenseResponse owner = this;
			
			if(((java.util.Vector<object>)this.mDialogs).size()==0) {
				finishedCallback.onDialogFinished(0,hash);
				return ;
			}
			DlgForm prevDlg=(this.mCurDialogIdx>0)?(DlgForm)((java.util.Vector<object>)this.mDialogs).elementAt(this.mCurDialogIdx-1):null;
			DlgForm dlg=(DlgForm)((java.util.Vector<object>)this.mDialogs).elementAt(this.mCurDialogIdx);
			dlg.mPreviousDlg=prevDlg;
			this.curDialog=dlg;
			dlg.show(new NextDialogCallback(finishedCallback, hash,owner),hash);
			return ;
		}
		public virtual string getTransactionId() {
			return  (string)this.mProperties.get("transactionid");
		}
		#endregion
		public virtual void  fill(InputStream istr) {
			SAXParserFactory factory=SAXParserFactory.newInstance();
			SAXParser saxParser=factory.newSAXParser();
			saxParser.parse(istr,(DefaultHandler)this);
		}

		/// <summary>
		/// The element name is qName, or localName when the parser gives no qualified name.
		/// </summary>
		public override void  startElement(string uri,string localName,string qNameE,Attributes attributes) {
			string qName=qNameE;
			if(qName==null||(System.String.Compare(qName,"")==0)) {
				qName=localName;
			}
			if(qName.Equals("dialog")) {
				string type=attributes.getValue("type");
				// Only the type WaitForLicense creates a waiting form with a timeout. Any other or
				// missing type gives a plain form.
				if(type!=null&&type.Equals("WaitForLicense")) {
					this.curDialog=new DlgFormWaitForLicense(attributes.getValue("id"),attributes.getValue("title"),attributes.getValue("timeout"));
				}
				 else {
					this.curDialog=new DlgForm(attributes.getValue("id"),attributes.getValue("title"));
				}
				
				return ;
			}
			if(qName.Equals("select")) {
				string s=attributes.getValue("type");
				// The choice type defaults to 1. The value popup gives 4 and multiple gives 3.
				int type=1;
				if(s!=null) {
					if(s.Equals("popup")) {
						type=4;
					}
					if(s.Equals("multiple")) {
						type=3;
					}
				}
				this.curChoice=new DlgForm.DlgChoice(attributes.getValue("id"),attributes.getValue("title"),type,attributes.getValue("shorttitle"));
				return ;
			}
			if(qName.Equals("option")) {
				string notallowed=attributes.getValue("notallowed");
				// The option goes into the open choice, and it is marked not allowed only when its
				// attribute is exactly "true".
				this.curChoice.append(new DlgForm.DlgChoiceOption(attributes.getValue("id"),attributes.getValue("text"),notallowed!=null&&notallowed.Equals("true")));
				return ;
			}
			if(qName.Equals("input")) {
				this.curDialog.append(new DlgForm.DlgTextField(attributes.getValue("id"),attributes.getValue("title"),attributes.getValue("text"),attributes.getValue("expectedvalue"),attributes.getValue("shorttitle")));
				return ;
			}
			if(qName.Equals("text")) {
				this.curDialog.appendText(attributes.getValue("text"));
				return ;
			}
			
			// Both action lists start as a new vector, and the end tag decides which dialog field
			// receives it.
			if(qName.Equals("preactions")) {
				this.curActions=new java.util.Vector();
				return ;
			}
			if(qName.Equals("postactions")) {
				this.curActions=new java.util.Vector();
				return ;
			}
			// An action is kept only inside an open action list and only for the types settext and
			// sendsms. Other actions are dropped. A property element goes to the else branch,
			// which stores its name and value in mProperties, so a later value for the same name
			// replaces the earlier one.
			if(qName.Equals("action")) {
				if(this.curActions!=null) {
					string type=attributes.getValue("type");
					DlgActionBase aB=null;
					if(type.Equals("settext")) {
						aB=new DlgActionSetText(attributes.getValue("title"),attributes.getValue("target"),attributes.getValue("value"));
					}
					 else if(type.Equals("sendsms")) {
						aB=new DlgActionSendSms(attributes.getValue("title"),attributes.getValue("message"),attributes.getValue("phonenr"));
					}
					
					if(aB!=null) {
						((java.util.Vector<object>)this.curActions).addElement(aB);
						return ;
					}
				}
				
			}
			 else if(qName.Equals("property")) {
				((java.util.Hashtable<object, object>)this.mProperties).put(attributes.getValue("name"),attributes.getValue("value"));
			}
			return ;
		}
		public override  void  endElement(string uri,string localName,string qNameE) {
			string qName=qNameE;
			if(qName==null||(System.String.Compare(qName,"")==0)) {
				qName=localName;
			}
			// Finished dialogs are added in document order, which is the order show goes through
			// them.
			if(qName.Equals("dialog")) {
				((java.util.Vector<object>)this.mDialogs).addElement(this.curDialog);
				this.curDialog=null;
				return ;
			}
			
			 else if(qName.Equals("select")) {
				this.curDialog.append(this.curChoice);
				this.curChoice=null;
				return ;
			}
			// An action list goes to the dialog that is open when its end tag arrives, so it must
			// sit inside a dialog element.
			if(qName.Equals("preactions")) {
				this.curDialog.mPreActions=this.curActions;
				this.curActions=null;
				return ;
			}
			if(qName.Equals("postactions")) {
				this.curDialog.mPostActions=this.curActions;
				this.curActions=null;
				return ;
			}
		}
		/// <summary>
		/// Text content is ignored, because every value comes from attributes.
		/// </summary>
		public override void  characters(char[] ch,int start,int Length) {
		}
		/// <summary>
		/// Chains the dialogs, keeping the caller's callback and hash so that each next dialog and
		/// the final report reuse them.
		/// </summary>
		public class NextDialogCallback : IDialogFinished {
			public NextDialogCallback(IDialogFinished finishedCallback, pelvabex.util.MyHashtable hash,  ApemapLicenseResponse owner) {
				this.finishedCallback = finishedCallback;
				this.hash = hash;
				this.owner = owner;
			}

			public virtual void  onDialogFinished(int finished_state,pelvabex.util.MyHashtable result) {
				switch(finished_state) {
				case 0:
					{
						// State 0 moves the index forward. With three dialogs, finishing index 0
						// shows index 1. Finishing index 2 raises the index to 3 and reports 0
						// with the original hash, not with the dialog's result.
						this.owner.mCurDialogIdx++;
						if(this.owner.mCurDialogIdx<((java.util.Vector<object>)this.owner.mDialogs).size()) {
							this.owner.show(this.finishedCallback,this.hash);
							return ;
						}
						{
							this.finishedCallback.onDialogFinished(0,this.hash);
						}
						return ;
					}

				// States 1 and 2 stop the chain and pass the dialog's own result up. Any other
				// state is ignored.
				case 1:
					{
						this.finishedCallback.onDialogFinished(1,result);
						return ;
					}

				case 2:
					{
						this.finishedCallback.onDialogFinished(2,result);
						return ;
					}

				}
				
				return ;
			}
			IDialogFinished finishedCallback;
			pelvabex.util.MyHashtable hash;
			ApemapLicenseResponse owner;
		}
	}
}
