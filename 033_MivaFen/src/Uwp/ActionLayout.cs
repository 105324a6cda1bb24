/*
 * Abstract holder for either one or three paired node and editor entries, kept at fixed array
 * slots. The two static ClearStub overloads pick the concrete subclass by how many entries are
 * given. The single-entry form builds a DialogOptions whose RemoveProject is 0, and the
 * six-argument form builds a ViewCollection whose RemoveProject is 1. ViewDesigner checks that
 * value against the image's component count.
 */
using System;

namespace MivaFen.Uwp
{
	internal abstract class ActionLayout
	{
		internal const int versionID = 0;

		internal const int lastData = 1;

		/// <summary>
		/// These static indexes select the slot of each channel in the layout arrays.
		/// </summary>
		internal static readonly int colorInitialized = 2;

		/// <summary>
		/// Left at its default of 0, so the single-entry constructor stores its node at index 0.
		/// </summary>
		internal static readonly int reasonHeader;

		internal static readonly int currentData = 1;

		internal static readonly int pathInstance = 0;

		internal TextFileEditor[] userDataAvailable;

		internal TreeNodeSite[] childContainer;

		internal abstract int RemoveProject
		{
			get;
		}

		protected internal ActionLayout(TreeNodeSite versionID)
		{
			this.childContainer = new TreeNodeSite[1];
			// Single-entry layouts carry no editors, so any code reading userDataAvailable must
			// handle null.
			this.userDataAvailable = null;
			this.childContainer[reasonHeader] = versionID;
		}

		protected internal ActionLayout(TreeNodeSite versionID, TreeNodeSite lastData, TreeNodeSite colorInitialized, TextFileEditor reasonHeader, TextFileEditor currentData, TextFileEditor pathInstance)
		{
			this.childContainer = new TreeNodeSite[3];
			this.userDataAvailable = new TextFileEditor[3];
			// The parameter names shadow the static slot indexes here, so the class-qualified
			// names are needed to fill slots 0, 1 and 2.
			this.childContainer[ActionLayout.pathInstance] = versionID;
			this.childContainer[ActionLayout.currentData] = lastData;
			this.childContainer[ActionLayout.colorInitialized] = colorInitialized;
			this.userDataAvailable[ActionLayout.pathInstance] = reasonHeader;
			this.userDataAvailable[ActionLayout.currentData] = currentData;
			this.userDataAvailable[ActionLayout.colorInitialized] = pathInstance;
		}

		internal static readonly string firstOptions = System.Environment.NewLine;

		internal static ActionLayout ClearStub(TreeNodeSite versionID, TreeNodeSite lastData, TreeNodeSite colorInitialized, TextFileEditor reasonHeader, TextFileEditor currentData, TextFileEditor pathInstance)
		{
			return ViewCollection.ClearStub(versionID, lastData, colorInitialized, reasonHeader, currentData, pathInstance);
		}

		internal static ActionLayout ClearStub(TreeNodeSite versionID)
		{
			return DialogOptions.ClearStub(versionID);
		}
	}
}
