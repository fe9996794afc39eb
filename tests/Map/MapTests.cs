/*
 * Exercises the program's map classes on the temporary map tree that MapFixture writes. The tests
 * cover atlas listing and lookup by coordinate, zoom steps, drawing tiles and .ovl overlays,
 * clustered overlay search, and net atlases read from a net package. They also cover grouping maps
 * into a tree, the group dialog, the zoom licence and reading a shapefile point with its dBase
 * row. Each test gets a fresh fixture, and Dispose resets the static managers and deletes the
 * tree. One test, on the scaling graphics adapter, uses no map data.
 */
using System;
using System.Drawing;
using System.IO;
using pelvabex.apps.common;
using pelvabex.location;
using pelvabex.map;
using Xunit;

namespace Tests.Map
{
    /// <summary>
    /// Atlases, tiles, overlays and the zoom licence through the program's map classes, on the
    /// map tree that MapFixture writes.
    /// </summary>
    public class MapTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts on its own tree and its
        /// own JAVAME_ROOT.
        /// </summary>
        private readonly MapFixture mFix = new MapFixture();

        public void Dispose()
        {
            mFix.Dispose();
        }

        [Fact]
        public void AWideIconOnAScaledMapIsShiftedByItsOwnCentre()
        {
            javax.microedition.lcdui.Image icon = javax.microedition.lcdui.Image.createImage(10, 2);
            javax.microedition.lcdui.Graphics ig = icon.getGraphics();
            ig.setColor(0xFF0000);
            ig.fillRect(0, 0, 10, 2);
            javax.microedition.lcdui.Image target = javax.microedition.lcdui.Image.createImage(40, 40);
            onyx.microedition.lcdui.GraphicsScaleAdapter adapter = new onyx.microedition.lcdui.GraphicsScaleAdapter();
            adapter.ScaleFactor = 2f;
            adapter.setTargetGraphics(target.getGraphics());
            // centre (5, 1) scaled by 2 moves the icon to (5, 1)
            adapter.drawImage(icon, 0, 0, javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT);
            // A one-pixel buffer with a scan length of 1 reads only the pixel at (5, 1).
            int[] px = new int[1];
            target.getRGB(px, 0, 1, 5, 1, 1, 1);
            // getRGB returns ARGB, so the mask drops alpha before comparing with pure red.
            Assert.Equal(0xFF0000, px[0] & 0xFFFFFF);
        }

        [Fact]
        public void AtlasListsLevelsAndFindsMapsByCoordinate()
        {
            // OR-ing the two type flags asks for plain maps and atlases together.
            MapDescriptorBase[] all = MapAtlas.getMaps(MapDescriptorBase.TYPE_MAP | MapDescriptorBase.TYPE_ATLAS);
            // the atlas and the single map; the atlas levels are not listed alone
            Assert.Equal(2, all.Length);
            MapAtlas atlas = mFix.findAtlas();
            Assert.Equal("TestAtlas", atlas.getName());
            // The three levels come from mapName0..mapName2 in atlas.mf, in that order.
            Assert.Equal(3, atlas.size());
            MapReference[] refs = atlas.getMapReferences();
            Assert.Equal("1:25000", refs[0].mMapType);
            Assert.Equal("z2", atlas.getMapDescriptor(2).mMapNickName);
            Assert.Equal(2, atlas.getMapDescriptor(2).mMapZoomIndex);

            // Longitude 11.007 lies in the atlas span 11.000..11.015, and 11.022 lies in Other's
            // span 11.015..11.030.
            Coordinate inAtlas = new Coordinate(47.005, 11.007, 0f);
            Coordinate inOther = new Coordinate(47.005, 11.022, 0f);
            MapDescriptorBase[] hits = MapAtlas.filterMaps(all, inAtlas);
            Assert.Single(hits);
            Assert.Equal(atlas, hits[0]);
            Assert.Equal(0, atlas.containsLocationIdx(inAtlas));
            Assert.Equal(-1, atlas.containsLocationIdx(inOther));

            // zoom steps stop at the levels' ends
            atlas.setCurrentMapIdx(999999);
            // The out-of-range index is clamped to the last level, 2. From there a step up fails,
            // and a step down reaches level 1, whose mapType1 is 1:50000.
            Assert.Equal(2, atlas.getCurrentMapIdx());
            Assert.False(atlas.incCurrentMapIndex(1));
            Assert.True(atlas.incCurrentMapIndex(-1));
            Assert.Equal("1:50000", atlas.getCurrentMapName());

            // leaving the atlas eastwards: the next map is the single map there
            MapDescriptorBase next = MapAtlas.findNextMap(atlas.getMapDescriptor(0), inOther, all);
            Assert.NotNull(next);
            Assert.Equal("Other", next.getName());
            // Latitude 48.0 is north of every map, since all of them end at 47.01, so there is no
            // next map.
            Assert.Null(MapAtlas.findNextMap(atlas.getMapDescriptor(0), new Coordinate(48.0, 11.0, 0f), all));
        }

