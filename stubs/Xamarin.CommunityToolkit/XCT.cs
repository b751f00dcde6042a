// Stand-in for Xamarin.CommunityToolkit (not served): the call the XCTInitCaller boilerplate makes.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        /// <summary>
        /// The toolkit's Init only makes sure its assembly is loaded (kept by the linker); nothing to set up here.
        /// </summary>
        public static void Init()
        {
        }
    }
}
