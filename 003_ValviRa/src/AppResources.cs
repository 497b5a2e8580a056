namespace ValviRa
{
    /// <summary>
    /// Strings of the guest name form, looked up with x:Static.
    /// </summary>
    public static class AppResources
    {
        public static string guest_title_title => "Title";

        public static string guest_first_name_title => "First name";

        public static string guest_last_name_title => "Last name";

        public static string guest_dont_know_name => "Name unknown";

        public static string guest_child_under_12 => "Child under 12";
    }
}
