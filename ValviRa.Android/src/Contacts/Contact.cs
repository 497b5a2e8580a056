using System.Collections.Generic;

namespace ValviRa.Android.Contacts
{
    /// <summary>
    /// One device contact as ContactHelper reads it from the contacts provider: the structured name
    /// and every address, phone number and email address stored for it.
    /// </summary>
    public class Contact
    {
        public string Prefix { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public List<Address> Addresses { get; } = new List<Address>();

        public List<Phone> Phones { get; } = new List<Phone>();

        public List<Email> Emails { get; } = new List<Email>();
    }

    public class Address
    {
        public string StreetAddress { get; set; }

        public string City { get; set; }

        public string Region { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }
    }

    public class Phone
    {
        public string Number { get; set; }
    }

    public class Email
    {
        public string Address { get; set; }
    }
}
