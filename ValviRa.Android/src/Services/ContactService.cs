/*
 * Reads the device's contacts into GuestPerson records, with an optional filter. GetContacts walks
 * the contacts provider cursor lazily and builds each contact with ContactHelper. It maps each one
 * with CreateGuestPerson and yields only those that pass the filter and have both a first and a
 * last name. GetContactList materializes that sequence, and GetContactListAsync runs it on the
 * thread pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using ValviRa.Android.Contacts;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Services;
using Task = System.Threading.Tasks.Task;

[assembly: Xamarin.Forms.Dependency(typeof(ValviRa.Android.Services.ContactService))]
namespace ValviRa.Android.Services
{
    public class ContactService : IContactService
    {
        public IEnumerable<GuestPerson> GetContactList(Func<GuestPerson, bool> filter = null)
        {
            // ToList forces the whole cursor walk now, so the cursor is closed before the list is
            // returned.
            return GetContacts(filter).ToList();
        }

        public Task<IEnumerable<GuestPerson>> GetContactListAsync(Func<GuestPerson, bool> filter = null)
        {
            return Task.Run(() => GetContactList(filter));
        }

        /// <summary>
        /// Being an iterator, the query runs only when enumeration starts, and the cursor stays
        /// open until enumeration ends or is disposed.
        /// </summary>
        IEnumerable<GuestPerson> GetContacts(Func<GuestPerson, bool> filter = null)
        {
            var uri = ContactsContract.Contacts.ContentUri;
            var ctx = global::Android.App.Application.Context;

            using (var cursor = ctx.ApplicationContext.ContentResolver.Query(uri, null, null, null, null))
            {
            // An empty contact list returns nothing. The cursor is closed on this path and
            // after the loop.
            if (cursor.Count == 0)
                yield break;

            while (cursor.MoveToNext())
            {
                var item = ContactHelper.GetContact(false, global::Android.App.Application.Context.ContentResolver, global::Android.App.Application.Context.Resources, cursor);
                var contact = CreateGuestPerson(item);
                // The filter sees every contact, including nameless ones that the check below then
                // drops.
                if (filter == null || filter(contact))
                {
                    if (!string.IsNullOrWhiteSpace(contact.FirstName) && !string.IsNullOrWhiteSpace(contact.LastName))
                        yield return contact;
                }
            }
            }
        }

        /// <summary>
        /// Only the first address, phone and email are copied; a contact without any of them leaves
        /// those fields null.
        /// </summary>
        GuestPerson CreateGuestPerson(Contact contact)
        {
            var person = new GuestPerson()
            {
                FirstName = contact.FirstName,
                LastName = contact.LastName,
                Title = contact.Prefix
            };

            var address = contact.Addresses.FirstOrDefault();
            if (address != null)
            {
                person.Address1 = address.StreetAddress;
                person.City = address.City;
                person.Region = address.Region;
                person.PostalCode = address.PostalCode;
                person.Country = address.Country;
            }

            person.Phone = contact.Phones.FirstOrDefault()?.Number;

            person.Email = contact.Emails.FirstOrDefault()?.Address;

            return person;
        }
    }
}
