using System;
using System.Linq;

namespace pelvabex.track
{
    using System;
    using Integer = java.lang.Integer;
    using Number = java.lang.Number;
    using StringBuffer = java.lang.StringBuffer;
    using StringJava = java.lang.StringJava;
    using Image = javax.microedition.lcdui.Image;
    using Graphics = javax.microedition.lcdui.Graphics;
    using Path = pelvabex.gui.Path;
    using GuiMaster = pelvabex.gui.GuiMaster;
    using GraphicsEx = pelvabex.gui.GraphicsEx;
    using VectorNS = pelvabex.util.VectorNS;

    /// <summary>
    /// Display a graphical representation of the track
    /// </summary>
    public class TrackGraph:java.lang.ObjectJava
    {
        /// <summary>
        /// Absolute x-pos of Display
        /// </summary>
        public int mX ;

        /// <summary>
        /// Absolute y-pos 
        /// </summary>
        public int mY ;

        /// <summary>
        /// Height of Image
        /// </summary>
		public int mH;

        /// <summary>
        /// Width of Image
        /// </summary>
		public int mW ;

        /// <summary>
        /// x-position to Start drawing
        /// </summary>
		public int mOffset;

        /// <summary>
        /// Track split with x-pos/y-pos in meters
        /// </summary>
        public int[] mTrack;

        /// <summary>
        /// width of leftside-axes-text label
        /// </summary>
        public int mXOff;

        /// <summary>
        /// height o upper-axes-text label 
        /// </summary>
        public int mYOff;

        /// <summary>
        /// length of mTrack, filled part
        /// </summary>
        public int mSize ;

        /// <summary>
        /// Step between points by x
        /// </summary>
        public int mXDiv;
    
        /// <summary>
        /// Step for points on y
        /// </summary>
        public int mYDiv;

        /// <summary>
        /// Steps on X-axes
        /// </summary>
        public int mXStep = 6;

        /// <summary>
        /// Steps on y-axes 
        /// </summary>
        public int mYStep = 5;

        /// <summary>
        /// min Altitude to dispaly
        /// </summary>
        public int mMin;

        /// <summary>
        /// visible width
        /// </summary>
        public int mSW;

        /// <summary>
        /// text-height
        /// </summary>
        public int mTH;

        /// <summary>
        /// position of the chunk of the track to display 
        /// </summary>
        public int mXPos;

        /// <summary>
        /// reqiored space for the image text`s 
        /// </summary>
        public int mStringW = 0;
    
        /// <summary>
        /// start point of the Track
        /// </summary>
        public TrackPoint mStart;
    
        /// <summary>
        /// multiplicator to scale down the x-axes
        /// </summary>
        public float mMul;
    
        /// <summary>
        /// our headline, fallback
        /// </summary>
        public string mTitle="";

        /// <summary>
        /// color of the text labels
        /// </summary>
        public int mTxtColor;

        /// <summary>
        /// Color of the graph
        /// </summary>
        public int mGraphColor ;

        /// <summary>
        /// Path for showing Track (performance issue)
        /// </summary>
        public Path mPath;

        /// <summary>
        /// position in track: mLength covered
        /// </summary>
        public int mLength = 0;
    
        /// <summary>
        /// maximum: length of the complete track
        /// </summary>
        public string mLengthMax;

        /// <summary>
        /// position in track: altitude
        /// </summary>
        public int mAltitude = 0;
    
        /// <summary>
        /// maximum: altitude gain of the complete track
        /// </summary>
        public string mAltitudeMax;

        /// <summary>
        /// position in track: Duration covered
        /// </summary>
        public int mDuration = 0;
    
        /// <summary>
        /// maximum: Duration of the complete track
        /// </summary>
        public string mDurationMax;


        /// <summary>
        /// Initialize members
        /// </summary>
        private void initMembers() {
            // Resets every field that the constructor derives, so a rebuilt graph starts from zero
            // counts and the default grid of 6 by 5 steps.
            mXOff = 0;
            mYOff = 0;
            mSize = 0;
            mMin = 0;
            mXPos = 0;
            mMul = 0.0f;
            mYStep = 5;
            mXStep = 6;
            mTxtColor = 5263440;
            mGraphColor = 255;
        }
    
