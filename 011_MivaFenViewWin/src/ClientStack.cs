using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

#if !PocketPC && !WindowsCE && !COMPACT_FRAMEWORK && !ANDROID
using System.Drawing.Imaging;
#endif

namespace MivaFen.View.Win
{
	internal class ClientStack : BookmarkCollection
	{
		internal ClientStack(PdfVisualTextMarkupAnnotation annotation, ConditionHelper owner)
			: base(annotation, owner)
		{

		}

		protected override int OrderDomain()
		{
			return 0x0;
		}

		protected override void CopyImage(IEnumerable<AssemblyToken> tokens)
		{
			if (((PdfTextMarkupAnnotation)syncObjectInitialized.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
			{
				foreach (AssemblyToken info in tokens)
				{
					int[] pixelBuffer = new int[info.JoinActivator];
					for (int y = 0; y < info.AttachActivator; y++)
					{
						Marshal.Copy(IntPtr.Add(info.BatchBuildReference.DisconnectGroup, y * info.JoinActivator * sizeof(int)), pixelBuffer, 0, info.JoinActivator);
						for (int i = 0; i < info.JoinActivator; i++)
						{
							pixelBuffer[i] = pixelBuffer[i] & 0x40FFFFFF;
						}
						Marshal.Copy(pixelBuffer, 0, IntPtr.Add(info.BatchBuildReference.DisconnectGroup, y * info.JoinActivator * sizeof(int)), info.JoinActivator);
					}
				}
			}
		}
	}
}
