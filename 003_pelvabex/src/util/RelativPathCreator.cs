/*
 * Turns absolute paths into paths relative to a root by dropping a leading "file:" prefix with its
 * slashes, then cutting off as many characters as the stripped root has.
 */
namespace pelvabex.util;


using javax.microedition.lcdui;

using pelvabex.lang;

public class RelativPathCreator : java.lang.ObjectJava {
  public string mRootPath;
  public int mRootPathLength;

  public RelativPathCreator(string rootPath) {
    mRootPath = StringHelper.ensureSlashAtTheEnd(rootPath);
    string rootPathRemovePraefix = removeFileUrlPraefix(mRootPath);
    // The length is taken after stripping, so it lines up with the stripped absolute path in
    // getRelativePath.
    mRootPathLength = rootPathRemovePraefix.Length;
  }

  public virtual string getRootPath() {
    return mRootPath;
  }

  public virtual string getRelativePath(string absolutePath) {
    string absPathRp = removeFileUrlPraefix(absolutePath);
    // Assumes without checking that the path starts with the root; a shorter path makes Substring
    // throw.
    return absPathRp.Substring(mRootPathLength);
  }

  public static string removeFileUrlPraefix(string fileUrl) {
    string praefix = "file:";
    if (fileUrl.StartsWith(praefix)) {
      int praefixEnd = praefix.Length;
      int i = praefixEnd - 1;
      int len_m1 = (fileUrl.Length) - 1;
      for (; i < len_m1; i++) {
        if (fileUrl[i + 1] != '/') {
          break;
        }
      }
      if (i >= 0) {
        return fileUrl.Substring(i + 1);
      }
    }
    return fileUrl;
  }
} // end public class RelativPathCreator
