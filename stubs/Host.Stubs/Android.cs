// Stand-in for Android's Mono runtime, which the Resource designer files call; no resource ids to update here.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
