/*
 * Builds a dependency-injection container that resolves ICmsStringLocalizer<T> through the
 * standard localization services. Then, for each culture name passed on the command line, it
 * switches the current culture and prints the display names of every Status value, every Ticket
 * property, the Due field and the Welcome string from Labels. One TempCulture spans the whole
 * loop, so each SetCulture call replaces the previous culture. Disposing it at the end brings back
 * the culture the program started with, which the last line prints.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using Microsoft.Extensions.DependencyInjection;
using QuaraNo.Common.Localization;

namespace QuaraNo.Common.Example
{
    /// <summary>
    /// Resource class: its strings come from Resources/Labels.resx and Labels.de.resx.
    /// </summary>
    public class Labels
    {
    }

    public class LabelAttribute : CommonDisplayNameAttribute
    {
        public LabelAttribute(string name) : base(typeof(Labels), name)
        {
        }
    }

    public enum Status
    {
        [Label("StatusNew")] New,
        [Display(Name = "In review")] Review,
        Closed
    }

    public class Ticket
    {
        [Label("TicketDue")] public DateTime Due;
        [Label("TicketTitle")] public string Title { get; set; }
        [Display(Name = "Owner")] public string Assignee { get; set; }
        public string Notes { get; set; }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            // The open generic registration lets any ICmsStringLocalizer<T> be resolved, and
            // ResourcesPath makes the resource lookup search under the Resources folder.
            var services = new ServiceCollection()
                .AddLogging()
                .AddLocalization(o => o.ResourcesPath = "Resources")
                .AddSingleton(typeof(ICmsStringLocalizer<>), typeof(CmsStringLocalizer<>))
                .BuildServiceProvider();
            var labels = services.GetRequiredService<ICmsStringLocalizer<Labels>>();

            using (var culture = new TempCulture())
            {
                foreach (var name in args)
                {
                    culture.SetCulture(name);
                    Console.WriteLine($"[{CultureInfo.CurrentUICulture.Name}]");
                    foreach (Status status in Enum.GetValues(typeof(Status)))
                    {
                        Console.WriteLine($"  {status}: {status.GetDisplayName(services)}");
                    }
                    foreach (var property in typeof(Ticket).GetProperties())
                    {
                        Console.WriteLine($"  {property.Name}: {property.GetDisplayName(services)}");
                    }
                    // Due is a field, so GetProperties does not return it, and it has to be looked
                    // up on its own.
                    Console.WriteLine($"  Due: {typeof(Ticket).GetField("Due").GetDisplayName(services)}");
                    Console.WriteLine($"  Welcome: {labels["Welcome"]}");
                }
            }
            Console.WriteLine($"Culture restored: '{CultureInfo.CurrentUICulture.Name}'");
        }
    }
}
