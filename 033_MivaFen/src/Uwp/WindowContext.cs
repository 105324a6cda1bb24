/*
 * Writes a signature dictionary as an indirect object with placeholder /Contents and /ByteRange
 * values and records output offsets around them. The placeholder size comes from the attached
 * PdfBaseDigitalSignature. The offsets are exposed through AddConfig, BuildToolbar and
 * FreeCondition.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
namespace MivaFen.Uwp
{
	internal class WindowContext : PdfCosDictionaryContainer
	{
		private PdfBaseDigitalSignature syncObjectInitialized;
		private long linePosition;
		private long childPropStore;
		
		private long nodeCollection;
		internal WindowContext(PdfBaseDigitalSignature versionID)
		{
			syncObjectInitialized = versionID;
		}
		/// <summary>
		/// Copies each entry with EditView, then rewraps an existing /Contents string as a
		/// DockingPaneDictionary built from its bytes.
		/// </summary>
		internal WindowContext(PdfCosDictionary versionID)
		{
			string[] keys = versionID.Keys;
			for (int i = 0; i < keys.Length; i++)
			{
				string text = keys[i];
				base[text] = versionID[text].EditView();
			}
			PdfCosString pdfCosString = versionID[Core.PdfNames.Contents] as PdfCosString;
			if (pdfCosString != null)
			{
				string value = WindowTree.HideRegistry(pdfCosString.BinaryValue);
				base[Core.PdfNames.Contents] = new DockingPaneDictionary(value);
			}
		}
		
		internal long AddConfig
		{
			get
			{
				return linePosition;
			}
			set
			{
				linePosition = value;
			}
		}
		
		internal long BuildToolbar
		{
			get
			{
				return childPropStore;
			}
			set
			{
				childPropStore = value;
			}
		}
		
		internal long FreeCondition
		{
			get
			{
				return nodeCollection;
			}
			set
			{
				nodeCollection = value;
			}
		}
		/// <summary>
		/// Writes on every call, without the base class's once-per-context and skip checks.
		/// </summary>
		internal override void SelectView(GroupSet versionID, long lastData)
		{
			WriteNoCheck(versionID, lastData);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			// The signature reports the byte length to reserve. A zero-filled array of that length
			// becomes the /Contents placeholder.
			int length = syncObjectInitialized.ToggleView();
			GroupSet groupSet = saveContextObj as GroupSet;
			string value = WindowTree.HideRegistry(new byte[length]);
			base[Core.PdfNames.Contents] = new DockingPaneDictionary(value);
			// The /ByteRange placeholder is fixed-width text of spaces inside brackets.
			base[Core.PdfNames.ByteRange] = new DockingPaneDictionary("[                                ]");
			// Object start offset, keyed by RemoveDomain, so the number must be assigned before
			// this call.
			groupSet.SelectBitmap[RemoveDomain] = groupSet.RemoveProject.Position;
			ControlFactory.ToggleView(groupSet.RemoveProject, new long[]
			{
				RemoveDomain
			});
			ControlFactory.UnregisterClient(groupSet.RemoveProject, "0 obj\n");
			ControlFactory.UnregisterClient(groupSet.RemoveProject, "<<\n");
			foreach (KeyValuePair<PdfCosName, PdfCosObject> current in base.JoinResource)
			{
				// Container values are written as references, number followed by "0 R", using the
				// child's already assigned RemoveDomain.
				PdfCosDictionaryContainer pdfCosDictionaryContainer = current.Value as PdfCosDictionaryContainer;
				if (pdfCosDictionaryContainer != null)
				{
					ControlFactory.UnregisterClient(groupSet.RemoveProject, current.Key.Value + " ");
					ControlFactory.ToggleView(groupSet.RemoveProject, new long[]
					{
						pdfCosDictionaryContainer.RemoveDomain
					});
					ControlFactory.UnregisterClient(groupSet.RemoveProject, "0 R\n");
				}
				else
				{
					ControlFactory.UnregisterClient(groupSet.RemoveProject, current.Key.Value + " ");
					if (current.Key.Equals(Core.PdfNames.ByteRange))
					{
					 // FreeCondition becomes the offset where the /ByteRange value begins.
					 nodeCollection = groupSet.RemoveProject.Position;
					}
					if (current.Key.Equals(Core.PdfNames.Contents))
					{
					 // AddConfig and BuildToolbar hold the offsets just before and just after the
					 // written /Contents value.
					 linePosition = groupSet.RemoveProject.Position;
					}
					current.Value.SelectView(groupSet, objectNumber);
					if (current.Key.Equals(Core.PdfNames.Contents))
					{
						childPropStore = groupSet.RemoveProject.Position;
					}
				}
			}
			ControlFactory.UnregisterClient(groupSet.RemoveProject, ">>");
			ControlFactory.UnregisterClient(groupSet.RemoveProject, "\nendobj\r\n");
		}
	}
}
