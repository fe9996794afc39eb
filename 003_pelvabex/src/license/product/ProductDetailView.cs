/*
 * Builds a form for one product showing its image, a license note, its long description and its
 * price, plus a buy button and, when an info URL exists, a more-info button. A ticker on the form
 * serves as the purchase-in-progress flag. purchaseProduct sets it before running a PurchaseTask,
 * the task clears it when cancelled or shown, and Back will not leave the form while it is set.
 * PurchaseTask starts the payment in init. PaymentFinishedListener stores the result in a
 * one-element array shared with the task and then advances the task. A successful result leads to
 * a web license request.
 */
using System;
using java.lang;
using java.io;
using java.util;

using pelvabex;
using pelvabex.gui;
using pelvabex.util;
using pelvabex.lang;

using javax.microedition.lcdui;
using javax.microedition.io;
using javax.microedition.location;

using pelvabex.license.product;
using pelvabex.license.paymentapp;
using pelvabex.license.payment;
using onyx.microedition.lcdui;

namespace pelvabex.license.product
{
	public class ProductDetailView : Form, CommandListener
	{
		public Product mProduct;
		/// <summary>
		/// The screen that Back returns to.
		/// </summary>
		public Displayable mPreviousDisplayable;
		
		public ProductDetailView(Displayable previousDisplayable, Product product) : base(product.mName)
		{
			mProduct = product;
			mPreviousDisplayable = previousDisplayable;
			
			addCommand(GuiMaster.BACK_CMD);
			setCommandListener((CommandListener)this);
		
			Image image = product.getImage();
			
			if(image!=null)
			{
				this.append(new ImageItem(null, image, ImageItem.LAYOUT_LEFT, null));
			}
			
			if(product.mLicense!=null)
			{
				int id = product.mLicense.getGroupIdShort();
				// Only a positive group id adds the license line.
				if(id>0)
				{
					this.append(new StringItem(null, pelvabex.lang.StringTable.mProdcutYouHaveALicense+"\""+id+"\""));
				}
			}
			
			// A null long description is shown as empty text.
			this.append(new StringItem(null, product.getDescriptionLong()==null?"":product.getDescriptionLong()));
			
			// Fallback price text, kept when the product has no payment product.
			String price = StringTable.mProdcutPriceNotAvailable;
			
			if(product.mPaymentProduct!=null)
			{
				price = product.mPaymentProduct.mPrice;
			}
			
			this.append(new Spacer(5, 5));
			this.append(new StringItem(StringTable.mProdcutPrice, price));
			
			this.append(new BuyButton(StringTable.mProdcutButtonBuy, this));
			
			if(mProduct.mInfoUrl!=null && mProduct.mInfoUrl.Length>0)
			{
				this.append(new MoreInfoButton(StringTable.mProdcutButtonMoreInfo, this));
			}
		}
		
		
		public virtual void commandAction(Command c, Displayable d)
		{
			if(c==GuiMaster.BACK_CMD)
			{
				// While a purchase runs, Back is refused and only an error is logged.
				if(isPurchaseInProgress()==true)
				{
					Log.logError(StringTable.mProductPaymentInProgress);
				}
				else
				{
					GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
				}
			}
		}
		
		/// <summary>
		/// The ticker is the only purchase flag, so any ticker set on this form also blocks Back
		/// and further purchases.
		/// </summary>
		public virtual bool isPurchaseInProgress()
		{
			return (getTicker()!=null);
		}
		
		
		public virtual void purchaseProduct(Product product)
		{
			if(isPurchaseInProgress()==true)
			{
				Log.logError("Ein Kauf ist bereits in Arbeit, bitte schließe diesen vorher ab.");
			}
			else
			{
				// A license already held or a missing price ends here with an info alert and sets
				// no ticker, so no purchase state is left behind.
				if(product.mLicense!=null)
				{
					AlertBox.showInfo("Hinweis", "Für dieses Produkt ist auf deinem Telefon bereits eine Lizenz aktiv, ein Kauf ist nicht nötig. (Code: "+product.mLicense.getGroupIdShort()+")");
				}
				else if(product.mPaymentProduct==null)
				{
					AlertBox.showInfo("Hinweis", "Für dieses Produkt konnte der Preis nicht heruntergeladen werden, hast du eine Internetverbindung?");
				}
				else
				{
					// Shared by the task and its listener; the listener writes slot 0 and the
					// task's show reads it.
					AppPaymentResult[] paymentStatusArray = new AppPaymentResult[1];
					
					// Set before the task starts, so any later click is rejected as already in
					// progress. When ProductListConfig.AskBeforeStartingPayment is off, the task
					// gets null as its question.
					setTicker (new Ticker ("Warte auf Bezahlung..."));
			
					//Payment
					Executor.exec(new PurchaseTask(UITask.ManualNext, "Frage", ProductListConfig.AskBeforeStartingPayment ? "Produkt \""+product.mName+"\" um "+product.mPaymentProduct.mPrice+" kaufen?" : null, paymentStatusArray, product, this));
				}
			}
		}

