/*
 * Service that sends email through a UI and reports completion through IAsyncResult.
 */
using onyx.services;

namespace onyx.services
{
	public interface IMailService : IService
	{
		void sendEmailUi(object context, IAsyncResult asyncResultCb, string[] to, string subject, string messageText, string[] attachmentsFiles);
	}
}
