/*
 * Deserializes YAML text into T with one shared YamlDotNet deserializer that uses camel-case
 * naming, so a key such as maxCount binds to a property named MaxCount.
 */
using System.IO;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace Terminus.Utility
{
    public static class YamlUtility
    {
        private static readonly Deserializer YAML = new DeserializerBuilder()
            .WithNamingConvention(new CamelCaseNamingConvention())
            .Build();

        public static T Parse<T>(string yamlText)
        {
            using (var reader = new StringReader(yamlText))
            {
                return YAML.Deserialize<T>(reader);
            }
        }
    }
}
