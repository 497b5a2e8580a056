using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Provider;
using StructuredName = Android.Provider.ContactsContract.CommonDataKinds.StructuredName;
using StructuredPostal = Android.Provider.ContactsContract.CommonDataKinds.StructuredPostal;
using PhoneKind = Android.Provider.ContactsContract.CommonDataKinds.Phone;
using EmailKind = Android.Provider.ContactsContract.CommonDataKinds.Email;

namespace ValviRa.Android.Contacts
{
    /// <summary>
    /// Builds a Contact from the contacts provider's data rows.
    /// </summary>
    public static class ContactHelper
    {
        /// <summary>
        /// Reads the contact the cursor stands on: its _id is a contact id, or a raw contact id when
        /// rawContact is set. Resources would name the labels of custom types, which Contact does
        /// not keep.
        /// </summary>
        public static Contact GetContact(bool rawContact, ContentResolver content, Resources resources, ICursor cursor)
        {
            // The id is read as a string because it is passed in the selection arguments, which
            // are strings.
            var id = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.Id));
            // Data rows can be selected by their contact or by their raw contact. The column
            // chosen must match what the cursor's id stands for.
            var column = rawContact ? ContactsContract.Data.InterfaceConsts.RawContactId : ContactsContract.Data.InterfaceConsts.ContactId;

            var contact = new Contact();
            // The id goes in as a selection argument rather than into the SQL text. A null
            // projection returns every column, which Read needs for each kind.
            var data = content.Query(ContactsContract.Data.ContentUri, null, column + " = ?", new[] { id }, null);
            try
            {
                while (data.MoveToNext())
                {
                    // One row holds one datum. The mimetype decides what its generic columns mean,
                    // and rows of other kinds are skipped.
                    switch (data.GetString(data.GetColumnIndex(ContactsContract.DataColumns.Mimetype)))
                    {
                        case StructuredName.ContentItemType:
                            // Only one name is kept. If there are several name rows, the last one
                            // read wins.
                            contact.Prefix = Read(data, StructuredName.Prefix);
                            contact.FirstName = Read(data, StructuredName.GivenName);
                            contact.LastName = Read(data, StructuredName.FamilyName);
                            break;
                        case StructuredPostal.ContentItemType:
                            contact.Addresses.Add(new Address
                            {
                                StreetAddress = Read(data, StructuredPostal.Street),
                                City = Read(data, StructuredPostal.City),
                                Region = Read(data, StructuredPostal.Region),
                                PostalCode = Read(data, StructuredPostal.Postcode),
                                Country = Read(data, StructuredPostal.Country)
                            });
                            break;
                        case PhoneKind.ContentItemType:
                            // Phone, email and address rows are appended as read, with no removal
                            // of duplicates.
                            contact.Phones.Add(new Phone { Number = Read(data, PhoneKind.Number) });
                            break;
                        case EmailKind.ContentItemType:
                            contact.Emails.Add(new Email { Address = Read(data, EmailKind.Address) });
                            break;
                    }
                }
            }
            finally
            {
                // The cursor is closed even when reading a row throws.
                data.Close();
            }

            return contact;
        }

        static string Read(ICursor cursor, string column)
        {
            return cursor.GetString(cursor.GetColumnIndex(column));
        }
    }
}
