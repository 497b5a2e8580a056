// Stand-in for AndroidX (AppCompat, RecyclerView), Google Material (bottom navigation, snackbar) and Firebase
// messaging: the types the Android head names.
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    [Register("androidx/appcompat/app/AppCompatActivity", DoNotGenerateAcw = true)]
    public class AppCompatActivity : Activity
    {
    }
}

namespace AndroidX.AppCompat.Widget
{
    [Register("androidx/appcompat/widget/Toolbar", DoNotGenerateAcw = true)]
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public Drawable NavigationIcon { get; set; }

        public Java.Lang.ICharSequence TitleFormatted { get; set; }

        public View.IOnClickListener NavigationOnClickListener { get; private set; }

        public void SetNavigationOnClickListener(View.IOnClickListener listener) => NavigationOnClickListener = listener;
    }
}

namespace AndroidX.RecyclerView.Widget
{
    [Register("androidx/recyclerview/widget/RecyclerView", DoNotGenerateAcw = true)]
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context)
        {
        }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    [Register("com/google/android/material/bottomnavigation/BottomNavigationView", DoNotGenerateAcw = true)]
    public class BottomNavigationView : FrameLayout
    {
        public BottomNavigationView(Context context) : base(context)
        {
        }

        public ColorStateList ItemIconTintList { get; set; }

        public ColorStateList ItemTextColor { get; set; }
    }
}

namespace Google.Android.Material.Snackbar
{
    [Register("com/google/android/material/snackbar/Snackbar", DoNotGenerateAcw = true)]
    public sealed class Snackbar : Java.Lang.Object
    {
    }
}

namespace Firebase.Messaging
{
    /// <summary>
    /// In this stub the class derives from Java.Lang.Object, whereas Firebase's class is an Android
    /// Service.
    /// </summary>
    [Register("com/google/firebase/messaging/FirebaseMessagingService", DoNotGenerateAcw = true)]
    public class FirebaseMessagingService : Java.Lang.Object
    {
        public virtual void OnNewToken(string token)
        {
        }
    }
}