        [Fact]
        public void MapDrawsTheTilesAroundThePosition()
        {
            MapAtlas atlas = mFix.findAtlas();
            MapDescriptor z0 = atlas.getMapDescriptor(0);
            pelvabex.map.Map map = new pelvabex.map.Map(new TestHost(), z0, null);
            map.setAnimationMode(true);
            // tiles are read at once, so the views hold their images when drawn
            map.setBlockingMode(true);
            // the 200x200 view centred on the corner of the four tiles of z0
            map.setLocation(256, 256);
            // The view exists once a location has been set on the map.
            Assert.True(map.hasMapView());
            javax.microedition.lcdui.Image img = javax.microedition.lcdui.Image.createImage(200, 200);
            map.draw(img.getGraphics());
            // With the 200x200 view centred on map pixel (256, 256), view pixel (20, 20) is map
            // (176, 176), which falls in tile (0, 0) and so TileColors[0]. View (180, 20) is map
            // (336, 176), which is tile c=1, r=0 and colour index 1. The lower two checks follow
            // the same rule and give indices 2 and 3.
            Assert.True(MapFixture.near(MapFixture.pixel(img, 20, 20), MapFixture.TileColors[0]));
            Assert.True(MapFixture.near(MapFixture.pixel(img, 180, 20), MapFixture.TileColors[1]));
            Assert.True(MapFixture.near(MapFixture.pixel(img, 20, 180), MapFixture.TileColors[2]));
            Assert.True(MapFixture.near(MapFixture.pixel(img, 180, 180), MapFixture.TileColors[3]));
        }

        [Fact]
        public void OvlOverlayIsDrawnIntoTheTile()
        {
            // a blue line (Col 3) west to east through the upper left tile of z0, 128 px down
            string ovl = Path.Combine(mFix.Files, "overlays", "line.ovl");
            // The end points at 10.999 and 11.016 lie just outside the atlas span 11.000..11.015,
            // so the line crosses the full width of z0.
            File.WriteAllText(ovl, "[Symbol 1]\nTyp=3\nGroup=1\nCol=3\nZoom=1\nSize=103\nArt=1\nPunkte=2\n" +
                "XKoord0=10.999\nYKoord0=47.0075\nXKoord1=11.016\nYKoord1=47.0075\n[Overlay]\nSymbols=1\n");
            // Resets the manager's static state so that only this overlay file is open; Dispose
            // resets it again afterwards.
            TiledMapPostprocessorManager.initStatic();
            TiledMapPostprocessorManager.getInstance().openOverlayFilesInternal(new string[] { "file:///root1/overlays/line.ovl" });

            MapDescriptor z0 = mFix.findAtlas().getMapDescriptor(0);
            TiledMap tiles = new TiledMap(256, 256, true, false, z0);
            javax.microedition.lcdui.Image tile = tiles.getTile(0, 0);
            Assert.NotNull(tile);
            // Longitude 11.005 is 0.005 of the 0.015-degree width, so x is about 512 / 3 ≈ 171,
            // with y at 128. The point therefore lies inside tile (0, 0), which covers pixels
            // 0..255.
            int[] xy = z0.toXyPoint(new Coordinate(47.0075, 11.005, 0f));
            Assert.True(MapFixture.near(MapFixture.pixel(tile, xy[0], xy[1]), Color.Blue));
            // The same column at y 20 is far from the line and must keep the tile's own colour,
            // showing that only the line was drawn.
            Assert.True(MapFixture.near(MapFixture.pixel(tile, xy[0], 20), MapFixture.TileColors[0]));
        }

