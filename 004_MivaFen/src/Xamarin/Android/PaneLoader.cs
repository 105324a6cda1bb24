/*
 * Adds entries to a FunctionDesigner, one for each run of items whose FreeDomain low four bits
 * match previousReason. It returns false when a flag check fails or DetachMenu yields -1.
 * Otherwise it copies fields into clones of a template ToolboxScope, between BuildTreeNode and
 * ReplaceNode, and returns true.
 */
using Android.Graphics;
using Android.Text;
using Android.Views;
using Dalvik.System;
using Java.Lang;
using Java.Util;
using Java.Util.Concurrent.Atomic;
using Org.Json;
using System.Xml.Serialization;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class PaneLoader
	{
		internal static bool ExtractActivator(OtfFont handlerID, FunctionDesigner wrapperHandle, int previousReason, int fontHeader, int pathCount, int idPosition)
		{
			if ((wrapperHandle.messageID & 16) != 0)
				return false;

			if ((wrapperHandle.dataCount & 64) == 0)
				return false;

			int localHandlerID = handlerID.DetachMenu(9676, null);

			if (localHandlerID == -1)
				return false;

			// The template keeps CopyOutline from fontHeader and FindSolution from idPosition when
			// that is not -1. RegisterComponent is replaced by the DetachMenu result.
			ToolboxScope localHandlerContext = new ToolboxScope() { RegisterComponent = 9676, CopyOutline = (byte)fontHeader };

			if (idPosition != -1)
				localHandlerContext.FindSolution = (byte)idPosition;

			localHandlerContext.RegisterComponent = localHandlerID;

			wrapperHandle.BuildTreeNode();

			int localLastDomain = 0;

			for (wrapperHandle.ListControl = 0; wrapperHandle.ListControl < wrapperHandle.EnableSymbol; )
			{
				int localStreamObjects = wrapperHandle.DisableCondition().FreeDomain;

				// An item matches when FreeDomain & 15 equals previousReason and differs from the
				// last matched value. For example, FreeDomain 0x23 with previousReason 3 matches,
				// and a repeat of 0x23 right after is skipped.
				if (localLastDomain != localStreamObjects && (localStreamObjects & 15) == previousReason)
				{
					localLastDomain = localStreamObjects;

					ToolboxScope localEntry = new ToolboxScope(localHandlerContext);
					localEntry.RemoveDrive = wrapperHandle.DisableCondition().RemoveDrive;
					localEntry.BatchBuildPane = wrapperHandle.DisableCondition().BatchBuildPane;
					localEntry.FreeDomain = wrapperHandle.DisableCondition().FreeDomain;

					// Unless pathCount is -1, following items with the same FreeDomain and
					// CopyOutline equal to pathCount are passed over before the entry is added.
					if (pathCount != -1)
					{
						while (wrapperHandle.ListControl < wrapperHandle.EnableSymbol && localLastDomain == wrapperHandle.DisableCondition().FreeDomain && wrapperHandle.DisableCondition().CopyOutline == pathCount)
							wrapperHandle.OrderNode();
					}

					wrapperHandle.DeleteMenu(localEntry);
				}
				else
				{
					wrapperHandle.OrderNode();
				}
			}

			wrapperHandle.ReplaceNode();

			return true;
		}
	}
}
