/*
 * Base service contract that gives a name and an active flag.
 */
namespace onyx.services
{
	public interface IService
	{
		string getServiceName();
		bool isActive();
	}
}
