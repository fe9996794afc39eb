/*
 * Builds a single IOverlaySource from overlay files, opening each with OverlayReaderFactory
 * without coordinate conversion.
 */
namespace pelvabex.map.overlay;

using pelvabex.lang;
using pelvabex.location;
using pelvabex.map.overlay.importexport;
using pelvabex.util;

using System;

// Create an overlay source from one or more overlay source files..
public class OverlaySourceFactory : java.lang.ObjectJava {
  public static IOverlaySource createOverlaySource(string[] files) {
    VectorNS<IOverlaySource> readerList = new VectorNS<IOverlaySource>();
    VectorNS<IOverlayReader> inMemoryLayerList = new VectorNS<IOverlayReader>();
    foreach (string file in files) {
      IOverlayReader reader = OverlayReaderFactory.createOverlayReader(file, ICoordinateConverterImpl.NoCoordinateConversion);
      if (reader == null) {
        // A file without a reader aborts the whole call, with the file name in the message.
        throw new Exception("Creating overlay reader for file \"" + file + "\" failed!");
      }

      // Readers that already are sources are kept as they are; all other readers are bundled into
      // one InMemoryOverlaySource.
      if (reader is IOverlaySource) {
        readerList.addElement((IOverlaySource)reader);
      } else {
        inMemoryLayerList.addElement(reader);
      }
    }
    if (inMemoryLayerList.size() > 0) {
      readerList.addElement(new InMemoryOverlaySource(inMemoryLayerList.toArray(new IOverlayReader [inMemoryLayerList.size()])));
    }

    // Exactly one source is accepted. Two plain reader files give one in-memory source and
    // succeed, while one source file plus one plain file give two sources and throw, as does an
    // empty files array.
    if (readerList.size() == 1) {
      return readerList.elementAt(0);
    }
    else {
      throw new Exception("Multi overlay sources need to be implemented!");
    }
  }
} // end public class OverlaySourceFactory
