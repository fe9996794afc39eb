/*
 * Wraps a TrackGraph of one track as a list item: the constructor sizes the item around the graph,
 * draw fills the background and draws the graph 3 pixels in, and setValue passes a distance on to
 * the graph's position.
 */
using javax.microedition.lcdui;
using pelvabex.lang;
using pelvabex.track;
using pelvabex.gui;

namespace pelvabex.plugins.TrackStatistic
{
	public class TrackGraphItem:WmRenderObject
	{
		public TrackGraph mGraph;
		
		public TrackGraphItem(int width, int height, Track track):base()
		{
			mGraph = new TrackGraph(track, 0, 0, width - 12, height, 0, StringTable.mTrackStatistic_AltModel);
			mWidth = width;
			// The graph's height plus 3 pixels above and below, matching the offset used in draw.
			mHeight = mGraph.getHeight() + 6;
		}
		
		public virtual void  setValue(float dis)
		{
		    mGraph.setPos(dis);
		}
		
		public override void  draw(int x, int y, Graphics g)
		{		
			x = mX + x;
			y = mY + y;
			
			
			g.setColor(-520093697);
			g.fillRect(x, y, mWidth, mHeight);
			
			mGraph.draw(x + 3, y + 3, g);
		}
		
		public override int keyAction(int key)
		{
			return - 1;
		}
	}
}
