using System;
using ValviRa.Helpers;
using ValviRa.Interfaces;
using Xunit;

namespace ValviRa.Tests
{
    public class AddressRulesTests
    {
        class Place : IHasAddress
        {
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string City { get; set; }
            public string Region { get; set; }
            public string PostalCode { get; set; }
            public string Country { get; set; }
        }

        [Fact]
        public void UkAddressesPutThePostcodeAfterTheCityWithoutRegion()
        {
            // For GB the region is dropped though set, and the lower-case postcode is upper-cased
            // after the city on one line.
            var place = new Place { Address1 = "1 High St", City = "Leeds", Region = "Yorks", PostalCode = "ls1 4ap", Country = "GB" };
            Assert.Equal("1 High St" + Environment.NewLine + "Leeds LS1 4AP", AddressFormatter.FormatAddress(place));
        }

        [Fact]
        public void OtherAddressesEndWithRegionAndPostcodeAndSkipBlankParts()
        {
            // A whitespace-only Address1 yields no line; the region is upper-cased after a comma.
            var place = new Place { Address1 = "  ", City = "Austin", Region = "tx", PostalCode = "78701", Country = "US" };
            Assert.Equal("Austin, TX 78701", AddressFormatter.FormatAddress(place));
            // Null input formats to an empty string.
            Assert.Equal("", AddressFormatter.FormatAddress(null));
        }
    }
}
