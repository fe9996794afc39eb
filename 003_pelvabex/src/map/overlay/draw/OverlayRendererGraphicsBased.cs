/*
 * Draws overlay sets onto a Graphics. drawOverlays walks every set and every overlay, gets a
 * drawable for each through requestCreateDrawableForOverlay, and draws each distinct drawable once
 * per call. The mUsedDrawableOverlays table serves as the record of what has been drawn in the
 * current call. requestCreateDrawableForOverlay caches the drawable on the overlay, reuses it only
 * while it was built for the same map descriptor, and otherwise chooses a drawable class from the
 * overlay's concrete type.
 */
using pelvabex.map.overlay;
using javax.microedition.lcdui;
using pelvabex.util;
using pelvabex.map.overlay.draw;

namespace pelvabex.map.overlay.draw
{
	public class OverlayRendererGraphicsBased : java.lang.ObjectJava{
		/// <summary>
		/// The keys are the drawables already drawn in the current drawOverlays call, and the value
		/// is only a marker. The table is cleared at the start of each call.
		/// </summary>
		public java.util.Hashtable<IDrawableOverlay,string> mUsedDrawableOverlays;

		#region private functions
		private void  initMembers()
		{
			this.mUsedDrawableOverlays = new java.util.Hashtable<IDrawableOverlay,string>();
		}
		#endregion

		#region constructors/destructor
		public OverlayRendererGraphicsBased(
		)
		{
			this.initMembers();
		}
		#endregion

		#region public functions
		/// <summary>
		/// The overlays array must not be null, because its Length is read directly. The offsets x
		/// and y are passed unchanged to each drawable.
		/// </summary>
		public virtual void  drawOverlays(
		  Graphics gr,
		  IMapDescriptor mapDescriptor,
		  int x, int y,
		  OverlaySet[] overlays
		)
		{
			// prepare hashtable with used objects
			this.mUsedDrawableOverlays.clear();

			// iterate all sets of overlays
			for(int i=overlays.Length, ii=0; ii<i; ii++){
				OverlaySet set = overlays[ii];
				if(set==null)
					continue;
				VectorNS<AOverlay> apemapOverlays = set.mOverlays;
				if(apemapOverlays==null)
					continue;

				// iterate all overlays
				for(int j=apemapOverlays.size(), jj=0; jj<j; jj++){
					IDrawableOverlay drawable = requestCreateDrawableForOverlay(apemapOverlays.elementAt(jj),mapDescriptor);
					if(drawable==null)
						continue;

					// draw each drawable only once
					if(this.mUsedDrawableOverlays.get(drawable)==null){
						drawable.drawToGraphics(gr,x,y);
						this.mUsedDrawableOverlays.put(drawable,"#USED");
					}
				}
			}
		}
		#endregion

		#region helper functions

		public static IDrawableOverlay requestCreateDrawableForOverlay(AOverlay ovl,IMapDescriptor mapDescriptor){
			if(ovl==null)
				return null;
			// The descriptor check is a reference comparison, not Equals. A drawable built for a
			// different descriptor is replaced, and the cache is overwritten.
			if(ovl.mDrawable!=null && (object)ovl.mDrawable.getMapDescriptor()==(object)mapDescriptor){
				return ovl.mDrawable;
			}
			// Types are tested in this order. For an unknown type the method returns null and
			// leaves mDrawable untouched, so drawOverlays skips that overlay.
			if(ovl is LineOverlay){
				ovl.mDrawable = new LineOverlayDrawable((LineOverlay)ovl,mapDescriptor);
				return ovl.mDrawable;
			}
			if(ovl is RectangleOverlay){
				ovl.mDrawable = new RectangleOverlayDrawable((RectangleOverlay)ovl,mapDescriptor);
				return ovl.mDrawable;
			}
			if(ovl is EllipseOverlay){
				ovl.mDrawable = new EllipseOverlayDrawable((EllipseOverlay)ovl,mapDescriptor);
				return ovl.mDrawable;
			}
			if(ovl is PolygonOverlay){
				ovl.mDrawable = new PolygonOverlayDrawable((PolygonOverlay)ovl,mapDescriptor);
				return ovl.mDrawable;
			}
			if(ovl is TextOverlay){
				ovl.mDrawable = new TextOverlayDrawable((TextOverlay)ovl,mapDescriptor);
				return ovl.mDrawable;
			}
			return null;
		}
		#endregion
	}
}
