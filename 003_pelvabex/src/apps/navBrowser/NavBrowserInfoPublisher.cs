/*
 * Writes a block of key=value lines describing the device and the build. Each entry is followed by
 * a caller-chosen separator. save(osw, sep) writes the device id, two restriction fields that are
 * always 0, the first line of /patch.txt, the build info properties and the listed platform
 * properties. getNavbrInfoString renders this into a string, while save() writes it with "\n"
 * separators to navbr.info in the app directory through InfoFileIo. Once written, InfoFileIo
 * stores NAVBR_INFO_VERSION in the property store.
 */
using pelvabex.apps.common;
using pelvabex.io;
using pelvabex.util;

namespace pelvabex.apps.navBrowser {

public class NavBrowserInfoPublisher : java.lang.ObjectJava {
  public const string PROPERTY_NAVBR_INFO_VERSION = "navbr.info version";
  public const string PROPERTY_INSTALLATION_ID = "id653";

  public const int NAVBR_INFO_VERSION = 6;

  /// <summary>
  /// This field is static, yet every constructor call overwrites it with a fresh getDeviceId
  /// result.
  /// </summary>
  public static byte[] mDeviceId;

  public string[] mPropertyNames;

  internal NavBrowserInfoPublisher ()
  {
    initMembers();
    mDeviceId = pelvabex.apps.common.ApplicationKeyBase.getDeviceId();
  }

  /// <summary>
  /// The id is a random int stored as its decimal string.
  /// </summary>
  public static void resetInstallationId ()
  {
    java.util.RandomJava rnd = new java.util.RandomJava();
    int id = rnd.nextInt();
    PropertyManagerMe.getInstance().setProperty(PROPERTY_INSTALLATION_ID, java.lang.IntegerJava.ToString(id));
  }

  /// <summary>
  /// A stored value of 0 counts as unset, so the first call creates and persists an id.
  /// </summary>
  public static int getInstallationId ()
  {
    int id = PropertyManagerMe.getInstance().getPropertyInt(PROPERTY_INSTALLATION_ID);
    if (id == 0)
    {
      resetInstallationId();
      return PropertyManagerMe.getInstance().getPropertyInt(PROPERTY_INSTALLATION_ID);
    }
    return id;
  }

  /// <summary>
  /// Returns "" when the resource is absent or reading it throws. Otherwise the result is the first
  /// line only.
  /// </summary>
  public static string getApplicationId ()
  {
    java.io.InputStream istr = System.TypeEx.getResourceAsStream(System.ObjectEx.getClass(new object()), "/patch.txt");
    if ((object)istr == null)
    {
      return "";
    }
    try
    {
      BufferedReader2 br = new BufferedReader2(istr);
      string s = br.readLine();
      br.close();
      return s;
    }
    catch (System.Exception)
    {
    }
    return "";
  }

  private void initMembers ()
  {
    mPropertyNames = new string[]{"microedition.platform"};
  }

  /// <summary>
  /// The order of entries is fixed: device id in hex, the two zero restrictions, application id,
  /// build properties, then platform properties.
  /// </summary>
  public virtual void save (java.io.OutputStreamWriter osw, string sep)
  {
    osw.write("deviceid=");
    osw.write(StringHelper.bytes2hex(mDeviceId));
    osw.write(sep);
    osw.write("restriction_max_map_width=");
    osw.write(""+0);
    osw.write(sep);
    osw.write("restriction_max_map_height=");
    osw.write(""+0);
    osw.write(sep);
    osw.write("applicationid=");
    osw.write(getApplicationId());
    osw.write(sep);
    
    osw.write(BuildInfo.getInfoProperties(sep));
    
    try
    {
      for (int i = 0; i < mPropertyNames.Length; i++)
      {
        string name = mPropertyNames[i];
        string value = onyx.platform.Platform.getProperty(name);
        osw.write(name+"="+value+sep);
      }
    }
    catch (System.Exception t)
    {
      throw t;
    }
  }

  public static string getNavbrInfoString ()
  {
    return getNavbrInfoString("@");
  }

  /// <summary>
  /// The writer is flushed before toByteArray so that buffered characters reach the byte stream.
  /// </summary>
  public static string getNavbrInfoString (string sep)
  {
    java.io.ByteArrayOutputStream baos = new java.io.ByteArrayOutputStream();
    java.io.OutputStreamWriter osw = new java.io.OutputStreamWriter(baos);
    NavBrowserInfoPublisher nbip = new NavBrowserInfoPublisher();
    nbip.save(osw, sep);
    osw.flush();
    return java.lang.StringJava.createString(baos.toByteArray());
  }

  public virtual void save ()
  {
    NavBrowserInfoPublisher This = this;
    string jarpath = Application.getInstance().getDirectory("app");
    string fname = jarpath + "navbr.info";
    // The file name is the directory string joined directly with "navbr.info", with no separator
    // added.
    new InfoFileIo(fname, 3, This).process();
  }

  public static void requestPublishInfo ()
  {
    NavBrowserInfoPublisher nbip = new NavBrowserInfoPublisher();
    nbip.save();
  }

  public class InfoFileIo : FileIo {
    private NavBrowserInfoPublisher mPublisher;

    public InfoFileIo (string fileName, int mode, NavBrowserInfoPublisher publisher) : base(fileName, mode)
    {
      mPublisher = publisher;
    }

    /// <summary>
    /// The version property is set only after the write and flush have completed without throwing.
    /// </summary>
    public override void process (java.io.InputStream istream, java.io.OutputStream ostream, object context)
    {
      java.io.OutputStreamWriter osw = new java.io.OutputStreamWriter(ostream);
      mPublisher.save(osw, "\n");
      osw.flush();
      PropertyManagerMe.getInstance().setProperty(PROPERTY_NAVBR_INFO_VERSION, java.lang.IntegerJava.ToString(NAVBR_INFO_VERSION));
    }
  }
}
}
