// Stand-in for the backend's directory APIs: the business search (by type, place and name, or by id), the inquiry
// to a business, and the place search the backend answers in GeoNames' searchJSON shape.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ValviRa.Server
{
    internal partial class Backend
    {
        /// <summary>How far from the searched place a business may be, in kilometres.</summary>
        const double SearchRadiusKm = 80;

        Reply BusinessSearch(Call call)
        {
            var id = call.Query("id");
            if (id != null)
            {
                var business = Seed.Businesses.FirstOrDefault(b => Store.Str(b, "businessLookupId") == id);
                return Reply.Ok(new JObject
                {
                    ["vendorSearchId"] = Store.NewId(),
                    ["results"] = business == null ? new JArray() : new JArray(Business(business, true, null)),
                });
            }
            var type = call.Query("type");
            var country = call.Query("country");
            var city = call.Query("city");
            var state = call.Query("state");
            var name = call.Query("name");
            var profiles = call.Query("includeProfiles") == "true";
            var lat = Number(call.Query("lat"));
            var lng = Number(call.Query("long"));
            var found = Seed.Businesses
                .Where(b => type == null || string.Equals(Store.Str(b, "vendorType"), type, StringComparison.OrdinalIgnoreCase))
                .Where(b => profiles || Store.Str(b, "profileId") == null)
                .Where(b => country == null || Store.Str(b, "country") == country)
                .Where(b => string.IsNullOrEmpty(name) || Store.Str(b, "name").Contains(name, StringComparison.OrdinalIgnoreCase))
                .Select(b => (Row: b, Km: lat == null || lng == null ? (double?)null : Distance(lat.Value, lng.Value, b.Value<double>("latitude"), b.Value<double>("longitude"))))
                .Where(b => b.Km <= SearchRadiusKm
                    || (string.Equals(Store.Str(b.Row, "city"), city, StringComparison.OrdinalIgnoreCase) && (state == null || Store.Str(b.Row, "region") == state)))
                .OrderByDescending(b => b.Row.Value<bool?>("isSponsor") == true)
                .ThenBy(b => b.Km ?? 0)
                .Select(b => Business(b.Row, false, b.Km));
            return Reply.Ok(new JObject { ["vendorSearchId"] = Store.NewId(), ["results"] = new JArray(found) });
        }

        /// <summary>A business as the app reads it; search results leave Photos null so the app fetches the full record.</summary>
        static JObject Business(JObject row, bool full, double? km)
        {
            var business = (JObject)row.DeepClone();
            business.Remove("vendorType");
            business.Remove("email");
            business["photos"] = full ? (row["photos"] ?? new JArray()).DeepClone() : null;
            var street = string.Join(", ", new[] { Store.Str(row, "address1"), Store.Str(row, "city") }.Where(s => !string.IsNullOrEmpty(s)));
            business["displayAddressForCell"] = street;
            business["fullDisplayAddress"] = string.Join(", ", new[] { Store.Str(row, "address1"), Store.Str(row, "address2"), Store.Str(row, "city"),
                $"{Store.Str(row, "region")} {Store.Str(row, "postalCode")}".Trim(), Store.Str(row, "country") }.Where(s => !string.IsNullOrEmpty(s)));
            business["displayDistance"] = km == null ? null
                : Store.Str(row, "country") == "US" ? $"{km.Value / 1.609344:0.0} mi" : $"{km.Value:0.0} km";
            return business;
        }

        static double? Number(string text) =>
            double.TryParse(text?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;

        static double Distance(double lat1, double lng1, double lat2, double lng2)
        {
            double Rad(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }

        /// <summary>Mails the inquiry to the business and ties the wedding's conversation to it.</summary>
        Reply ContactBusiness(Call call)
        {
            var business = Seed.Businesses.FirstOrDefault(b => Store.Str(b, "businessLookupId") == call.Arg("businessLookupId"));
            if (business == null || Store.Str(business, "profileId") == null || Store.Str(business, "email") == null)
            {
                return Reply.Ok(new JObject { ["success"] = false, ["status"] = "This business cannot be contacted through ValviRa." });
            }
            var refused = Membership(call, call.Arg("weddingId"), out var wedding, out _);
            if (refused != null)
            {
                return refused;
            }
            var weddingId = Store.Str(wedding, "id");
            var conversationId = call.Arg("conversationId");
            if (conversationId != null)
            {
                if (!Store.Rows("Conversation").TryGetValue(conversationId, out var conversation))
                {
                    conversation = Store.Insert("Conversation", new JObject { ["id"] = conversationId, ["isWithValviRa"] = false, ["weddingId"] = weddingId });
                }
                else if (Store.Str(conversation, "weddingId") != weddingId)
                {
                    return Reply.Error(409, "The conversation belongs to another wedding.");
                }
                conversation["businessLookupId"] = business["businessLookupId"];
                conversation["businessName"] = business["name"];
                conversation["businessAvatarUrl"] = business["displayImageUrl"];
                conversation["isBusinessInquiry"] = true;
                Store.Touch(conversation);
                call.Changed("Conversation", conversation);
            }
            var sender = $"{call.Arg("contactFirstName")} {call.Arg("contactLastName")}".Trim();
            var place = string.Join(", ", new[] { call.Arg("weddingCity"), call.Arg("weddingRegion"), call.Arg("weddingCountry") }.Where(s => !string.IsNullOrEmpty(s)));
            Outbox.Send("inquiry", Store.Str(business, "email"), $"Wedding inquiry from {sender}",
                $"Hello {Store.Str(business, "name")},\n\n{sender} ({call.Arg("weddingRoleDisplay") ?? call.Arg("weddingRole")}) is planning the wedding of " +
                $"{$"{call.Arg("name1")} {call.Arg("lastName1")}".Trim()} & {$"{call.Arg("name2")} {call.Arg("lastName2")}".Trim()}" +
                $"{(Date(call.Body["weddingDate"]) is DateTimeOffset d ? $" on {d:yyyy-MM-dd}" : "")}{(place.Length > 0 ? " in " + place : "")}.\n\n" +
                $"{call.Arg("message")}\n\nReply to: {call.Account.Email}");
            return Reply.Ok(new JObject { ["success"] = true, ["status"] = "Sent" });
        }

        /// <summary>Places whose name (or a postal code) starts with name_startsWith, in the countries given, bias country first.</summary>
        Reply QueryGeoName(Call call)
        {
            var prefix = call.Query("name_startsWith")?.Trim() ?? "";
            var countries = call.Query("country")?.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var bias = call.Query("countryBias");
            // Without maxRows this gives 100 rows, as GeoNames does. A larger maxRows is taken as
            // given here, while GeoNames allows at most 1000. A negative maxRows gives no rows.
            var max = int.TryParse(call.Query("maxRows"), out var m) ? m : 100;
            var places = prefix.Length == 0 ? Enumerable.Empty<JObject>() : Seed.Places
                .Where(p => Store.Str(p, "name").StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                    || p["postalCodes"].Values<string>().Any(c => c.Replace(" ", "").StartsWith(prefix.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)))
                .Where(p => countries == null || countries.Contains(Store.Str(p, "countryCode")))
                .OrderByDescending(p => Store.Str(p, "countryCode") == bias)
                .ThenByDescending(p => p.Value<long>("population"))
                .Take(max)
                .Select(p => new JObject(p.Properties().Where(x => x.Name != "population" && x.Name != "postalCodes")));
            // The reply holds only the geonames array, and each row loses its population.
            // GeoNames' searchJSON also sends totalResultsCount and keeps population in every row.
            return Reply.Ok(new JObject { ["geonames"] = new JArray(places) });
        }
    }
}
