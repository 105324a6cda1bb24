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
}
