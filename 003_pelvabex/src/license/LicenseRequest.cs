/*
 * Holds the fields of a license request and serializes them in a fixed order. The order is:
 * version, creation time, special operation, language, installation id, user id, three id arrays
 * and the remote key number. getBytes wraps that layout in the Seal cipher with a key from
 * ApplicationKeyEx.generate. The byte-array constructor decrypts the data and parses it back.
 * Subclasses extend the layout by calling the base fromStream and toStream first.
 */
using System;
using javax.microedition.io;
using java.io;
using java.util;
using pelvabex.apps.common;
using pelvabex.apps.navBrowser;
using pelvabex.io;
using pelvabex.util;
namespace pelvabex.license 
{
	public class LicenseRequest:ApplicationKeyBase 
	{
		#region constants

		/// <summary>
		/// Length in bytes of the device, content and license ids and of the keys built from them.
		/// </summary>
		public const int KEY_LEN=20;

		// current license version request without hash, user id and inst id as string
		public const int VERSION_REQUEST_START=30000;
		

		public const byte LANGUAGE_ID_ENGLISH=0;
		public const byte LANGUAGE_ID_GERMAN=1;
		// last add languages here
		public const byte LANGUAGE_ID_LAST=2;

		public const byte   OPERATION_NO=0;
		public const byte OPERATION_CLEAR_LICENSES=1;
		// last add operation id here
		
		
		
		#endregion 

		#region state
		
		public int mVersion;
		public int mCreationTimeStamp;
		public byte mSpecialOperation;
		public byte mLanguageId;
		public int mInstallationId;
		public string mUserId;
		public byte[] mDeviceId;
		public byte[] mContentId;
		public byte[] mLicenseId;
		public int mRemoteKeyNr;
		#endregion 
		#region constructors
		void  initMembers() {
			// The version defaults to one above VERSION_REQUEST_START. fromStream replaces it with
			// the stored value.
			mVersion=VERSION_REQUEST_START+1;
			mCreationTimeStamp=0;
			mSpecialOperation=0;
			mLanguageId=0;
			mInstallationId=0;
			mUserId="";
			mDeviceId=null;
			mContentId=null;
			mLicenseId=null;
			mRemoteKeyNr=0;
		}
		#endregion
		#region accessors

		/// <summary>
		/// A content id counts as valid only when it exists and holds at least one non-zero byte.
		/// </summary>
		public virtual bool isValidContentId() {
			if(mContentId==null) {
				return  false;
			}
			for(int i=0;i<mContentId.Length;i++) {
				if(mContentId[i]!=(byte)0) {
					return  true;
				}
			}
			return  false;
		}
		public virtual int getGroupIdShort() {
			return  getGroupIdShortFromLicenseId(this.mLicenseId);
		}
		#endregion
		#region methods
		/// <summary>
		/// Combines byte2int of the array's start with its last byte. If byte2int gives 5 and the
		/// last byte is 0x10, the group id is 5*256+16 = 1296.
		/// </summary>
		public static  int getGroupIdShortFromLicenseId(byte[] bytes) {
			int ret=byte2int(bytes,0);
			int groupId=ret*256+(bytes[bytes.Length-1]&0xFF);
			return  groupId;
		}
		#endregion
		#region constructors
		

		public LicenseRequest(byte[] content_id,byte[] license_id,int remote_key_nr):this(content_id,license_id,remote_key_nr,NavBrowserInfoPublisher.getApplicationId(),ApplicationKeyBase.getDeviceId(),NavBrowserInfoPublisher.getInstallationId()) {
		}
		public LicenseRequest(byte[] content_id,byte[] license_id,int remote_key_nr,string user_id,byte[] device_id,int installation_id):base() {
			initMembers();
			// Creation time is stored as whole seconds since the epoch, cast to int.
			this.mCreationTimeStamp=(int)(new java.util.Date().getTime()/1000);
			this.mInstallationId=installation_id;
			string val=System.StringEx.toLowerCase("German");
			if(val.Equals("german")) {
				this.mLanguageId=LicenseRequest.LANGUAGE_ID_GERMAN;
			}
			this.mContentId=content_id;
			this.mLicenseId=license_id;
			this.mRemoteKeyNr=remote_key_nr;
			this.mUserId=user_id;
			this.mDeviceId=device_id;
		}
		/// <summary>
		/// The data is decrypted with the same cipher that getBytes uses and then parsed.
		/// </summary>
		public LicenseRequest(byte[] data):base() {
			initMembers();
			fromStream(new java.io.ByteArrayInputStream(encrypt(false,data,0,data.Length,null)));
		}
		

		#endregion
		#region methods


		protected  LicenseRequest():base() {
			initMembers();
		}

		/// <summary>
		/// Fields are read in exactly the order toStream writes them. Each id array is allocated at
		/// KEY_LEN, so each read expects 20 bytes. Any failure is thrown again as a plain exception
		/// that carries the original message.
		/// </summary>
		public virtual void  fromStream(InputStream is2) {
			try {
				DataInputStream data_stream=convert2datainputstream(is2);
				this.mVersion=data_stream.readShort();
				this.mCreationTimeStamp=data_stream.readInt();
				this.mSpecialOperation=(byte)data_stream.readByte();
				this.mLanguageId=(byte)data_stream.readByte();
				this.mInstallationId=data_stream.readInt();
				this.mDeviceId=new byte[KEY_LEN];
				this.mContentId=new byte[KEY_LEN];
				this.mLicenseId=new byte[KEY_LEN];
				this.mUserId=data_stream.readUTF();
				data_stream.read(this.mDeviceId);
				data_stream.read(this.mContentId);
				data_stream.read(this.mLicenseId);
				this.mRemoteKeyNr=data_stream.readInt();
			}
			 catch(System.Exception e) {
				throw new System.Exception("LicenseRequest.fromStream "+e);
			}
		}
		/// <summary>
		/// Each id array is written as it is, so its length sets the stream layout, and fromStream
		/// expects KEY_LEN bytes for each.
		/// </summary>
		public virtual void  toStream(OutputStream os) {
			DataOutputStream data_stream=convert2dataoutputstream(os);
			data_stream.writeShort(this.mVersion);
			data_stream.writeInt(this.mCreationTimeStamp);
			data_stream.writeByte(this.mSpecialOperation);
			data_stream.writeByte(this.mLanguageId);
			data_stream.writeInt(this.mInstallationId);
			data_stream.writeUTF(this.mUserId);
			data_stream.write(this.mDeviceId);
			data_stream.write(this.mContentId);
			data_stream.write(this.mLicenseId);
			data_stream.writeInt(this.mRemoteKeyNr);
		}

		public virtual byte[] getBytes() {
			byte[] data=getBytesInt();
			return  encrypt(true,data,0,data.Length,null);
		}
		public virtual byte[] getBytesInt() {
			ByteArrayOutputStream os=new ByteArrayOutputStream();
			toStream(os);
			return  os.toByteArray();
		}
		/// <summary>
		/// A true f encrypts and a false f decrypts len bytes from offset. The same array that was
		/// passed in is returned.
		/// </summary>
		public static byte[] encrypt(bool f,byte[] data,int offset,int len,byte[] pre_key) {
			byte[] key=new byte[KEY_LEN];
			key=ApplicationKeyEx.generate(key);
			
			Seal seal=new Seal();
			seal.seal_key(key,0);
			if(f) {
				seal.seal_encrypt(data,offset,len);
			}
			 else {
				seal.seal_decrypt(data,offset,len);
			}
			
			return  data;
		}
		static public short TYPE_LICENSE = (short)0x200;
		#endregion


	}
}
