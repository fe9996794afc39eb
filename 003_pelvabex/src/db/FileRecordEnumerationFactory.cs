/*
 * Picks a record source from the path text. A path ending in "net" or "net/" gets its records from
 * a new NetRecordStore, which never sees the path. Any other path opens a FileRecordStore there.
 * Both return the records matching search_name.
 */
namespace pelvabex.db {
    using java.lang;
    using pelvabex.db.bptree;
    using pelvabex.db.net;

    public class FileRecordEnumerationFactory : ObjectJava {
        public static FileRecordEnumeration create(string file_path, string search_name) {
            if (file_path.EndsWith("net") || file_path.EndsWith("net/")) {
                var nrs = new NetRecordStore();
                return nrs.getRecords(search_name);
            } else {
                FileRecordEnumeration enumeration = null;
                FileRecordStore frs = FileRecordStore.open(file_path);
                enumeration = frs.getRecords(search_name);
                return enumeration;
            }
        }
    }
}
