/*
 * Geocodes place names to coordinates and coordinates to places with the Google geocoding XML API.
 * searchByName and searchByLocation build a request URL and hand it to a FileIo subclass. That
 * subclass's process override passes the response stream to parseGoogleResult, where a SAX handler
 * appends NamedLocation objects to a NamedLocationVector, which is then copied into an array.
 * Parse progress is kept in fields of the GoogleGeocoding instance itself, not in the handler, so
 * two parses running on one instance would share that state.
 */
using System;
using System.Globalization;

namespace pelvabex.location
{
    public class GoogleGeocoding : java.lang.ObjectJava, IGeocodingService
    {
        /// <summary>
        /// The query text goes directly after address=, so callers pass it through encodeString
        /// first, as search does.
        /// </summary>
        public const String GOOGLE_URL = "http://maps.googleapis.com/maps/api/geocode/xml?sensor=false&address=";
        /// <summary>
        /// A reverse URL is built as this prefix, then lat,lng, then GOOGLE_URL_INVERSE_2.
        /// </summary>
        public const String GOOGLE_URL_INVERSE_1 = "http://maps.googleapis.com/maps/api/geocode/xml?latlng=";
        public const String GOOGLE_URL_INVERSE_2 = "&sensor=false";

        /// <summary>
        /// One geocoding hit. The handler fills mAddress, mLocation and mCountry; getName uses
        /// mAddress and mCity.
        /// </summary>
        public class NamedLocation : java.lang.ObjectJava, INamedLocation
        {
            public String mCity;

            public String mCountry;

            public String mAddress;

            public Coordinate mLocation;

            /// <summary>
            /// The city is added only when it is non-empty, and a space separates it from a
            /// non-empty address. For example, address "Main St 1" with city "Springfield" gives
            /// "Main St 1 Springfield".
            /// </summary>
            public virtual String getName()
            {
                var buf = new java.lang.StringBuffer();
                buf.append(mAddress);
                if (mCity != null && mCity.Length > 0)
                {
                    if (buf.Length() > 0)
                    {
                        buf.append(" ");
                    }
                    buf.append(mCity);
                }
                return buf.ToString();
            }

            public virtual Coordinate getLocation()
            {
                return mLocation;
            }

            public virtual String getInfoUrl()
            {
                return null;
            }

            public override String ToString()
            {
                return getName() + " " + mLocation;
            }
        }

        /// <summary>
        /// Per-component parse state. mIsCity becomes true when a type element's text is "country",
        /// and that flag decides whether mShortName is copied into the result's mCountry.
        /// </summary>
        public class AddressComponent : java.lang.ObjectJava
        {
            public String mLongName;
            public String mShortName;
            public Boolean mIsCity;
        }


        /// <summary>
        /// The result currently being parsed. Each result start element replaces it, and each
        /// result end element adds it to the vector if it passes the checks.
        /// </summary>
        public GoogleGeocoding.NamedLocation mCurrentLocation;

        /// <summary>
        /// True only between the start and end of a location element. lat and lng elements found
        /// outside a location are ignored.
        /// </summary>
        public bool mInLocation;

        /// <summary>
        /// The most recent latitude parsed inside a location element. It is combined with
        /// mLongitude when the location element ends.
        /// </summary>
        public double mLatitude;

        public double mLongitude;

        /// <summary>
        /// Text of the most recently started element. startElement replaces it, characters appends
        /// to it, and endElement reads it.
        /// </summary>
        public java.lang.StringBuffer curChars;

        /// <summary>
        /// Replaced at each address_component start and not cleared afterwards.
        /// </summary>
        public GoogleGeocoding.AddressComponent mAddressComponent;

     
    
        /// <summary>
        /// Returns whatever the vector holds once search returns; when nothing has been added, that
        /// is an empty array.
        /// </summary>
        public virtual INamedLocation[] searchByName(string searchName)
        {
            GoogleGeocoding.NamedLocationVector locations = new GoogleGeocoding.NamedLocationVector();
            search(searchName, locations);
            return locations.toArray();
        }


