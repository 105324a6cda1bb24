/*
 * Shared base for three SolutionCollection kinds, built by AllocateComponent from a
 * RegistryManager. OpenStore runs a two-stage match through a VectorHelper and commits or rolls
 * back its DeploymentLayout. DetachDomain then rebases the recorded positions in the 64-slot
 * dataCount buffer and keeps them consistent as the output grows or shrinks.
 */
using System;
namespace MivaFen.Wpf
{
	internal class OutlineType : SolutionCollection
	{
		protected int[] dataCount = new int[64];
		public OutlineType()
		{
		}
		/// <summary>
		/// NavigateView picks the subtype, and any other value yields null. The cast throws when
		/// the argument is not of the matching type.
		/// </summary>
		internal static MivaFen.Wpf.OutlineType AllocateComponent(RegistryManager syncMessage)
		{
			MivaFen.Wpf.OutlineType result = null;
			switch (syncMessage.NavigateView)
			{
				case 1:
					result = new ImageToken((PluginSite)syncMessage);
					break;
				case 2:
					result = new BuilderStack((BuilderTree)syncMessage);
					break;
				case 3:
					result = new BookmarkAttribute((OutlineSet)syncMessage);
					break;
			}
			return result;
		}
		protected bool PublishFunction(GroupStream syncMessage, int optionsHandle, int[] handlerToken, int dataCount, int rootPath, int flags, int[] flagsAvailable, PageSite uriInstance)
		{
			if ((!syncMessage.FormatResource || (rootPath == 0 && flags == 0)))
			{
				return MenuItemInvoker.OpenStore(syncMessage, optionsHandle, handlerToken, dataCount, uriInstance.LoadView, uriInstance.FormatResource);
			}
			return false;
		}
		protected bool OpenStore(DeviceEventArgs syncMessage, int optionsHandle, int[] handlerToken, int dataCount, int[] flagsAvailable, int flags, int[] flagsEnabled, int uriInstance, int[] lineLength, PageSite parentFilter)
		{
			int print = syncMessage.IncreaseDomain.JoinXmlFile;
			int offset = 0;
			// print takes offset only after MenuItemInvoker.CheckClient succeeds, because of
			// short-circuit order. A zero offset or a failed second check rolls back with
			// GenerateRegistry.
			if ((!MenuItemInvoker.CheckClient(syncMessage, optionsHandle, handlerToken, dataCount, parentFilter.LoadView, parentFilter.FormatResource, ref offset, this.dataCount, null) || (print = offset) == 0 || !this.CheckClient(syncMessage, parentFilter, flagsEnabled, uriInstance, offset, ref print)))
			{
				syncMessage.IncreaseDomain.GenerateRegistry(syncMessage.IncreaseDomain.JoinXmlFile, print);
				return false;
			}
			int position = syncMessage.IncreaseDomain.IncreaseComponent;
			// The second stage starts from IncreaseComponent. A failure undoes it with
			// ViewComponent, and success commits with ExtractStore before positions are rebased.
			if ((!this.FormatResource(syncMessage, parentFilter, flagsAvailable, flags, ref position)))
			{
				syncMessage.IncreaseDomain.ViewComponent(position, print);
				return false;
			}
			syncMessage.IncreaseDomain.ExtractStore(position, print);
			MivaFen.Wpf.OutlineType.DetachDomain(syncMessage, optionsHandle + 1, this.dataCount, lineLength, offset);
			return true;
		}
		protected virtual MenuItemInvoker.ActivityManager PrintResource()
		{
			return null;
		}
		protected virtual MenuItemInvoker.ActivityManager AllocateContext()
		{
			return null;
		}
		protected virtual MenuItemInvoker.ActivityManager LoadView()
		{
			return null;
		}
		/// <summary>
		/// Positions the helper one before rootPath and loads it, then requires dataCount
		/// successful steps. The one-element array carries the failing value out, and on success
		/// flags becomes AllocateContext plus one.
		/// </summary>
		protected bool CheckClient(DeviceEventArgs syncMessage, PageSite optionsHandle, int[] handlerToken, int dataCount, int rootPath, ref int flags)
		{
			VectorHelper vectorHelper = syncMessage.IncreaseEditor;
			vectorHelper.ChangeActivity(rootPath - 1);
			vectorHelper.FormatResource(optionsHandle.JoinNode, optionsHandle.ChangeActivity);
			vectorHelper.JoinNode(handlerToken, 0);
			int[] flagsAvailable = new int[1];
			for (int i = 0; i < dataCount; i++)
			{
				if ((!vectorHelper.AllocateComponent(flagsAvailable)))
				{
					flags = flagsAvailable[0];
					return false;
				}
			}
			flags = vectorHelper.AllocateContext + 1;
			return true;
		}
		/// <summary>
		/// Works like CheckClient but starts at NavigateDialog, steps with PublishFunction and
		/// reports AllocateContext without adding one.
		/// </summary>
		protected virtual bool FormatResource(DeviceEventArgs syncMessage, PageSite optionsHandle, int[] handlerToken, int dataCount, ref int rootPath)
		{
			VectorHelper vectorHelper = syncMessage.IncreaseEditor;
			vectorHelper.ChangeActivity(syncMessage.IncreaseDomain.NavigateDialog);
			vectorHelper.FormatResource(optionsHandle.PrintResource, optionsHandle.AllocateContext);
			vectorHelper.JoinNode(handlerToken, 0);
			int[] result = new int[1];
			for (int i = 0; i < dataCount; i++)
			{
				if ((!vectorHelper.PublishFunction(result)))
				{
					rootPath = result[0];
					return false;
				}
			}
			rootPath = vectorHelper.AllocateContext;
			return true;
		}
		private enum SelectionResolver
		{
			syncMessage,
			optionsHandle,
			handlerToken
		}
		internal static void DetachDomain(DeviceEventArgs syncMessage, int length, int[] start, int[] offset, int rootPath)
		{
			DeploymentLayout deploymentLayout = syncMessage.IncreaseDomain;
			int navigateDialog = deploymentLayout.NavigateDialog;
			// end and every position are shifted by NavigateDialog minus JoinXmlFile, so they
			// count in the layout's current coordinates.
			int end = navigateDialog + rootPath - deploymentLayout.JoinXmlFile;
			int reasonAvailable = navigateDialog - deploymentLayout.JoinXmlFile;
			for (int i = 0; i < length; i++)
				start[i] += reasonAvailable;
			for (int k = 0; k < offset.Length; k += 2)
			{
				int index = offset[k] & 0xFFFF;
				if (index < length)
				{
					int limit = deploymentLayout.NavigateDialog + deploymentLayout.CloseTreeNode;
					if (start[index] < limit)
					{
						if (!deploymentLayout.EditSelection(start[index]))
							break;
						if (syncMessage.DisposeProcess(offset[k + 1] & 0xFFFF))
						{
							// located is how far NavigateDialog plus CloseTreeNode moved during
							// DisposeProcess, and end may not fall below the current position.
							int located = deploymentLayout.NavigateDialog + deploymentLayout.CloseTreeNode - limit;
							if (located != 0)
							{
								end += located;
								if(end < start[index])
								{
									located += start[index] - end;
									end = start[index];
								}
								// With length 3, start [10,11,12], index 0 and located 2, the
								// entries become [10,11,12,13,14] and length becomes 5. A shrink
								// is clamped to the entries left, and growth past 64 entries, the
								// size of dataCount, stops the loop.
								int node = index + 0x01;
								if (located <= 0)
								{
									located = Math.Max(located, node - length);
									node -= located;
								}
								else if ((uint)(located + length) > 0x40)
									break;
								Array.Copy(start, node, start, node + located, length - node);
								node += located;
								length += located;
								for (int region = index + 0x01; region < node; region++)
									start[region] = start[region - 0x01] + 0x01;
								for (; node < length; node++)
									start[node] += located;
							}
						}
					}
				}
			}
			deploymentLayout.EditSelection(end);
		}
		/// <summary>
		/// Pairs each ImageConverter with an identity index map 0..n-1 and tests the converter at
		/// the given index.
		/// </summary>
		internal class ClientTree : MenuItemInvoker.ActivityManager
		{
			private ImageConverter[] syncMessage;
			private int[] optionsHandle;
			internal ClientTree(ImageConverter[] syncMessage)
			{
				this.syncMessage = syncMessage;
				optionsHandle = new int[syncMessage.Length];
				for (int i = 0; i < optionsHandle.Length; i++) 
				{
					optionsHandle[i] = i;
				}
			}
			internal int[] DeleteBookmark
			{
				get
				{
					return optionsHandle;
				}
			}
			internal override bool DeployPartition(PluginDictionary syncMessage, int optionsHandle, object handlerToken)
			{
				return this.syncMessage[optionsHandle].JoinActivator(syncMessage.ExtractIcon);
			}
		}
		internal class PageDesigner : MenuItemInvoker.ActivityManager
		{
			internal PageDesigner()
			{
			}
			/// <summary>
			/// The third argument must be a ResourceQueue or the cast throws. The test passes when
			/// FreeControl gives the index.
			/// </summary>
			internal override bool DeployPartition(PluginDictionary syncMessage, int optionsHandle, object handlerToken)
			{
				return ((ResourceQueue)handlerToken).FreeControl(syncMessage.ExtractIcon) == optionsHandle;
			}
		}
	}
}
