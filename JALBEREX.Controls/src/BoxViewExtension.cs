/*
 * Adds a BoxView extension method that sets IsVisible only when the requested value differs from
 * the current one.
 */
using Xamarin.Forms;

namespace JALBEREX.Controls
{
    public static class BoxViewExtension
    {
        public static void SetVisibility(this BoxView boxView, bool show)
        {
            if (boxView.IsVisible != show) boxView.IsVisible = show;
        }
    }
}
