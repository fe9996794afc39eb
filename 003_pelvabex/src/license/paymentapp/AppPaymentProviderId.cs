using System;
using pelvabex.util;
namespace pelvabex.license.paymentapp{public class AppPaymentProviderId:java.lang.ObjectJava{public static java.util.Hashtable mProviderIdsByName=new java.util.Hashtable();public static AppPaymentProviderId Android=new AppPaymentProviderId("android",true);public static AppPaymentProviderId Samsung=new AppPaymentProviderId("samsung",true);public static AppPaymentProviderId Amazon=new AppPaymentProviderId("amazon",true);public static AppPaymentProviderId iPhone=new AppPaymentProviderId("iphone",true);// Local developer shop, only used by marketing, sales or technical support
/// <summary>
/// Shop cannot pay. Every constructor call registers its instance under the lower-cased name, so
/// fromName is case-insensitive. A later provider with the same name replaces the earlier
/// registration.
/// </summary>
public static AppPaymentProviderId Shop=new AppPaymentProviderId("shop",false);public string mName=null;public bool mCanPay;internal AppPaymentProviderId(string name,bool canPay){mName=name;mCanPay=canPay;mProviderIdsByName.put(StringEx.toLowerCase(mName),this);}/// <summary>
/// @return the name of the AppPaymentProviderId. The name is unique and fix.
/// </summary>
public virtual string getName(){return mName;}/// <summary>
/// @return whether the AppPaymentProviderId can be used as provider to buy via App-Shop. </summary>
public virtual bool getCanPay(){return mCanPay;}/// <summary>
/// @return Corresponding AppPaymentProviderId for given String or null if not found.
/// mainly name.compareTolowerCase()
/// Note: Only compatible with native implementation. Must change to enum, if provider is implemented in java.
/// </summary>
public static AppPaymentProviderId fromName(string name){if(name==null){return null;}return(AppPaymentProviderId)mProviderIdsByName.@get(StringEx.toLowerCase(name));}}}
