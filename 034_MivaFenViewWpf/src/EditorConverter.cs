/*
 * Wraps one page and a tag under the fixed RegistryInfo.childName value and adds no members.
 */
using MivaFen.View.Content;
using MivaFen.View.Layouts;
using System.Windows;

namespace MivaFen.View.Wpf
{
	internal class EditorConverter : AssistantSite
	{
		internal EditorConverter(PdfVisualPage renderingPage, int tag) : base(RegistryInfo.childName, renderingPage, tag)
		{
		}
	}
}
