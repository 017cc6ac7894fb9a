/*
 * Turns metadata on enum values, fields and properties into display text by resolving a localizer
 * for an attribute's resource type from a service provider. CmsStringLocalizer wraps a
 * factory-made IStringLocalizer for T and exposes it through both the generic and non-generic
 * indexer interfaces, so code that only learns the resource type at run time can still index it.
 * Each member lookup tries the localized CommonDisplayNameAttribute name first, then
 * DisplayAttribute.GetName(), then the raw member name or enum text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Extensions.Localization;

namespace QuaraNo.Common.Localization
{
    /// <summary>
    /// Implementing both interfaces lets an instance resolved as ICmsStringLocalizer&lt;T&gt; be
    /// cast to the non-generic ICmsStringLocalizer in GetDisplayName.
    /// </summary>
    public class CmsStringLocalizer<T> : ICmsStringLocalizer<T>, ICmsStringLocalizer where T : class
    {
        public readonly IStringLocalizerFactory LocalizerFactory;
        public readonly IStringLocalizer StringLocalizer;

        public CmsStringLocalizer(IStringLocalizerFactory localizerFactory)
        {
            LocalizerFactory = localizerFactory;
            StringLocalizer = CreateLocalizer(localizerFactory);
        }

        public static IStringLocalizer CreateLocalizer(IStringLocalizerFactory factory)
        {
            if (factory == null)
            {
                throw new NullReferenceException(nameof(factory));
            }
            // Resources are located by typeof(T), so T plays the role of the attribute's
            // ResourceType.
            return factory.Create(typeof(T));
        }

        public string this[string key] => StringLocalizer[key];
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public abstract class CommonDisplayNameAttribute : DisplayNameAttribute
    {
        public CommonDisplayNameAttribute()
        {
        }

        public CommonDisplayNameAttribute(string Name) { this.Name = Name; }

        public CommonDisplayNameAttribute(Type resourceType, string Name)
        {
            this.Name = Name; ResourceType = resourceType;
        }

        /// <summary>
        /// Name is also the localization key; a null or empty Name makes GetDisplayName return null
        /// so callers fall back.
        /// </summary>
        public virtual string Name { get; set; }

        public virtual Type ResourceType { get; set; }
    }

    public static class LocalizationExtensions
    {
        public static string GetDisplayName(this CommonDisplayNameAttribute attribute, IServiceProvider services)
        {
            // A null attribute, missing ResourceType or empty Name yields null, letting the
            // callers' ?? chain move on to DisplayAttribute.
            if (attribute?.ResourceType == null || string.IsNullOrEmpty(attribute.Name))
            {
                return null;
            }
            var localizerType = typeof(ICmsStringLocalizer<>).MakeGenericType(attribute.ResourceType);

            // If no ICmsStringLocalizer<ResourceType> is registered, or the service lacks the
            // non-generic interface, the result is null.
            var localizer = services.GetService(localizerType) as ICmsStringLocalizer;

            return localizer?[attribute.Name];
        }

        public static string GetDisplayName(this MemberExpression expression, IServiceProvider services)
        {
            var property = expression?.Member as PropertyInfo;
            // Only property members are handled; a member expression over a field also returns
            // null.
            if (property == null)
            {
                return null;
            }
            return GetDisplayName(property, services);
        }

        public static string GetDisplayName(this Enum enumValue, IServiceProvider services)
        {
            if (enumValue == null)
            {
                throw new NullReferenceException(nameof(enumValue));
            }
            // A value with no single declared name, such as a combined flags value or an undefined
            // number, matches no field, so the chain ends at enumValue.ToString().
            var field = enumValue.GetType().GetTypeInfo().GetDeclaredField(enumValue.ToString());
            return field?.GetCustomAttribute<CommonDisplayNameAttribute>(true)?.GetDisplayName(services)
                ?? field?.GetCustomAttribute<DisplayAttribute>()?.GetName()
                ?? enumValue.ToString();
        }

        public static string GetDisplayName(this PropertyInfo property, IServiceProvider services)
        {
            if (property == null)
            {
                throw new NullReferenceException(nameof(property));
            }
            return property.GetCustomAttribute<CommonDisplayNameAttribute>(true)?.GetDisplayName(services)
                ?? property.GetCustomAttribute<DisplayAttribute>()?.GetName()
                ?? property.Name;
        }

        public static string GetDisplayName(this FieldInfo fieldInfo, IServiceProvider services)
        {
            if (fieldInfo == null)
            {
                throw new NullReferenceException(nameof(fieldInfo));
            }
            return fieldInfo.GetCustomAttribute<CommonDisplayNameAttribute>(true)?.GetDisplayName(services)
                ?? fieldInfo.GetCustomAttribute<DisplayAttribute>()?.GetName()
                ?? fieldInfo.Name;
        }

        /// <summary>
        /// With no service provider, CommonDisplayNameAttribute is ignored and only
        /// DisplayAttribute and the property name are consulted.
        /// </summary>
        public static string GetDisplayName(this PropertyInfo property)
        {
            if (property == null)
            {
                throw new NullReferenceException(nameof(property));
            }
            return property.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? property.Name;
        }
    }
}
