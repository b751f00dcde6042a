using System.Drawing;

namespace JALBEREX.Common
{
    /// <summary>
    /// Colours of a status message.
    /// </summary>
    public class DialogOptions
    {
        public Color ForeColor { get; set; }
        public Color BackgroundColor { get; set; }
    }
}