        /// <summary>
        /// create a track graph 
        /// </summary>
        public TrackGraph(Track track,int x,int y,int w,int h,int sw,String title) {
            // Precondition: the track holds at least one point, since the first point is read
            // without a size check.
            initMembers();

            VectorNS v=track.getTrackPoints();
            // start cannot be null
            mStart=(TrackPoint)v.elementAt(0);
            mTitle=title;
            // A width of -1 with a positive visible width asks for a scrollable chart that is two
            // visible widths wide, or three when the track is longer than 50000 m; the step count
            // grows by the same factor.
            if (sw>0 && w==-1) {
                if (track.mTrackStatistic.mTrackLength>50000) {
                    mW = sw*3;
                    mXStep *=3;
                }
                else {
                    mW = sw*2;
                    mXStep *=2;
                }
            }
            else {
                mW=w;
                // With an explicit width the visible width is forced to match, so the chart never
                // scrolls.
                sw=w;
            }
            mSW=sw;
            mY=y;
            mX=x;
            // A height of -1 gives half the visible width, for example sw 320 gives mH 160.
            mH=h==-1? sw/2 : h;

            // try to fit exactly (nice)
            mXOff = GuiMaster.FONT_SMALL.stringWidth("0000")+3;
            mTH = GuiMaster.FONT_SMALL.getHeight();
            mYOff = title==null ? 0 : mTH;

            float min=track.mMinAltTrackPoint.getAltitude();
            float diff=track.mMaxAltTrackPoint.getAltitude()-min;

            // in order to have a decent graph
            diff=(diff<50 ? 50 : diff);
            mXDiv=0;
            int d;
            // Tries grid spacings of 40000, 20000, 10000, 5000, 2000, 1000, 500, 200, 100, 50 and
            // 25 m. The halving would give 2500 then 1250 and 250 then 125, and those values are
            // replaced by 2000 and 200 to keep the numbers round. The largest spacing that still
            // yields at least mXStep columns wins.
            for(d=40000;d>=25;d>>=1) {
                if ((d)==1250) {
                    d=2000;
                }
                if (d==125) {
                    d=200;
                }
                // Worked example: a 12000 m track with mXStep 12 fails at every spacing down to
                // 1000 m (13 columns), so mXDiv is 1000 and mXStep is 13.
                int x2=(int)track.mTrackStatistic.mTrackLength/d+1;
                if (x2>=mXStep) {
                    mXDiv = d;
                    mXStep = x2;
                    break;
                }
            }

            // This is pixels per metre along x. If no spacing fits, mXDiv stays 0, and the
            // division gives infinity.
            float scale=(mW-mXOff)/(float)(mXStep*mXDiv);
            mMul=scale;
            mYDiv=0;
            int d2 = 0;
            // Same idea for height, with spacings 400, 200, 100, 50, 20, 10, 5, 2, 1; 25 then 12
            // is replaced by 20. Two extra steps of headroom are added above the fitted count.
            for(d2=400;d2>=1;d2>>=1) {
                if ((d2)==12) {
                    d2=20;
                }
                int x2=(int)diff/d2;
                if (x2>=mYStep) {
                    mYDiv = d2;
                    mYStep = x2+2;
                    break;
                }
            }

            // Pixels per metre of altitude. If the loop finds no spacing, mYDiv is 0, and both
            // this line and the modulo below divide by zero.
            float all=(mH-mYOff)/(float)(mYDiv*mYStep);

            // The lowest gridline is rounded down to a multiple of mYDiv, for example min 437 with
            // mYDiv 20 gives 420.
            mMin=((int)min/mYDiv)*mYDiv;
            min-=min%mYDiv;
            int s = track.mGraph.size();
            int xh=mH;
            // A precomputed profile is used when present. Each packed int holds x in the low 17
            // bits, in units of 4 m, and the altitude in the bits above.
            if (s>0) {
                mTrack=new int[s*2];
                for(int i=0,j=0;i<s;i++,j+=2) {
                    int h2=((Number)(Integer)track.mGraph.elementAt(i)).intValue();
                    // Distance is (h2 & 0x1FFFF)*4, for example 0x00100 is 1024 m.
                    mTrack[j]=(int)((h2&0x1FFFF)*4*scale)+mXOff;
                    // Screen y grows downward, so the altitude is subtracted from the bottom edge
                    // mH.
                    mTrack[j+1]=xh-(int)(((h2>>17)-min)*all);
                    mSize+=2;
                }
            } else {
                // Without a profile, the x position is the cumulative point-to-point distance, and
                // the first point adds zero.
                TrackPoint last=mStart;
                s=v.size();
                mTrack=new int[s*2];
                float dist=0;
                for(int i=0, j=0;i<s;i++,j+=2) {
                    TrackPoint tp=(TrackPoint)v.elementAt(i);
                    dist+=(float)tp.distance(last);
                    // remember the last point
                    last=tp;
                    x=(int)(dist*scale)+mXOff;
                    mTrack[j]=x;
                    mTrack[j+1]=xh-(int)((tp.getAltitude()-min)*all);
                    mSize+=2;
                }
            }
	    }

