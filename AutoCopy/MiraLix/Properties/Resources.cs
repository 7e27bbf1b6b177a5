/*
 * Images of the settings form. DocumentsFolder is a blank placeholder image.
 */
using System.Drawing;

namespace MiraLix.Properties
{
    internal static class Resources
    {
        internal static Bitmap DocumentsFolder
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
