/*
 * Tests install-location and component lookups against a products.txt fixture, where each line
 * holds a braced product code and tab-separated key=value fields. xUnit creates a new instance for
 * each test, so the constructor rewrites the file before every test.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace MsiUtils.Tests
{
    public class MSIUtilsTests
    {
        public MSIUtilsTests()
        {
            File.WriteAllLines("products.txt", new[]
            {
                Code('1') + "\tComponent=" + Code('c'),
                Code('2') + "\tInstalledProductName=App\tInstallLocation=/opt/first/\tComponent=" + Code('d'),
                Code('3') + "\tInstalledProductName=App\tInstallLocation=/opt/second/",
                Code('4') + "\tInstalledProductName=Bare"
            });
        }

        private static string Code(char digit)
        {
            // Format B wraps the 32 repeated hex digits in braces with hyphens, giving 38
            // characters.
            return new Guid(new string(digit, 32)).ToString("B");
        }

        [Fact]
        public void LocatesByProductCode()
        {
            Assert.Equal("/opt/second/", MSIUtils.GetProductInstallLocation(Code('3')));
            Assert.Null(MSIUtils.GetProductInstallLocation(Code('9')));
        }

        [Fact]
        public void LocatesFirstProductWithExactName()
        {
            // Two rows share the name App, and the earlier row's location is expected.
            Assert.Equal("/opt/first/", MSIUtils.GetProductInstallLocationByProductName("App"));
            // A lowercase name finds nothing, so name matching is case-sensitive.
            Assert.Null(MSIUtils.GetProductInstallLocationByProductName("app"));
            Assert.Null(MSIUtils.GetProductInstallLocationByProductName("Bare"));
        }

        [Fact]
        public void NamesProductOfComponent()
        {
            StringBuilder product = new StringBuilder(39);
            // Zero means success, because component d is listed in product 2's row.
            Assert.Equal(0u, MSIUtils.MsiGetProductCode(Code('d'), product));
            Assert.Equal(Code('2'), product.ToString());
            Assert.NotEqual(0u, MSIUtils.MsiGetProductCode(Code('e'), product));
        }
    }
}
