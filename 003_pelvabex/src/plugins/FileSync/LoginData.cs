/*
 * Holds a username and password and stores them through the shared PropertyManagerMe as one
 * multi-valued property under PropLoginData. save writes both fields as a two-element list, and
 * load reads that list back into a new instance.
 */
namespace pelvabex.plugins.FileSync
{
    using pelvabex.util;

    using java.lang;

public class LoginData : ObjectJava
{
    public const string PropLoginData = "prop.logindata";
    public string mUsername;
    public string mPassword;

    public LoginData(string username, string password)
    {
        mUsername = username;
        mPassword = password;
    }

    public virtual string getUsername()
    {
        return mUsername;
    }

    public virtual string getPassword()
    {
        return mPassword;
    }

    /// <summary>
    /// Both fields must be non-empty. Either check fails on null or "" as
    /// StringHelper.isNullOrEmpty decides.
    /// </summary>
    public virtual bool isValid()
    {

        if (StringHelper.isNullOrEmpty(getUsername()))
        {
            return false;
        }
        if (StringHelper.isNullOrEmpty(getPassword()))
        {
            return false;
        }

        return true;
    }

    public static LoginData load()
    {
        // getPropertyMulti returns null when the property is missing or empty; otherwise it
        // returns the ';'-separated parts.
        string[] multi = PropertyManagerMe.getInstance().getPropertyMulti(PropLoginData);

        // Fewer than two parts counts as no stored login and yields null. A third or later part is
        // ignored.
        if (multi != null && multi.Length >= 2)
        {
            return new LoginData(multi[0], multi[1]);
        }
        else
        {
            return null;
        }
    }

    public static void save(LoginData loginData)
    {
        // loginData must be non-null because its fields are read directly. The pair is written as
        // "username;password" by setPropertyMulti.
        PropertyManagerMe.getInstance().setPropertyMulti(LoginData.PropLoginData, new string[] { loginData.mUsername, loginData.mPassword });
    }

}
}
