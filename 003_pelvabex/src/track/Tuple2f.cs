namespace pelvabex.track
{
	/* Ein Punkt 
	 */
	public class Tuple2f : java.lang.ObjectJava
	{
		public float x;

		public float y;		
		
		
		public Tuple2f ( float x, float y, TrackPoint tp )
		{
			this.x = x;
			this.y = y;
		}
		
		public Tuple2f ( float x, float y )
		{
			this.x = x;
			this.y = y;
		}
		
		public override string ToString()
		{
			return "" + x + ":" + y;
		}

		/**
		 * Return the distance between this point and another,
		 * powered by 2. The square root should not be calculated here
		 * on performance reasons. 
		 */
		public virtual float distanceSquared ( Tuple2f other )
		{
			return ( ( x - other.x ) * ( x - other.x ) + ( y - other.y ) * ( y - other.y ) );
		}
		
		
		/**
		 * Returns the distance to the given point divided by the x difference,
		 * or 0 if the x difference is 0.
		 */
		public virtual float Length ( Tuple2f a )
		{
			float dx = x - a.x;
			float dy = y - a.y;
			
			float r = (float)System.MathJava.sqrt(dx*dx+dy*dy);
			if (dx != 0)
				return r/dx;
			else
				return 0;
		}
		
		
		public virtual Tuple2f minus ( Tuple2f a )
		{
			return new Tuple2f ( x - a.x, y - a.y );
		}
		
		public virtual Tuple2f plus ( Tuple2f a )
		{
			return new Tuple2f ( x + a.x, y + a.y );			
		}
		
		/// <summary>
		/// Changes this point in place; dividing by zero yields infinity or NaN components rather
		/// than throwing.
		/// </summary>
		public virtual void divideEquals ( float a )
		{
			x /= a;
			y /= a;
		}
		
		public virtual void plusEquals ( Tuple2f a )
		{
			x += a.x;
			y += a.y;
		}
		
		public virtual  float dot ( Tuple2f a )
		{
			return ( x*a.x + y*a.y);
		}
		
		public virtual  Tuple2f times ( float a )
		{
			return new Tuple2f ( x * a, y * a);
		}
		
		public override bool Equals ( object o )
		{
			// The cast throws for an object that is not a Tuple2f, and x and y are compared
			// exactly, with no tolerance.
			Tuple2f p = ( Tuple2f ) o;
			
			return ( x == p.x && y == p.y );
		}		
	}
}
