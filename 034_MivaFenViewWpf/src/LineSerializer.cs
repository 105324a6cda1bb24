/*
 * Immutable red, green and blue byte triple, exposed as SortImage, FindVector and OpenAssistant in
 * that order. ToString formats the three values in the current culture with a format string from
 * ActionList.
 */
using System.Globalization;

namespace MivaFen.View.Wpf
{
	internal struct LineSerializer
	{
		private readonly byte red;
		private readonly byte green;
		private readonly byte blue;

		internal LineSerializer(byte red, byte green, byte blue)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
		}

		public byte SortImage
		{
			get
			{
				return red;
			}
		}

		public byte FindVector
		{
			get
			{
				return green;
			}
		}

		public byte OpenAssistant
		{
			get
			{
				return blue;
			}
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, ActionList.ShowStub(8357), red, green, blue);
		}
	}
}
