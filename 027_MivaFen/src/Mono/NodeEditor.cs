/*
 * Holds one integer per character code in an array indexed by code, 256 entries by default, and
 * reads them back through InsertTeltanex.
 */
using System.Diagnostics.CodeAnalysis;
using MivaFen.Core;
using MivaFen.Core.Cmap;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Fonts.Cff;
using MivaFen.Descriptors;
using MivaFen.Graphics;

#nullable enable
#pragma warning disable CS1591

namespace MivaFen.Mono
{
	internal class NodeEditor : PdfFontMetrics
	{
		int[] filterAvailable;

		internal NodeEditor(string rootPath, double captionCollection, double addressHeader, double lockHandle, double nextWrapper, double queryHandle, double messageMap, double lineInitialized, double currentName, double addressInstance, double[] nodeID) :
			base(rootPath, captionCollection, addressHeader, lockHandle, nextWrapper, queryHandle, messageMap, lineInitialized, currentName, addressInstance, nodeID)
		{ 
			filterAvailable = new int[256];
		}

		internal int[] DisposeNetwork
		{
			get
			{
				return filterAvailable;
			}
			set
			{
				filterAvailable = value;
			}
		}

		internal override int InsertTeltanex(int rootPath)
		{
			int val = 0;
			// Negative codes and codes at or beyond the array length return 0 instead of throwing.
			// Assigning a DisposeNetwork array of another length changes which codes are in range.
			if (rootPath >= 0)
			{
				if (rootPath < filterAvailable.Length)
				{
					val = filterAvailable[rootPath];
				}
			}
			return val;
		}
	}
}
