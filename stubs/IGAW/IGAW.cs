// Stand-in for the IGAWorks analytics plug-in: the session calls do nothing.
namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static void InitPlugin() { }

        public static class Common
        {
            public static void startSession() { }

            public static void endSession() { }
        }
    }
}
