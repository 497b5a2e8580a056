// Stand-in for the app's backend (the server behind https://app-backend.example and the remote-config host):
// the entry point that starts it, the routes, and what every handler shares (callers, replies, change events,
// activity rows, new weddings).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValviRa.Server
{
    /// <summary>
    /// A started backend. BaseUrl is what the app's BackendUrl and AppNewsUrl settings (and the Pusher
    /// stand-in's ServerUrl) point at.
    /// </summary>
    public sealed class RunningBackend : IAsyncDisposable
    {
        readonly WebApplication app;
        readonly Backend backend;

        internal RunningBackend(WebApplication app, Backend backend, string baseUrl)
        {
            this.app = app;
            this.backend = backend;
            BaseUrl = baseUrl;
        }

        /// <summary>The bound base URL, e.g. http://127.0.0.1:41234 (no trailing slash).</summary>
        public string BaseUrl { get; }

        public string DataFolder => backend.DataFolder;

        /// <summary>The folder every outgoing mail is written to (one sub-folder per message).</summary>
        public string OutboxFolder => backend.Outbox.Folder;

        /// <summary>All mail sent so far, oldest first.</summary>
        public IReadOnlyList<OutboxMail> ReadOutbox() => backend.Outbox.Read();

        /// <summary>Test-only: marks the account expired, so the session refresh (login without credentials) answers 402.</summary>
        public void MarkAccountExpired(string email) => backend.Operator(store =>
        {
            var account = store.AccountByEmail(email) ?? throw new ArgumentException("No account " + email);
            account.Expired = true;
        });

        /// <summary>
        /// Test-only: the operator grants premium to a wedding and adds invitations (what a verified purchase would
        /// do; verifyreceipt itself always refuses).
        /// </summary>
        public void GrantPremium(string weddingId, int invitations) => backend.Operator(store =>
        {
            var wedding = store.Wedding(weddingId) ?? throw new ArgumentException("No wedding " + weddingId);
            wedding["isPaid"] = true;
            wedding["availableInvitations"] = (wedding.Value<int?>("availableInvitations") ?? 0) + invitations;
            store.Touch(wedding);
        });

        /// <summary>Completes when the process is asked to stop (Ctrl+C, SIGTERM).</summary>
        public Task WaitForShutdownAsync() => app.WaitForShutdownAsync();

        public async Task StopAsync()
        {
            await app.StopAsync();
        }

        public async ValueTask DisposeAsync()
        {
            await StopAsync();
            await app.DisposeAsync();
        }
    }

    public static class BackendHost
    {
        /// <summary>
        /// Starts the backend on <paramref name="url"/> (e.g. http://127.0.0.1:0 for a free port) keeping its
        /// state, outbox and uploaded images in <paramref name="dataFolder"/>.
        /// </summary>
        public static async Task<RunningBackend> StartAsync(string url, string dataFolder)
        {
            Directory.CreateDirectory(dataFolder);
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = Path.GetFullPath(dataFolder) });
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            builder.Services.Configure<HostOptions>(o => o.ShutdownTimeout = TimeSpan.FromSeconds(5));
            var app = builder.Build();
            var backend = new Backend(Path.GetFullPath(dataFolder));
            backend.Map(app);
            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new RunningBackend(app, backend, address.TrimEnd('/'));
        }
    }

    /// <summary>A reply: status code and JSON body.</summary>
    internal class Reply
    {
        public int Status;
        public JToken Body;

        public static Reply Ok(JToken body) => new Reply { Status = 200, Body = body };

        public static Reply Error(int status, string message) => new Reply { Status = status, Body = new JObject { ["error"] = message } };
    }

    /// <summary>One request being handled: its caller, body, wedding header and the changes it makes.</summary>
    internal class Call
    {
        public HttpContext Http;
        public JObject Body;
        public Account Account;
        public string WeddingHeader;
        public readonly List<(string Table, JObject Row)> Changes = new List<(string, JObject)>();

        public string BaseUrl => $"{Http.Request.Scheme}://{Http.Request.Host}";

        public string Query(string name) => Http.Request.Query.TryGetValue(name, out var v) ? v.ToString() : null;

        public string Arg(string name) => Store.Str(Body, name);

        /// <summary>Null when the caller holds a valid session; otherwise the 401 (bad token) or 402 (expired account) reply.</summary>
        public Reply NeedAccount()
        {
            if (Account == null)
            {
                return Reply.Error(401, "Please log in again.");
            }
            return Account.Expired ? Reply.Error(402, "Your account has expired.") : null;
        }

        public void Changed(string table, JObject row) => Changes.Add((table, row));
    }

    internal partial class Backend
    {
        public Backend(string dataFolder)
        {
            DataFolder = dataFolder;
            Seed = SeedData.Load();
            Store = new Store(dataFolder, Seed);
            Outbox = new Outbox(Path.Combine(dataFolder, "outbox"));
            BlobFolder = Path.Combine(dataFolder, "blobs");
        }

        public string DataFolder { get; }
        public string BlobFolder { get; }
        public SeedData Seed { get; }
        public Store Store { get; }
        public Outbox Outbox { get; }
        public Realtime Realtime { get; } = new Realtime();

        public void Operator(Action<Store> action)
        {
            lock (Store.Lock)
            {
                action(Store);
                Store.Save();
            }
        }

        public void Map(WebApplication app)
        {
            app.MapMethods("/api/{name}", new[] { "GET", "POST" }, ctx => HandleAsync(ctx, call => Api(call, (string)ctx.Request.RouteValues["name"])));
            app.MapGet("/tables/{table}/{id?}", ctx => HandleAsync(ctx, call => TableGet(call, (string)ctx.Request.RouteValues["table"], (string)ctx.Request.RouteValues["id"])));
            app.MapPost("/tables/{table}", ctx => HandleAsync(ctx, call => TableInsert(call, (string)ctx.Request.RouteValues["table"])));
            app.MapMethods("/tables/{table}/{id}", new[] { "PATCH" }, ctx => HandleAsync(ctx, call => TableUpdate(call, (string)ctx.Request.RouteValues["table"], (string)ctx.Request.RouteValues["id"])));
            app.MapDelete("/tables/{table}/{id}", ctx => HandleAsync(ctx, call => TableDelete(call, (string)ctx.Request.RouteValues["table"], (string)ctx.Request.RouteValues["id"])));
            app.MapGet("/app/{version}/wedding-news-json.php", ctx => HandleAsync(ctx, RemoteConfig));
            app.MapPut("/blobs/{**name}", PutBlobAsync);
            app.MapGet("/blobs/{**name}", GetBlobAsync);
            app.MapGet("/account/verify", ctx => PageAsync(ctx, VerifyEmailPage));
            app.MapMethods("/account/reset", new[] { "GET", "POST" }, ctx => PageAsync(ctx, ResetPasswordPage));
            app.MapGet("/pusher/app/{key}", ctx => Realtime.StreamAsync(ctx, app.Lifetime.ApplicationStopping));
            // Here a subscription is a plain POST that names the socket_id. Pusher itself takes
            // subscriptions as pusher:subscribe messages sent over the open connection.
            app.MapPost("/pusher/app/{key}/subscribe", ctx => SubscribeAsync(ctx, true));
            app.MapPost("/pusher/app/{key}/unsubscribe", ctx => SubscribeAsync(ctx, false));
        }

        /// <summary>POST /pusher/app/{key}/subscribe or /unsubscribe with {"socket_id","channel"}.</summary>
        async Task SubscribeAsync(HttpContext ctx, bool subscribe)
        {
            var body = Store.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
            var ok = Realtime.Subscribe(Store.Str(body, "socket_id"), Store.Str(body, "channel"), subscribe);
            await WriteAsync(ctx, ok ? Reply.Ok(new JObject()) : Reply.Error(404, "Unknown socket"));
        }

        async Task HandleAsync(HttpContext ctx, Func<Call, Reply> handler)
        {
            Reply reply;
            string text;
            var call = new Call { Http = ctx };
            try
            {
                call.Body = HttpMethods.IsGet(ctx.Request.Method) || HttpMethods.IsDelete(ctx.Request.Method)
                    ? new JObject()
                    : Store.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
            }
            catch (JsonException)
            {
                await WriteAsync(ctx, Reply.Error(400, "The request body is not JSON."));
                return;
            }
            call.WeddingHeader = ctx.Request.Headers["X-Wedding-Id"].FirstOrDefault();
            if (string.IsNullOrEmpty(call.WeddingHeader))
            {
                call.WeddingHeader = null;
            }
            lock (Store.Lock)
            {
                call.Account = Store.AccountByToken(ctx.Request.Headers["X-ZUMO-AUTH"].FirstOrDefault());
                reply = handler(call);
                if (!HttpMethods.IsGet(ctx.Request.Method))
                {
                    Store.Save();
                }
                Publish(call);
                text = reply.Body?.ToString(Formatting.None) ?? "null";
            }
            await WriteAsync(ctx, reply.Status, text);
        }

        static Task WriteAsync(HttpContext ctx, Reply reply) => WriteAsync(ctx, reply.Status, reply.Body.ToString(Formatting.None));

        static async Task WriteAsync(HttpContext ctx, int status, string text)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            await ctx.Response.WriteAsync(text);
        }

        /// <summary>
        /// Raises data-change {"entity":"Table"} on the channel of every member (WeddingPerson id) of each changed
        /// wedding other than the caller, and on the conversation channel of changed chat items.
        /// </summary>
        void Publish(Call call)
        {
            foreach (var wedding in call.Changes.GroupBy(c => Store.WeddingOf(c.Table, c.Row)).Where(g => g.Key != null))
            {
                var members = Store.Rows("WeddingPerson").Values
                    .Where(p => Store.WeddingOf("WeddingPerson", p) == wedding.Key && (!Store.IsDeleted(p) || wedding.Any(c => c.Row == p)))
                    .Where(p => call.Account == null || Store.Str(p, "accountId") != call.Account.Id)
                    .Select(p => Store.Str(p, "id")).Distinct().ToList();
                foreach (var table in wedding.Select(c => c.Table).Distinct())
                {
                    foreach (var member in members)
                    {
                        Realtime.Trigger(member, "data-change", new JObject { ["entity"] = table });
                    }
                }
            }
            foreach (var conversation in call.Changes.Where(c => c.Table == "ChatItem").Select(c => Store.Str(c.Row, "conversationId")).Where(id => id != null).Distinct())
            {
                Realtime.Trigger(conversation, "data-change", new JObject { ["entity"] = "ChatItem" });
            }
        }

        /// <summary>Writes an Activity row for the wedding's feed.</summary>
        void AddActivity(Call call, string weddingId, string actorPersonId, string actionType, string objectType, string objectId,
            string displayName = null, string oldValue = null, string newValue = null)
        {
            var row = Store.Insert("Activity", new JObject
            {
                ["actionType"] = actionType,
                ["activityObjectId"] = objectId,
                ["activityObjectType"] = objectType,
                ["createdById"] = actorPersonId,
                ["displayName"] = displayName,
                ["oldValue"] = oldValue,
                ["theNewValue"] = newValue,
                ["weddingId"] = weddingId,
            });
            call.Changed("Activity", row);
        }

        /// <summary>The reply of login, acceptinvitation and createaccountandwedding.</summary>
        JObject LoginResult(Account account, string token) => new JObject
        {
            ["success"] = true,
            ["error"] = null,
            ["authToken"] = token,
            ["userId"] = account.Id,
            ["firstName"] = account.FirstName,
            ["lastName"] = account.LastName,
            ["email"] = account.Email,
            ["isEmailVerified"] = account.IsEmailVerified,
            ["avatarUrl"] = account.AvatarUrl,
            ["phone"] = account.Phone,
            ["weddingInfos"] = new JArray(Store.WeddingsOf(account).Select(id =>
            {
                var wedding = Store.Wedding(id);
                return new JObject
                {
                    ["weddingId"] = id,
                    ["weddingDate"] = wedding["weddingDate"],
                    ["displayName"] = $"{Store.Str(wedding, "name1")} & {Store.Str(wedding, "name2")}",
                    ["name1"] = wedding["name1"],
                    ["name2"] = wedding["name2"],
                };
            })),
        };

        static JObject Failure(string error) => new JObject { ["success"] = false, ["error"] = error };

        static DateTimeOffset? Date(JToken token) =>
            token is JValue v && v.Type != JTokenType.Null && DateTimeOffset.TryParse(v.ToString(), System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AssumeUniversal, out var d) ? d : (DateTimeOffset?)null;

        /// <summary>
        /// Creates the Wedding row with the client's ids, its owner, one stub vendor per vendor type and the
        /// standard timeline of tasks. Null when the wedding id is missing or taken.
        /// </summary>
        JObject CreateWedding(Call call, Account account)
        {
            var weddingId = call.Arg("weddingId");
            if (string.IsNullOrEmpty(weddingId) || Store.Rows("Wedding").ContainsKey(weddingId))
            {
                return null;
            }
            var wedding = Store.Insert("Wedding", new JObject
            {
                ["id"] = weddingId,
                ["name1"] = call.Body["name1"],
                ["name2"] = call.Body["name2"],
                ["lastName1"] = null,
                ["lastName2"] = null,
                ["role1"] = call.Body["role1"] ?? 0,
                ["role2"] = call.Body["role2"] ?? 0,
                ["weddingDate"] = call.Body["weddingDate"],
                ["startDate"] = call.Body["startDate"],
                ["city"] = null,
                ["region"] = null,
                ["country"] = null,
                ["currency"] = null,
                ["budget"] = null,
                ["guestCount"] = null,
                ["isPaid"] = false,
                ["availableInvitations"] = Seed.Products.Value<int?>("freeInvitations") ?? 0,
            });
            call.Changed("Wedding", wedding);
            var person = Store.Insert("WeddingPerson", new JObject
            {
                ["id"] = call.Arg("weddingPersonId") ?? Store.NewId(),
                ["accountId"] = account.Id,
                ["weddingId"] = weddingId,
                ["weddingRole"] = call.Arg("weddingRole"),
                ["firstName"] = account.FirstName,
                ["lastName"] = account.LastName,
                ["avatarUrl"] = account.AvatarUrl,
                ["isWeddingOwner"] = true,
                ["canInvite"] = true,
                ["canAccessPayments"] = true,
                ["notificationPrefs"] = 127,
            });
            call.Changed("WeddingPerson", person);
            if (call.Body.Value<bool?>("serverAddStandardTimelineAndRecords") == true)
            {
                var stubs = new Dictionary<string, string>();
                foreach (var type in Store.Reference["VendorType"])
                {
                    var name = Store.Str(type, "name");
                    var vendor = Store.Insert("Vendor", new JObject
                    {
                        ["name"] = name,
                        ["nameEnglish"] = name,
                        ["vendorTypeId"] = type["id"],
                        ["vendorTypeName"] = name,
                        ["categoryId"] = type["categoryId"],
                        ["isStub"] = true,
                        ["isUserEdited"] = false,
                        ["isUserEditedName"] = false,
                        ["isUserUrl"] = false,
                        ["weddingId"] = weddingId,
                    });
                    stubs[name] = Store.Str(vendor, "id");
                    call.Changed("Vendor", vendor);
                }
                foreach (var task in Seed.Tasks["wedding"].Children<JObject>())
                {
                    var type = Store.Str(task, "vendorType");
                    AddTask(call, wedding, task, type == null ? null : stubs.GetValueOrDefault(type), null);
                }
            }
            return wedding;
        }

        /// <summary>Adds one standard task, due the given number of days before the wedding.</summary>
        void AddTask(Call call, JObject wedding, JObject template, string vendorId, string vendorType)
        {
            var weddingDate = Date(wedding["weddingDate"]) ?? DateTimeOffset.UtcNow.AddYears(1);
            var name = Store.Str(template, "name").Replace("{type}", vendorType ?? "vendor");
            var task = Store.Insert("Task", new JObject
            {
                ["name"] = name,
                ["nameEnglish"] = name,
                ["weddingId"] = wedding["id"],
                ["vendorId"] = vendorId,
                ["dueDate"] = Store.FormatDate(weddingDate.AddDays(-(template.Value<int?>("daysBefore") ?? 0))),
                ["completed"] = false,
                ["dateCompleted"] = null,
                ["isBookingVendor"] = template.Value<bool?>("isBookingVendor") ?? false,
                ["isSuggested"] = template.Value<bool?>("isSuggested") ?? false,
            });
            call.Changed("Task", task);
        }

        /// <summary>GET /app/v{version}/wedding-news-json.php: the remote configuration, with the caller's address.</summary>
        Reply RemoteConfig(Call call)
        {
            var config = (JObject)Seed.Config.DeepClone();
            config["ip"] = call.Http.Connection.RemoteIpAddress?.MapToIPv4().ToString();
            return Reply.Ok(config);
        }

        async Task PageAsync(HttpContext ctx, Func<HttpContext, IFormCollection, string> page)
        {
            var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
            string html;
            lock (Store.Lock)
            {
                html = page(ctx, form);
                Store.Save();
            }
            ctx.Response.ContentType = "text/html; charset=utf-8";
            await ctx.Response.WriteAsync($"<!DOCTYPE html><html><body>{html}</body></html>", Encoding.UTF8);
        }
    }
}
