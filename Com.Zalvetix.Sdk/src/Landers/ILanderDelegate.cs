using Android.Runtime;

namespace Com.Zalvetix.Sdk.Landers
{
    public partial interface ILanderDelegate : IJavaObject
    {
    }
}
