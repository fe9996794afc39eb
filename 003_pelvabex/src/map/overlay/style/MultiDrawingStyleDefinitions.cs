/*
 * Combines several style-definition sources into one, consulting them in array order so earlier
 * entries take precedence. Lookup returns the first non-null style. Each modify method stops at
 * the first source that returns true. A null array or null entries give null or false instead of
 * throwing.
 */
using pelvabex.map.overlay.style;
using pelvabex.util;

namespace pelvabex.map.overlay.style
{
	public class MultiDrawingStyleDefinitions : java.lang.ObjectJava, IDrawingStyleDefinitions{
		public IDrawingStyleDefinitions[] mStyleDefinitions;
		
		#region constructors/destructor
		public MultiDrawingStyleDefinitions(
		  IDrawingStyleDefinitions[] styledefinitions
		)
		{
			// The array is kept by reference, so later changes the caller makes to its entries
			// affect lookups.
			this.mStyleDefinitions = styledefinitions;
		}
		#endregion

		#region IDrawingStyleDefinitions members
		public virtual IDrawingStyle  getStyleByName(
		  string styleName
		)
		{
			if(this.mStyleDefinitions==null)
				return null;

			for(int i=0;i<this.mStyleDefinitions.Length;i++){
				IDrawingStyleDefinitions definitions = this.mStyleDefinitions[i];
				if(definitions!=null){
					IDrawingStyle style = definitions.getStyleByName(styleName);
					if(style!=null)
						return style;
				}
			}
			return null;
		}

		public virtual bool modifyLineStyle(
		  LineStyle lineStyle
		)
		{
			if(this.mStyleDefinitions==null)
				return false;

			for(int i=0;i<this.mStyleDefinitions.Length;i++){
				IDrawingStyleDefinitions definitions = this.mStyleDefinitions[i];
				// Because && short-circuits, no later source is called once one returns true, so
				// at most one source that returns true gets to modify the style.
				if(definitions!=null && definitions.modifyLineStyle(lineStyle))
					return true;
			}
			return false;
		}

		public virtual bool modifyFillStyle(
		  FillStyle fillStyle
		)
		{
			if(this.mStyleDefinitions==null)
				return false;

			for(int i=0;i<this.mStyleDefinitions.Length;i++){
				IDrawingStyleDefinitions definitions = this.mStyleDefinitions[i];
				if(definitions!=null && definitions.modifyFillStyle(fillStyle))
					return true;
			}
			return false;
		}
		#endregion
	}
}
