namespace pelvabex.bluetooth
{
    /// <summary>The security constants of javax.bluetooth.ServiceRecord (JSR-82).</summary>
    public class ServiceRecordJava : java.lang.ObjectJava
    {
        public const int NOAUTHENTICATE_NOENCRYPT = 0;
        public const int AUTHENTICATE_NOENCRYPT = 1;
        public const int AUTHENTICATE_ENCRYPT = 2;
    }
}
