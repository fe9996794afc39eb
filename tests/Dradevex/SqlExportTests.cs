/*
 * Writes a small semicolon-separated export to a temporary file, reads it back through
 * NamedLocationProviderSqlExport and checks the name, type, coordinates, country code, admin field
 * and info URL of each NamedLocation it yields. The file is deleted in the finally block.
 */
using System.IO;
using System.Linq;
using System.Text;
using dradevex;
using Xunit;

namespace Tests.Dradevex
{
    public class SqlExportTests
    {
        [Fact]
        public void ExportLinesBecomeNamedLocations()
        {
            string file = Path.GetTempFileName();
            // There are four rows: one quoted name that contains the separator, one row of only
            // seven fields that the asserts expect to be dropped, and one row with an empty last
            // field.
            File.WriteAllLines(file, new[] {
                "1;x;Innsbruck;Tirol;city;AT;11.4;47.26;a;b;http://info.example/ibk",
                "2;x;\"Gasthof; zur Post\";Tirol;restaurant;AT;11.5;47.5;a;b;http://info.example/post",
                "3;x;Too short;Tirol;hill;AT;11.5",
                "4;x;Spitz;Tirol;peak;IT;12;46.75;a;b;",
            }, Encoding.UTF8);
            try
            {
                var locations = new NamedLocationProviderSqlExport(file).getLocations().Cast<NamedLocation>().ToList();
                Assert.Equal(new[] { "Innsbruck", "Gasthof; zur Post", "Spitz" }, locations.Select(l => l.getName()));
                // The fifth field gives the type, and "peak" is expected to come out as Undefined.
                Assert.Equal(new[] { LocationType.City, LocationType.Restaurant, LocationType.Undefined }, locations.Select(l => l.mType).ToArray());
                // The seventh field is the longitude and the eighth is the latitude.
                Assert.Equal(11.4, locations[0].getLocation().mLongitude, 6);
                Assert.Equal(47.26, locations[0].getLocation().mLatitude, 6);
                Assert.Equal(47.5, locations[1].getLocation().mLatitude, 6);
                Assert.Equal(12.0, locations[2].getLocation().mLongitude, 6);
                Assert.Equal("AT", locations[1].mCountryCode);
                Assert.Equal("Tirol", locations[0].mAdmin);
                Assert.Equal(new[] { "http://info.example/ibk", "http://info.example/post", "" }, locations.Select(l => l.getInfoUrl()));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
