/*
 * Log entry of type PartitionTable.lockEnabled that carries snapshots of pages. ConnectComponent
 * copies a page's hash code, ResolveResource and TogglePlugin into a BuilderContext when it is
 * called. HideGroup writes those snapshots after the base fields as a delimited list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Win
{
	internal class NetworkAttribute : DirectoryToken
	{
		/// <summary>
		/// Snapshots, kept in the order they were added.
		/// </summary>
		private List<NetworkAttribute.BuilderContext> contexts;

		/// <param name="message"></param>
		internal NetworkAttribute(string message)
			: base(PartitionTable.lockEnabled, message)
		{
			this.contexts = new List<NetworkAttribute.BuilderContext>();
		}


		/// <param name="page"></param>
		internal void ConnectComponent(PageOptions page)
		{
			NetworkAttribute.BuilderContext context = new NetworkAttribute.BuilderContext(page);
			this.contexts.Add(context);
		}


		internal override void HideGroup(StreamWriter writer)
		{
			base.HideGroup(writer);
			writer.WriteLine(DirectoryTable.SplitSolution(5728));
			writer.WriteLine(DirectoryTable.SplitSolution(5733));

			// The separator is written between contexts only. With no contexts, just the opening
			// and closing lines appear.
			for (int i = 0; i < this.contexts.Count; i++)
			{
				this.contexts[i].SaveNetwork(writer);
				if (i < this.contexts.Count - 1)
				{
					writer.WriteLine(DirectoryTable.SplitSolution(5728));
				}
			}

			writer.Write(DirectoryTable.SplitSolution(5692));
		}

		/// <summary>
		/// Holds copied values rather than a reference to the page, so later changes to the page do
		/// not change what is written.
		/// </summary>
		private class BuilderContext
		{
			internal int hashCode;
			internal long pageKey;
			internal int firstReserved;
			internal int secondReserved;
			internal int pageValue;

			/// <param name="page"></param>
			internal BuilderContext(PageOptions page)
			{
				this.hashCode = page.GetHashCode();
				this.pageKey = page.ResolveResource;
				this.pageValue = page.TogglePlugin;
			}


			/// <param name="writer"></param>
			internal void SaveNetwork(StreamWriter writer)
			{
				writer.WriteLine(DirectoryTable.SplitSolution(5990));
				writer.WriteLine(String.Format(DirectoryTable.SplitSolution(5996), this.hashCode));
				writer.WriteLine(String.Format(DirectoryTable.SplitSolution(6019), this.pageKey));
				writer.WriteLine(String.Format(DirectoryTable.SplitSolution(6050), this.firstReserved));
				writer.WriteLine(String.Format(DirectoryTable.SplitSolution(6079), this.secondReserved));
				writer.WriteLine(String.Format(DirectoryTable.SplitSolution(6110), this.pageValue));
				// Write, not WriteLine, so the caller controls what follows: a separator or the
				// list's closing text.
				writer.Write(DirectoryTable.SplitSolution(5987));
			}
		}
	}
}
