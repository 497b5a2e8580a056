using System.Threading.Tasks;
using Xunit;

namespace ValviRa.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task MainActivityStartsTheAppOnTheLoggedOutPage()
        {
            await using var phone = await Phone.StartAsync();
            // The first recorded screen must still be the loading state; the logged-out page
            // appears only after waiting.
            Assert.Contains("(loading)", phone.Screens[0]);
            Assert.DoesNotContain("Start a Wedding", phone.Screens[0]);

            var screen = phone.WaitFor("Start a Wedding");
            Assert.Contains("[Join a Wedding]", screen);
            Assert.Contains("[Have an account? Log in]", screen);

            phone.Tap("Start a Wedding");
            phone.WaitFor("When is the wedding?");
        }
    }
}
