/*
 * Builds a licence by reflection for a device id that differs from the one set in the properties,
 * with validity that ended a day ago. It checks that LicenseManager refuses to add it. Once such a
 * record is put into the licence record store directly, neither findLicenseRecords nor findLicense
 * returns it. The test runs inside a FilesFixture and clears the PropertyManagerMe singleton
 * before and after, so the device id set here doesn't carry over to other tests.
 */
using System;
using System.Reflection;
using javax.microedition.rms;
using pelvabex.apps.common;
using pelvabex.license;
using pelvabex.util;
using Tests.Util;
using Xunit;

namespace Tests.License
{
    [Collection("JavaMeRoot")]
    public class LicenseTests
    {
        /// <summary>
        /// An expired licence issued for another device: addLicense refuses it and stores nothing, and its
        /// record, stored as addLicense stores one, is dropped by the time check, so no licence is found.
        /// </summary>
        [Fact]
        public void ExpiredLicenceOfAnotherDeviceIsRefused()
        {
            using (new FilesFixture())
            {
                PropertyManagerMe.mInstance = null;
                try
                {
                    PropertyManagerMe.getInstance().setProperty(ApplicationKeyBase.PROPERTY_DEVICE_ID, "0102030405060708090A0B0C0D0E0F1011121314");
                    byte[] content = ILicenseManagerImpl.ContentIdApemap.mContentId;
                    long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                    // License is created through its non-public parameterless constructor so that
                    // its fields can be set directly.
                    pelvabex.license.License lic = (pelvabex.license.License)typeof(pelvabex.license.License)
                        .GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(null);
                    lic.mContentId = content;
                    lic.mLicenseId = new byte[LicenseRequest.KEY_LEN];
                    // This device id differs from the one stored in the properties above.
                    lic.mDeviceId = StringHelper.hex2bytes("1112131415161718191A1B1C1D1E1F2021222324");
                    // Valid from ten days ago until one day ago, since 86400000 ms is one day.
                    lic.setStartEndTimeStamp(now - 10 * 86400000L, now - 86400000L);

                    LicenseManager lm = new LicenseManager();
                    // addLicense answers null for the refused licence.
                    Assert.Null(lm.addLicense(lic.getBytes(), null));
                    Assert.False(lm.isApemapLicense());

                    RecordStore rs = RecordStore.openRecordStore(LicenseManager.RECORD_STORE_NAME, true);
                    try
                    {
                        // The refused add left the record store empty.
                        Assert.Equal(0, rs.getNumRecords());
                        // The record is written in LicenseRS form, the form findLicenseRecords
                        // reads.
                        byte[] b = new LicenseRS(lic).getBytes();
                        rs.addRecord(b, 0, b.Length);
                        // read without error, but left out by the time check
                        Assert.Empty(LicenseManager.findLicenseRecords(rs, content, null, now));
                    }
                    finally
                    {
                        rs.closeRecordStore();
                    }
                    lm.resetLicenseStatus();
                    // After resetLicenseStatus, findLicense still finds nothing for this content
                    // id.
                    Assert.Null(lm.findLicense(content));
                    Assert.False(lm.isApemapLicense());
                }
                finally
                {
                    PropertyManagerMe.mInstance = null;
                }
            }
        }
    }
}
