/*
 * Rewrites a tour description that an XML line parser turns into HTML, acting as the filter the
 * parser calls for each line, start tag, end tag and text run. beginDocument writes the page head
 * and styles. filterLine turns the top of the description into a two-column table around the tour
 * image, holding some lines back and replaying them through the parser later. Image tags after the
 * pictures heading are collected instead of written, and endDocument emits them as a two-column
 * grid before the footer. All this state lives in the fields below and nothing resets it between
 * documents.
 */
using System;

namespace pelvabex.track.tour
{
// pelvabex.track.tour.TourDescriptionModifierIPhone.cs


/// <summary> Modifies the description of a tour, when the description is generated for the
/// iPhone app.
/// </summary>
public class TourDescriptionModifierIPhone:java.lang.ObjectJava, ITourUnpackerFilter
{
	/// <summary>
	/// The tour image line is captured when the top section starts and replayed into the right-hand
	/// cell once the route description heading arrives.
	/// </summary>
	public System.String tourImageTag;
	/// <summary>
	/// Lines containing the difficulty or experience keywords are held here and replayed below the
	/// image.
	/// </summary>
	public java.util.Vector storedLines;
	public bool InTopSectionItem;
	public bool InTopSection;
	/// <summary>
	/// True after the pictures heading. From then on, img and a tags feed ImageWithLinks.
	/// </summary>
	public bool InImageSection;
	public System.String LastImgSrc;
	/// <summary>
	/// Ready-made anchor HTML, one entry per linked image, written out by endDocument.
	/// </summary>
	public java.util.Vector ImageWithLinks;
	/// <summary>
	/// While non-null, this width is forced onto img tags. It is set only around the replay of
	/// tourImageTag.
	/// </summary>
	public System.String ImgWidth;
	/// <summary>
	/// Count of consecutive br start tags; any other tag or any text resets it.
	/// </summary>
	public int brCount;
	public bool IsTourenInfo;
	
	public System.String HtmlHeader;
	public System.String TopSectionHeader;
	public System.String TopSectionSubHeader;
	public System.String TopSectionSubFooter;
	public System.String TopSectionMiddle;
	public System.String TopSectionEnd1;
	public System.String TopSectionEnd2;
	public System.String HtmlFooter;
	
