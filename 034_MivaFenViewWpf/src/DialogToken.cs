/*
 * Binds text markup annotations to ActivityResolver with ViewMemory fixed at 0, and rewrites
 * per-node data in FreeReference only for highlight markup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class DialogToken : ActivityResolver
	{
		internal DialogToken(PdfVisualTextMarkupAnnotation annotation, DeploymentProvider provider) : base(annotation, provider)
		{
		}

		internal override int ViewMemory()
		{
			return 0;
		}

		protected override void FreeReference(IEnumerable<TreeNodeScope> nodes)
		{
			// The cast requires the annotation to be a PdfTextMarkupAnnotation; for any markup
			// type other than Highlight, every node is left untouched.
			if (((PdfTextMarkupAnnotation)this.lastFont.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
			{
				using (IEnumerator<TreeNodeScope> enumerator = nodes.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TreeNodeScope current = enumerator.Current;
						int[] rebuildStore = current.UncheckVector.RebuildStore;
						for (int i = 0; i < rebuildStore.Length; i++)
						{
							// Each entry is masked in place, so the change stays in the node's
							// RebuildStore array.
							rebuildStore[i] &= 1090519039;
						}
					}
				}
			}
		}
	}
}
