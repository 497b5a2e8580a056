namespace ValviRa.Tests
{
    /// <summary>The paths most tests start with, taken as a user takes them.</summary>
    public static class Flows
    {
        /// <summary>Signs up from the logged-out page: a wedding of Ann (dress) and Bob (suit), own role "I'm Ann",
        /// then closes the welcome popup; ends on the Home tab. Typed without pauses: each command waits for the screen
        /// the one before it leads to.</summary>
        public static string SignUp(this Phone phone, string email = "ann@example.org", string password = "secret1", string first = "Ann", string last = "Lee")
        {
            phone.Tap("Start a Wedding");
            phone.Tap("Next");
            phone.Type("First name", "Ann");
            phone.Tap("Dress");
            phone.Type("First name#2", "Bob");
            phone.Tap("Tuxedo or Suit#2");
            phone.Tap("Next");
            phone.Tap("I'm Ann");
            phone.Tap("Next");
            phone.Type("First name", first);
            phone.Type("Last name", last);
            phone.Type("Email", email);
            phone.Type("Password", password);
            phone.Tap("OK");
            return phone.WaitFor("*Home*");
        }

        /// <summary>Logs in from the logged-out page.</summary>
        public static string LogIn(this Phone phone, string email, string password)
        {
            phone.WaitFor("Have an account? Log in");
            phone.Tap("Have an account? Log in");
            phone.Type("Email", email);
            return phone.Type("Password", password);
        }
    }
}