        [Fact]
        public void ALongOverlayLineIsFoundInEveryClusterItCrosses()
        {
            // one segment through five clusters of 0.01 degrees at level 0, from 11.0095 to 11.0494
            string ovl = Path.Combine(mFix.Files, "overlays", "long.ovl");
            File.WriteAllText(ovl, "[Symbol 1]\nTyp=3\nGroup=1\nCol=3\nZoom=1\nSize=103\nArt=1\nPunkte=2\n" +
                "XKoord0=11.0095\nYKoord0=47.005\nXKoord1=11.0494\nYKoord1=47.005\n[Overlay]\nSymbols=1\n");
            var source = new pelvabex.map.overlay.InMemoryOverlaySource(new[] {
                pelvabex.map.overlay.importexport.OverlayReaderFactory.createOverlayReader("file:///root1/overlays/long.ovl", null) });
            // The loop visits 11.005, 11.015, 11.025, 11.035 and 11.045, five centres. Each window
            // of ±0.001 lies inside a different 0.01-degree cluster, and the segment crosses all
            // of them.
            for (double lon = 11.005; lon < 11.05; lon += 0.01)
            {
                // The query window spans latitudes 47.004..47.006 around the line's 47.005, and
                // its first result must hold the line.
                Assert.NotNull(source.getOverlays(0, 47.004, 47.006, lon - 0.001, lon + 0.001)[0]);
            }
        }

        [Fact]
        public void NetAtlasOnThePhoneIsListedWithoutItsLevelsAlsoWhereTheNetIsNotAskedFor()
        {
            // the net package in the net cache: a net atlas and its one level
            MapFixture.writeNetAtlases(Path.Combine(mFix.Files, "net"), Path.Combine(mFix.Root, "net-src"), 11.0, 11.015, 1, "Net");
            // Resets the descriptors so the package just written is read; the finally block resets
            // them again so that later tests do not see it.
            NetMapDescriptors.initStatic();
            try
            {
                MapDescriptorBase[] all = MapAtlas.getMaps(MapDescriptorBase.TYPE_MAP | MapDescriptorBase.TYPE_ATLAS | MapDescriptorBase.TYPE_NET);
                Assert.Contains(all, m => m.getName() == "Net");
                // writeNetAtlases names the atlas's single level "Net0", and that level must not
                // appear as a map of its own.
                Assert.DoesNotContain(all, m => m.getName() == "Net0");
                // the map lists ask without the net flag (getMaps(3)); the package is on the phone
                Assert.Contains(MapAtlas.getMaps(MapDescriptorBase.TYPE_MAP | MapDescriptorBase.TYPE_ATLAS), m => m.getName() == "Net");
            }
            finally
            {
                NetMapDescriptors.initStatic();
            }
        }

        [Fact]
        public void GroupOfTwoMapsIsOneNodeOfTheMapTree()
        {
            MapDescriptorBase[] maps = MapAtlas.getMaps(MapDescriptorBase.TYPE_MAP | MapDescriptorBase.TYPE_ATLAS);
            var groups = new java.util.Hashtable<string, string>();
            groups.put("TestAtlas", "Online");
            groups.put("Other", "Online");
            // Both maps belong to the group "Online", so the root holds a single node with both
            // maps as its children.
            pelvabex.util.VectorNS<MapTreeNode> root = MapTreeNode.createSortedTree(groups, maps);
            Assert.Equal(1, root.size());
            Assert.Equal("Online", root.elementAt(0).mName);
            Assert.Equal(2, root.elementAt(0).mChilds.size());
        }

        [Fact]
        public void GroupDialogOkWithoutNameOrTickedGroupSetsNoGroup()
        {
            var groups = new pelvabex.util.VectorNS();
            groups.addElement("Online");
            var dialog = new GroupDialog(groups);
            // nothing typed and no group ticked
            dialog.commandAction(MapGroupDialog.CMD_OK, dialog);
            Assert.Null(dialog.mGroup);
            // Ticking entry 0 and pressing OK again must pass that entry's name to setGroup.
            dialog.mGroups.setSelectedIndex(0, true);
            dialog.commandAction(MapGroupDialog.CMD_OK, dialog);
            Assert.Equal("Online", dialog.mGroup);
        }

        /// <summary>
        /// Records the group passed to setGroup and turns hide into a no-op, so the dialog can be
        /// driven without a screen.
        /// </summary>
        private class GroupDialog : MapGroupDialog
        {
            public string mGroup;
            public GroupDialog(pelvabex.util.VectorNS groups) : base(groups) { }
            public override void hide() { }
            public override void setGroup(string group) { mGroup = group; }
        }