	private void  initMembers()
	{
		tourImageTag = null;
		storedLines = new java.util.Vector();
		InTopSectionItem = false;
		InTopSection = false;
		InImageSection = false;
		LastImgSrc = null;
		ImageWithLinks = new java.util.Vector();
		ImgWidth = null;
		brCount = 0;
		IsTourenInfo = false;
		HtmlHeader =
			"<html>                                                        \n" +
			"<head>                                                        \n" +
			"<meta name=\"viewport\" content=\"width=device-width; initial-scale=1.0; user-scalable=1\"/>\n" +
			" <style type=\"text/css\">                                    \n" +
			"    body{                                                     \n" +
			"        font: 100% verdana, arial, hevetica, sans-serif;      \n" +
			"        margin: 0px 0px 0px 0px;                              \n" +
			"        margin-left: 0px;                                     \n" +
			"    }                                                         \n" +
			"    .maintable{                                               \n" +
			"        font: 80% verdana, arial, hevetica, sans-serif;       \n" +
			"        background-color: #FFFFFF;                            \n" +
			"        color: #505050;                                       \n" +
			"        margin-top: 5px;                                      \n" +
			"    }                                                         \n" +
			"                                                              \n" +
			"    .tableitem1{                                              \n" +
			"        border-color: #CCCCCC;                                \n" +
			"        border-width: 0px;                                    \n" +
			"        border-bottom-width: 1px;                             \n" +
			"        border-style: solid;                                  \n" +
			"        color: #808080;                                       \n" +
			"        padding-top:2px;                                      \n" +
			"        padding-bottom:2px;                                   \n" +
			"    }                                                         \n" +
			"    .tableitemDescription{                                    \n" +
			"        border-color: #CCCCCC;                                \n" +
			"        border-width: 0px;                                    \n" +
			"        border-top-width: 1px;                                \n" +
			"        border-style: solid;                                  \n" +
			"        padding-top:10px;                                     \n" +
			"        padding-bottom:5px;                                   \n" +
			"    }                                                         \n" +
			"                                                              \n" +
			"    .tableitemBild{                                           \n" +
			"        border-color: #CCCCCC;                                \n" +
			"        border-width: 0px;                                    \n" +
			"        background-color: #DDDDDF;                            \n" +
			"        border-style: solid;                                  \n" +
			"    }                                                         \n" +
			"  </style>                                                    \n" +
			"</head>                                                       \n" +
			"<body>                                                        \n";
		
		
		TopSectionHeader =
			"<table class=\"maintable\" width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\n" +
			"    <tr>                                                                                    \n" +
			"        <td valign=\"top\">                                                                 \n" +
			"            <table border=\"0\" cellpadding=\"0\" cellspacing=\"0\">        \n";
		
		TopSectionSubHeader =
			"<tr><td class=\"tableitem1\">";
		TopSectionSubFooter =
			"</td></tr>";
		
		TopSectionMiddle = "</table></td><td valign=\"top\" width=\"70%\">";
		TopSectionEnd1 = "</td></tr><tr><td colspan=\"2\">";
		TopSectionEnd2 = "</td></tr><tr><td colspan=\"2\" class=\"tableitemDescription\">";
		HtmlFooter = "</td></tr></table></body></html>";
	}
	// TourDescriptionModifierIPhone():
	public TourDescriptionModifierIPhone()
	{
		initMembers();
	}
	// beginDocument( XmlLineParser ):
	public virtual bool beginDocument(XmlLineParser saxParser, StringRenderTarget resultHtml)
	{
		resultHtml.append(HtmlHeader);
		return false;
	}
	// endDocument( XmlLineParser ):
	public virtual bool endDocument(XmlLineParser saxParser, StringRenderTarget resultHtml)
	{
		// Output was switched off at the pictures heading and is turned back on here, so the
		// collected grid and the footer reach the result.
		resultHtml.mEnabled = true;
		resultHtml.append("<table><tr>\n");
		for (int cnt = ImageWithLinks.size(), i = 0; i < cnt; i++)
		{
			// A new row starts before every even index after the first, giving two cells per row:
			// five images make rows of 2, 2 and 1.
			if (i > 0 && (i % 2) == 0)
			{
				resultHtml.append("</tr><tr>");
			}
			System.String html = (System.String) ImageWithLinks.elementAt(i);
			resultHtml.append("<td>");
			resultHtml.append(html);
			resultHtml.append("</td>\n");
		}
		resultHtml.append("</tr></table>\n");
		resultHtml.append(HtmlFooter);
		
		return false;
	}
	// filterLine( String, XmlLineParser ):
	public virtual bool filterLine(System.String line, XmlLineParser saxParser, StringRenderTarget resultHtml)
	{
		// Returning false keeps a line from normal processing; returning true lets the parser
		// handle it.
		if (System.StringEx.startsWith(line, "<head"))
		{
			return false;
		}
		
		if (InTopSection)
		{
			// Inside the top section, break, cr and separator lines are skipped so the table cells
			// stay compact.
			if (System.StringEx.trim(line).Equals("<br>") || System.StringEx.trim(line).Equals("<cr>") || System.StringEx.startsWith(line, "<sep"))
			{
				return false;
			}
		}
		
		if (!(System.StringEx.indexOf(line, "overview.png") == -1))
		{
			IsTourenInfo = true;
			return false;
		}
		
		// The first line containing tour.jpg opens the table. The image itself is not written yet
		// but stored for the right-hand column.
		if (!InTopSection && !(System.StringEx.indexOf(line, "tour.jpg") == -1))
		{
			InTopSection = true;
			tourImageTag = line; // <img src="tour.jpg" />
			resultHtml.append(TopSectionHeader);
			return false;
		}
		// Each of these keyword lines opens a new table row, closing the previous row if one is
		// open. The line itself then passes through into that row.
		if (!(System.StringEx.indexOf(line, "Höhen|meter") == -1) || !(System.StringEx.indexOf(line, "Länge:") == -1) || !(System.StringEx.indexOf(line, "Gehzeit:") == -1))
		{
			if (InTopSectionItem)
			{
				resultHtml.append(TopSectionSubFooter);
			}
			resultHtml.append(TopSectionSubHeader);
			InTopSectionItem = true;
		}
		else  if (!(System.StringEx.indexOf(line, "Schwierigkeit") == -1) || !(System.StringEx.indexOf(line, "Erlebnis") == -1))
		{
			// Difficulty and experience lines close any open row and are stored rather than
			// written, to be replayed after the image.
			if (InTopSectionItem)
			{
				resultHtml.append(TopSectionSubFooter);
			}
			InTopSectionItem = false;
			storedLines.addElement(line);
			return false;
		}
		else if (!(System.StringEx.indexOf(line, "Wegbeschreibung") == -1))
		{
			// The route description heading ends the top section once. The left column closes, the
			// stored image is replayed in the right column, the held lines follow with a break
			// after each, and the description cell opens. The heading line itself then passes
			// through.
			if (InTopSection)
			{
				InTopSection = false;
				resultHtml.append(TopSectionMiddle);
				// Setting ImgWidth before load makes filterStartTagBefore stamp width 100% on the
				// replayed img tag. Clearing it afterwards keeps later images unaffected.
				ImgWidth = "100%";
				saxParser.load(tourImageTag);
				ImgWidth = null;
				resultHtml.append(TopSectionEnd1);
				for (int cnt = storedLines.size(), i = 0; i < cnt; i++)
				{
					System.String l = (System.String) storedLines.elementAt(i);
					saxParser.load(l + " <br>");
				}
				resultHtml.append(TopSectionEnd2);
			}
		}
		else if (!(System.StringEx.indexOf(line, "Bilder:") == -1))
		{
			// At the pictures heading, the line is emitted in its own cell. Output is then
			// disabled, so the image markup that follows is only collected by filterStartTagAfter.
			resultHtml.append("</tr><tr><td colspan=\"2\" class=\"tableitemDescription\">\n");
			InImageSection = true;
			saxParser.load(line);
			// Inhalt zurueckhalten
			resultHtml.mEnabled = false;
		}
		return true;
	}
	