        /// <summary>
        /// set/update max values we can reach on x-axes 
        /// </summary>
        /// <param name="track"></param>
        public virtual void setPosMax(Track track) {

            int Max_Length= (int)track.mTrackStatistic.mTrackLength;
            int Max_Altitude= (int)track.mTrackStatistic.mAltitudeGain;
            int Trackduration = 0;
            int track_size = track.getTrackPointCount();
            // The duration is the first-to-last timestamp difference divided by 1000, which
            // assumes milliseconds; an empty track leaves it at 0.
            if(track_size>0)
                Trackduration = (int)((track.getTrackPoint(track_size-1).getTimeStamp() - track.getTrackPoint(0).getTimeStamp())/1000); 

            // A null maximum suppresses its label in draw(); a duration is only shown when it
            // exceeds 60 s.
            mLengthMax = (Max_Length > 0 ? " von "+getLength(Max_Length)+"km" : null);
            mDurationMax = (Trackduration > 60? " von "+getDuration(Trackduration,true) : null);
            mAltitudeMax = (Max_Altitude > 0 ? " von "+Max_Altitude+"m" : null);
            if (mLengthMax!=null) {
                // The text width is used in draw() to flip the position labels to the left of the
                // marker when they would overflow the right edge.
                mStringW=GuiMaster.FONT_SMALL.stringWidth(mLengthMax);
            }
        }

        /// <summary>
        /// set track positon
        /// </summary>
        /// <param name="dis">new position</param>
        public virtual void setPos(float dis) {
            // A position outside the drawn range, or at 0, gives mXPos 0, which hides the marker.
            if (mXStep*mXDiv>dis && dis>0) {
                mXPos=(int)(dis*mMul);
            } else {
                mXPos=0;
            }
        }

        /// <summary>
        /// set track positon
        /// </summary>
        /// <param name="Length">new position Length</param>
        /// <param name="altitude">new position altitude</param>
        public virtual void setPos(int Length,int altitude,int duration) {
            setPos(Length);
            mLength = Length;
            mDuration = duration;
            mAltitude = altitude;
        }

        /// <summary>
        /// move image boundaries to the track position
        /// </summary>
        public virtual void setOffsetToPos(int w) {
            // Scrolls so that the marker sits one third of the way into a view of width w.
            mOffset=mXPos-w/3;
        }

        /// <summary>
        /// Retrieve an image of the chart
        /// </summary>
        public virtual Image getImage() {
            // The extra mYOff leaves room for the distance labels drawn below the baseline.
            Image ret=Image.createImage(mW,mH+mYOff*2);
            Graphics g=ret.getGraphics();
            g.translate(-mX,-mY);
            draw(g);
            return ret;
        }

        /// <summary>
        /// retrieve graph width
        /// </summary>
        /// <returns></returns>
        public virtual int getWidth() {
            return mW;
        }

        /// <summary>
        /// retrieve graph height
        /// </summary>
        /// <returns>height including title</returns>
        public virtual int getHeight() {
            return mH+mYOff;
        }
	
	
        /// <summary>
        /// Base method to draw the contents to a rendering context.
        /// </summary>
        /// <param name="x">x-pos to set</param>
        /// <param name="y">y-pos to set</param>
        /// <param name="g">the rendering context</param>
        public virtual void draw(int x,int y,Graphics g) {
            mX=x;
            mY=y;
            draw(g);
        }

