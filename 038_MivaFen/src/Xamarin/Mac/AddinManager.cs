using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// This type is responsible for holding Type1 font information.
	/// </summary>
	internal class AddinManager : PdfFontMetrics
	{
		private Dictionary<int, double> idHandle;
		private Dictionary<int, double[]> variableHandle;
		private bool currentNames;
		private PdfEncoding uriCount;
		private double parentLine;
		private double[] handlerPosition;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddinManager"/> class.
		/// </summary>
		/// <param name="encoding">The encoding.</param>
		/// <param name="defaultWidth">The defaultWidth.</param>
		/// <param name="cidWidths">The cidWidths.</param>
		/// <param name="subtype">The subtype.</param>
		/// <param name="firstCharacter">The firstCharacter.</param>
		/// <param name="lastCharacter">The lastCharacter.</param>
		/// <param name="widths">The widths.</param>
		/// <param name="fontFile">The fontFile.</param>
		/// <param name="lenghtUnencrypted">The lenghtUnencrypted.</param>
		/// <param name="lenghtEncrypted">The lenghtEncrypted.</param>
		/// <param name="defaultWidths">The defaultWidths.</param>
		internal AddinManager(string encoding, double defaultWidth, double cidWidths, double subtype, double firstCharacter, double lastCharacter,
			double widths, double fontFile, double lenghtUnencrypted, double lenghtEncrypted, double[] defaultWidths) : base(encoding, defaultWidth, cidWidths, subtype, firstCharacter, lastCharacter,
				widths, fontFile, lenghtUnencrypted, lenghtEncrypted, defaultWidths)
		{
			// The lookup starts empty rather than null, so DetachQueue can always query it. Every
			// code then falls back to ReplaceBitmap until entries are added.
			idHandle = new Dictionary<int, double>();
			currentNames = false;
			// These three values are returned by ExtractFile for codes that have no entry of their
			// own.
			handlerPosition = new double[] { -1000, 500, 880 };
		}

		/// <summary>
		/// Gets a value indicating whether there are some differences between the built-in Type1 font encoding and the current PDF encoding.
		/// </summary>
		internal override bool UncheckEmulator
		{
			// The width map has no initial value, so this reports false until UnregisterOptions is
			// assigned.
			get { return variableHandle != null; }
		}

		/// <summary>
		/// Gets or sets the collection of differences between the built-in Type1 font encoding and the current PDF encoding.
		/// </summary>
		internal Dictionary<int, double> DeleteQueue
		{
			get { return idHandle; }
			set { idHandle = value; }
		}

		/// <summary>
		/// Gets or sets the map of built-in font widths.
		/// </summary>
		internal Dictionary<int, double[]> UnregisterOptions
		{
			get { return variableHandle; }
			set { variableHandle = value; }
		}

		/// <summary>
		/// Gets or sets the PDF encoding.
		/// </summary>
		internal PdfEncoding OpenTreeNode
		{
			get { return uriCount; }
			set
			{
				uriCount = value;
				// The half-width flag is recomputed on every assignment, so replacing the encoding
				// also updates DetachQueue's behaviour.
				currentNames = uriCount is AssemblyInvoker;
			}
		}

		internal double ReplaceBitmap
		{
			get { return parentLine; }
			set { parentLine = value; }
		}

		internal double[] SavePane
		{
			get { return handlerPosition; }
			set { handlerPosition = value; }
		}

		internal override int DetachQueue(int charcode)
		{
			double width = 0;

			if (!idHandle.TryGetValue(charcode, out width))
			{
				width = parentLine;

				if (currentNames)
				{
					// Under an AssemblyInvoker encoding, codes below 128 and codes 161 to 223 get
					// half the default width. A default of 1000 becomes 500. Explicit entries in
					// DeleteQueue are never halved.
					if (charcode < 128 || (charcode >= 161 && charcode <= 223))
					{
						width /= 2;
					}
				}
			}

			// The cast truncates toward zero, so a halved 333 (166.5) is returned as 166.
			return (int)width;
		}

		internal override double[] ExtractFile(int charcode)
		{
			double[] widths = null;

			if (!variableHandle.TryGetValue(charcode, out widths))
			{
				widths = handlerPosition;
			}

			return widths;
		}
	}
}
