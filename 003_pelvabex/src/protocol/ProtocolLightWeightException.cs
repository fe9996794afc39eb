/*
 * Exception carrying only a message, which it passes to Exception.
 */
using System;
namespace pelvabex.protocol
{
	public class ProtocolLightWeightException : Exception
	{
		public ProtocolLightWeightException(System.String info):base(info)
		{
		}
	}
}
