/*
 * Wraps a text markup annotation with TestPage fixed at 0; for highlight markups, FormatXmlFile
 * rewrites each provider's pixel rows in place in unmanaged memory.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class CommandList : AssistantToken
	{
		internal CommandList(PdfVisualTextMarkupAnnotation widget, PathTable layer)
			: base(widget, layer)
		{
		}

		protected override int TestPage()
		{
			return 0;
		}

		protected override void FormatXmlFile(IEnumerable<ConditionProvider> items)
		{
			if (((PdfTextMarkupAnnotation)this.pathPosition.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
			{
				foreach (var provider in items)
				{
					int[] colors = new int[provider.ResolveClient];

					for (int i = 0; i < provider.RemoveLine; i++)
					{
						// Row i starts i * ResolveClient * 4 bytes past EditResource, so rows are
						// read as packed with no padding between them.
						Marshal.Copy(new System.IntPtr(provider.RebuildDomain.EditResource.ToInt64() + (long)i * provider.ResolveClient * sizeof(int)), colors, 0, provider.ResolveClient);

						for (int j = 0; j < provider.ResolveClient; j++)
						{
							// Keeps the low 24 bits and only bit 30 of the top byte, e.g.
							// 0xFF123456 becomes 0x40123456.
							colors[j] = colors[j] & 0x40FFFFFF;
						}

						Marshal.Copy(colors, 0, new System.IntPtr(provider.RebuildDomain.EditResource.ToInt64() + (long)i * provider.ResolveClient * sizeof(int)), provider.ResolveClient);
					}
				}
			}
		}
	}
}
