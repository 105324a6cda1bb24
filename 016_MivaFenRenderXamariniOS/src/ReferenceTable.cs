using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
#if WPFUI
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
#elif SILVERLIGHT
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using MivaFen.Render.Silverlight;
#endif

namespace MivaFen.Render.Xamarin.iOS
{
    internal sealed class ReferenceTable
    {
        internal static uint JoinReference(string value)
        {
            unchecked
            {
                uint hash = default(uint);
                if (value != null)
                {
                    // FNV-1a
                    hash = 2166136261;
                    for (int i = 0; i < value.Length; i++)
                    {
                        hash = ((uint)value[i] ^ hash) * 16777619u;
                    }
                }
                return hash;
            }
        }
    }
}
