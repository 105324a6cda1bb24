/*
 * Editor for text markup annotations. Its RemoveResource returns 0 in every case, and its
 * EnableTreeNode override changes builder values in place, but only when the markup is a
 * highlight.
 */
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class ContextEditor : EditorSet
	{
		internal ContextEditor(PdfVisualTextMarkupAnnotation userDataAvailable, NodeFactory userDataInitialized)
			: base(userDataAvailable, userDataInitialized)
		{
		}

		internal override int RemoveResource()
		{
			return 0;
		}

		protected override void EnableTreeNode(IEnumerable<ConfigEventArgs> userDataAvailable)
		{
			// Other markup types, such as underline or strikeout, return at once and leave every
			// builder untouched.
			if (((PdfTextMarkupAnnotation)windowHeader.Annotation).TextMarkupType != PdfTextMarkupAnnotationType.Highlight)
			{
				return;
			}
			using (IEnumerator<ConfigEventArgs> enumerator = userDataAvailable.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ConfigEventArgs current = enumerator.Current;
					int buttonKey = current.CloseBuilder;
					int[] enableNetwork = current.BuildBuilder.EnableNetwork;
					for (int i = 0; i < enableNetwork.Length; i++)
					{
						// Each element of each builder's EnableNetwork array is ANDed with the
						// constant in place, clearing any bit the constant lacks.
						enableNetwork[i] = enableNetwork[i] & 1090519039;
					}
				}
			}
		}
	}
}
