/*
 * Carries the buffers, offsets and counters for one run and drives one of two helper objects: a
 * RegistrySite in queryCollection, started by AllocatePath, or a ToolboxSite in versionCount,
 * started by FindFile. Neither can start while the other exists, and each mode's operations throw
 * until that mode has been started. AllocateAssembly hands bytes out of optionsToken to callers,
 * CloseVector copies the ToolboxSite's pending bytes into idHeader, and both keep running totals.
 */
using System;
using MivaFen.Core.Encryption;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.iOS
{
	internal sealed class OptionsInfo
	{
		/// <summary>
		/// Source buffer for AllocateAssembly, read from offset variableHandle, with nodeSet bytes
		/// still available there. reasonPosition adds up the bytes taken.
		/// </summary>
		internal byte[] optionsToken;

		internal int variableHandle;

		internal int nodeSet;

		internal long reasonPosition;

		/// <summary>
		/// Destination buffer filled by CloseVector at managerCollection. nodeCount is the room
		/// left in it, and nodeAvailable is the total written so far.
		/// </summary>
		internal byte[] idHeader;

		internal int managerCollection;

		internal int nodeCount;

		internal long nodeAvailable;

		internal string sessionEnabled;

		internal ToolboxSite versionCount;

		internal RegistrySite queryCollection;

		/// <summary>
		/// Running value that AllocateAssembly updates over each chunk it hands out while
		/// RebuildMenu is set. BatchBuildBitmap exposes it.
		/// </summary>
		internal uint userDataInitialized;

		internal PageManager firstFilter;

		/// <summary>
		/// nameToken and urlAvailable are the defaults passed to the helper sites. Any FindFile or
		/// AllocatePath overload that takes them overwrites them, and the new values stay in effect
		/// for later calls.
		/// </summary>
		internal MethodScope nameToken = MethodScope.sessionEnabled;

		internal int urlAvailable = 15;

		internal OptionsInfo()
		{
		}

		/// <summary>
		/// The first TeltanexDesigner member takes the FindFile path and the second the AllocatePath
		/// path. Any other value throws, as does a nonzero result.
		/// </summary>
		internal OptionsInfo(TeltanexDesigner optionsToken)
		{
			switch (optionsToken)
			{
			case TeltanexDesigner.optionsToken:
			{
				int num = this.FindFile();
				if (num != 0)
				{
					throw new MenuSerializer(ConnectionTable.ChangeDomain(505924));
				}
				break;
			}
			case TeltanexDesigner.variableHandle:
			{
				int num = this.AllocatePath();
				if (num != 0)
				{
					throw new MenuSerializer(ConnectionTable.ChangeDomain(505985));
				}
				break;
			}
			default:
				throw new MenuSerializer(ConnectionTable.ChangeDomain(506046));
			}
		}

		internal int BatchBuildBitmap
		{
			get
			{
				return (int)this.userDataInitialized;
			}
		}

		internal int AllocatePath()
		{
			return this.AllocatePath(this.urlAvailable, true);
		}

		internal int AllocatePath(bool optionsToken)
		{
			return this.AllocatePath(this.urlAvailable, optionsToken);
		}

		internal int AllocatePath(int optionsToken)
		{
			this.urlAvailable = optionsToken;
			return this.AllocatePath(optionsToken, true);
		}

		/// <summary>
		/// Replaces any existing RegistrySite with a new one and returns the status from its
		/// BatchBuildBitmap. Throws if a ToolboxSite is active.
		/// </summary>
		internal int AllocatePath(int optionsToken, bool variableHandle)
		{
			this.urlAvailable = optionsToken;
			if (this.versionCount != null)
			{
				throw new MenuSerializer(ConnectionTable.ChangeDomain(505402));
			}
			this.queryCollection = new RegistrySite(variableHandle);
			return this.queryCollection.BatchBuildBitmap(this, optionsToken);
		}

		internal int ChangeVector(ActionCollection optionsToken)
		{
			if (this.queryCollection == null)
			{
				throw new MenuSerializer(ConnectionTable.ChangeDomain(505546));
			}
			return this.queryCollection.AllocatePath(optionsToken);
		}

		/// <summary>
		/// Returns the result of PublishDockingPane and drops the RegistrySite. After that,
		/// ChangeVector and Reduce throw until AllocatePath runs again, and FindFile becomes
		/// allowed.
		/// </summary>
		internal int UnregisterDatabase()
		{
			if (this.queryCollection == null)
			{
				throw new MenuSerializer(ConnectionTable.ChangeDomain(505546));
			}
			int result = this.queryCollection.PublishDockingPane();
			this.queryCollection = null;
			return result;
		}

		/// <summary>
		/// Unlike UnregisterDatabase, this keeps the RegistrySite.
		/// </summary>
		internal int Reduce()
		{
			if (this.queryCollection == null)
			{
				throw new MenuSerializer(ConnectionTable.ChangeDomain(505546));
			}
			return this.queryCollection.UnregisterDatabase();
		}

		internal int FindFile()
		{
			return this.ReplaceTreeNode(true);
		}

		internal int FindFile(MethodScope optionsToken)
		{
			this.nameToken = optionsToken;
			return this.ReplaceTreeNode(true);
		}

		internal int FindFile(MethodScope optionsToken, bool variableHandle)
		{
			this.nameToken = optionsToken;
			return this.ReplaceTreeNode(variableHandle);
		}

		internal int FindFile(MethodScope optionsToken, int variableHandle)
		{
			this.nameToken = optionsToken;
			this.urlAvailable = variableHandle;
			return this.ReplaceTreeNode(true);
		}

		internal int FindFile(MethodScope optionsToken, int variableHandle, bool nodeSet)
		{
			this.nameToken = optionsToken;
			this.urlAvailable = variableHandle;
			return this.ReplaceTreeNode(nodeSet);
		}

		/// <summary>
		/// Shared body of every FindFile overload. It starts ToolboxSite mode with the current
		/// nameToken, urlAvailable and firstFilter. optionsToken becomes RebuildMenu, which later
		/// decides whether AllocateAssembly updates userDataInitialized.
		/// </summary>
		private int ReplaceTreeNode(bool optionsToken)
		{
			if (this.queryCollection != null)
			{
				throw new MenuSerializer(ConnectionTable.ChangeDomain(505581));
			}
			this.versionCount = new ToolboxSite();
			this.versionCount.RebuildMenu = optionsToken;
			return this.versionCount.UncheckMenuItem(this, this.nameToken, this.urlAvailable, this.firstFilter);
		}

		internal int DeployMenu(ActionCollection optionsToken)
		{
			if (this.versionCount == null)
			{
				throw new MenuSerializer(ConnectionTable.ChangeDomain(505725));
			}
			return this.versionCount.RemoveImage(optionsToken);
		}

		/// <summary>
		/// Drops the ToolboxSite without calling it and always returns 0.
		/// </summary>
		internal int CloseSolution()
		{
			if (this.versionCount == null)
			{
				throw new MenuSerializer(ConnectionTable.ChangeDomain(505725));
			}
			this.versionCount = null;
			return 0;
		}

		internal void QuoteStream()
		{
			if (this.versionCount == null)
			{
				throw new MenuSerializer(ConnectionTable.ChangeDomain(505725));
			}
			this.versionCount.PrintDatabase();
		}

		internal int AllocateAddin(MethodScope optionsToken, PageManager variableHandle)
		{
			if (this.versionCount == null)
			{
				throw new MenuSerializer(ConnectionTable.ChangeDomain(505725));
			}
			return this.versionCount.CloneAddin(optionsToken, variableHandle);
		}

		/// <summary>
		/// Routes to whichever mode is active, checking the RegistrySite first, and throws if
		/// neither has been started.
		/// </summary>
		internal int RegisterNode(byte[] optionsToken)
		{
			if (this.queryCollection != null)
			{
				return this.queryCollection.ChangeVector(optionsToken);
			}
			if (this.versionCount != null)
			{
				return this.versionCount.DetachPane(optionsToken);
			}
			throw new MenuSerializer(ConnectionTable.ChangeDomain(505760));
		}

		/// <summary>
		/// Moves pending bytes from the ToolboxSite's queryHeader, starting at captionSet, into
		/// idHeader. num is session capped by nodeCount: session 10 and nodeCount 4 copy 4 bytes
		/// and leave session 6 and nodeCount 0. A ToolboxSite must exist.
		/// </summary>
		internal void CloseVector()
		{
			int num = this.versionCount.session;
			if (num > this.nodeCount)
			{
				num = this.nodeCount;
			}
			// When nothing is pending or there is no room, it returns before the bounds check.
			if (num == 0)
			{
				return;
			}
			// Both offsets must lie inside their arrays and the copy must fit in each. Otherwise
			// the exception message is formatted with queryHeader's length and session.
			if (this.versionCount.queryHeader.Length <= this.versionCount.captionSet || this.idHeader.Length <= this.managerCollection || this.versionCount.queryHeader.Length < this.versionCount.captionSet + num || this.idHeader.Length < this.managerCollection + num)
			{
				throw new MenuSerializer(string.Format(ConnectionTable.ChangeDomain(505817), this.versionCount.queryHeader.Length, this.versionCount.session));
			}
			System.Array.Copy(this.versionCount.queryHeader, this.versionCount.captionSet, this.idHeader, this.managerCollection, num);
			this.managerCollection += num;
			this.versionCount.captionSet += num;
			this.nodeAvailable += (long)num;
			this.nodeCount -= num;
			this.versionCount.session -= num;
			// Once the pending bytes are drained, captionSet rewinds to 0, so the next batch
			// starts at the front of queryHeader.
			if (this.versionCount.session == 0)
			{
				this.versionCount.captionSet = 0;
			}
		}

		/// <summary>
		/// Copies up to nodeSet bytes from the source buffer into the caller's array at
		/// variableHandle and returns the count. With 3 bytes available and 8 requested, it copies
		/// 3 and leaves 0. It returns 0 without reading when nothing is available or nothing is
		/// requested.
		/// </summary>
		internal int AllocateAssembly(byte[] optionsToken, int variableHandle, int nodeSet)
		{
			int num = this.nodeSet;
			if (num > nodeSet)
			{
				num = nodeSet;
			}
			if (num == 0)
			{
				return 0;
			}
			this.nodeSet -= num;
			// userDataInitialized is updated over exactly the bytes about to be copied, before the
			// offset moves past them. This reads versionCount, so a ToolboxSite must exist.
			if (this.versionCount.RebuildMenu)
			{
				this.userDataInitialized = ResourceManager.GenerateRegistry(this.userDataInitialized, this.optionsToken, this.variableHandle, num);
			}
			System.Array.Copy(this.optionsToken, this.variableHandle, optionsToken, variableHandle, num);
			this.variableHandle += num;
			this.reasonPosition += (long)num;
			return num;
		}
	}
}