        public virtual INamedLocation[] searchByLocation(Coordinate location)
        {
            GoogleGeocoding.NamedLocationVector locations = new GoogleGeocoding.NamedLocationVector();
            reverseSearch(location, locations);
            return locations.toArray();
        }

        /// <summary>
        /// Coordinates are concatenated with the invariant culture's number format, so the latlng
        /// value always uses a period decimal separator.
        /// </summary>
        public virtual void reverseSearch(Coordinate location, GoogleGeocoding.NamedLocationVector ret_namedLocations)
        {
            // For example, latitude 47.5 and longitude 8.25 give
            // "...latlng=47.5,8.25&sensor=false".
            string url = string.Concat(new object[]
            {
                GOOGLE_URL_INVERSE_1,
                location.getLatitude().ToString(CultureInfo.InvariantCulture),
                ",",
                location.getLongitude().ToString(CultureInfo.InvariantCulture),
                GOOGLE_URL_INVERSE_2
            });
            // FileIo__1 parses with null country codes, so testCountryCode lets every reverse
            // result through.
            new GoogleGeocoding.FileIo__1(url, ret_namedLocations, this).process();
        }

        public virtual void search(String name_to_search, GoogleGeocoding.NamedLocationVector ret_namedLocations)
        {
            search(name_to_search, null, ret_namedLocations);
        }

        public virtual void search(String name_to_search, String[] country_codes, GoogleGeocoding.NamedLocationVector ret_namedLocations)
        {
            // A '*' is appended before encoding. For example, "New York" becomes "New York*" and
            // then "New%20York*" in the URL.
            name_to_search += '*';
            string url = GOOGLE_URL + encodeString(name_to_search);
            new GoogleGeocoding.FileIo__3(url, ret_namedLocations, this).process();
        }

        /// <summary>
        /// A new SAX parser is created for each call. The handler writes its progress into this
        /// instance's fields and its hits into ret_namedLocations.
        /// </summary>
        public virtual void parseGoogleResult(java.io.InputStream istr, String[] country_codes, GoogleGeocoding.NamedLocationVector ret_namedLocations)
        {
            javax.xml.parsers.SAXParserFactory.newInstance().newSAXParser().parse(istr, new GoogleGeocoding.DefaultHandler__1(country_codes, ret_namedLocations, this));
        }

     

