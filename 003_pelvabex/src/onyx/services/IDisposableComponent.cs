/*
 * Component that can be disposed with a single call.
 */
namespace onyx.services
{
	public interface IDisposableComponent
	{
		void disposeComponent();
	}
}