        /// <summary>
        /// draw this graph 
        /// </summary>
        /// <param name="g">render context</param>
        public virtual void draw(Graphics g) {
            int OB=1;
            // Pixel height of one horizontal grid band; when 0 there is no room to draw anything.
            int YS=(mH-mYOff)/mYStep;
            if (YS==0) {
                return;
            }
            int ye=mY+mH;
            int xe=mX+mW;
            int xed=xe;
            int x_div = mX+mXOff;
            int y_div=mY+mYOff;

            g.setFont(GuiMaster.FONT_SMALL);
            g.setColor(mGraphColor);
            // to display or not to display
            if (mYOff>0) {
                g.drawString(" m",mX+1,mY, Graphics.TOP|Graphics.LEFT);
                // The "km" label and the title go at the chart's right edge only when it fits in
                // the visible width; otherwise they are anchored to the visible area.
                if(mSW>=xe) {
                    g.drawString("km",xe,mY, Graphics.TOP|Graphics.RIGHT);
                    if (mTitle!=null) {
                        g.drawString(mTitle,xe/2,mY, Graphics.TOP|Graphics.HCENTER);
                    }
                } else {
                    xed=mSW+mX;
                    g.drawString("km",xed,mY, Graphics.TOP|Graphics.RIGHT);
                    if (mTitle!=null) {
                        g.drawString(mTitle,xed/2,mY, Graphics.TOP|Graphics.HCENTER);
                    }
                }
            }
            g.setColor(0xD0D0D0);
            int i=0,y=y_div;
            // drawing the Y-Axes
            for(;i<this.mYStep;i++) {
	
                g.drawLine(x_div, y,xed,y);
                y+=YS;
            }

            // save and change clipping rect
            int x_clip=g.getClipX();
            int y_clip=g.getClipY();
            int xs_clip=g.getClipWidth();
            int ys_clip=g.getClipHeight();
            Graphics lg=g;
            onyx.microedition.lcdui.IGraphicsEx ge=null;
            // The extended interface lets the clip and state be saved around the scrolled drawing;
            // without it, only the translate calls undo the shift.
            if (lg is onyx.microedition.lcdui.IGraphicsEx) {
                ge=(onyx.microedition.lcdui.IGraphicsEx)lg;
            }
            if (ge!=null) {
                ge.saveState();
            }

            // translate graphics context in order to bits of track display
            g.translate(this.mOffset*-1,0);

            float km=0;
            int xsdiv=(this.mW-this.mXOff)/this.mXStep;
            g.setColor(0xD0D0D0);
            // draw the X-Axes
            int i2=x_div;
            for(;i2<xe;) {
                g.drawLine(i2, y_div, i2, ye);
                i2+=xsdiv;
            }

            g.setColor(this.mGraphColor);
            bool haspathmode=GraphicsEx.hasPathMode();
            // display in high quality mode if we can...
            if (haspathmode) {
                if (mPath==null) {
                    mPath=new Path();
                } else {
                    mPath.clean();
                }
                // The path starts and ends at the first point, so the loop's first lineTo is zero
                // length.
                mPath.initTo(mTrack[0]+mX,mTrack[1]+mY);
                for(int k=0;k<mTrack.Length-1;k+=2) {
                    mPath.lineTo(mTrack[k]+mX,mTrack[k+1]+mY);
                }
                GraphicsEx.setPenSize(g,5);
                mPath.setEffect(1,g);
                mPath.draw(g);
                mPath.setEffect(0,g);
                GraphicsEx.setPenSize(g,1);
             } else {
                // The bound mSize-4 stops before the last pair, so the final segment is not drawn
                // in this branch.
                for(int k=0;k<mSize-4;k+=2) {
                    GraphicsEx.drawLine(g,mTrack[k]+mX, mTrack[k+1]+mY, mTrack[k+2]+mX, mTrack[k+3]+mY,3);
                }
             }

            // Restore and re-save the state so the labels drawn next are shifted the same way but
            // clipped afresh.
            g.translate(this.mOffset*1,0);
            if (ge!=null) {
                ge.restoreState();
                ge.saveState();
            }
            g.translate(this.mOffset*-1,0);

            // the x-axes
            int x=(this.mXOff+4)/xsdiv;
            g.setColor(this.mTxtColor);
            OB=1;
            int xl=x_div;
            switch(x) {
            case 1:
                OB=2;
                for(;xl<xe;) {
                    g.drawString(""+(km/1000f), xl,ye+3, Graphics.TOP|Graphics.LEFT);
                    km+=this.mXDiv*OB;
                    xl+=xsdiv*OB;
                }
                break;
            case 0:
                for(;xl<xe;) {
                    g.drawString(""+(km/1000f), xl,ye+3, Graphics.TOP|Graphics.LEFT);
                    km+=this.mXDiv*OB;
                    xl+=xsdiv*OB;
                }
                break;
            default:
                g.drawString(""+0, x_div,ye+3, Graphics.TOP|Graphics.LEFT);
                g.drawString(""+((this.mXDiv*this.mXStep)/1000f), this.mX-this.mXOff+xsdiv*this.mXStep, ye+3, Graphics.TOP|Graphics.LEFT);
                break;
            }
    
            /**
             * current position marker
             */
            if (this.mXPos>0) {
                int xdispPos=this.mXPos+x_div;
                g.setColor(0xFF0000);
                GraphicsEx.drawLine(g,xdispPos,y_div,this.mXPos+x_div,ye,2);
                if (mLengthMax!=null) {
                    int xofs=2;
                    int anchoradd=Graphics.LEFT;
                    int ystep=5;
                    // If the labels would run past the right edge, they are drawn to the left of
                    // the marker, anchored right.
                    if ((mW-xdispPos-mStringW)<0) {
                        xofs=-2;
                        anchoradd=Graphics.RIGHT;
                    }
                    g.drawString("Position", xdispPos+xofs,ye-ystep*4, Graphics.BOTTOM|anchoradd);
                    g.drawString(getLength(mLength)+mLengthMax, xdispPos+xofs,ye-ystep*3, Graphics.BOTTOM|anchoradd);
                    if (mAltitudeMax!=null) {
                        g.drawString(""+mAltitude+mAltitudeMax, xdispPos+xofs,ye-ystep*2, Graphics.BOTTOM|anchoradd);
                    }
                    if (mDurationMax!=null) {
                        g.drawString(getDuration(mDuration,false)+mDurationMax, xdispPos+xofs,ye-ystep, Graphics.BOTTOM|anchoradd);
                    }
                } else {
                    g.drawString("POS.", xdispPos+1,ye-2, Graphics.BOTTOM|Graphics.LEFT);
                }
            }

            // restore old translation
            g.translate(this.mOffset*1,0);
            // restore old clip area
            g.setClip(x_clip,y_clip,xs_clip,ys_clip);
            if (ge!=null) {
                ge.restoreState();
            }
            /**
             * fill the background for Y axis text
             */
            g.setColor(-1);
            // Paints over the left margin so that the scrolled track and the grid do not show
            // behind the fixed y-axis labels.
            g.fillRect(0,y_div,x_div,ye);
            OB=1;
            // the y-axes
            x=(this.mTH+4)/YS;
            g.setColor(this.mTxtColor);
            // The top label is mMin plus the full span, and it counts down by mYDiv per band.
            int val=(mYDiv*mYStep);
            int yl=y_div;
            switch(x) {
            case 1:
                OB=2;
                for(;yl<ye;) {
                    g.drawString(""+((val)+this.mMin), mX+1, yl, Graphics.TOP|Graphics.LEFT);
                    val-=mYDiv*OB;
                    yl+=YS*OB;
                }
                break;
            case 0:
                for(;yl<ye;) {
                    g.drawString(""+((val)+this.mMin), mX+1, yl, Graphics.TOP|Graphics.LEFT);
                    val-=mYDiv*OB;
                    yl+=YS*OB;
                }
                break;
            case 2:
                g.drawString(""+((val/2)+this.mMin), mX+1, y_div+(mH-mYOff)/2, Graphics.TOP|Graphics.LEFT);
                g.drawString(""+((val)+this.mMin), mX+1, y_div, Graphics.TOP|Graphics.LEFT);
                g.drawString(""+((this.mMin+0)), mX+1, ye, Graphics.TOP|Graphics.LEFT);
                break;
            default:
                g.drawString(""+((val)+this.mMin), mX+1, y_div, Graphics.TOP|Graphics.LEFT);
                g.drawString(""+((this.mMin+0)), mX+1, ye, Graphics.TOP|Graphics.LEFT);
                break;
            }

            g.setColor(0xD0D0D0);
            GraphicsEx.drawLine(g, x_div, ye, xed, ye,3);
            GraphicsEx.drawLine(g, x_div, y_div, x_div, ye,3);
        }

        public virtual String getLength(int Length) {
            // Metres to km with two decimals, for example 12345 gives 12.34, because the integer
            // division by 10 drops the last digit first.
            return StringJava.valueOf(Length/10/100.0);
        }

        public virtual String getDuration(int dur,bool postfix) {
            StringBuffer ls=new StringBuffer();
            int j = dur;
            // Formats as hours and minutes, with seconds dropped. For example 3725 s gives
            // "01h02", and 300 s with postfix gives "05min".
            int i=j/3600;
            j=j-(i*3600);
            int min=j/60;

            // Build the length string from our integers
            if (i > 0) {
                if (i<10) {
                    ls.append('0');
                }
                ls.append(StringJava.valueOf(i));
                ls.append("h");
                if (min<10) {
                    ls.append('0');
                }
                ls.append(StringJava.valueOf(min));
            } else {
                if (min<10) {
                    ls.append('0');
                }
                ls.append(StringJava.valueOf(min));
                if (postfix) {
                    ls.append("min");
                }
            }
            return (ls.ToString());
        }
    }
}
