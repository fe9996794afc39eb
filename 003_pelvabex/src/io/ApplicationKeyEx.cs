namespace pelvabex.io
{
	/// <summary>
	/// The application key of the licence code under the name that license/ calls it by: the key
	/// that ApplicationKey derives with its own key id.
	/// </summary>
	public class ApplicationKeyEx : pelvabex.apps.common.ApplicationKey
	{
		public static byte[] generate(byte[] input)
		{
			return generate(getKeyId(), input);
		}
	}
}
