/*
 * Declares license lookup by content id, a license dialog and a license type check.
 */
namespace pelvabex.license {
    public interface ILicenseManager {
        bool isApemapLicense();
        ILicense[] findLicenseMulti(byte[] content_id);
        void showLicDialog();
    }
}
