/*
 * Fixed set of three routing modes, each holding a display name from the string table. The
 * internal constructor keeps new instances inside the assembly, and AllRoutingModes lists them in
 * the order Foot, Bike, Car.
 */
using java.lang;

using pelvabex.lang;

namespace pelvabex.track
{
public class RoutingMode : ObjectJava
{
public static RoutingMode Foot = new RoutingMode(StringTable.mRoutingModeName_Foot);
public static RoutingMode Bike = new RoutingMode(StringTable.mRoutingModeName_Bike);
public static RoutingMode Car = new RoutingMode(StringTable.mRoutingModeName_Car);

public static RoutingMode[] AllRoutingModes = { Foot, Bike, Car };

public string mName;

internal RoutingMode(string name)
{
mName = name;
}

public virtual string getName()
{
return mName;
}

public override string ToString()
{
return getName();
}
}
}
