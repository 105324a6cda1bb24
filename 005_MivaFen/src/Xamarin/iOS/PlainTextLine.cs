using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
  /// <summary>
  /// Text line holding a single plain text segment.
  /// </summary>
	internal class PlainTextLine : MivaFen.Graphics.Text.PdfTextLine
	{
		private PlainTextSegment segment;
		/// <summary>
		/// Line that wraps one plain segment and delegates measuring and drawing to it.
		/// </summary>
		internal PlainTextLine(string text, MivaFen.Graphics.PdfFont font, MivaFen.Graphics.PdfVisualRectangle bounds) : base(bounds)
		{
			segment = new PlainTextSegment(text, font);
		}
		/// <summary>
		/// Gets the text of the segment.
		/// </summary>
		public override string Text
		{
			get
			{
				return segment.RebuildSymbol;
			}
		}
		/// <summary>
		/// Gets a value of the visible width of the segment.
		/// </summary>
		internal override double SortQueue
		{
			get
			{
				// Visible width leaves out trailing whitespace.
				return segment.DisconnectDialog.TestIcon(segment.RebuildSymbol.TrimEnd());
			}
		}
		internal override bool AddConnection
		{
			get
			{
				return Text.EndsWith(DiskService.ShowVector(75000)) || Text.EndsWith(DiskService.ShowVector(25235));
			}
		}
		/// <summary>
		/// Draw graphics.
		/// </summary>
		internal override void PrintCondition(Stream stream, byte[] firstBytes, byte[] secondBytes, double extraWidth)
		{
			segment.AddDatabase(stream, firstBytes, secondBytes, extraWidth);
		}
	}
}
