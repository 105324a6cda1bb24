/*
 * Holds state shared through a processing context. It keeps the current resource dictionary and
 * two caches keyed by dictionary, one of DeviceType values and one of font metrics. It also keeps
 * an encoding collection and a text extraction context. ViewTreeNode resets only part of this.
 */
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	internal class TreeNodeSet
	{
		private PdfCosDictionary syncObjectSet;

		private Dictionary<PdfCosDictionary, DeviceType> userDataHeader;

		private Dictionary<PdfCosDictionary, PdfFontMetrics> valuesEnabled;

		private PdfEncodingCollection parentCancel;

		private PdfTextExtractionContext parentAddress;

		/// <summary>
		/// Both caches start empty and a new extraction context is created. The encoding collection
		/// stays null until NavigateForm is set.
		/// </summary>
		internal TreeNodeSet(PdfCosDictionary nodeInitialized)
		{
			syncObjectSet = nodeInitialized;
			userDataHeader = new Dictionary<PdfCosDictionary, DeviceType>();
			valuesEnabled = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
			parentAddress = new PdfTextExtractionContext();
		}

		/// <summary>
		/// Read by the colour-space handlers to resolve colour-space names, so it must be set
		/// before those operators arrive.
		/// </summary>
		internal PdfCosDictionary ChangeResource
		{
			get
			{
				return syncObjectSet;
			}
			set
			{
				syncObjectSet = value;
			}
		}

		internal Dictionary<PdfCosDictionary, DeviceType> FreeAddin
		{
			get
			{
				return userDataHeader;
			}
		}

		internal Dictionary<PdfCosDictionary, PdfFontMetrics> ConnectDeployment
		{
			get
			{
				return valuesEnabled;
			}
		}

		internal PdfEncodingCollection NavigateForm
		{
			get
			{
				return parentCancel;
			}
			set
			{
				parentCancel = value;
			}
		}

		internal PdfTextExtractionContext InsertWindow
		{
			get
			{
				return parentAddress;
			}
			set
			{
				parentAddress = value;
			}
		}

		/// <summary>
		/// Empties both caches and drops the resource dictionary. The encoding collection and
		/// extraction context are kept and survive the reset.
		/// </summary>
		internal void ViewTreeNode()
		{
			userDataHeader.Clear();
			valuesEnabled.Clear();
			syncObjectSet = null;
		}
	}
}
