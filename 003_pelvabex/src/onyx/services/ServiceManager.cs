/*
 * Holds a static ServiceManager singleton returned by me(); initStatic sets it to null, after
 * which me() returns null.
 */
namespace onyx.services
{
    public class ServiceManager : ServiceManagerDefault
    {
        private static ServiceManager Instance = new ServiceManager();

        public static ServiceManagerDefault me()
        {
            return ServiceManager.Instance;
        }

        public static void initStatic()
        {
            ServiceManager.Instance = null;
        }
    }
}
