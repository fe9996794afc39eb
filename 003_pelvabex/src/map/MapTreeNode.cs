/*
 * Builds a one-level sorted tree of maps for display. Maps listed in the map-to-group table go
 * under a shared group node, and all other maps sit directly in the root list. Leaf nodes keep
 * their map and its index in the maps array as id. Group nodes get ids counted on from the array
 * length, so the two id ranges do not overlap.
 */
using java.lang;
using pelvabex.util;
using System;
using java.util;
using pelvabex.map;
namespace pelvabex.map
{
    public class MapTreeNode : ObjectJava
    {
        public int mId;
        public string mName;
        public VectorNS<MapTreeNode> mChilds;
        public MapDescriptorBase mMap;

        private void initMembers()
        {
            mId = -1;
            mChilds = new VectorNS<MapTreeNode>();
        }
        
        internal MapTreeNode(string groupname, int id)
        {
            initMembers();
            mId = id;
            mName = groupname;
        }
        
        internal MapTreeNode(MapDescriptorBase map, int idx)
        {
            initMembers();
            mId = idx;
            mMap = map;
            
            mName = map.getMapName();
        }
        
        /// <summary>
        /// Example: three maps A, B and C with the table {A:"G", B:"G"} give one group G with id 4
        /// holding A and B, plus C at the root. The root list and each group's children are then
        /// sorted.
        /// </summary>
        public static VectorNS<MapTreeNode> createSortedTree(Hashtable<string, string> mapname2mapgroupnameHash,
                MapDescriptorBase[] maps)
        {
            Hashtable<string, MapTreeNode> gr = createGroupNodes(mapname2mapgroupnameHash, maps.Length);
            VectorNS<MapTreeNode> root = new VectorNS<MapTreeNode>();

            for (int i = 0; i < maps.Length; i++)
            {
                MapDescriptorBase map = maps[i];
                string mapname = map.getMapName();
                
                MapTreeNode group = gr.get(mapname);
                if (group == null)
                {
                    // Knoten ohne Gruppierung anlegen
                    root.addElement(new MapTreeNode(map, i));
                }
                else
                {
                    group.mChilds.addElement(new MapTreeNode(map, i));
                }
            }
            
            // Every group reachable from the table is added. This includes a group whose map names
            // match no entry in maps, which then has no children.
            Enumeration<string> enum1 = gr.keys();
            
            while (enum1.hasMoreElements())
            {
                MapTreeNode elem = gr.get(enum1.nextElement());
                // gr holds the group once per map of it
                if (root.contains(elem))
                    continue;
                root.addElement(elem);
                // Children are sorted once, when the group first enters the root list.
                elem.mChilds.sort();
            }
            
            root.sort();
            return root;
        }
        // eine ( Eltern- / Blaetter- ) Knotenliste erstellen
        public static Hashtable<string, MapTreeNode> createGroupNodes(Hashtable<string, string> map2mapgroupnameHash, int startId)
        {
            
            Hashtable<string, MapTreeNode> ret = new Hashtable<string, MapTreeNode>();
            Hashtable<string, MapTreeNode> groups = new Hashtable<string, MapTreeNode>();
            
            if (map2mapgroupnameHash != null)
            {
                Enumeration<string> enum2 = map2mapgroupnameHash.keys();
                while (enum2.hasMoreElements())
                {
                    string mapname = enum2.nextElement();
                    string group = map2mapgroupnameHash.get(mapname);
                    
                    MapTreeNode node = groups.get(group);
                    if (node == null)
                    {
                        startId++;
                        node = new MapTreeNode(group, startId);
                        groups.put(group, node);
                    }
                    ret.put(mapname, node);
                }
            }
            return ret;
        }
        
        public override System.String ToString()
        {
            // A name starting with Ö is returned with a plain O in its place; other names are
            // returned unchanged.
            if (System.StringEx.startsWith(mName, "Ö"))
                return "O" + System.StringEx.substring(mName, 1);
            else
                return mName;
        }
    }
}
