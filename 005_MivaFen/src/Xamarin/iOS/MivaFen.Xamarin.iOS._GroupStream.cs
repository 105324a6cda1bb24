/*
 * Holds a text string, a font and a text direction as the shared state for subclasses, whose
 * virtual members default to doing nothing or returning zero, null or false. The static factory
 * chooses which subclass wraps a given text and font, so callers get an instance through it rather
 * than through the protected constructor.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class GroupStream
	{
		/// <summary>
		/// Direction starts as left-to-right and can be changed later through ResolveReference.
		/// </summary>
		protected GroupStream(string text, PdfFont font)
		{
			this.activeLock = text;
			this.lastNames = font;
			this.previousOutput = PdfTextDirection.LeftToRight;
		}

		internal PdfTextDirection ResolveReference
		{
			get
			{
				return this.previousOutput;
			}
			set
			{
				this.previousOutput = value;
			}
		}

		internal string AttachConfig
		{
			get
			{
				return this.activeLock;
			}
		}

		internal PdfFont DetachMenuItem
		{
			get
			{
				return this.lastNames;
			}
		}

		internal virtual void SplitStore(char[] chars)
		{
		}

		internal virtual void ProcessDockingPane(char[] chars)
		{
		}

		internal virtual void ShowQueue(DeploymentTree tree)
		{
		}

		/// <summary>
		/// Forwards null values and true to the overload, so the result is 0.0 unless a subclass
		/// overrides it.
		/// </summary>
		internal double RebuildAddin()
		{
			return this.RebuildAddin(null, true);
		}

		internal virtual double RebuildAddin(double[] values, bool flag)
		{
			return 0.0;
		}

		internal virtual PdfTextLineCollection RebuildTextFile(PdfStringLayoutOptions options)
		{
			return null;
		}

		internal virtual PdfTextLine RegisterAssembly()
		{
			return null;
		}

		internal virtual bool FreeDisk(global::System.IO.Stream stream, byte[] data, byte[] extraData, double value)
		{
			return false;
		}

		internal virtual void BatchBuildMethod(global::System.IO.Stream stream, byte[] data, byte[] extraData, string text, PdfTextRenderingMode renderingMode, double firstValue, double[] values, double secondValue, double thirdValue)
		{
		}

		internal static GroupStream DisconnectImage(string text, PdfFont font, PdfTextDirection direction)
		{
			// Only the font is null-checked; text passes through unchecked.
			if (font == null)
			{
				throw new ArgumentNullException(MethodContext.EditConnection(81968));
			}
			if (DeploymentTree.CleanAssistant(text, font))
			{
				// The CommandSet is used only to compute a double, which is passed with the
				// direction; the CommandSet itself is not kept.
				return new NetworkEventArgs(new CommandSet(text, font, direction).RebuildAddin(), direction);
			}
			// The direction argument is not passed on here.
			return new StoreSite(text, font);
		}

		protected PdfTextDirection previousOutput;

		protected string activeLock;

		protected PdfFont lastNames;
	}
}
