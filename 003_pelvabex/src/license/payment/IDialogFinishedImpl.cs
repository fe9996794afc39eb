/*
 * Result codes a finished dialog can report: success, error, or that more data is needed.
 */
namespace pelvabex.license.payment
{
    public class IDialogFinishedImpl
    {

        public const int FINISHED_OK = 0;

        public const int FINISHED_ERR = 1;

        public const int FINISHED_MORE_DATA = 2;
    }
}
