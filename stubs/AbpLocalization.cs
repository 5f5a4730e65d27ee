/*
 * Stand-in for ABP's localization (Volo.Abp.Localization, not served here): resources registered by
 * type with JSON texts embedded in the resource's assembly, base resources to fall back to, and the
 * IStringLocalizerFactory that reads them. A missing key comes back as itself.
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
        public LocalizationResource Add<TResource>(string defaultCulture = "en")
            => this[typeof(TResource)] = new LocalizationResource(typeof(TResource));

        public LocalizationResource Get<TResource>()
            => TryGetValue(typeof(TResource), out var resource) ? resource : Add<TResource>();
    }

    public class LocalizationResource
    {
        public Type ResourceType { get; }

        public List<Type> BaseResourceTypes { get; } = new();

        public Dictionary<string, string> Texts { get; } = new();

        public LocalizationResource(Type resourceType) => ResourceType = resourceType;

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }

        /* Reads the {"culture","texts"} JSON files embedded under the given folder of the resource's assembly. */
        public LocalizationResource AddVirtualJson(string virtualPath)
        {
            var assembly = ResourceType.Assembly;
            var folder = virtualPath.Trim('/').Replace('/', '.') + ".";
            foreach (var name in assembly.GetManifestResourceNames().Where(n => n.Contains(folder) && n.EndsWith(".json")))
            {
                using var stream = assembly.GetManifestResourceStream(name)!;
                using var json = JsonDocument.Parse(stream);
                foreach (var text in json.RootElement.GetProperty("texts").EnumerateObject()) Texts[text.Name] = text.Value.GetString()!;
            }
            return this;
        }
    }

    public class AbpStringLocalizerFactory : IStringLocalizerFactory
    {
        private readonly AbpLocalizationOptions Options;

        public AbpStringLocalizerFactory(IOptions<AbpLocalizationOptions> options) => Options = options.Value;

        public IStringLocalizer Create(Type resourceSource) => new ResourceLocalizer(Options, resourceSource);

        public IStringLocalizer Create(string baseName, string location) => throw new NotSupportedException();

        private class ResourceLocalizer : IStringLocalizer
        {
            private readonly AbpLocalizationOptions Options;
            private readonly Type ResourceType;

            public ResourceLocalizer(AbpLocalizationOptions options, Type resourceType)
            {
                Options = options;
                ResourceType = resourceType;
            }

            public LocalizedString this[string name] => Find(ResourceType, name) is { } value ? new(name, value) : new(name, name, true);

            public LocalizedString this[string name, params object[] arguments]
                => this[name] is var text && text.ResourceNotFound ? text : new(name, string.Format(text.Value, arguments));

            public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures)
                => Options.Resources.TryGetValue(ResourceType, out var resource) ? resource.Texts.Select(t => new LocalizedString(t.Key, t.Value)) : [];

            private string? Find(Type type, string name)
            {
                if (!Options.Resources.TryGetValue(type, out var resource)) return null;
                if (resource.Texts.TryGetValue(name, out var value)) return value;
                return resource.BaseResourceTypes.Select(b => Find(b, name)).FirstOrDefault(v => v != null);
            }
        }
    }
}

namespace Localization.Resources.AbpUi
{
    /* Stand-in for ABP's UI text resource; it holds no texts here. */
    public class AbpUiResource { }
}