        /// <summary>
        /// Null codes accept everything, and so does a result with no country. Otherwise the match
        /// ignores case: {"CH","AT"} with "ch" gives true, while an empty array rejects any
        /// non-null code.
        /// </summary>
        public virtual bool testCountryCode(String[] country_codes, String country_code)
        {
            if (country_codes == null)
            {
                return true;
            }
            if (country_code == null)
            {
                return true;
            }
            foreach (var d in country_codes)
            {
                if (System.StringEx.equalsIgnoreCase(d, country_code))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// toArray casts each element to INamedLocation, so any other element type added to the
        /// vector makes the cast throw.
        /// </summary>
        public class NamedLocationVector : java.util.Vector
        {
            public virtual INamedLocation[] toArray()
            {
                INamedLocation[] array = new INamedLocation[this.size()];
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = (INamedLocation)this.elementAt(i);
                }
                return array;
            }
        }

        /// <summary>
        /// FileIo__1 through FileIo__4 all have the same members. Their constructors forward the
        /// leading arguments to FileIo and keep the result vector and the owning GoogleGeocoding.
        /// </summary>
        public class FileIo__1 : pelvabex.io.FileIo
        {
            GoogleGeocoding.NamedLocationVector ret_namedLocations;
            private readonly GoogleGeocoding outerInstance;

            public FileIo__1(String p0, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__1(String p0, int p1, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__1(String p0, int p1, int p2, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1, p2)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__1(String p0, int p1, Object p2, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1, p2)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

        
            /// <summary>
            /// The output stream and context are ignored; only the input stream is parsed.
            /// </summary>
            public override void process(java.io.InputStream istream, java.io.OutputStream ostream, object context)
            {
                this.outerInstance.parseGoogleResult(istream, null, this.ret_namedLocations);
            }

        }

        public class FileIo__2 : pelvabex.io.FileIo
        {
            private GoogleGeocoding.NamedLocationVector ret_namedLocations;
            private readonly GoogleGeocoding outerInstance;

            public FileIo__2(String p0, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__2(String p0, int p1, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__2(String p0, int p1, int p2, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1, p2)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__2(String p0, int p1, Object p2, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1, p2)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

      
            public override void process(java.io.InputStream istream, java.io.OutputStream ostream, object context)
            {
                this.outerInstance.parseGoogleResult(istream, null, this.ret_namedLocations);
            }

        }


        public class FileIo__3 : pelvabex.io.FileIo
        {
            private GoogleGeocoding.NamedLocationVector ret_namedLocations;
            private readonly GoogleGeocoding outerInstance;

            public FileIo__3(String p0, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__3(String p0, int p1, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__3(String p0, int p1, int p2, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1, p2)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__3(String p0, int p1, Object p2, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1, p2)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

        
            public override void process(java.io.InputStream istream, java.io.OutputStream ostream, object context)
            {
                this.outerInstance.parseGoogleResult(istream, null, this.ret_namedLocations);
            }
        }


        public class FileIo__4 : pelvabex.io.FileIo
        {
            private GoogleGeocoding.NamedLocationVector ret_namedLocations;
            private readonly GoogleGeocoding outerInstance;

            public FileIo__4(String p0, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__4(String p0, int p1, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__4(String p0, int p1, int p2, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1, p2)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

            public FileIo__4(String p0, int p1, Object p2, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
        : base(p0, p1, p2)
            {
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

  
            public override void process(java.io.InputStream istream, java.io.OutputStream ostream, object context)
            {
                this.outerInstance.parseGoogleResult(istream, null, this.ret_namedLocations);
            }
        }

   
        /// <summary>
        /// Maps the XML elements onto NamedLocation objects. Text is buffered in curChars, and most
        /// decisions happen in endElement, once an element's text is complete.
        /// </summary>
        public class DefaultHandler__1 : org.xml.sax.helpers.DefaultHandler
        {
            String[] country_codes;
            GoogleGeocoding.NamedLocationVector ret_namedLocations;
            private readonly GoogleGeocoding outerInstance;

            public DefaultHandler__1(String[] country_codes, GoogleGeocoding.NamedLocationVector ret_namedLocations, GoogleGeocoding outerInstance)
            {
                this.country_codes = country_codes;
                this.ret_namedLocations = ret_namedLocations;
                this.outerInstance = outerInstance;
            }

        
            public override void startElement(String uri, String localName, String qName, org.xml.sax.Attributes attributes)
            {
                // Resetting the buffer at every start tag means a parent element's text is dropped
                // once a child starts. Only leaf elements are read reliably.
                outerInstance.curChars = new java.lang.StringBuffer();
                if (qName.Equals("result"))
                {
                    // The previous result has already been added or dropped when its own end tag
                    // was handled.
                    outerInstance.mCurrentLocation = new GoogleGeocoding.NamedLocation();
                    return;
                }

                if (qName.Equals("location"))
                {
                    outerInstance.mInLocation = true;
                    return;
                }

                if (qName.Equals("address_component"))
                {
                    outerInstance.mAddressComponent = new GoogleGeocoding.AddressComponent();
                }
            }

     
            /// <summary>
            /// The first chain handles one element name at a time. The address-component block
            /// after it runs on every end tag, including result and location.
            /// </summary>
            public override void endElement(String uri, String localName, String qName)
            {
                if (qName.Equals("formatted_address"))
                {
                    if (outerInstance.mCurrentLocation != null)
                    {
                        outerInstance.mCurrentLocation.mAddress = outerInstance.curChars.ToString();
                    }
                }
                else if (qName.Equals("location"))
                {
                    outerInstance.mInLocation = false;
                    if (outerInstance.mCurrentLocation != null)
                    {
                        // The altitude is fixed at 0. The latitude and longitude are whatever was
                        // last parsed inside this location element.
                        outerInstance.mCurrentLocation.mLocation = new Coordinate(outerInstance.mLatitude, outerInstance.mLongitude, 0f);
                    }
                }
                else if (qName.Equals("lat"))
                {
                    if (outerInstance.mInLocation)
                    {
                        // double.Parse throws on text that is not a number, which aborts the whole
                        // parse. Hits added before that point stay in the vector.
                        outerInstance.mLatitude = double.Parse(outerInstance.curChars.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                }
                else if (qName.Equals("lng"))
                {
                    if (outerInstance.mInLocation)
                    {
                        outerInstance.mLongitude = double.Parse(outerInstance.curChars.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                }
                else if (qName.Equals("result") && outerInstance.mCurrentLocation != null && outerInstance.mCurrentLocation.mLocation != null && outerInstance.mCurrentLocation.mAddress != null && outerInstance.mCurrentLocation.mAddress.Length > 0 && outerInstance.testCountryCode(country_codes, outerInstance.mCurrentLocation.mCountry))
                {
                    ret_namedLocations.addElement(outerInstance.mCurrentLocation);
                }
                // Because mAddressComponent is never set back to null, this block also sees
                // long_name and short_name elements that come after the first component.
                if (outerInstance.mAddressComponent != null)
                {
                    if (qName.Equals("long_name"))
                    {
                        outerInstance.mAddressComponent.mLongName = outerInstance.curChars.ToString();
                        return;
                    }
                    if (qName.Equals("short_name"))
                    {
                        outerInstance.mAddressComponent.mShortName = outerInstance.curChars.ToString();
                        return;
                    }
                    // A type element with text "country" marks the whole current component. Any
                    // other type text leaves the flag unchanged.
                    if (qName.Equals("type") && outerInstance.curChars.ToString().Equals("country"))
                    {
                        outerInstance.mAddressComponent.mIsCity = true;
                        return;
                    }
                    // For example, a component with short_name "CH" and a type "country" sets
                    // mCountry to "CH" when its address_component end tag arrives.
                    if (qName.Equals("address_component") && outerInstance.mCurrentLocation != null && outerInstance.mAddressComponent.mIsCity)
                    {
                        outerInstance.mCurrentLocation.mCountry = outerInstance.mAddressComponent.mShortName;
                    }
                }
            }

        
            /// <summary>
            /// SAX can deliver one element's text in several chunks, so chunks are appended, never
            /// replaced.
            /// </summary>
            public override void characters(char[] ch, int start, int Length)
            {
                if (outerInstance.curChars == null)
                {
                    outerInstance.curChars = new java.lang.StringBuffer();
                }
                outerInstance.curChars.append(new string(ch, start, Length));
            }
        }


        /// <summary>
        /// Only spaces are percent-encoded. German umlauts are folded to their base letters and ß
        /// becomes ss; every other character passes through unchanged. For example, "Straße Zürich"
        /// becomes "Strasse%20Zurich".
        /// </summary>
        public static String encodeString(String str)
        {
            str = pelvabex.util.StringHelper.replaceCharWithString(str, ' ', "%20");
            str = pelvabex.util.StringHelper.replaceCharWithString(str, 'Ü', "U");
            str = pelvabex.util.StringHelper.replaceCharWithString(str, 'ü', "u");
            str = pelvabex.util.StringHelper.replaceCharWithString(str, 'Ä', "A");
            str = pelvabex.util.StringHelper.replaceCharWithString(str, 'ä', "a");
            str = pelvabex.util.StringHelper.replaceCharWithString(str, 'Ö', "O");
            str = pelvabex.util.StringHelper.replaceCharWithString(str, 'ö', "o");
            str = pelvabex.util.StringHelper.replaceCharWithString(str, 'ß', "ss");
            return str;
        }
    }
}
