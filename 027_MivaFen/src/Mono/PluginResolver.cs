/*
 * Maps values to indexes, reading them from either a plain list or a list of ranges, and answers
 * lookups and membership tests. ImageDesigner, PackageLayout and TreeNodeStack use these answers
 * to decide whether and where a value matches.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class PluginResolver : OtfTable
	{
		/// <summary>
		/// Keyed by value; a later write for the same key replaces the earlier index.
		/// </summary>
		private Dictionary<int, int> containerCollection;

		internal PluginResolver()
		{
			this.containerCollection = new Dictionary<int, int>();
		}

		/// <summary>
		/// Maps the first captionCollection entries of the array to their positions; a repeated
		/// value keeps its last position.
		/// </summary>
		internal PluginResolver(int[] rootPath, int captionCollection)
			: this()
		{
			for (int captionHeader = 0; captionHeader < captionCollection; ++captionHeader)
			{
				this.containerCollection[rootPath[captionHeader]] = captionHeader;
			}
		}

		internal static PluginResolver RegisterStore(Stream rootPath)
		{
			bool registerContext = true;
			PluginResolver rootLogLast = new PluginResolver();

			// A format number comes first, then a count.
			ushort saveAction = ExtractProcess(rootPath, ref registerContext);
			ushort headerList = ExtractProcess(rootPath, ref registerContext);

			int enableSelection = 0;

			switch (saveAction)
			{
				// Format 1 lists values, and each value's index is its position in the list.
				case 1:
					enableSelection = headerList;
					break;
				case 2:
					// Format 2 stores triples of start, end and first index, so a count of 2 reads
					// 6 values.
					enableSelection = headerList * 3;
					break;
				default:
					// Any other format reads nothing more and leaves the map empty.
					registerContext = false;
					break;
			}

			if (enableSelection != 0)
			{
				ushort[] moduleModuleAccess = new ushort[((int)enableSelection)];
				EnableForm(rootPath, moduleModuleAccess, ref registerContext);

				switch (saveAction)
				{
					case 1:
						for (int saveConnectionMonitor = 0; saveConnectionMonitor < moduleModuleAccess.Length; saveConnectionMonitor++)
						{
							rootLogLast.containerCollection[moduleModuleAccess[saveConnectionMonitor]] = saveConnectionMonitor;
						}
						break;
					case 2:
						for (int saveConnectionMonitor = 0; saveConnectionMonitor < moduleModuleAccess.Length; saveConnectionMonitor += 3)
						{
							ushort startIndex = moduleModuleAccess[saveConnectionMonitor];
							int endIndex = moduleModuleAccess[saveConnectionMonitor + 1];
							int value = moduleModuleAccess[saveConnectionMonitor + 2];

							// The triple (5,7,10) maps 5→10, 6→11 and 7→12; if start is greater
							// than end, nothing is added.
							for (int controlSet = startIndex; controlSet <= endIndex; ++controlSet)
							{
								rootLogLast.containerCollection[controlSet] = value++;
							}
						}
						break;
					default:
						break;
				}
			}

			return rootLogLast;
		}

		/// <summary>
		/// Returns the stored index, or -1 if the value is absent.
		/// </summary>
		internal int SelectConnection(int rootPath)
		{
			if (this.containerCollection.ContainsKey(rootPath))
			{
				return this.containerCollection[rootPath];
			}
			return -1;
		}

		internal bool ChangeServer(int rootPath)
		{
			return this.containerCollection.ContainsKey(rootPath);
		}

		internal void DeployDialog(int rootPath)
		{
			bool storeWriter = this.containerCollection.Remove(rootPath);
		}
	}
}
