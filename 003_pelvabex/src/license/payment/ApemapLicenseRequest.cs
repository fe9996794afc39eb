using System;
using java.io;
using java.lang;
using java.util;
using org.xml.sax;
using org.xml.sax.helpers;
using pelvabex.apps.common;
using pelvabex.io;
using pelvabex.license;
using pelvabex.license.paymentapp;
using pelvabex.util;
namespace pelvabex.license.payment{public class ApemapLicenseRequest:DefaultHandler{public string mCommand;public MyHashtable mProperties=null;private void initMembers(){mCommand=null;mProperties=new MyHashtable();}public ApemapLicenseRequest(string command){initMembers();mCommand=command;PhoneInfo.getPhone().appendProperties(mProperties);}public virtual string getCommand(){return mCommand;}public virtual void setTransactionId(string id){mProperties.put("transactionid",id);}public virtual string getTransactionId(){return(string)mProperties.@get("transactionid");}/// <summary>
/// Get content ID from license response.</summary>
public virtual string getContentId(){string ret=(string)mProperties.@get("contentid");if(ret!=null){return ret;}else{return null;}}/// <summary>
/// Set content ID that will be requested.</summary>
public virtual void setContentId(string contentId){mProperties.put("contentid",contentId);}public virtual void setInAppPaymentResult(AppPaymentResult paymentResult){if(paymentResult!=null){paymentResult.toHashtable(mProperties);}}public virtual AppPaymentResult getInAppPaymentResult(){string provId=mProperties.getString("inapp.providerid");if(provId==null||StringEx.Length(provId)==0){return null;}else{return new AppPaymentResult(mProperties);}}public virtual void setGroupidshort(string groupIdShort){mProperties.put("groupidshort",groupIdShort);}public virtual string getGroupidshort(){return(string)mProperties.@get("groupidshort");}public virtual void setMagic(string magic){mProperties.put("magic",magic);}public virtual string getMagic(){return(string)mProperties.@get("magic");}public virtual MyHashtable getProperties(){return mProperties;}public virtual int getPhoneVendor(){return mProperties.getInt("pi.vendor");}public virtual void toXml(java.lang.StringBuffer sb){sb.append("<ApemapLicenseRequest command=\""+mCommand+"\" >\n");sb.append("    <properties>\n");java.util.Enumeration<object> it=mProperties.keys();while(it.hasMoreElements()){object propName=it.nextElement();object propValue=mProperties.@get(propName);sb.append("        <property name=\""+propName+"\" value=\""+propValue+"\"/>\n");}sb.append("        <property name=\"deviceid\" value=\""+StringHelper.bytes2hex(ApplicationKeyBase.getDeviceId())+"\"/>\n");sb.append("    </properties>\n");sb.append("</ApemapLicenseRequest>\n");}}}
