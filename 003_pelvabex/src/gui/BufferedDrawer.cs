/*
 * Renders a component once into off-screen images and then copies the cached image on later draws.
 * Subclasses supply the real drawing through the abstract draw(x, y, selected, graphics). The
 * buffered draw calls it at origin 0,0 to fill a normal image and, when UseSelectedImage is set, a
 * selected image. drawChecked drops the cache whenever the caller's change-watcher differs from
 * the stored one, so callers pass a value that changes with the content.
 */
namespace pelvabex.gui {
    using System;
    using java.lang;
    using javax.microedition.lcdui;

    public abstract class BufferedDrawer : ObjectJava {
        public object ChangeWatcher;

        public Image BufferedImageNormal;

        public Image BufferedImageSelected;

        /// <summary>
        /// This is a static switch shared by every drawer. When it is false, draw paints straight
        /// onto the target graphics each time, and cached images are neither built nor used.
        /// </summary>
        public static bool DrawBuffered = true;

        public bool UseSelectedImage;

        public BufferedDrawer(bool useSelectedImage) {
            this.UseSelectedImage = useSelectedImage;
        }

        public virtual void reset() {
            this.BufferedImageNormal = null;
            this.BufferedImageSelected = null;
        }

        public virtual void drawChecked(object changeWatcher, bool selected,
                Graphics graphics, int x, int y, int width, int height) {
            // A null stored watcher or a null argument always counts as a change, so passing null
            // rebuilds the images on every call.
            if ((this.ChangeWatcher == null) || 
                    (changeWatcher == null) || 
                    !this.ChangeWatcher.Equals(changeWatcher)) {
                this.reset();
                this.ChangeWatcher = changeWatcher;
            }
            this.draw(selected, graphics, x, y, width, height);
        }

        public virtual void draw(bool selected, Graphics graphics, int x, int y, int width, int height) {
            try {
                if (!BufferedDrawer.DrawBuffered) {
                    this.draw(x, y, selected, graphics);
                    return;
                }
                Image normalImg = BufferedImageNormal;
                Image selectedImg = BufferedImageSelected;
                // The cache is rebuilt only when the normal image is missing. Its size comes from
                // that call's width and height, and later calls with other sizes keep using it
                // until reset.
                if (normalImg == null) {
                    normalImg = Image.createImage(width, height);
                    this.draw(0, 0, false, normalImg.getGraphics());
                    if (UseSelectedImage) {
                        selectedImg = Image.createImage(width, height);
                        this.draw(0, 0, true, selectedImg.getGraphics());
                    }
                    // Both fields are assigned only after the images are drawn, so a failure
                    // part-way leaves the cache empty rather than half built.
                    this.BufferedImageNormal = normalImg;
                    this.BufferedImageSelected = selectedImg;
                }
                // A selected draw falls back to the normal image when no selected image was built.
                if (selected && (selectedImg != null)) {
                    graphics.drawImage(selectedImg, x, y, Graphics.TOP | Graphics.LEFT);
                } else {
                    graphics.drawImage(normalImg, x, y, Graphics.TOP | Graphics.LEFT);
                }
            } catch (System.Exception) {
                // On any failure the cache is cleared and nothing is drawn for this call; the next
                // call tries to rebuild it.
                BufferedImageNormal = null;
                BufferedImageSelected = null;
            }
        }

        public abstract void draw(int x, int y, bool selected, Graphics graphics);
    }
}
