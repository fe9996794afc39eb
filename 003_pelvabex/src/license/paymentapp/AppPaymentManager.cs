/*
 * Hands out one shared IAppPayment, creating an AppPayment on the first request. initStatic clears
 * it, so the next getPayment creates a new one. The internal constructor keeps other assemblies
 * from creating managers.
 */
using java.lang;
using pelvabex.util;
using pelvabex.license.paymentapp;
using javax.microedition.rms;
using java.util;
using pelvabex.license;

namespace pelvabex.license.paymentapp
{
    public class AppPaymentManager : ObjectJava
    {
        public static IAppPayment mAppPayment = null;

        public static IAppPayment getPayment()
        {
            if (mAppPayment == null) mAppPayment = new AppPayment();
            return AppPaymentManager.mAppPayment;
        }

        public static void initStatic()
        {
            mAppPayment = null;
        }

        internal AppPaymentManager()
        {
        }
	}
}
