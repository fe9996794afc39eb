namespace pelvabex.map;


/// <summary>
/// Has no members of its own.
/// </summary>
public class Zoom : java.lang.ObjectJava {
} // end public class Zoom {
