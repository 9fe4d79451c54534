// Stand-in for XLabs.Forms (not served here): the CircleImage control the pages use.
// Clipping the image to a circle is a renderer's job, so here it is a plain Image.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    public class CircleImage : Image
    {
    }
}
