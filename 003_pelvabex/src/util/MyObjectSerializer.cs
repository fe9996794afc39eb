/*
 * Converts IMySerialize objects to text of the form "className" + mSeperator + obj.ToString(), and
 * back again. When reading back, the class name picks the type. The name
 * "pelvabex.bluetooth.BtReaderMe" is mapped to BtGpsReader; any other name is instantiated by
 * reflection through its no-argument constructor. The rest of the text is then handed to
 * fromString. createObject applies the same mapping without loading any state.
 */
namespace pelvabex.util
{
    using System;

    using pelvabex.bluetooth;
    using pelvabex.lang;

    using java.io;
    using java.lang;
    using java.util;

    using Class = java.lang.Class;

public class MyObjectSerializer : ObjectJava
{
    public const char mSeperator = (char)64;

    //	-------------------------------------------------------------------------------
    public static string doObject2String(IMySerialize obj)
    {
        return (TypeEx.getName(ObjectEx.getClass(obj)) + mSeperator + obj.ToString());
    }

    //	-------------------------------------------------------------------------------
    public static IMySerialize doString2Object(string str)
    {
        if (str == null)
        {
            throw new RuntimeException("MyObjectSerializer.doString2Object(null) No String passed!");
        }

        // Input that does not split into exactly two parts throws before any object is created.
        string[] splitted = StringHelper.split2(str, mSeperator);
        if (splitted.Length != 2)
        {
            throw new RuntimeException("Invalid string representation, " + str);
        }

        IMySerialize tmp = null;
        try
        {
            if (splitted[0].Equals("pelvabex.bluetooth.BtReaderMe"))
            {
                tmp = new BtGpsReader();
            }
            else
            {
                Class class_ = Class.forName(splitted[0]);

                tmp = (IMySerialize)class_.newInstance();
            }

            tmp.fromString(splitted[1]);

        }
        catch (Exception ex)
        {
            throw new RuntimeException(ex.ToString());
        }

        return tmp;
    }

    public static IMySerialize createObject(string class_name)
    {
        if (class_name.Equals("pelvabex.bluetooth.BtReaderMe"))
        {
            return new BtGpsReader();
        }
        else
        {
            return createObjectClassloader(class_name);
        }
    }

    /// <summary>
    /// Exceptions from Class.forName, newInstance or the cast pass through unwrapped here.
    /// </summary>
    public static IMySerialize createObjectClassloader(string class_name)
    {
        Class class_ = Class.forName(class_name);
        IMySerialize tmp = (IMySerialize)class_.newInstance();
        return tmp;
    }
}
}
