// Stand-in for the Azure Mobile Apps client (Microsoft.WindowsAzure.MobileServices): the client with its
// handler pipeline, custom APIs (/api/{name}), online table inserts (/tables/{name}), the signed-in user,
// the error type, the [UpdatedAt] attribute and the JSON conventions shared by the sync part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Microsoft.WindowsAzure.MobileServices
{
    public class MobileServiceClient
    {
        readonly HttpClient httpClient;

        /// <summary>
        /// The handlers run in the order given on every request; the last one hands the request to the network.
        /// </summary>
        public MobileServiceClient(string mobileAppUri, params HttpMessageHandler[] handlers)
        {
            MobileAppUri = new Uri(mobileAppUri.TrimEnd('/') + "/");

            HttpMessageHandler next = null;
            for (int i = handlers.Length - 1; i >= 0; i--)
            {
                if (handlers[i] is DelegatingHandler delegating)
                {
                    if (next != null || delegating.InnerHandler == null)
                    {
                        delegating.InnerHandler = next ?? new HttpClientHandler();
                    }
                    next = delegating;
                }
                else if (next == null)
                {
                    next = handlers[i];
                }
                else
                {
                    throw new ArgumentException("Only the last handler may end the pipeline.", nameof(handlers));
                }
            }
            httpClient = new HttpClient(next ?? new HttpClientHandler());
            SyncContext = new MobileServiceSyncContext(this);
        }

        public Uri MobileAppUri { get; }

        /// <summary>
        /// When set, its token travels as X-ZUMO-AUTH.
        /// </summary>
        public MobileServiceUser CurrentUser { get; set; }

        public MobileServiceSyncContext SyncContext { get; }

        public IMobileServiceTable GetTable(string tableName) => new MobileServiceTable(this, tableName);

        /// <summary>
        /// The table is named after the class; its store must define it (DefineTable) before use.
        /// </summary>
        public IMobileServiceSyncTable<T> GetSyncTable<T>() => new MobileServiceSyncTable<T>(SyncContext);

        public Task<U> InvokeApiAsync<T, U>(string apiName, T body) => InvokeApiAsync<T, U>(apiName, body, CancellationToken.None);

        /// <summary>
        /// POST /api/{apiName} with body as JSON.
        /// </summary>
        public async Task<U> InvokeApiAsync<T, U>(string apiName, T body, CancellationToken cancellationToken)
        {
            var reply = await SendAsync(HttpMethod.Post, "api/" + apiName, MobileServiceJson.Serialize(body), cancellationToken).ConfigureAwait(false);
            return MobileServiceJson.ToObject<U>(reply);
        }

        /// <summary>
        /// POST /api/{apiName} with no body.
        /// </summary>
        public async Task<T> InvokeApiAsync<T>(string apiName)
        {
            var reply = await SendAsync(HttpMethod.Post, "api/" + apiName, null, CancellationToken.None).ConfigureAwait(false);
            return MobileServiceJson.ToObject<T>(reply);
        }

        public async Task<T> InvokeApiAsync<T>(string apiName, HttpMethod method, IDictionary<string, string> parameters)
        {
            return MobileServiceJson.ToObject<T>(await InvokeApiAsync(apiName, method, parameters).ConfigureAwait(false));
        }

        /// <summary>
        /// /api/{apiName} with the parameters as query string; a null value throws before anything is sent.
        /// </summary>
        public Task<JToken> InvokeApiAsync(string apiName, HttpMethod method, IDictionary<string, string> parameters)
        {
            var query = parameters == null || parameters.Count == 0
                ? string.Empty
                : "?" + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));

            return SendAsync(method, "api/" + apiName + query, null, CancellationToken.None);
        }

        /// <summary>
        /// Sends one request through the pipeline; a reply outside 2xx throws MobileServiceInvalidOperationException.
        /// </summary>
        internal async Task<JToken> SendAsync(HttpMethod method, string relativeUri, string json, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(method, new Uri(MobileAppUri, relativeUri));
            // This stub sends only the API version, Accept and auth headers, while the Azure
            // client also adds an X-ZUMO-INSTALLATION-ID header and its own User-Agent to every
            // request.
            request.Headers.Add("ZUMO-API-VERSION", "2.0.0");
            request.Headers.Accept.ParseAdd("application/json");
            if (CurrentUser?.MobileServiceAuthenticationToken != null)
            {
                request.Headers.Add("X-ZUMO-AUTH", CurrentUser.MobileServiceAuthenticationToken);
            }
            if (json != null)
            {
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }

            var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            var text = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            var body = MobileServiceJson.Parse(text);

            if (!response.IsSuccessStatusCode)
            {
                var message = body is JObject error
                    ? (string)(error["error"] ?? error["description"])
                    : body?.Type == JTokenType.String ? (string)body : null;

                throw new MobileServiceInvalidOperationException(
                    message ?? $"The request could not be completed. ({response.ReasonPhrase})", request, response, body);
            }
            return body;
        }
    }

    public class MobileServiceUser
    {
        string token;

        public MobileServiceUser(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; set; }

        /// <summary>
        /// A token that cannot travel in a request header is rejected with InvalidTokenException.
        /// </summary>
        public string MobileServiceAuthenticationToken
        {
            get => token;
            set
            {
                if (value != null && value.Any(char.IsControl))
                {
                    throw new InvalidTokenException("The authentication token contains control characters.");
                }
                token = value;
            }
        }
    }

    public class InvalidTokenException : Exception
    {
        public InvalidTokenException(string message) : base(message)
        {
        }
    }

    public class MobileServiceInvalidOperationException : InvalidOperationException
    {
        internal MobileServiceInvalidOperationException(string message, HttpRequestMessage request, HttpResponseMessage response, JToken value)
            : base(message)
        {
            Request = request;
            Response = response;
            Value = value;
        }

        public HttpRequestMessage Request { get; }

        /// <summary>
        /// The reply; its content is buffered and can be read again.
        /// </summary>
        public HttpResponseMessage Response { get; }

        /// <summary>
        /// The reply body as JSON (null when empty).
        /// </summary>
        public JToken Value { get; }
    }

    public interface IMobileServiceTable
    {
        Task<JToken> InsertAsync(JObject instance);
    }

    /// <summary>
    /// An online table: InsertAsync is a POST /tables/{name} of the object as given.
    /// </summary>
    sealed class MobileServiceTable : IMobileServiceTable
    {
        readonly MobileServiceClient client;
        readonly string tableName;

        public MobileServiceTable(MobileServiceClient client, string tableName)
        {
            this.client = client;
            this.tableName = tableName;
        }

        public Task<JToken> InsertAsync(JObject instance)
        {
            return client.SendAsync(HttpMethod.Post, "tables/" + Uri.EscapeDataString(tableName), MobileServiceJson.Serialize(instance), CancellationToken.None);
        }
    }

    /// <summary>
    /// Marks the member that holds the server's update time; it travels as "updatedAt".
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UpdatedAtAttribute : Attribute
    {
    }

    public static class CurrentPlatform
    {
        public static void Init()
        {
        }
    }

    /// <summary>
    /// JSON as the client writes it: names as declared ([UpdatedAt] as "updatedAt"), nulls included, dates as
    /// UTC "yyyy-MM-ddTHH:mm:ss.fffZ", enums as strings. Read dates come back in local time; date-like strings
    /// stay strings.
    /// </summary>
    static class MobileServiceJson
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new SystemPropertyResolver(),
            Converters = { new UtcDateConverter(), new StringEnumConverter() },
            DateParseHandling = DateParseHandling.None,
            NullValueHandling = NullValueHandling.Include
        };

        public static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        public static string Serialize(object value) => JsonConvert.SerializeObject(value, Settings);

        public static JToken Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<JToken>(text, Settings);
            }
            catch (JsonException)
            {
                return new JValue(text);
            }
        }

        public static JObject ToJObject(object item) => JObject.FromObject(item, Serializer);

        public static T ToObject<T>(JToken token) => token == null ? default : token.ToObject<T>(Serializer);

        public static string FormatDate(DateTimeOffset value) => value.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);

        public static DateTimeOffset? ReadDate(JToken token)
        {
            return token?.Type == JTokenType.String
                ? DateTimeOffset.Parse((string)token, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal)
                : (DateTimeOffset?)null;
        }

        public static IList<string> Columns(Type type)
        {
            var contract = (JsonObjectContract)Settings.ContractResolver.ResolveContract(type);
            return contract.Properties.Where(p => !p.Ignored).Select(p => p.PropertyName).ToList();
        }

        public static void SetId(object item, string id)
        {
            var contract = (JsonObjectContract)Settings.ContractResolver.ResolveContract(item.GetType());
            contract.Properties.GetClosestMatchProperty("id")?.ValueProvider.SetValue(item, id);
        }

        sealed class SystemPropertyResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member.GetCustomAttribute<UpdatedAtAttribute>() != null)
                {
                    property.PropertyName = "updatedAt";
                }
                return property;
            }
        }

        sealed class UtcDateConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                var type = Nullable.GetUnderlyingType(objectType) ?? objectType;
                return type == typeof(DateTime) || type == typeof(DateTimeOffset);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(FormatDate(value is DateTimeOffset offset ? offset : new DateTimeOffset(((DateTime)value).ToUniversalTime())));
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var type = Nullable.GetUnderlyingType(objectType);
                DateTimeOffset? value = reader.Value is DateTimeOffset offset ? offset
                    : reader.Value is DateTime date ? new DateTimeOffset(date.ToUniversalTime())
                    : reader.Value is string text && text.Length > 0 ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal)
                    : (DateTimeOffset?)null;

                if (value == null)
                {
                    return type != null ? null : Activator.CreateInstance(objectType);
                }
                var local = value.Value.ToLocalTime();
                return (type ?? objectType) == typeof(DateTime) ? (object)local.LocalDateTime : local;
            }
        }
    }
}
