/*
 * Holds two distinct integer constants, 1 and 2, in one class.
 */
namespace onyx.services
{
    public class INmsServiceImpl
    {
        /// <summary>
        ///Handler Code(s)
        /// </summary>
        public const int MSG_SEND_NMS = 1;

        public const int LOAD_CONTACTS = 2;
    }
}
