/*
 * State for one tile request: the context to post back to, the ToolboxList tiles, index and
 * signature arrays, a SymbolProvider, a render list and two doubles, all fixed at construction.
 * Only the uint version, the int counter and the completed flag can change later, through their
 * setters, and they start at 0, 0 and false.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
	internal class SelectionList
	{
		private SynchronizationContext context;

		private List<ToolboxList> tiles;

		private uint version;

		private int[] indices;

		private SymbolProvider provider;

		private PdfRenderList renderList;

		private int[] signatures;

		private int counter;

		private bool completed;

		private double firstValue;

		private double secondValue;

		/// <summary>
		/// The list and arrays are stored by reference, not copied, so the caller and this object
		/// see the same contents.
		/// </summary>
		internal SelectionList(SynchronizationContext evt, List<ToolboxList> module, int[] ide, double editor, double toolbar, SymbolProvider notification, PdfRenderList subKey1, int[] signatureFields)
		{
			context = evt;
			tiles = module;
			indices = ide;
			firstValue = editor;
			secondValue = toolbar;
			provider = notification;
			renderList = subKey1;
			signatures = signatureFields;
		}

		internal SynchronizationContext ReplacePlugin
		{
			get
			{
				return context;
			}
		}

		internal List<ToolboxList> ShowConnection
		{
			get
			{
				return tiles;
			}
		}

		/// <summary>
		/// Starts at 0 and changes only when a caller assigns it.
		/// </summary>
		internal uint SortMenuItem
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}

		internal int[] ShowOptions
		{
			get
			{
				return indices;
			}
		}

		internal SymbolProvider SortStub
		{
			get
			{
				return provider;
			}
		}

		internal PdfRenderList ChangePage
		{
			get
			{
				return renderList;
			}
		}

		internal int[] SaveSolution
		{
			get
			{
				return signatures;
			}
		}

		internal int OpenXmlFile
		{
			get
			{
				return counter;
			}
			set
			{
				counter = value;
			}
		}

		/// <summary>
		/// False until a caller sets it, since the constructor never touches it.
		/// </summary>
		internal bool LoadXmlFile
		{
			get
			{
				return completed;
			}
			set
			{
				completed = value;
			}
		}

		internal double AllocateBitmap
		{
			get
			{
				return firstValue;
			}
		}

		internal double TestVector
		{
			get
			{
				return secondValue;
			}
		}
	}
}
