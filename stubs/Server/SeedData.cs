// Stand-in backend data: loads the JSON files in Data/ (embedded in the assembly) that give the backend its
// reference rows, standard tasks, business directory, places, product catalogue and remote configuration.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValviRa.Server
{
    internal class SeedData
    {
        public List<JObject> Roles { get; private set; }
        public List<JObject> VendorTypes { get; private set; }
        public List<JObject> Categories { get; private set; }
        public JObject Tasks { get; private set; }
        public List<JObject> Businesses { get; private set; }
        public List<JObject> Places { get; private set; }
        public JObject Products { get; private set; }
        public JObject Config { get; private set; }

        public static SeedData Load() => new SeedData
        {
            Roles = Read("roles.json").Children<JObject>().ToList(),
            VendorTypes = Read("vendortypes.json").Children<JObject>().ToList(),
            Categories = Read("categories.json").Children<JObject>().ToList(),
            Tasks = (JObject)Read("tasks.json"),
            Businesses = Read("businesses.json").Children<JObject>().ToList(),
            Places = Read("places.json").Children<JObject>().ToList(),
            Products = (JObject)Read("products.json"),
            Config = (JObject)Read("config.json"),
        };

        static JToken Read(string name)
        {
            using var stream = typeof(SeedData).Assembly.GetManifestResourceStream("Data." + name);
            using var reader = new JsonTextReader(new StreamReader(stream)) { DateParseHandling = DateParseHandling.None };
            return JToken.ReadFrom(reader, new JsonLoadSettings { CommentHandling = CommentHandling.Ignore });
        }
    }
}
