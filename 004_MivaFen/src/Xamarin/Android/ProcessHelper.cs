using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Values 1, 2 and 4 are single bits; 7 is all three together.
	/// </summary>
	internal class ConditionQueue
	{
		internal const int currentWindow = 1;

		internal const int managerLength = 2;

		internal const int currentMessage = 4;

		internal const int caption = 7;
	}
	internal class ProcessHelper
	{
		protected ProcessHelper(string text, Graphics.PdfFont font)
		{
			this.generatorCount = text;
			this.keywords = font;
			this.colorSet = Graphics.Text.PdfTextDirection.LeftToRight;
		}

		internal DeploymentLayout NavigateTextFile
		{
			get
			{
				return this.caption;
			}
			set
			{
				this.caption = value;
			}
		}

		/// <summary>
		/// True for space and line-break pieces, which are what justification spreads and line
		/// width leaves out.
		/// </summary>
		internal bool JoinFile
		{
			get
			{
				return DeploymentLayout.currentWindow == this.caption || DeploymentLayout.managerLength == this.caption;
			}
		}

		internal Graphics.Text.PdfTextDirection ProcessXmlFile
		{
			get
			{
				return this.colorSet;
			}
			set
			{
				this.colorSet = value;
			}
		}

		internal string ToggleDisk
		{
			get
			{
				return this.generatorCount;
			}
		}

		internal Graphics.PdfFont SelectNode
		{
			get
			{
				return this.keywords;
			}
		}

		internal virtual void CloneLine(char[] trimChars)
		{
		}

		internal virtual void ReduceSymbol(char[] trimChars)
		{
		}

		internal virtual double HideDockingPane(bool calculateActualTextAsBackup)
		{
			return 0.0;
		}

		internal virtual Graphics.Text.PdfTextLineCollection SplitDomain(Graphics.PdfStringLayoutOptions layoutOptions)
		{
			return null;
		}

		internal virtual bool ToggleStore(Stream stream, byte[] tempBuffer, byte[] tempBuffer2, double stringWidth)
		{
			return false;
		}

		internal virtual List<ProcessHelper> ToggleView()
		{
			return null;
		}

		/// <summary>
		/// Chooses the shaping piece when the font's OrderQueue flag is set, otherwise the plain
		/// piece; a null font throws here before anything else is done.
		/// </summary>
		internal static ProcessHelper SelectForm(string text, Graphics.PdfFont font, Graphics.Text.PdfTextDirection textDirection)
		{
			if (font == null)
			{
				throw new ArgumentNullException(ReferenceFactory.SelectSymbol(81632));
			}
			if (ProcessHelper.NavigateClient(text, font))
			{
				return new SolutionToken(text, font, textDirection);
			}
			return new PathLoader(text, font);
		}

		internal static bool NavigateClient(string text, Graphics.PdfFont font)
		{
			return font.OrderQueue;
		}

		public override string ToString()
		{
			return this.ToggleDisk;
		}

		protected DeploymentLayout caption;

		protected Graphics.Text.PdfTextDirection colorSet;

		protected string generatorCount;

		protected Graphics.PdfFont keywords;
	}
}
