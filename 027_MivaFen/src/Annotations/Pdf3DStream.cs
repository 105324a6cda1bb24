/*
 * Exposes a PDF 3D stream's entries as typed properties that read and write its dictionary
 * directly. The public constructor makes a new stream with type 3D, subtype U3D and an empty VA
 * array. The internal constructor takes an existing dictionary, adds VA if it is absent, and wraps
 * AN when it holds a dictionary. OnInstantiate, DefaultView and Animation keep a wrapper field
 * next to the entry they write, and their getters return that field rather than re-reading the
 * dictionary. DefaultView, DefaultViewIndex and DefaultViewName all write the same DV key, so each
 * one replaces what the others stored.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Core.Filters;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF 3D stream.
	/// </summary>
	public class Pdf3DStream
	{
		private PdfCosDictionary syncObjectHandle;
		private PdfJavaScriptBlock onInstantiate;
		private Pdf3DViewCollection views;
		private Pdf3DView defaultView;
		private Pdf3DAnimation animation;

		/// <summary>
		/// Initializes new instance of Pdf3DStream class.
		/// </summary>
		public Pdf3DStream()
		{
			syncObjectHandle = new PdfCosStream();
			syncObjectHandle[PdfNames.Type] = PdfNames._3D;
			syncObjectHandle[PdfNames.Subtype] = PdfNames.U3D;

			PdfCosArray viewArray = new PdfCosArray();
			syncObjectHandle[PdfNames.VA] = viewArray;

			// The collection is built over the same array object that is stored under VA.
			views = new Pdf3DViewCollection(viewArray);
		}

		internal Pdf3DStream(PdfCosDictionary syncObjectHandle)
		{
			this.syncObjectHandle = syncObjectHandle;
			PdfCosArray viewDictionaryArray = syncObjectHandle[PdfNames.VA] as PdfCosArray;

			// A stream without VA gets an empty array added here, so opening an existing stream
			// changes its dictionary even if Views is never used.
			if (viewDictionaryArray == null)
			{
				viewDictionaryArray = new PdfCosArray();
				syncObjectHandle[PdfNames.VA] = viewDictionaryArray;
			}

			views = new Pdf3DViewCollection(viewDictionaryArray);

			// AN is wrapped only when it is a dictionary; otherwise Animation starts out null.
			PdfCosDictionary animationDictionary = syncObjectHandle[PdfNames.AN] as PdfCosDictionary;

			if (animationDictionary != null)
			{
				animation = new Pdf3DAnimation(animationDictionary);
			}
		}

		internal PdfCosDictionary ListPage
		{
			get { return syncObjectHandle; }
			set { syncObjectHandle = value; }
		}

		/// <summary>
		/// Gets PDF 3D stream format.
		/// </summary>
		public Pdf3DStreamFormat Format
		{
			get
			{
				Pdf3DStreamFormat format = Pdf3DStreamFormat.Unknown;

				// Any other subtype, and a missing one (read as ""), reports Unknown.
				string subtype = syncObjectHandle.GetKeyValueAsString(PdfNames.Subtype, "");

				if (subtype == "U3D")
				{
					format = Pdf3DStreamFormat.U3D;
				}
				else
				{
					if (subtype == "PRC")
					{
						format = Pdf3DStreamFormat.PRC;
					}
				}

				return format;
			}
			set
			{
				switch (value)
				{
					case Pdf3DStreamFormat.U3D:
						syncObjectHandle[PdfNames.Subtype] = new PdfCosName("U3D");
						break;
					case Pdf3DStreamFormat.PRC:
						syncObjectHandle[PdfNames.Subtype] = new PdfCosName("PRC");
						break;
					// Unknown and any value outside the two named cases throw, so Format can never
					// be set to Unknown.
					default:
						throw new ArgumentException("Stream format is not valid.");
				}
			}
		}

		/// <summary>
		/// Gets or sets 3D stream content.
		/// </summary>
		public byte[] Content
		{
			get
			{
				// The result is the decoded content, obtained through DecodedStream, not the
				// stored bytes.
				return ((syncObjectHandle as PdfCosStream).DecodedStream as PdfBlockStream).ToArray();
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Value","Value can not be null.");
				}

				(syncObjectHandle as PdfCosStream).InternalStream = Filter.UncheckNode(new MemoryStream(value));

				// Filter is set to FlateDecode to go with the stream data just assigned.
				syncObjectHandle[PdfNames.Filter] = PdfNames.FlateDecode;
			}
		}

		/// <summary>
		/// Gets or sets 3D stream OnInstantiate.
		/// </summary>
		public PdfJavaScriptBlock OnInstantiate
		{
			get
			{
				return onInstantiate;
			}
			set
			{
				onInstantiate = value;

				if (onInstantiate != null)
				{
					// Only the JS entry of the block's dictionary is stored under OnInstantiate,
					// and a JS value that is not a dictionary becomes null here.
					PdfCosDictionary jsDictionary = onInstantiate.Register[PdfNames.JS] as PdfCosDictionary;
					syncObjectHandle[PdfNames.OnInstantiate] = jsDictionary;
				}
				else
				{
					syncObjectHandle[PdfNames.OnInstantiate] = null;
				}
			}
		}

		/// <summary>
		/// Gets 3D stream view collection.
		/// </summary>
		public Pdf3DViewCollection Views
		{
			get
			{
				return views;
			}
		}

		/// <summary>
		/// Gets or sets default 3D stream view.
		/// </summary>
		public Pdf3DView DefaultView
		{
			get
			{
				return defaultView;
			}
			set
			{
				defaultView = value;

				if (defaultView != null)
				{
					// DV holds the view's dictionary here, whereas DefaultViewIndex stores a
					// number and DefaultViewName stores a string.
					syncObjectHandle[PdfNames.DV] = defaultView.DisconnectFile;
				}
				else
				{
					syncObjectHandle[PdfNames.DV] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets index of 3D stream default view.
		/// </summary>
		public int DefaultViewIndex
		{
			get
			{
				// -1 is the fallback passed to the lookup, for example when DV is absent.
				return syncObjectHandle.ChangeConnection(PdfNames.DV, -1);
			}
			set
			{
				syncObjectHandle[PdfNames.DV] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets name of 3D stream default view.
		/// </summary>
		public string DefaultViewName
		{
			get
			{
				// null is the fallback passed to the lookup when DV gives no string.
				return syncObjectHandle.ViewCommand(PdfNames.DV, null);
			}
			set
			{
				if (value != null)
				{
					syncObjectHandle[PdfNames.DV] = new PdfCosString(value);
				}
				else
				{
					syncObjectHandle[PdfNames.DV] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets 3D stream animation.
		/// </summary>
		public Pdf3DAnimation Animation
		{
			get
			{
				return animation;
			}
			set
			{
				animation = value;

				if (animation != null)
				{
					// The animation's own dictionary is stored under AN, so later edits to that
					// object go into this stream's entry.
					syncObjectHandle[PdfNames.AN] = animation.CloneDirectory;
				}
				else
				{
					syncObjectHandle[PdfNames.AN] = null;
				}
			}
		}
	}
}
