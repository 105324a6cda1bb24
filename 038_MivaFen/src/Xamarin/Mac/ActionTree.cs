/*
 * Gives ActionTree virtual defaults for text handling, measuring and output, plus a static factory
 * that picks the subclass to build. Each default does nothing or returns 0.0, null or false, so a
 * subclass that leaves a method alone hands those values to its callers.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
namespace MivaFen.Xamarin.Mac
{
	internal partial class ActionTree
	{
		internal virtual void RemoveLine(char[] activeContainer)
		{
		}

		internal virtual void UnregisterLine(char[] activeContainer)
		{
		}

		internal virtual void BatchBuildOutline(TemplateOptions activeContainer)
		{
		}

		internal double IncreasePartition()
		{
			// Passes no array and true, so an override must accept a null first argument through
			// this path.
			return this.IncreasePartition(null, true);
		}

		internal virtual double IncreasePartition(double[] activeContainer, bool versionToken)
		{
			return 0.0;
		}

		internal virtual PdfTextLineCollection UnregisterOptions(PdfStringLayoutOptions activeContainer)
		{
			return null;
		}

		internal virtual PdfTextLine RemoveActivity()
		{
			return null;
		}

		internal virtual bool CloseDockingPane(Stream activeContainer, byte[] versionToken, byte[] activeWrapper, double keywordsLength)
		{
			return false;
		}

		internal virtual void AddForm(Stream activeContainer, byte[] versionToken, byte[] activeWrapper, string keywordsLength, PdfTextRenderingMode colorHandle, double currentContainer, double[] childTimer, double firstLock, double namesAvailable)
		{
		}

		internal static ActionTree ExtractAssistant(string activeContainer, PdfFont versionToken, PdfTextDirection activeWrapper)
		{
			if (versionToken == null)
			{
				throw new ArgumentNullException(ProcessTable.HideMenu(81968));
			}
			// When SortActivator accepts the string and font, they go with the direction to
			// AssemblyService, and a DatabaseService keeps the char array it returns in place of
			// the string. Otherwise an OptionsScope keeps the string and font and is not given the
			// direction argument.
			if (TemplateOptions.SortActivator(activeContainer, versionToken))
			{
				char[] shapedText = new AssemblyService(activeContainer, versionToken, activeWrapper).IncreasePartition();
				return new DatabaseService(shapedText, activeWrapper);
			}
			return new OptionsScope(activeContainer, versionToken);
		}
	}
}
