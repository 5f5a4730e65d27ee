/*
 * Stand-in for ABP's localization, not served here: JSON texts per resource with base resources.
 */
using System.Text.Json;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Volo.Abp.Localization
{
    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = new();
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        /// <summary>
        /// defaultCulture is ignored here, while ABP records it on the resource.
        /// </summary>
        public LocalizationResource Add<TResource>(string defaultCulture = "en") => this[typeof(TResource)] = new LocalizationResource(typeof(TResource));

        public LocalizationResource Get<TResource>() => TryGetValue(typeof(TResource), out var resource) ? resource : Add<TResource>();
    }

    public class LocalizationResource(Type resourceType)
    {
        public List<Type> BaseResourceTypes { get; } = new();

        public Dictionary<string, string> Texts { get; } = new();

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }

        public LocalizationResource AddVirtualJson(string virtualPath)
        {
            var assembly = resourceType.Assembly;
            // Every embedded JSON file under the path is read into one text table regardless of
            // culture, with later files overwriting earlier keys. ABP keeps texts per culture.
            foreach (var name in assembly.GetManifestResourceNames().Where(n => n.Contains(virtualPath.Trim('/').Replace('/', '.') + ".")))
                foreach (var text in JsonDocument.Parse(assembly.GetManifestResourceStream(name)!).RootElement.GetProperty("texts").EnumerateObject())
                    Texts[text.Name] = text.Value.GetString()!;
            return this;
        }
    }

    public class AbpStringLocalizerFactory(IOptions<AbpLocalizationOptions> options) : IStringLocalizerFactory
    {
        public IStringLocalizer Create(Type resourceSource) => new ResourceLocalizer(options.Value.Resources, resourceSource);

        public IStringLocalizer Create(string baseName, string location) => throw new NotSupportedException();

        private class ResourceLocalizer(LocalizationResourceDictionary resources, Type resourceType) : IStringLocalizer
        {
            public LocalizedString this[string name] => Find(resourceType, name) is { } value ? new(name, value) : new(name, name, true);

            public LocalizedString this[string name, params object[] arguments] => new(name, string.Format(this[name].Value, arguments));

            /// <summary>
            /// Returns nothing here, while ABP lists the resource's texts.
            /// </summary>
            public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => [];

            private string? Find(Type type, string name)
                => !resources.TryGetValue(type, out var resource) ? null
                    : resource.Texts.TryGetValue(name, out var value) ? value : resource.BaseResourceTypes.Select(b => Find(b, name)).FirstOrDefault(v => v != null);
        }
    }
}

namespace Localization.Resources.AbpUi
{
    /* Stand-in for ABP's UI text resource; it holds no texts here. */
    public class AbpUiResource;
}
