/*
 * Returns a fixed service name string as part of this partial class's IMailService implementation.
 */
using onyx.services;


namespace onyx.services
{
    partial class MailServiceiPhone:IMailService
    {
        #region IService Members

        public string getServiceName()
        {
            return "iPhone MailService";
        }

        #endregion

    }
}
