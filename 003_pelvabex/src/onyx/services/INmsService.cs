/*
 * Service that sends text messages, loads a contact list and can try installing itself.
 */
using javax.microedition.pim;
using javax.wireless.messaging;
using onyx.services;

namespace onyx.services
{
	public interface INmsService : IService
	{
		void send(TextMessage message);
		ContactList loadContactList();
		void tryToInstall();
	}
}
