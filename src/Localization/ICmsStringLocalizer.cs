namespace QuaraNo.Common.Localization
{
    /// <summary>
    /// Non-generic view of a localizer, so a localizer built for a runtime type can be used without
    /// knowing that type at compile time.
    /// </summary>
    public interface ICmsStringLocalizer
    {
        string this[string key] { get; }
    }

    /// <summary>
    /// Localizer for the resources of type T, registered as an open generic so it can be resolved
    /// per resource type.
    /// </summary>
    public interface ICmsStringLocalizer<T>
    {
        string this[string key] { get; }
    }
}
