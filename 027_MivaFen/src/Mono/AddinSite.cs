/*
 * Writes a dictionary object to an output stream and notes where its Contents and ByteRange values
 * land. An instance either wraps a signature object or is built by copying an existing dictionary.
 * On writing, Contents becomes a zero-byte placeholder sized by the signature's Register result.
 * Each entry is then emitted, and stream positions are recorded in three fields exposed through
 * the internal properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;

namespace MivaFen.Mono
{
	/// <summary>
	/// Internal representation of ACROFORM digital signatures
	/// </summary>
	internal class AddinSite : PdfCosDictionaryContainer
	{
		PdfBaseDigitalSignature activeNode;
		/// <summary>
		/// These stay zero until WriteNoCheck runs. They then hold the positions just before the
		/// Contents value, just after it, and just before the ByteRange value.
		/// </summary>
		long logCount = 0L;
		long valuesSet = 0L;
		long containerLength = 0L;

		internal AddinSite(PdfBaseDigitalSignature syncObjectHandle)
		{
			activeNode = syncObjectHandle;
		}


		internal AddinSite(PdfCosDictionary syncObjectHandle)
		{
			// Each key holds the ResolveDisk result of the source value rather than the source
			// entry itself.
			foreach (String kk in syncObjectHandle.Keys)
				this[kk] = syncObjectHandle[kk].ResolveDisk();

			PdfCosString msg = syncObjectHandle[PdfNames.Contents] as PdfCosString;
			// Only a string Contents is rewrapped; any other value type stays as copied.
			if (msg != null)
			{
				String param_name = ControlContext.ListPage(msg.BinaryValue);
				this[PdfNames.Contents] = new DialogStack(param_name);
			}
		}


		internal long UnregisterActivator { get { return logCount; } set { logCount = value; } }

		internal long CopyMenuItem { get { return valuesSet; } set { valuesSet = value; } }

		internal long ProcessFunction { get { return containerLength; } set { containerLength = value; } }


		internal override void OpenMenuItem(FunctionContext syncObjectHandle, long firstNode)
		{
			this.WriteNoCheck(syncObjectHandle, firstNode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			// Register's count sizes the placeholder; for example, 8192 gives a Contents value of
			// 8192 zero bytes.
			int param_id = activeNode.Register();

			FunctionContext drop_actions_menu = saveContextObj as FunctionContext;
			String cmd_index = ControlContext.ListPage(new byte[param_id]);

			// Both entries are set before the loop so they are written with the rest and their
			// positions are recorded.
			this[PdfNames.Contents] = new DialogStack(cmd_index);
			this[PdfNames.ByteRange] = new DialogStack(ClientSettings.CloneDirectory(621905));

			// Records where this object starts in the output under its own number, then writes the
			// header.
			drop_actions_menu.DeleteNode[CopyTreeNode] = drop_actions_menu.SelectTreeNode.Position;
			BookmarkInvoker.DeployDatabase(drop_actions_menu.SelectTreeNode, new long[] { CopyTreeNode });
			BookmarkInvoker.CloneDirectory(drop_actions_menu.SelectTreeNode, ClientSettings.CloneDirectory(621974));
			BookmarkInvoker.CloneDirectory(drop_actions_menu.SelectTreeNode, ClientSettings.CloneDirectory(81032));

			foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in UncheckDomain)
			{
				PdfCosDictionaryContainer save_layout_element = kvp.Value as PdfCosDictionaryContainer;
				// Dictionary containers are written as references to their own object number, not
				// inline.
				if (save_layout_element != null)
				{
					BookmarkInvoker.CloneDirectory(drop_actions_menu.SelectTreeNode, kvp.Key.Value + ClientSettings.CloneDirectory(18831));
					BookmarkInvoker.DeployDatabase(drop_actions_menu.SelectTreeNode, new long[] { save_layout_element.CopyTreeNode });
					BookmarkInvoker.CloneDirectory(drop_actions_menu.SelectTreeNode, ClientSettings.CloneDirectory(621987));
				}
				else
				{
					BookmarkInvoker.CloneDirectory(drop_actions_menu.SelectTreeNode, kvp.Key.Value + ClientSettings.CloneDirectory(18831));

					// Positions are read before the value is written, and again after it for
					// Contents, so the two bracket that value.
					if (kvp.Key.Equals(PdfNames.ByteRange))
						containerLength = drop_actions_menu.SelectTreeNode.Position;

					if (kvp.Key.Equals(PdfNames.Contents))
						logCount = drop_actions_menu.SelectTreeNode.Position;

					kvp.Value.OpenMenuItem(drop_actions_menu, objectNumber);

					if (kvp.Key.Equals(PdfNames.Contents))
						valuesSet = drop_actions_menu.SelectTreeNode.Position;
				}
			}

			BookmarkInvoker.CloneDirectory(drop_actions_menu.SelectTreeNode, ClientSettings.CloneDirectory(621712));
			BookmarkInvoker.CloneDirectory(drop_actions_menu.SelectTreeNode, ClientSettings.CloneDirectory(621996));
		}
	}
}