		public virtual void createWebLicenseRecord(Product product, AppPaymentResult paymentResult)
		{
			// The product's content id bytes are passed as a hex string, together with the payment
			// result.
			new ApemapLicenseProvider().startGetLicense(StringHelper.bytes2hex(product.mContentId), paymentResult);
		}

		public class BuyButton : SimpleButton
		{
			private ProductDetailView mView;

			public BuyButton(String label, ProductDetailView view) : base(label)
			{
				mView = view;
			}

			public BuyButton(String label, String text, ProductDetailView view) : base(label, text)
			{
				mView = view;
			}

			/// <summary>
			/// Buys the product the view was built for.
			/// </summary>
			public override void onClick()
			{
				mView.purchaseProduct(mView.mProduct);
			}
		}

		public class MoreInfoButton : SimpleButton
		{
			private ProductDetailView mView;

			public MoreInfoButton(String label, ProductDetailView view) : base(label)
			{
				mView = view;
			}

			public MoreInfoButton(String label, String text, ProductDetailView view) : base(label, text)
			{
				mView = view;
			}

			public override void onClick()
			{
				AlertBox.showIntent(mView.mProduct.mInfoUrl);
			}
		}

		public class PurchaseTask : UITaskYesNo
		{
			private AppPaymentResult[] mPaymentStatusArray;
			private Product mProduct;
			private ProductDetailView mView;

			public PurchaseTask(bool manualNext, String title, String question, AppPaymentResult[] paymentStatusArray, Product product, ProductDetailView view) : base(manualNext, title, question)
			{
				mPaymentStatusArray = paymentStatusArray;
				mProduct = product;
				mView = view;
			}

			public override void init()
			{
				// Starts payment for the payment product's id. The listener fills the shared array
				// and calls manualNext on this task.
				AppPaymentManager.getPayment().startPayment(new AppPaymentRequest(mProduct.mPaymentProduct.mProductId, new PaymentFinishedListener(mPaymentStatusArray, this)));
			}

			/// <summary>
			/// Clearing the ticker lets Back and buying work again.
			/// </summary>
			public override void canceled()
			{
				mView.setTicker(null);
			}

			public override void show()
			{
				mView.setTicker(null);

				// Only a non-null, successful result triggers the license request.
				AppPaymentResult result = mPaymentStatusArray[0];

				if(result!=null && result.mSuccessfull==true)
				{
					mView.createWebLicenseRecord(mProduct, result);
				}
				else
				{
					// A failure whose error info is HiddenError is passed over silently; any other
					// failure is logged with its error info.
					if(result.mErrorInfo=="HiddenError")
					{
					}
					else
					{
						Log.logError("Bezahlung fehlgeschlagen!\n\""+result.mErrorInfo+"\"");
					}
				}
			}

			public class PaymentFinishedListener : IPaymentFinished
			{
				private AppPaymentResult[] mPaymentStatusArray;
				private PurchaseTask mTask;

				public PaymentFinishedListener(AppPaymentResult[] paymentStatusArray, PurchaseTask task)
				{
					mPaymentStatusArray = paymentStatusArray;
					mTask = task;
				}

				public virtual void OnPaymentFinished(AppPaymentResult result)
				{
					// Stores the transaction id of every finished payment as a license message,
					// whatever its outcome.
					LicenseMessages.storeMessage("BougthTransaction: "+result.mTransactionId);
					// Stored before manualNext, so show finds the result once the task moves on.
					mPaymentStatusArray[0] = result;
					mTask.manualNext();
				}
			}
		}
	}
}
