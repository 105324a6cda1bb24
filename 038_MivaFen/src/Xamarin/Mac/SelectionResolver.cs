/*
 * Base for selection resolvers. OrderBuilder picks a concrete subclass from a ReferenceHelper's
 * kind code, and the protected helpers run a shared matching sequence. ResolveConnection first
 * matches through BuilderDesigner.UpdatePath, which receives the 64-slot nextPath buffer and a ref
 * match count. It then runs two CommandList passes over the layout, UpdatePath and then
 * ClonePackage. On success, ChangeDrive rebases the buffered positions. Each failure point calls a
 * different ConnectionList method with the limits reached so far.
 */
using System;
using MivaFen;
using MivaFen.Interactive.AcroForms;
using MivaFen.Operations;
using MivaFen.Zoo;

namespace MivaFen.Xamarin.Mac
{
	internal class SelectionResolver : ReferenceService
	{
		enum ControlFactory
		{
			previousFilter,
			firstValues,
			lockHandle
		}

		/// <summary>
		/// Buffer reused by every ResolveConnection call on this instance; ChangeDrive stops
		/// inserting once its entries would exceed 64, matching this size.
		/// </summary>
		protected int[] nextPath = new int[64];

		public SelectionResolver()
		{
		}

		/// <summary>
		/// Kind codes 1, 2 and 3 map to PartitionInvoker, ActivatorProvider and DiskInvoker, with
		/// the argument cast to the matching type. Any other code returns null, and a mismatched
		/// type throws InvalidCastException.
		/// </summary>
		internal static SelectionResolver OrderBuilder(ReferenceHelper previousFilter)
		{
			SelectionResolver selectionResolver = null;
			switch (previousFilter.AddResource)
			{
				case 1:
					selectionResolver = new PartitionInvoker((EmulatorLoader)previousFilter);
					break;
				case 2:
					selectionResolver = new ActivatorProvider((ReferenceFactory)previousFilter);
					break;
				case 3:
					selectionResolver = new DiskInvoker((DockingPaneDictionary)previousFilter);
					break;
			}
			return selectionResolver;
		}

		protected bool OrderServer(EditorSite previousFilter, int firstValues, int[] lockHandle, int nextPath, int childManager, int variableDisposed, int[] urlPosition, SelectionInvoker parentPropStore)
		{
			bool result;
			// When ClonePackage is set, both counts must be zero to proceed; when it is clear, the
			// call always proceeds.
			if (previousFilter.ClonePackage ? (childManager == 0 && variableDisposed == 0) : true)
			{
				result = BuilderDesigner.ResolveConnection(previousFilter, firstValues, lockHandle, nextPath, parentPropStore.SearchDeployment, parentPropStore.ClonePackage);
			}
			else
			{
				result = false;
			}
			return result;
		}

		protected bool ResolveConnection(XmlFileLayout previousFilter, int firstValues, int[] lockHandle, int nextPath, int[] childManager, int variableDisposed, int[] urlPosition, int parentPropStore, int[] valuesAvailable, SelectionInvoker lineCache)
		{
			int limit = previousFilter.ChangeDrive.SearchOutline;
			int count = 0;
			// Three checks share one failure branch and short-circuit in order. limit stays at
			// SearchOutline if the BuilderDesigner match fails, becomes 0 if the match count is
			// zero, and otherwise takes the position where this.UpdatePath stopped.
			if (!BuilderDesigner.UpdatePath(previousFilter, firstValues, lockHandle, nextPath, lineCache.SearchDeployment, lineCache.ClonePackage, ref count, this.nextPath, null) || ((limit = count) == 0 || !this.UpdatePath(previousFilter, lineCache, urlPosition, parentPropStore, count, ref limit)))
			{
				previousFilter.ChangeDrive.ChangeSolution(previousFilter.ChangeDrive.SearchOutline, limit);
				return false;
			}

			// The second pass starts from AllocateVector and reports its stopping point through
			// offset, which both the failure call and the success call then use.
			int offset = previousFilter.ChangeDrive.AllocateVector;
			if (!this.ClonePackage(previousFilter, lineCache, childManager, variableDisposed, ref offset))
			{
				previousFilter.ChangeDrive.UpdateConnection(offset, limit);
				return false;
			}

			previousFilter.ChangeDrive.DisableQueue(offset, limit);
			// ChangeDrive rebases firstValues + 1 buffered positions and walks the valuesAvailable
			// pairs, using the match count to place its end position.
			ChangeDrive(previousFilter, firstValues + 1, this.nextPath, valuesAvailable, count);
			return true;
		}

		internal class PaneHelper : BuilderDesigner.IconStack
		{
			private ClientInvoker[] previousFilter;

			private int[] firstValues;

			/// <summary>
			/// Starts with an identity map, so entry i of UnregisterConfig is i until a caller
			/// changes the returned array.
			/// </summary>
			internal PaneHelper(ClientInvoker[] previousFilter)
			{
				this.previousFilter = previousFilter;
				this.firstValues = new int[previousFilter.Length];
				for (int i = 0; i < this.firstValues.Length; i++)
				{
					this.firstValues[i] = i;
				}
			}

			internal int[] UnregisterConfig
			{
				get
				{
					return this.firstValues;
				}
			}

			internal override bool IncreaseTreeNode(ControlSettings previousFilter, int firstValues, object lockHandle)
			{
				return this.previousFilter[firstValues].ExitImage(previousFilter.InsertResource);
			}
		}

