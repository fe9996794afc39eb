/*
 * Holds named drawing styles, each a pair of an optional line style and an optional fill style,
 * and looks them up with a fallback to the style named default. The file constructor reads a
 * properties file into a table and adds the given default styles. It then adds the styles listed
 * in the file, so a file style named default replaces them. The file also sets a line width
 * multiplier and alpha values, which modifyLineStyle and modifyFillStyle apply to a style object
 * on request.
 */
using java;
using java.io;
using java.lang;
using java.util;
using pelvabex.color;
using pelvabex.io;
using pelvabex.util;
namespace pelvabex.map.overlay.style {
	
	public class DrawingStyleDefinitions:ObjectJava, IDrawingStyleDefinitions
	{
        public const string DefaultStyleName = "default";
		public const string PropName_LineWidth = "linewidth";
		public const string PropName_Color = "color";
		public Hashtable<string, IDrawingStyle> mStylesByType;
		/// <summary>
		/// -1 in the alpha fields and 1.0 in the multiplier mean no change.
		/// </summary>
		public double mLineWithMultiplier;
		public int mAlphaLineColor;
		public int mAlphaFillColor;
        private void  initMembers()
		{
			mLineWithMultiplier = 1.0;
			mAlphaLineColor = - 1;
			mAlphaFillColor = - 1;
		}
        
        /// <summary>
        /// Uses the built-in default line and fill styles as the default style.
        /// </summary>
        public DrawingStyleDefinitions(string file):this(file, getDefaultLineStyle(), getDefaultFillStyle())
        {
        }
        /// <summary>
        /// Without a file, only the built-in default style exists and no modifiers are set.
        /// </summary>
        public DrawingStyleDefinitions()
        {
            initMembers();
            mStylesByType = new Hashtable<string, IDrawingStyle>();
            addStyle(DefaultStyleName, getDefaultLineStyle(), getDefaultFillStyle());
        }
        
        public DrawingStyleDefinitions(string file, LineStyle defaultLineStyle, FillStyle defaultFillStyle)
		{
            initMembers();

            MyHashtable props = new MyHashtable();

            new PropertiesFileIo(file, props).process();

            mStylesByType = new Hashtable<string, IDrawingStyle>();
			
			// When both defaults are null, no default style is added, so the Throw lookups fail
			// for unknown names unless the file defines one.
			if (defaultLineStyle != null || defaultFillStyle != null)
			{
				addStyle(DefaultStyleName, defaultLineStyle, defaultFillStyle);
			}
			
			fillFromProperties(props);
		}
        
        public virtual IDrawingStyle getStyleByName(string styleName)
		{
			return mStylesByType.get(styleName);
		}
        
        /// <summary>
        /// Changes the given object itself and returns true if anything was set. The alpha replaces
        /// the channel at bit 24, and the width is scaled and rounded half up; e.g. width 3 becomes
        /// 5 with multiplier 1.5 and 4 with 1.25.
        /// </summary>
        public virtual bool modifyLineStyle(LineStyle lineStyle)
		{
			bool ret = false;
            
			if (mAlphaLineColor != - 1)
			{
				lineStyle.mLineColor = ColorEntry.setColorChannel(lineStyle.mLineColor, 24, mAlphaLineColor);
				ret = true;
			}
			
			if (mLineWithMultiplier != 1)
			{
				lineStyle.mLineWidth = (int) (lineStyle.mLineWidth * mLineWithMultiplier + 0.5);
				ret = true;
			}
			
			return ret;
		}
        
        public virtual bool modifyFillStyle(FillStyle fillStyle)
		{
			bool ret = false;
            if (mAlphaFillColor != - 1)
			{
				fillStyle.mFillColor = ColorEntry.setColorChannel(fillStyle.mFillColor, 24, mAlphaFillColor);
				ret = true;
			}
			
			return ret;
		}
        
        /// <summary>
        /// A missing name, or a style without a line, falls back to the default style's line. If
        /// that is missing too, the method throws, so the result is never null.
        /// </summary>
        public static LineStyle getLineStyleThrow(IDrawingStyleDefinitions styles, string type)
		{
			if (styles == null)
			{
				throw new System.Exception("getLineStyleThrow: styles==null!");
			}
			
			LineStyle lineStyle = null;
            
            IDrawingStyle style = styles.getStyleByName(type);
			
			if (style != null)
			{
				lineStyle = style.getLineStyle();
			}
			
			if (lineStyle == null)
			{
				style = styles.getStyleByName(DefaultStyleName);
				
				if (style == null)
				{
					throw new System.Exception("#No line style defintion for \"" + type + "\" and no \"default\" style definition either.");
				}
				lineStyle = style.getLineStyle();
				
				if (lineStyle == null)
				{
					throw new System.Exception("#No drawing style defintion for \"" + type + "\" and no \"default\" style does not contain a line style either.");
				}
			}
			
			return lineStyle;
		}
        
        /// <summary>
        /// Same lookup as getLineStyleThrow, for the fill part.
        /// </summary>
        public static FillStyle getFillStyleThrow(IDrawingStyleDefinitions styles, string type)
		{
			FillStyle fillStyle = null;
			
			IDrawingStyle style = styles.getStyleByName(type);
			
			if (style != null)
			{
				fillStyle = style.getFillStyle();
			}
			
			if (fillStyle == null)
			{
				style = styles.getStyleByName(DefaultStyleName);
				
				if (style == null)
				{
					throw new System.Exception("#No fill style defintion for \"" + type + "\" and no \"default\" style definition either.");
				}
				fillStyle = style.getFillStyle();
				
				if (fillStyle == null)
				{
					throw new System.Exception("#No drawing style defintion for \"" + type + "\" and no \"default\" style does not contain a line style either.");
				}
			}
			
			return fillStyle;
		}
        
