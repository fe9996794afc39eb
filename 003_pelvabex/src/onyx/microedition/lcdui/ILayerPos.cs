/*
 * Reports a layer's z-position and whether it is visible or closed.
 */
namespace onyx.microedition.lcdui
{
	public interface ILayerPos
	{
		int getLayerZPosition();
		bool isVisible();
		bool isClosed();
	}
}
