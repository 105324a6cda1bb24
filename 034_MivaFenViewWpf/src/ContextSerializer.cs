/*
 * Holds a pair of integers that the constructor sets and that stay readable and writable through
 * the two fields.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Design;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Windows.Media.Effects;

namespace MivaFen.View.Wpf {
	internal class ContextSerializer {
		internal ContextSerializer(int firstValue, int secondValue) {
			this.firstValue = firstValue;
			this.secondValue = secondValue;
		}

		internal int firstValue;

		internal int secondValue;
	}
}
