/*
 * Wraps the Xamarin Community Toolkit's XCT.Init in one instance method.
 */
namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            Xamarin.CommunityToolkit.Helpers.XCT.Init();
        }
    }
}
