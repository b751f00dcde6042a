// Stands in for ZXing.Net.Mobile.Forms.Android: Platform.Init(), which on a device keeps the camera
// scanner's renderers from the linker. The headless platform draws no camera view, so there is
// nothing to keep.
namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init()
        {
        }
    }
}
