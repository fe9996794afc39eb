using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Path = System.IO.Path;
using javax.microedition.midlet;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.map;

namespace Tests.Map
{
    /// <summary>
    /// Makes a small map tree under JAVAME_ROOT/files/root1: an atlas "TestAtlas" of three zoom
    /// levels (z0 512x512 px in 2x2 tiles of 256, z1 and z2 one tile each) over
    /// lat 47.00..47.01, lon 11.000..11.015, a single map "Other" east of it (lon 11.015..11.030),
    /// and an overlays folder. Tile (c, r) of z0 is painted in TileColors[r * 2 + c].
    /// </summary>
    public class MapFixture : IDisposable
    {
        public static readonly Color[] TileColors = { Color.FromArgb(200, 40, 40), Color.FromArgb(40, 200, 40), Color.FromArgb(200, 200, 40), Color.FromArgb(200, 40, 200) };

        public readonly string Root = Path.Combine(Path.GetTempPath(), "map-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string Files;
        public readonly TestApp App;

        public MapFixture()
        {
            Files = Path.Combine(Root, "files", "root1");
            Environment.SetEnvironmentVariable("JAVAME_ROOT", Root);
            string maps = Path.Combine(Files, "maps");
            writeMap(Path.Combine(maps, "TestAtlas", "z0"), "z0", 512, 512, 11.0, 11.015, 2, 2);
            writeMap(Path.Combine(maps, "TestAtlas", "z1"), "z1", 256, 256, 11.0, 11.015, 1, 1);
            writeMap(Path.Combine(maps, "TestAtlas", "z2"), "z2", 256, 256, 11.0, 11.015, 1, 1);
            File.WriteAllText(Path.Combine(maps, "TestAtlas", "atlas.mf"),
                "Version=3\nType=2\nMapNickName=TestAtlas\nMapIcon=l_map.png\n" +
                "mapName0=z0\nmapType0=1:25000\nmapName1=z1\nmapType1=1:50000\nmapName2=z2\nmapType2=1:100000\n");
            writeMap(Path.Combine(maps, "Other"), "Other", 256, 256, 11.015, 11.030, 1, 1);
            Directory.CreateDirectory(Path.Combine(Files, "overlays"));
            App = new TestApp();
            Application.setInstance(App);
            // the screen size and the view centre that the map components share
            MapComponentAdapter.init(200, 200, null);
        }

        public void Dispose()
        {
            TiledMapPostprocessorManager.initStatic();
            MapComponentAdapter.initStatic();
            Application.setInstance(null);
            Environment.SetEnvironmentVariable("JAVAME_ROOT", null);
            try { Directory.Delete(Root, true); } catch (Exception) { }
        }

        /// <summary>A version 3 manifest (default projection) and its JPEG tiles map_c_r.npg.</summary>
        internal static void writeMap(string dir, string name, int w, int h, double lon0, double lon1, int cols, int rows)
        {
            Directory.CreateDirectory(Path.Combine(dir, "tiles"));
            string refs = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "0,0,47.01,{0},{2},0,47.01,{1},{2},{3},47.0,{1}", lon0, lon1, w, h);
            File.WriteAllText(Path.Combine(dir, "map.mf"),
                "Version=3\nType=1\nMapNickName=" + name + "\nMapIcon=l_map.png\nMapWidth=" + w + "\nMapHeight=" + h +
                "\nRefSection0=" + refs + "\nMapName=" + name + "\nMapPrefix=T\nMapPath=tiles\nTiledColumns=" + cols +
                "\nTiledRows=" + rows + "\nTiledWidth=" + (w / cols) + "\nTiledHeight=" + (h / rows) + "\n");
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    using (Bitmap b = new Bitmap(w / cols, h / rows))
                    {
                        using (Graphics g = Graphics.FromImage(b))
                        {
                            g.Clear(TileColors[(r * 2 + c) % TileColors.Length]);
                        }
                        b.Save(Path.Combine(dir, "tiles", "map_" + c + "_" + r + ".npg"), ImageFormat.Jpeg);
                    }
                }
            }
        }

        /// <summary>
        /// A .pk package as the program reads it: the count, each entry's name, offset and size,
        /// then the entries' bytes.
        /// </summary>
        internal static void writePackage(string file, string[] names, byte[][] data)
        {
            var bytes = new java.io.ByteArrayOutputStream();
            var pk = new java.io.DataOutputStream(bytes);
            int offset = 4;
            foreach (string n in names)
                offset += 2 + n.Length + 8;
            pk.writeInt(names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                pk.writeUTF(names[i]);
                pk.writeInt(offset);
                pk.writeInt(data[i].Length);
                offset += data[i].Length;
            }
            foreach (byte[] d in data)
                pk.write(d, 0, d.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, bytes.toByteArray());
        }

        /// <summary>
        /// The net package net.pk of the net cache under files/root1/pelvabex (or files/root1 for
        /// MapFixture's tree) with one net atlas per name, each of one level "0" that writeMap
        /// makes (MapPath=tiles) over lat 47.00..47.01 and the longitudes given.
        /// </summary>
        internal static void writeNetAtlases(string netDir, string scratch, double lon0, double lon1, int cols, params string[] atlases)
        {
            var names = new System.Collections.Generic.List<string> { "@files" };
            var data = new System.Collections.Generic.List<byte[]> { null };
            string list = "";
            foreach (string a in atlases)
            {
                writeMap(Path.Combine(scratch, a), a + "0", 256 * cols, 256, lon0, lon1, cols, 1);
                names.Add("maps/" + a + "/atlas.mf");
                data.Add(System.Text.Encoding.ASCII.GetBytes("Version=3\nMapNickName=" + a + "\nMapIcon=l_map.png\nmapName0=0\nmapType0=1:25000\n"));
                names.Add("maps/" + a + "/0/map.mf");
                data.Add(File.ReadAllBytes(Path.Combine(scratch, a, "map.mf")));
                list += "/maps/" + a + "/atlas.mf\n/maps/" + a + "/0/map.mf\n";
            }
            data[0] = System.Text.Encoding.ASCII.GetBytes((names.Count - 1) + "\n" + list);
            writePackage(Path.Combine(netDir, "net.pk"), names.ToArray(), data.ToArray());
        }

        public MapAtlas findAtlas()
        {
            MapDescriptorBase[] maps = MapAtlas.getMaps(MapDescriptorBase.TYPE_ATLAS);
            Assert(maps.Length == 1 && maps[0] is MapAtlas, "one atlas expected");
            return (MapAtlas)maps[0];
        }

        private static void Assert(bool ok, string what)
        {
            if (!ok) throw new Exception(what);
        }

        /// <summary>ARGB of a pixel of a Java ME image.</summary>
        public static int pixel(javax.microedition.lcdui.Image img, int x, int y)
        {
            int[] px = new int[1];
            img.getRGB(px, 0, 1, x, y, 1, 1);
            return px[0];
        }

        /// <summary>Colours compared per channel with a tolerance for JPEG.</summary>
        public static bool near(int argb, Color c)
        {
            int r = (argb >> 16) & 0xff, g = (argb >> 8) & 0xff, b = argb & 0xff;
            return Math.Abs(r - c.R) < 40 && Math.Abs(g - c.G) < 40 && Math.Abs(b - c.B) < 40;
        }
    }

    /// <summary>The application as far as the map classes ask it: its folders under file:///root1/.</summary>
    public class TestApp : IApplication
    {
        private readonly java.util.Vector mListeners = new java.util.Vector();
        public java.util.Vector getApplicationListeners() { return mListeners; }
        public string getDirectory(string dirKey) { return "file:///root1/" + (dirKey == Application.DIR_ATLAS ? Application.DIR_MAPS : dirKey) + "/"; }
        public string getPathNoRoot(string path) { return path; }
        public string getMidletProperty(string key) { return null; }
        public MIDlet getMidlet() { return null; }
        public ITrack getTrack() { return null; }
        public IMap getMap() { return null; }
        public IProvider getProvider() { return null; }
        public IPoi getPois() { return null; }
        public IGui getGui() { return null; }
        public IinfoPane getInfoPane() { return null; }
        public IMenu getTrackMenu() { return null; }
        public IMenu getSearchMenu() { return null; }
        public IMenu getWpMenu() { return null; }
        public IMenu getPropertyMenu() { return null; }
        public IAppCommandManager getAppCommandManager() { return null; }
        public Component findComponent(string name) { return null; }
        public bool openMap(MapDescriptorBase desc, Coordinate point, IMapLayerImpl.EMapType type) { return false; }
        public void closeMap() { }
        public void reloadNetMapsGui(bool f) { }
        public void openGPS() { }
        public void closeGPS() { }
        public bool hasGPS() { return false; }
        public bool hasGPSPos() { return false; }
        public void exitApplication(bool store) { }
        public int getPluginSupport() { return 0; }
    }

    /// <summary>The map's host: repaints are not needed in the tests.</summary>
    public class TestHost : IMapComponentHost
    {
        public void repaintMap() { }
        public void setProgressTicker(string text) { }
    }
}
