/*
 * Stores one license as a binary record that is encrypted per device. One constructor copies the
 * fields of a License. The other decrypts a byte array and reads the fields in a fixed order.
 * getBytes writes the same fields in the same order and encrypts them again, so the reader and the
 * writer must change together.
 */
using System;
using pelvabex.apps.common;
using java.io;
using javax.microedition.io;
using java.lang;
using pelvabex.util;

#nullable disable
#pragma warning disable 162
namespace pelvabex.license
{
	public class LicenseRS : ObjectJava, ILicense
	{
		/// <summary>
		/// Streams at least this long start with a version short. Shorter ones are read without it,
		/// and mVersion keeps the initMembers default.
		/// </summary>
		public const int MinLicenseDataLengthForVersion = 62;

		public short mVersion;

		public byte[] mContentId;

		public byte[] mContentAndRemoteKey;

		public int mRemoteKeyNr;

		public byte[] mLicenseId;

		public long mStartTime;

		public long mEndTime;

		public BoundingBox mBoundingBox;

		public int mRecordId;

		/// <summary>
		/// A null content id counts as not commercial. Otherwise the lowest bit of the last byte
		/// decides, and 0 means commercial.
		/// </summary>
		public virtual bool isCommercial()
		{
			return mContentId != null && (mContentId[mContentId.Length - 1] & 1) == 0;
		}

		private void initMembers()
		{
			mVersion = 3;
		}

		public LicenseRS(License lic)
		{
			initMembers();
			mContentId = lic.mContentId;
			mContentAndRemoteKey = lic.getContentIdAndRemoteKey();
			mRemoteKeyNr = lic.mRemoteKeyNr;
			mLicenseId = lic.mLicenseId;
			mStartTime = lic.getStartTime();
			mEndTime = lic.getEndTime();
			mBoundingBox = lic.getBoundingBox();
		}

		public override string ToString()
		{
			string text = "";
			try
			{
				BoundingBox boundingBox = getBoundingBox();
				if (boundingBox != null)
				{
					text = "box: " + boundingBox;
				}
			}
			catch (Exception t)
			{
				text = t.ToString();
			}
			return string.Concat(new string[3]
			{
				"LicRS contentId: \"",
				StringHelper.bytes2hex(getContentId()),
				"\" " + text
			});
		}

		public LicenseRS(byte[] data)
		{
			initMembers();
			int num = 20;
			// The false flag selects decryption over the range after the first 20 bytes, keyed by
			// the device id. getBytes must use the same offset and key.
			data = LicenseRequest.encrypt(false, data, num, data.Length - num, ApplicationKeyBase.getDeviceId());
			bool flag = data.Length >= MinLicenseDataLengthForVersion;
			java.io.DataInputStream dataInputStream = ApplicationKeyBase.convert2datainputstream(new ByteArrayInputStream(data));
			mContentId = new byte[20];
			mContentAndRemoteKey = new byte[20];
			if (flag)
			{
				mVersion = dataInputStream.readShort();
			}
			((java.io.InputStream)dataInputStream).read(mContentId);
			((java.io.InputStream)dataInputStream).read(mContentAndRemoteKey);
			mRemoteKeyNr = dataInputStream.readInt();
			// The 20-byte license id exists only for versions above 2. Older records leave
			// mLicenseId null, so getGroupIdShort returns 0 for them.
			if (mVersion > 2)
			{
				mLicenseId = new byte[20];
				((java.io.InputStream)dataInputStream).read(mLicenseId);
			}
			// If the stream ends before the times or the box, the remaining fields keep their
			// defaults: both times stay 0 and there is no bounding box.
			try
			{
				mStartTime = dataInputStream.readLong();
				mEndTime = dataInputStream.readLong();
				if (dataInputStream.readByte() == 1)
				{
					mBoundingBox = new BoundingBox(dataInputStream);
				}
			}
			catch (Exception)
			{
			}
		}

		public virtual byte[] getBytes()
		{
			java.io.ByteArrayOutputStream byteArrayOutputStream = new java.io.ByteArrayOutputStream();
			java.io.DataOutputStream dataOutputStream = ApplicationKeyBase.convert2dataoutputstream(byteArrayOutputStream);
			// The version is always written. A record produced here is therefore at least
			// 2+20+20+4+8+8+1 = 63 bytes, so the reader reads its version back.
			dataOutputStream.writeShort((int)mVersion);
			((java.io.OutputStream)dataOutputStream).write(mContentId);
			((java.io.OutputStream)dataOutputStream).write(mContentAndRemoteKey);
			dataOutputStream.writeInt(mRemoteKeyNr);
			if (mVersion > 2)
			{
				((java.io.OutputStream)dataOutputStream).write(mLicenseId);
			}
			dataOutputStream.writeLong(mStartTime);
			dataOutputStream.writeLong(mEndTime);
			// A flag byte of 1 tells the reader that a serialized bounding box follows.
			dataOutputStream.writeByte(mBoundingBox != null ? 1 : 0);
			if (mBoundingBox != null)
			{
				mBoundingBox.toStream(dataOutputStream);
			}
			byte[] array = byteArrayOutputStream.toByteArray();
			int num = 20;
			array = LicenseRequest.encrypt(true, array, num, array.Length - num, ApplicationKeyBase.getDeviceId());
			return array;
		}

		public virtual byte[] getContentId()
		{
			return mContentId;
		}

		public virtual BoundingBox getBoundingBox()
		{
			return mBoundingBox;
		}

		public virtual long getStartTime()
		{
			return mStartTime;
		}

		public virtual long getEndTime()
		{
			return mEndTime;
		}

		public virtual byte[] getContentIdAndRemoteKey()
		{
			return mContentAndRemoteKey;
		}

		public virtual int getGroupIdShort()
		{
			if (mLicenseId != null)
			{
				return LicenseRequest.getGroupIdShortFromLicenseId(mLicenseId);
			}
			return 0;
		}
	}
}
#pragma warning restore 162