        /// <summary>
        /// Reads style0.name, style0.line and style0.fill, then style1 and onwards, stopping at the
        /// first missing or blank name. So a gap ends the list: with style0 and style2, only style0
        /// is loaded. An empty line or fill entry leaves that part null.
        /// </summary>
        public virtual void  fillFromProperties(MyHashtable props)
		{
			int i = 0;
			while (true)
			{
				string styleName = props.getString("style" + i + ".name");
				
				if (styleName == null || System.StringEx.trim(styleName).Length == 0)
				{
					break;
				}
				
				string line = props.getString("style" + i + ".line");
				string fill = props.getString("style" + i + ".fill");
				
				LineStyle lineStyle = getLineStylefromString(line);
				FillStyle fillStyle = getFillStylefromString(fill);
				
				addStyle(styleName, lineStyle, fillStyle);
				i++;
			}
			
			// Missing global keys keep the multiplier at 1.0 and the alphas at -1.
			mLineWithMultiplier = props.getDouble("LineWidthMultiplier", 1.0);
			
			mAlphaLineColor = props.getInt("AlphaLineColor", - 1);
			mAlphaFillColor = props.getInt("AlphaFillColor", - 1);
		}
        
        public virtual void  addStyle(string styleName, LineStyle lineStyle, FillStyle fillStyle)
		{
            // A style added under an existing name replaces the earlier one.
            mStylesByType.put(styleName, new SimpleDrawingStyle(lineStyle, fillStyle));
		}
        
        /// <summary>
        /// Parses the string as parameters and reads the linewidth and color keys. Null or empty
        /// input gives null, meaning the style has no line.
        /// </summary>
        public static LineStyle getLineStylefromString(string str)
		{
			if (str == null || str.Length == 0)
			{
				return null;
			}
			
			ParameterHash parm = new ParameterHash(str);
			
			LineStyle lineStyle = new LineStyle();
			
			lineStyle.mLineWidth = parm.getIntThrow(PropName_LineWidth);
			lineStyle.mLineColor = parm.getColorValueThrow(PropName_Color);
			
			return lineStyle;
		}
        /// <summary>
        /// Only the color key is read; null or empty input gives no fill.
        /// </summary>
        public static FillStyle getFillStylefromString(string str)
		{
			if (str == null || str.Length == 0)
			{
				return null;
			}
			
			ParameterHash parm = new ParameterHash(str);
			
			FillStyle fillStyle = new FillStyle();
			
			fillStyle.mFillColor = parm.getColorValueThrow(PropName_Color);
			
			return fillStyle;
		}
        
        public static FillStyle getDefaultFillStyle()
		{
			FillStyle fillStyle = new FillStyle();
			
			fillStyle.mFillColor = unchecked((int)0xAA505080);
            return fillStyle;
		}
        public static LineStyle getDefaultLineStyle()
		{
			LineStyle lineStyle = new LineStyle();
			
			lineStyle.mLineWidth = 3;
			lineStyle.mLineColor = unchecked((int)0xDDFF0000);
			return lineStyle;
		}
        
        public class PropertiesFileIo:FileIo
        {
            private MyHashtable props;
            public PropertiesFileIo(string p0, MyHashtable props):base(p0)
            {
                this.props = props;
            }
            public PropertiesFileIo(string p0, int p1, MyHashtable props):base(p0, p1)
            {
                this.props = props;
            }
            public PropertiesFileIo(string p0, int p1, int p2, MyHashtable props):base(p0, p1, p2)
            {
                this.props = props;
            }
            public PropertiesFileIo(string p0, int p1, object p2, MyHashtable props):base(p0, p1, p2)
            {
                this.props = props;
            }
            /// <summary>
            /// Loads the whole stream into the table given at construction.
            /// </summary>
            public override void process(InputStream istream, OutputStream os, object context)
            {
                props.load(istream);
            }
        }
        
        /// <summary>
        /// Does the same as PropertiesFileIo: the stream is loaded into the given table.
        /// </summary>
        public class AltPropertiesFileIo:FileIo
        {
            private MyHashtable props;
            public AltPropertiesFileIo(string p0, MyHashtable props):base(p0)
            {
                this.props = props;
            }
            public AltPropertiesFileIo(string p0, int p1, MyHashtable props):base(p0, p1)
            {
                this.props = props;
            }
            public AltPropertiesFileIo(string p0, int p1, int p2, MyHashtable props):base(p0, p1, p2)
            {
                this.props = props;
            }
            public AltPropertiesFileIo(string p0, int p1, object p2, MyHashtable props):base(p0, p1, p2)
            {
                this.props = props;
            }
            public override void process(InputStream istream, OutputStream os, object context)
            {
                props.load(istream);
            }
        }
        
		/// <summary>
		/// Either part may be null; getLineStyleThrow and getFillStyleThrow then fall back to the
		/// default style.
		/// </summary>
		public class SimpleDrawingStyle:IDrawingStyle
		{
			private LineStyle lineStyle;
			private FillStyle fillStyle;

            public SimpleDrawingStyle(LineStyle lineStyle, FillStyle fillStyle)
            {
                this.lineStyle = lineStyle;
                this.fillStyle = fillStyle;
            }

            public virtual FillStyle getFillStyle()
            {
                return fillStyle;
            }
            public virtual LineStyle getLineStyle()
            {
                return lineStyle;
            }
		}

	}
}
