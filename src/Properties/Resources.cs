using System.Drawing;

namespace MivoNia.Properties
{
    /// <summary>
    /// The images the designer names. "new" marks menu items that have an update; it is a blank
    /// placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap _new
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
