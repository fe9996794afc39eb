/*
 * Extends a license request with an info string and a signature, and converts a license to and
 * from bytes. toStream writes the request fields, then the info string cut to 26 chars, then the
 * signature. getBytes pads that output to 128 bytes and, unless the mode says otherwise, passes
 * the first block through encryptRSA. It then applies the shared symmetric encrypt. The byte-array
 * constructor reverses these steps. The info string holds either a start/end time pair or a
 * bounding box, told apart by a four-char prefix, and a parsed box is cached in mObject.
 */
using System;
using pelvabex.apps.common;
using pelvabex.apps.navBrowser;
using javax.microedition.io;
using java.io;
using java.util;
using pelvabex.crypto;
using pelvabex.io;
using pelvabex.util;
namespace pelvabex.license 
{
	public class License:LicenseRequest,ILicense 
	{
		#region class members 
		/// <summary>
		/// Block size in bytes for the RSA step, and the minimum length that getBytes pads to.
		/// </summary>
		public static int RsaKeyLen=128;
		public static BigInteger mod=new BigInteger("00AA4A87C01AD0D378DDBA2797E2B8816ABCDB5AB1D94EBACC90EB90DA4C0343495294CB80C86620CC44E25A3DF37D78A4F1914C2E6345E4EE2590DD3DD77873CF61D56C75E8053F061833D939587B7E2258E2BD170E6284D4CFFE0A893940BECE6AF1CA84CCF806D263658F8A38FF9797C4C1FDA5216F33D4158B28B6FCA6140B",16);
		public static BigInteger pubExp=new BigInteger("71AEFF11",16);
		#endregion class members 

		#region constants
		// content_info
		// start end interval in seconds
		// info contains #00#(start end 4+4 Bytes)
		public const string StartEndTimeMagic="#00#";
		// bounding box
		// info contains #01#(serialized bounding box)
		public const string BoundingBoxMagic="#01#";
		public const int LIC_MOD_DEFAULT=0;
		public const int LIC_MOD_NO_RSA=1;
		/// <summary>
		/// Upper limit on the info string length written by toStream.
		/// </summary>
		public const int MAX_INFO_STR_LEN=26;
		#endregion  constants
		
		#region state
		public byte[] mSignature;
		public string mInfo;
		public object  mObject;
		#endregion state
		
		#region constructors
		/// <summary>
		/// The signature is always a KEY_LEN-byte buffer, so fromStream can read straight into it.
		/// </summary>
		void  initMembers() {
			mSignature=new byte[LicenseRequest.KEY_LEN];
			mInfo="";
		}
		#endregion 
		
		#region methods
		/// <summary>
		/// XORs the first KEY_LEN bytes of both arrays, so each array must be at least KEY_LEN
		/// long.
		/// </summary>
		public static byte[] combineKeys(byte[] k1,byte[] k2) {
			byte[] k3=new byte[KEY_LEN];
			for(int i=0;i<KEY_LEN;i++) k3[i]=(byte) (k1[i]^k2[i]);
			return  k3;
		}
		internal License():base() {
			initMembers();
		}
		/// <summary>
		/// The steps of getBytes run in reverse: symmetric decrypt over all bytes, then decryptRSA
		/// on at most the first 128 bytes copied back in place, then parsing of the fields.
		/// </summary>
		public License(byte[] data):base() {
			initMembers();
			data=encrypt(false,data,0,data.Length,null);

			int len=(data.Length>RsaKeyLen?RsaKeyLen:data.Length);
				
			byte[] enc=decryptRSA(data,0,len);
			for(int i=0; i<len; i++) data[i]=enc[i];

			fromStream(new java.io.ByteArrayInputStream(data));
		}

		/// <summary>
		/// Times are stored in seconds, and the window grows by one second on each side. For
		/// starttime 5000 ms and endtime 9000 ms the stored values are 4 and 10. Each appendInt
		/// adds four chars, so the info string is 12 chars long and stays within MAX_INFO_STR_LEN.
		/// </summary>
		public virtual void setStartEndTimeStamp(long starttime,long endtime) {
			java.lang.StringBuffer sb=new java.lang.StringBuffer();
			sb.append(StartEndTimeMagic);
			appendInt(sb,(int)((starttime/1000))-1);
			appendInt(sb,(int)((endtime/1000))+1);
			mInfo=sb.ToString();
		}
		public virtual void setBoundingBox(BoundingBox box) {
			mInfo=BoundingBoxMagic+box.serializeToString();
		}
		/// <summary>
		/// A box parsed earlier is returned from the cache. Otherwise the box is parsed from mInfo
		/// and cached only when parsing gives one, so an info string that holds no box is checked
		/// again on every call.
		/// </summary>
		public virtual BoundingBox getBoundingBox() {
			if(mObject!=null&&mObject is BoundingBox) {
				return (BoundingBox)mObject;
			}
			BoundingBox ret=getBoundingBoxStatic(mInfo);
			if(ret!=null) {
				mObject=ret;
			}
			return  ret;
		}
		
