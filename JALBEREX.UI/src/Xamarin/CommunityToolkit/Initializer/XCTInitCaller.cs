/*
 * Marks a class and its members for conditional preservation by the linker, so that CallInit can
 * still run XCT.Init to initialize the Xamarin Community Toolkit.
 */
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Preserve(Conditional = true)]
namespace Xamarin.CommunityToolkit.Initializer
{
    [Preserve(Conditional = true, AllMembers = true)]
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            XCT.Init();
        }
    }
}
