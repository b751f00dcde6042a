using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Helpers;

namespace Xamarin.CommunityToolkit.Initializer
{
    /// <summary>
    /// Holds a call to XCT.Init so that the linker keeps it.
    /// </summary>
    internal sealed class XCTInitCaller
    {
        /// <summary>
        /// Referencing XCT.Init here stops the linker from stripping it at build time.
        /// </summary>
        public void CallInit() => XCT.Init();
    }
}
