/*
 * Read-write postal address fields, so any model carrying an address can be handled through one
 * interface.
 */
namespace ValviRa.Interfaces {
    public interface IHasAddress {
        string Address1 { get; set; }
        string Address2 { get; set; }
        string City { get; set; }
        string Region { get; set; }
        string PostalCode { get; set; }
        string Country { get; set; }
    }
}
