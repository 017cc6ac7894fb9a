/*
 * Checks that TempCulture sets both the formatting culture and the UI culture and restores the
 * earlier ones on dispose. It also checks that SetCulture by name ignores null or blank names but
 * throws CultureNotFoundException for a malformed one.
 */
using System.Globalization;
using Xunit;

namespace QuaraNo.Common.Tests
{
    public class TempCultureTests
    {
        [Fact]
        public void SwitchesBothCulturesAndRestoresThem()
        {
            // The formatting and UI cultures start out different, which shows that each one is
            // restored to its own value.
            CultureInfo.CurrentCulture = new CultureInfo("fr");
            CultureInfo.CurrentUICulture = new CultureInfo("en");
            var ci = new CultureInfo("de");
            using (new TempCulture(ci))
            {
                Assert.Equal(ci, CultureInfo.CurrentCulture);
                Assert.Equal(ci, CultureInfo.CurrentUICulture);
            }
            Assert.Equal("fr", CultureInfo.CurrentCulture.Name);
            Assert.Equal("en", CultureInfo.CurrentUICulture.Name);
        }

        [Fact]
        public void SetCultureByNameSkipsBlankAndRejectsMalformed()
        {
            using (var temp = new TempCulture())
            {
                temp.SetCulture("de");
                temp.SetCulture((string)null);
                temp.SetCulture(" ");
                Assert.Equal("de", CultureInfo.CurrentCulture.Name);
                Assert.Equal("de", CultureInfo.CurrentUICulture.Name);
                Assert.Throws<CultureNotFoundException>(() => temp.SetCulture("not a culture"));
            }
        }
    }
}
