/*
 * Checks the localization helpers against the Res resources: the string localizer by key, and the
 * display names of enum values, properties and fields. A display name comes from a ResDisplayName
 * marker translated through the service provider, from a Display attribute's Name, or else from
 * the member's own name. Services is built once and shared by all tests. InGerman switches to
 * German only for a single lookup, so the German text can be compared.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using QuaraNo.Common.Localization;
using Xunit;

namespace QuaraNo.Common.Tests
{
    public class Res
    {
    }

    public class ResDisplayNameAttribute : CommonDisplayNameAttribute
    {
        public ResDisplayNameAttribute(string name) : base(typeof(Res), name)
        {
        }
    }

    /// <summary>
    /// Flags lets the test combine values, and each value is a single bit, so Marked | Plain is 5.
    /// </summary>
    [Flags]
    public enum Colour
    {
        [ResDisplayName("Title")] Marked = 1,
        [Display(Name = "Shown")] Displayed = 2,
        Plain = 4
    }

    public class Item
    {
        [ResDisplayName("Title")] public string MarkedField;
        public string PlainField;
        [ResDisplayName("Title")] public virtual string Marked { get; set; }
        [Display(Name = "Shown")] public string Displayed { get; set; }
        public string Plain { get; set; }
    }

    /// <summary>
    /// The override carries no attribute of its own, so the test on it shows that the marker on the
    /// overridden base property is still found.
    /// </summary>
    public class DerivedItem : Item
    {
        public override string Marked { get; set; }
    }

    public class LocalizationTests
    {
        // Wired as the README tells a caller to, so strings come from Resources/Res*.resx.
        private static readonly IServiceProvider Services = new ServiceCollection()
            .AddLogging()
            .AddLocalization(o => o.ResourcesPath = "Resources")
            .AddSingleton(typeof(ICmsStringLocalizer<>), typeof(CmsStringLocalizer<>))
            .BuildServiceProvider();

        /// <summary>
        /// TempCulture is disposed before the result is returned, so the culture is back to its old
        /// value for the next assert. The lookup must run inside the block, which is why it is
        /// passed as a delegate rather than as a value.
        /// </summary>
        private static string InGerman(Func<string> lookup)
        {
            using (new TempCulture(new CultureInfo("de")))
            {
                return lookup();
            }
        }

        [Fact]
        public void LooksUpStringByKeyInTheCurrentUICulture()
        {
            var localizer = Services.GetRequiredService<ICmsStringLocalizer<Res>>();
            Assert.Equal("Überschrift", InGerman(() => localizer["Title"]));
            Assert.Equal("Überschrift", InGerman(() => ((ICmsStringLocalizer)localizer)["Title"]));
            // For a culture without its own entry, the lookup returns the default text, here
            // Heading.
            using (new TempCulture(new CultureInfo("fr")))
            {
                Assert.Equal("Heading", localizer["Title"]);
            }
            Assert.Throws<NullReferenceException>(() => new CmsStringLocalizer<Res>(null));
        }

        [Fact]
        public void EnumValueDisplayName()
        {
            Assert.Equal("Überschrift", InGerman(() => Colour.Marked.GetDisplayName(Services)));
            Assert.Equal("Shown", Colour.Displayed.GetDisplayName(Services));
            Assert.Equal("Plain", Colour.Plain.GetDisplayName(Services));
            // A combined flags value is not translated; the result lists the member names, so
            // Marked shows as Marked rather than as its German label.
            Assert.Equal("Marked, Plain", (Colour.Marked | Colour.Plain).GetDisplayName(Services));
        }

        [Fact]
        public void PropertyDisplayName()
        {
            Expression<Func<Item, string>> property = i => i.Marked;
            Expression<Func<Item, string>> field = i => i.MarkedField;
            Assert.Equal("Überschrift", InGerman(() => typeof(Item).GetProperty("Marked").GetDisplayName(Services)));
            Assert.Equal("Überschrift", InGerman(() => typeof(DerivedItem).GetProperty("Marked").GetDisplayName(Services)));
            Assert.Equal("Überschrift", InGerman(() => ((MemberExpression)property.Body).GetDisplayName(Services)));
            Assert.Null(((MemberExpression)field.Body).GetDisplayName(Services));
            Assert.Equal("Shown", typeof(Item).GetProperty("Displayed").GetDisplayName(Services));
            Assert.Equal("Plain", typeof(Item).GetProperty("Plain").GetDisplayName(Services));
            Assert.Throws<NullReferenceException>(() => ((PropertyInfo)null).GetDisplayName(Services));
        }

        [Fact]
        public void FieldDisplayName()
        {
            Assert.Equal("Überschrift", InGerman(() => typeof(Item).GetField("MarkedField").GetDisplayName(Services)));
            Assert.Equal("PlainField", typeof(Item).GetField("PlainField").GetDisplayName(Services));
        }

        [Fact]
        public void PropertyDisplayNameWithoutServicesSkipsTheMarker()
        {
            Assert.Equal("Marked", typeof(Item).GetProperty("Marked").GetDisplayName());
            Assert.Equal("Shown", typeof(Item).GetProperty("Displayed").GetDisplayName());
        }

        [Fact]
        public void AttributeGivesNullWhenItCannotTranslate()
        {
            // Each case lacks one thing the translation needs: a resource type, a non-empty key or
            // a registered localizer. Each of them gives null rather than an exception.
            Assert.Null(new ResDisplayNameAttribute("Title") { ResourceType = null }.GetDisplayName(Services));
            Assert.Null(new ResDisplayNameAttribute("").GetDisplayName(Services));
            Assert.Null(new ResDisplayNameAttribute("Title").GetDisplayName(new ServiceCollection().BuildServiceProvider()));
        }
    }
}
