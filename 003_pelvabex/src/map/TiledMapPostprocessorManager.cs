/*
 * Keeps one shared, lazily created manager that hands map tiles to at most one postprocessor. That
 * postprocessor is built from a list of overlay file names. On construction the list is read back
 * from the property store, and openOverlayFiles both applies a new list and saves it. Relative
 * names are resolved against the application's overlays directory before an
 * OverlayTiledMapPostprocessor is built from them.
 */
using System;

using java.lang;

using pelvabex.apps.common;
using pelvabex.io;

namespace pelvabex.map
{
    public class TiledMapPostprocessorManager : java.lang.ObjectJava, ITiledMapPostprocessor
    {
        #region TiledMapPostprocessorManager singleton
        public const string PropOpenedOverlayFiles = "prop.overlayfiles";
        public static TiledMapPostprocessorManager mInstance;
        /// <summary>
        /// The instance is built on the first call, and its constructor restores the saved overlay
        /// list.
        /// </summary>
        public static TiledMapPostprocessorManager getInstance()
        {
            if (mInstance == null)
            {
                mInstance = new TiledMapPostprocessorManager();
            }
            return mInstance;
        }
        /// <summary>
        /// Clearing the instance makes the next getInstance build a new one and read the saved list
        /// again.
        /// </summary>
        public static void initStatic()
        {
            mInstance = null;
        }
        #endregion

        #region ITiledMapPostprocessor
        public virtual bool isPostProcessorSet()
        {
            return !(mTiledMapPostprocessor == null);
        }
        /// <summary>
        /// The tile passed in is the one returned, so with no processor set it passes through
        /// untouched.
        /// </summary>
        public virtual javax.microedition.lcdui.Image postProcess(IMapDescriptor mapDesc, float scaleFactor, int col, int row, javax.microedition.lcdui.Image mapTile)
        {
            if (mTiledMapPostprocessor != null)
            {
                mTiledMapPostprocessor.postProcess(mapDesc, scaleFactor, col, row, mapTile);
            }
            return mapTile;
        }
        #endregion

        #region get/set
        public ITiledMapPostprocessor mTiledMapPostprocessor;
        public virtual void setTiledMapPostprocessor(ITiledMapPostprocessor processor)
        {
            mTiledMapPostprocessor = processor;
        }

        internal TiledMapPostprocessorManager()
        {
            try
            {
                // A failure while reading or opening the saved list is only logged, which leaves a
                // manager with no postprocessor.
                openOverlayFilesInternal(pelvabex.util.PropertyManagerMe.getInstance().getPropertyMulti(PropOpenedOverlayFiles));
            }
            catch (System.Exception e)
            {
                pelvabex.util.Log.logErrorNoUi("#TiledMapPostprocessorManager()", e);
            }
        }
        #endregion

        public string[] mOpenedOverlayFiles;
        public virtual string[] getOpenedOverlayFiles()
        {
            return mOpenedOverlayFiles;
        }

        public virtual void openOverlayFiles(string[] overlayFiles)
        {
            openOverlayFilesInternal(overlayFiles);
            // The list is applied first and then saved, so it is restored the next time the
            // manager is constructed.
            pelvabex.util.PropertyManagerMe.getInstance().setPropertyMulti(PropOpenedOverlayFiles, overlayFiles);
        }
        /// <summary>
        /// open relativ files from overlay-dir
        /// </summary>
        /// <param name="overlayFiles"></param>
 		public virtual void openOverlayFilesInternal(string[] overlayFiles)
 		{
 			mOpenedOverlayFiles = overlayFiles;
			// The processor is cleared before the empty check, so a null or empty list leaves
			// tiles unprocessed.
			setTiledMapPostprocessor(null);
            if (overlayFiles == null || overlayFiles.Length == 0)
            {
				return;
            }

            pelvabex.map.overlay.OverlayTiledMapPostprocessor tiledMapPostprocessor = new pelvabex.map.overlay.OverlayTiledMapPostprocessor(requestMakePathesAbsolute(overlayFiles));
            setTiledMapPostprocessor(tiledMapPostprocessor);
		}
		/// <summary>
		/// transforms relative pathes to absolute
		/// </summary>
		/// <param name="files"></param>
		/// <returns></returns>
		public static string[] requestMakePathesAbsolute(string[] files)
		{
			// files must not be null; openOverlayFilesInternal only calls this after its null and
			// empty check.
			string[] res = new string[files.Length];
			string basedir = Application.getInstance().getDirectory("overlays");
			for (int i=0;i<files.Length;i++)
			{
				string file = files[i];
				// Names starting with file: are kept as given; a name such as a.ovl is combined
				// with the overlays directory.
				if(!StringEx.startsWith(file, (string)"file:"))
				{
					res[i] = FileIo.combinePath(basedir, file);
				}
				else
				{
					res[i] = file; //file is already absolute
				}
			}
			return res;
		}
   }
}