	// filterStartTagBefore( String, Hashtable ):
	public virtual bool filterStartTagBefore(System.String tagname, java.util.Hashtable tag, StringRenderTarget resultHtml)
	{
		// br tags raise the run counter and every other tag resets it. From the third br in a row,
		// both start and end tags are suppressed, so at most two consecutive breaks appear.
		if (tagname.Equals("br"))
		{
			brCount ++;
		}
		else
		{
			brCount = 0;
		}
		
		if (brCount > 2)
		{
			// nicht ausgeben wenn mehrere Leerzeilen nacheinander
			return false;
		}
		
		if (tagname.Equals("img"))
		{
			System.String src = (System.String) tag.get("src");
			// A forced width from ImgWidth wins. Otherwise only the profile image, src #profil, is
			// stretched to full width.
			if (ImgWidth != null)
			{
				tag.put("width", ImgWidth);
			}
			else if (src.Equals("#profil"))
			{
				tag.put("width", "100%");
			}
		}
		
		return true;
	}
	
	// filterStartTagAfter( String, Hashtable ):
	public virtual void  filterStartTagAfter(System.String tagname, java.util.Hashtable tag, StringRenderTarget resultHtml)
	{
		// Within the image section each img src is remembered, and the next a tag pairs it with
		// its href to form one grid entry.
		if (InImageSection && tagname.Equals("img"))
		{
			LastImgSrc = (System.String) tag.get("src");
		}
		if (InImageSection && tagname.Equals("a"))
		{
			System.String href = (System.String) tag.get("href");
			ImageWithLinks.addElement("<a href=\"" + href + "\"><img src=\"" + LastImgSrc + "\"/></a>");
		}
	}
	
	// filterEndTag( String ):
	public virtual bool filterEndTag(System.String tagname, StringRenderTarget resultHtml)
	{
		if (brCount > 2)
		{
			// nicht ausgeben wenn mehrere Leerzeilen nacheinander
			return false;
		}
		return true;
	}
	
	// filterTextFound( String ):
	public virtual bool filterTextFound(System.String txt, StringRenderTarget resultHtml)
	{
		// Text between tags breaks a run of br tags.
		brCount = 0;
		return true;
	}
	
}

}