        [Fact]
        public void UnlicensedMapIsBlockedAboveZoomLevelOne()
        {
            MapAtlas atlas = mFix.findAtlas();
            Permissions.reset();
            // a map without content id needs the main licence for the levels above 1
            Assert.False(Permissions.getPERMISSION_isMapAnchorBlocked(atlas.getMapDescriptor(1), atlas.getMapDescriptor(1).mMapZoomIndex, 10, 10));
            Assert.True(Permissions.getPERMISSION_isMapAnchorBlocked(atlas.getMapDescriptor(2), atlas.getMapDescriptor(2).mMapZoomIndex, 10, 10));
        }

        [Fact]
        public void ShapefilePointWithABlankNumberFieldIsRead()
        {
            // one point record; its dBase row has the name "Hut" and the numeric field ELEV left blank
            var shp = new MemoryStream();
            var w = new BinaryWriter(shp);
            // Shapefile header, big-endian: file code 0x270a is 9994, then 20 unused bytes, then
            // the file length in 16-bit words. That length is 64, i.e. 128 bytes: a 100-byte
            // header, an 8-byte record header and 20 bytes of content.
            w.Write(new byte[] { 0, 0, 0x27, 0x0a }); w.Write(new byte[20]); w.Write(new byte[] { 0, 0, 0, 64 });
            // Little-endian fields: version 1000 and shape type 1 (point). Next comes the bounding
            // box, whose minimum and maximum are both the point. The 32 zero bytes fill the Z and
            // M ranges, which brings the header to 100 bytes.
            w.Write(1000); w.Write(1); w.Write(11.005); w.Write(47.005); w.Write(11.005); w.Write(47.005); w.Write(new byte[32]);
            // Record header, big-endian: record number 1 and a content length of 10 words. The
            // content is 20 bytes: the shape type, then x (longitude) and y (latitude).
            w.Write(new byte[] { 0, 0, 0, 1, 0, 0, 0, 10 }); w.Write(1); w.Write(11.005); w.Write(47.005);
            File.WriteAllBytes(Path.Combine(mFix.Files, "overlays", "huts.shp"), shp.ToArray());
            var dbf = new MemoryStream();
            w = new BinaryWriter(dbf);
            // dBase III header: version 3, three zero date bytes and a record count of 1. The
            // header length is 97, which is 32 bytes plus two 32-byte field descriptors plus the
            // terminator. The record length is 17: one deletion flag byte, 10 bytes for NAME and 6
            // for ELEV.
            w.Write((byte)3); w.Write(new byte[3]); w.Write(1); w.Write((short)97); w.Write((short)17); w.Write(new byte[20]);
            foreach (var f in new[] { Tuple.Create("NAME", 'C', 10), Tuple.Create("ELEV", 'N', 6) })
            {
                // Each field descriptor is 32 bytes: an 11-byte zero-padded name, the type byte, 4
                // reserved bytes, the length, a decimal count of 0 and 14 reserved bytes.
                byte[] name = new byte[11];
                System.Text.Encoding.ASCII.GetBytes(f.Item1).CopyTo(name, 0);
                w.Write(name); w.Write((byte)f.Item2); w.Write(new byte[4]); w.Write((byte)f.Item3); w.Write((byte)0); w.Write(new byte[14]);
            }
            // 0x0d ends the field descriptors.
            w.Write((byte)0x0d);
            // The single 17-byte record: a space as the not-deleted flag, "Hut" padded to 10
            // bytes, and six blanks for ELEV.
            w.Write(System.Text.Encoding.ASCII.GetBytes(" Hut             "));
            // 0x1a marks the end of the dBase file.
            w.Write((byte)0x1a);
            File.WriteAllBytes(Path.Combine(mFix.Files, "overlays", "huts.dbf"), dbf.ToArray());

            // By shapefile convention, huts.dbf beside huts.shp supplies the attribute row for
            // each shape.
            var reader = pelvabex.map.overlay.importexport.OverlayReaderFactory.createOverlayReader("file:///root1/overlays/huts.shp", null);
            pelvabex.map.overlay.AOverlay hut = reader.readNext();
            Assert.NotNull(hut);
            Assert.Contains("NAME: Hut", hut.mInfo);
            // The file holds one record, so a second read must return null.
            Assert.Null(reader.readNext());
        }
    }
}
