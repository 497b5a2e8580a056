/*
 * Declares the kinds of postal address, email and phone entry a contact can have, each with an
 * Other fallback.
 */
using Android.Graphics;
using Java.Lang;

namespace ValviRa.Android.Contacts
{
    public enum AddressType
    {
        Work,
        Home,
        Other,
    }

    public enum EmailType
    {
        Home,
        Work,
        Other,
    }

    public enum PhoneType
    {
        Home,
        HomeFax,
        Work,
        WorkFax,
        Pager,
        Mobile,
        Other,
    }
}