		internal class DatabaseLoader : BuilderDesigner.IconStack
		{
			internal DatabaseLoader()
			{
			}

			/// <summary>
			/// lockHandle must be a DomainToken or the cast throws. The test passes when its
			/// EditDomain result for the current image equals firstValues.
			/// </summary>
			internal override bool IncreaseTreeNode(ControlSettings previousFilter, int firstValues, object lockHandle)
			{
				return ((DomainToken)lockHandle).EditDomain(previousFilter.InsertResource) == firstValues;
			}
		}

		/// <summary>
		/// These three hooks return null unless a subclass overrides them.
		/// </summary>
		protected virtual BuilderDesigner.IconStack ToggleBuilder()
		{
			return null;
		}

		protected virtual BuilderDesigner.IconStack InsertNetwork()
		{
			return null;
		}

		protected virtual BuilderDesigner.IconStack SearchDeployment()
		{
			return null;
		}

		/// <summary>
		/// Sets the CommandList up at childManager - 1 and then steps nextPath times. A failed step
		/// returns its stop position through variableDisposed; success returns InsertNetwork + 1.
		/// With nextPath 0 the method succeeds at once.
		/// </summary>
		protected bool UpdatePath(XmlFileLayout previousFilter, SelectionInvoker firstValues, int[] lockHandle, int nextPath, int childManager, ref int variableDisposed)
		{
			CommandList allocateConfig = previousFilter.AllocateConfig;
			allocateConfig.DisposeMenuItem(childManager - 1);
			allocateConfig.ClonePackage(firstValues.DisconnectPartition, firstValues.DisposeMenuItem);
			allocateConfig.DisconnectPartition(lockHandle, 0);
			int[] position = new int[1];
			for (int i = 0; i < nextPath; i++)
			{
				if (!allocateConfig.OrderBuilder(position))
				{
					variableDisposed = position[0];
					return false;
				}
			}
			variableDisposed = allocateConfig.InsertNetwork + 1;
			return true;
		}

		/// <summary>
		/// Follows the same pattern as UpdatePath, but starts at ChangeDrive.ViewResource, uses the
		/// invoker's other pair of values, steps with OrderServer, and returns InsertNetwork
		/// without adding one.
		/// </summary>
		protected virtual bool ClonePackage(XmlFileLayout previousFilter, SelectionInvoker firstValues, int[] lockHandle, int nextPath, ref int childManager)
		{
			CommandList allocateConfig = previousFilter.AllocateConfig;
			allocateConfig.DisposeMenuItem(previousFilter.ChangeDrive.ViewResource);
			allocateConfig.ClonePackage(firstValues.ToggleBuilder, firstValues.InsertNetwork);
			allocateConfig.DisconnectPartition(lockHandle, 0);
			int[] position = new int[1];
			for (int i = 0; i < nextPath; i++)
			{
				if (!allocateConfig.OrderServer(position))
				{
					childManager = position[0];
					return false;
				}
			}
			childManager = allocateConfig.InsertNetwork;
			return true;
		}

		internal static void ChangeDrive(XmlFileLayout previousFilter, int firstValues, int[] lockHandle, int[] nextPath, int childManager)
		{
			ConnectionList changeDrive = previousFilter.ChangeDrive;
			int start = changeDrive.ViewResource;
			// shift moves buffer positions from being relative to SearchOutline to being relative
			// to ViewResource, and end begins at the match count plus that same shift.
			int end = start + childManager - changeDrive.SearchOutline;
			int shift = start - changeDrive.SearchOutline;
			for (int i = 0; i < firstValues; i++)
			{
				lockHandle[i] += shift;
			}

			// nextPath is read as pairs, and only the low 16 bits of each value are used. The
			// first value is a buffer index and the second is passed to GenerateAction.
			for (int j = 0; j < nextPath.Length; j += 2)
			{
				int index = nextPath[j] & 65535;
				if (index < firstValues)
				{
					int limit = changeDrive.ViewResource + changeDrive.ConnectView;
					if (lockHandle[index] < limit)
					{
						if (!changeDrive.UnregisterDevice(lockHandle[index]))
						{
							break;
						}
						if (previousFilter.GenerateAction(nextPath[j + 1] & 65535))
						{
							int delta = changeDrive.ViewResource + changeDrive.ConnectView - limit;
							if (delta != 0)
							{
								end += delta;
								if (end < lockHandle[index])
								{
									delta += lockHandle[index] - end;
									end = lockHandle[index];
								}
								// A positive delta inserts consecutive entries after index; a
								// negative delta removes at most the entries after it. For
								// example, index 1, count 4, buffer [10,20,30,40] and delta 2 give
								// [10,20,21,22,32,42] and a count of 6.
								int next = index + 1;
								if (delta > 0)
								{
									if (delta + firstValues > 64)
									{
										break;
									}
								}
								else
								{
									delta = Math.Max(delta, next - firstValues);
									next -= delta;
								}
								Array.Copy(lockHandle, next, lockHandle, next + delta, firstValues - next);
								next += delta;
								firstValues += delta;
								for (int l = index + 1; l < next; l++)
								{
									lockHandle[l] = lockHandle[l - 1] + 1;
								}
								while (next < firstValues)
								{
									lockHandle[next] += delta;
									next++;
								}
							}
						}
					}
				}
			}
			changeDrive.UnregisterDevice(end);
		}
	}
}
