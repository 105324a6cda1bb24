/*
 * Positions a mark glyph against an earlier base glyph by anchor points. ClearSymbol finds the
 * mark in its coverage and scans the buffer backwards for a base the context filter accepts. It
 * then finds that base in the base coverage and takes the base anchor for the mark's class.
 * OpenDatabase turns both anchors into an offset. The scan floor and the last base found stay on
 * the context between calls.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ConnectionSerializer : ProjectTable
	{
		private GroupQueue subtable;

		internal ConnectionSerializer(GroupQueue subtable)
			: base(TeltanexType.OrderToolbar(81794))
		{
			this.subtable = subtable;
		}

		public override bool ClearSymbol(RegistryStream context)
		{
			ProcessTable buffer = context.JoinContext;
			int markIndex = this.subtable.ShowClient.CloseAddin(buffer.BatchBuildActivity().AttachMethod);
			if (markIndex < 0)
			{
				return false;
			}

			ComponentCollection filter = context.ChangePartition;
			filter.UpdateCommand(8);

			// The context caches how far earlier calls scanned; if that mark lies past the current
			// position the cache is stale, so the scan restarts from the buffer start with no base
			// known.
			if (context.DisconnectPackage > buffer.SortSymbol)
			{
				context.DisconnectPackage = 0;
				context.PrintBookmark = -1;
			}

			int index = buffer.SortSymbol;
			// Only entries not yet scanned are checked, newest first; with current position 5 and
			// floor 2, entries 4, 3 and 2 are examined.
			while (index > context.DisconnectPackage)
			{
				ComponentCollection.ViewSettings result = filter.HideView(buffer.DisconnectPackage[index - 1]);

				if (result == ComponentCollection.ViewSettings.final)
				{
					// An accepted entry is still passed over when DeployControl returns false and
					// the entry is absent from the base coverage.
					if (!DeployControl(buffer, index - 1))
					{
						if (-1 == this.subtable.PrintNode.CloseAddin(buffer.DisconnectPackage[index - 1].AttachMethod))
						{
							result = ComponentCollection.ViewSettings.variableCache;
						}
					}
				}

				if (result == ComponentCollection.ViewSettings.final)
				{
					context.PrintBookmark = index - 1;
					break;
				}

				index--;
			}
			// Records the current position as the new floor so the next mark does not rescan these
			// entries.
			context.DisconnectPackage = buffer.SortSymbol;

			if (context.PrintBookmark == -1)
			{
				buffer.CloneAssembly(0, buffer.SortSymbol + 1);
				return false;
			}
			int baseGlyph = context.PrintBookmark;
			int baseIndex = this.subtable.PrintNode.CloseAddin(buffer.DisconnectPackage[baseGlyph].AttachMethod);

			if (baseIndex == -1)
			{
				buffer.CloneAssembly(baseGlyph, buffer.SortSymbol + 1);
				return false;
			}

			ClientSerializer markRecord = this.subtable.ToggleResource[markIndex];
			int markClass = markRecord.IncreaseEditor;
			ComponentDictionary baseAnchor = this.subtable.JoinBitmap(baseIndex, markClass);

			return OpenDatabase(context, markRecord, baseAnchor, this.subtable.ViewContext, baseGlyph);
		}

		/// <summary>
		/// Returns false only when this entry and the one before it both pass BatchBuildActivity,
		/// share DeployMethod and have consecutive nonzero ClosePackage values, with the earlier
		/// one not ExtractNetwork.
		/// </summary>
		private bool DeployControl(ProcessTable buffer, int index)
		{
			if (buffer.DisconnectPackage[index].BatchBuildActivity())
			{
				if (buffer.DisconnectPackage[index].ClosePackage() != 0)
				{
					if (index != 0)
					{
						if (!buffer.DisconnectPackage[index - 1].ExtractNetwork())
						{
							if (buffer.DisconnectPackage[index - 1].BatchBuildActivity())
							{
								if (buffer.DisconnectPackage[index].DeployMethod() == buffer.DisconnectPackage[index - 1].DeployMethod())
								{
									if (buffer.DisconnectPackage[index].ClosePackage() == buffer.DisconnectPackage[index - 1].ClosePackage() + 1)
									{
										return false;
									}
								}
							}
						}
					}
					return true;
				}
			}
			return true;
		}

		internal static bool OpenDatabase(RegistryStream context, ClientSerializer markRecord, ComponentDictionary baseAnchor, int classCount, int baseGlyph)
		{
			ProcessTable buffer = context.JoinContext;
			int markClass = markRecord.IncreaseEditor;
			ComponentDictionary markAnchor = markRecord.UncheckTreeNode;
			ComponentDictionary anchor = baseAnchor;
			if (anchor == null)
			{
				return false;
			}

			buffer.PrintMemory(baseGlyph, buffer.SortSymbol + 1);

			double markX, markY;
			markAnchor.BatchBuildDomain(context.AllocateTextFile, out markX, out markY);

			double baseX, baseY;
			anchor.BatchBuildDomain(context.AllocateTextFile, out baseX, out baseY);

			PackageCollection position = buffer.ResolveDomain();
			// Offset is base anchor minus mark anchor, rounded: base (300, 500) and mark (120, 40)
			// give (180, 460).
			position.TestServer = (int)Math.Round((baseX - markX));
			position.DeployControl = (int)Math.Round((baseY - markY));
			position.AttachMethod = 1;
			// Stores the distance back to the base as a negative count: base at 3 and current at 5
			// give -2.
			position.OpenDatabase = (short)(baseGlyph - buffer.SortSymbol);
			buffer.addressHeader |= 8;

			buffer.SortSymbol++;

			return true;
		}
	}
}