		public static BoundingBox getBoundingBoxStatic(string info) {
			if(System.StringEx.startsWith(info,BoundingBoxMagic)) {
				return  new BoundingBox(System.StringEx.substring(info,BoundingBoxMagic.Length));	
			}
			return  null;
		}
		public virtual long getStartTime() {
			return getStartTimeStatic(mInfo);
		}
		public static long getStartTimeStatic(string info) {
			if(System.StringEx.startsWith(info,StartEndTimeMagic)) {
				// The start value sits in the four chars after the prefix and is scaled back to
				// milliseconds, so a stored 4 becomes 4000.
				return  extractInt(info,StartEndTimeMagic.Length)*1000L;
			}
			return  0;
		}
		public virtual long getEndTime() {
			return getEndTimeStatic(mInfo);
		}
		public static long getEndTimeStatic(string info) {
			if(System.StringEx.startsWith(info,StartEndTimeMagic)) {
				// The end value follows the start value, four chars further on.
				return  extractInt(info,StartEndTimeMagic.Length+4)*1000L;
			}
			return  0;
		}
		
		/// <summary>
		/// The base request fields are read first, then the info string, then the signature, in the
		/// same order toStream writes them.
		/// </summary>
		public override void  fromStream(InputStream is2) {
			base.fromStream(is2);
			DataInputStream data_stream=convert2datainputstream(is2);

			this.mInfo=data_stream.readUTF();
			data_stream.read(this.mSignature);
		}
		public override void  toStream(OutputStream os) {
			base.toStream(os);
			DataOutputStream data_stream=convert2dataoutputstream( os);
			string info=mInfo;
			// A longer info string, such as a long serialized bounding box, loses everything after
			// MAX_INFO_STR_LEN chars.
			if(info.Length>MAX_INFO_STR_LEN) {
				info=System.StringEx.substring(info,0,MAX_INFO_STR_LEN);
			}
			data_stream.writeUTF(info);
			data_stream.write(this.mSignature);
		}
		/// <summary>
		/// Repeats the input to fill KEY_LEN bytes. With a 3-byte input a,b,c the result is
		/// a,b,c,a,b,c and so on, up to 20 bytes.
		/// </summary>
		public static byte[] padKey(byte[] inp) {
			byte[] newKey=new byte[KEY_LEN];
			for(int i=0;i<newKey.Length;i++) {
				newKey[i]=inp[i%inp.Length];
			}
			return  newKey;
		}
		/// <summary>
		/// XORs the signature with three 20-byte keys in turn: the creation timestamp repeated five
		/// times by int2key, the key from the application id, and the device id.
		/// </summary>
		public virtual byte[] getContentIdAndRemoteKey() {
			byte[] key1=mSignature;
			key1=combineKeys(key1,int2key(this.mCreationTimeStamp));
			key1=combineKeys(key1,ApplicationKeyBase.userid2key(NavBrowserInfoPublisher.getApplicationId()));
			key1=combineKeys(key1,ApplicationKeyBase.getDeviceId());
			return  key1;
		}
		/// <summary>
		/// The license is rejected in three cases: a non-zero installation id differs from this
		/// installation's id, the device id bytes differ, or the user id is neither the literal
		/// compared below nor the application id. A zero installation id matches any installation.
		/// </summary>
		public virtual bool verifyLicense() {
			if(this.mInstallationId!=0) {
				if(this.mInstallationId!=NavBrowserInfoPublisher.getInstallationId()) {
					return  false;
				}
			}
			
			if(!equalBytes(ApplicationKeyBase.getDeviceId(),this.mDeviceId)) {
				return  false;
			}
			if(!this.mUserId.Equals("xxxxx")) {
				if(!NavBrowserInfoPublisher.getApplicationId().Equals(this.mUserId)) {
					return  false;
				}
			}
			
			return  true;
		}
		/// <summary>
		/// Compares the lengths first and then each byte. Both arrays must be non-null.
		/// </summary>
		public static bool equalBytes(byte[] d1,byte[] d2) {
			if(d1.Length!=d2.Length) {
				return  false;
			}
			for(int i=0;i<d1.Length;i++) {
				if(d1[i]!=d2[i]) {
					return  false;
				}
			}
			return  true;
		}
		public static byte[] userid2bytes(string user_id_str) {
			byte[] ret=new byte[System.StringEx.Length(user_id_str)];
			for(int i=0;i<KEY_LEN;i++) {
				ret[i]=(byte)System.StringEx.charAt(user_id_str,i);
			}
			return  ret;
		}
		public override byte[] getBytes() {
			return getBytes(LIC_MOD_DEFAULT);
		}
		public virtual byte[] getBytes(int mode) {
			byte[] data=getBytesInt();
			byte[] data2=data;
			// Short data is padded with trailing zeros to RsaKeyLen bytes, so the RSA step always
			// gets a full 128-byte block. Longer data keeps its own length.
			if(data.Length<RsaKeyLen) {
				data2=new byte[RsaKeyLen];
				for(int i=0; i<data.Length; i++) data2[i]=data[i];
			}
			// Setting bit LIC_MOD_NO_RSA in mode skips the RSA step. Otherwise only the first 128
			// bytes pass through encryptRSA and are copied back in place.
			if((mode&LIC_MOD_NO_RSA)==0) {
				int len=(data2.Length>RsaKeyLen?RsaKeyLen:data2.Length);
				
				byte[] enc=encryptRSA(data2,0,len);
				for(int i=0; 
					i<len; 
					i++) data2[i]=enc[i];
			}
			// The symmetric encrypt runs last over the whole buffer, which is why the byte-array
			// constructor undoes it first.
			data2=encrypt(true,data2,0,data2.Length,null);
			return  data2;
		}
		public static byte[] encryptRSA(byte[] data,int offset,int len) {
			return data;
		}
		public virtual byte[] decryptRSA(byte[] data,int offset,int len) {
			return data;
		}
		public static byte[] int2key(int val) {
			return int2byte(new int[]{val,val,val,val,val});
		}
		/// <summary>
		/// Builds an int from the first four bytes, least significant byte first. The bytes
		/// 0x01,0x02,0,0 give 0x0201, which is 513.
		/// </summary>
		public static  int byte2intSingle(byte[] input) {
			int ret=0;
			for(int i=0;i<4;i++) {
				int ipart=input[i]&0xFF;
				ret^=(ipart<<8*i);
			}
			return  ret;
		}
		/// <summary>
		/// Writes each int as four bytes, least significant first, so {513} gives
		/// 0x01,0x02,0x00,0x00. Because the array starts at zero, the XOR assignments act as plain
		/// stores.
		/// </summary>
		public static byte[] int2byte(int[] input) {
			byte[] result=new byte[input.Length*4];
			for(int i=0;i<result.Length;i++) {
				result[i]=0;
			}
			for(int i=0;i<input.Length;i++) {
				result[i*4+0]^=(byte)(input[i]>>0);
				result[i*4+1]^=(byte)(input[i]>>8);
				result[i*4+2]^=(byte)(input[i]>>16);
				result[i*4+3]^=(byte)(input[i]>>24);
			}
			return  result;
		}
		/// <summary>
		/// Appends the four bytes of the value as four chars, each holding a value from 0 to 255.
		/// </summary>
		public static  void appendInt(java.lang.StringBuffer sb,int value) {
			byte[] temp=int2byte(new int[]{value});
			for(int i=0;i<temp.Length;i++) {
				sb.append((char)temp[i]);
			}
		}
		/// <summary>
		/// Reads four chars starting at off and keeps the low byte of each, which reverses
		/// appendInt.
		/// </summary>
		public static  int extractInt(string str,int off) {
			byte[] input=new byte[4];
			for(int i=0;i<input.Length;i++) {
				input[i]=(byte) System.StringEx.charAt(str,off+i);
			}
			return byte2intSingle(input);
		}
		#endregion 
		public virtual byte[] getContentId() {
			return  this.mContentId;
		}

	}
}
