/*
 * Gives this internal partial class a public parameterless constructor that performs no
 * initialization.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Xml.Schema;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Internal;

namespace MivaFen.Wpf
{
	internal partial class BuilderSerializer
	{
		public BuilderSerializer()
		{
		}
	}
}
