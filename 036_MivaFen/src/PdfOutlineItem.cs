/*
 * Wraps the COS dictionary of one PDF outline entry and exposes its keys as properties that read
 * from and write to that dictionary directly. The internal constructor parses any existing A and
 * Dest entries into cached action and destination objects, while the public constructor starts
 * from an empty dictionary with Count 0. Assigning a non-null action clears the destination, and
 * assigning a non-null destination clears the action, in both the fields and the dictionary. The
 * expanded state is kept as the sign of Count, and the parent link is mirrored as the parent's
 * dictionary under Parent.
 */
using System;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Actions;
using MivaFen.Destinations;

namespace MivaFen
{
	/// <summary>
	/// Represents outline PDF item.
	/// </summary>
	public class PdfOutlineItem
	{
		#region Fields

		/// <summary>
		/// Backing store for every dictionary-based property; getters read it on each call rather
		/// than caching values.
		/// </summary>
		private PdfCosDictionary m_cos_dictionary_instance;
		private PdfOutlineItem m_parent;
		private PdfOutlineItemCollection m_items;
		private PdfAction m_action;
		private PdfDestination m_destination;

		#endregion

		#region Constructors

		/// <summary>
		/// Chains to the dictionary constructor with a fresh container, then seeds Count with 0, so
		/// a new item reports Expanded as true.
		/// </summary>
		public PdfOutlineItem() : this(new PdfCosDictionaryContainer())
		{
			m_cos_dictionary_instance[PdfNames.Count] = new PdfCosNumber(0);
		}

		internal PdfOutlineItem(PdfCosDictionary cosDictionary_instance)
		{
			// The collection receives this item as its owner.
			m_items = new PdfOutlineItemCollection(this);

			m_cos_dictionary_instance = cosDictionary_instance;

			if (cosDictionary_instance[PdfNames.A] != null)
			{
				// Parses the A entry as a dictionary; an A value of another type is passed on as
				// null.
				m_action = PdfAction.CreateAction(cosDictionary_instance[PdfNames.A] as PdfCosDictionary);
			}

			if (cosDictionary_instance[PdfNames.Dest] != null)
			{
				PdfCosArray cosArray = (cosDictionary_instance[PdfNames.Dest] as PdfCosArray);

				if (cosArray != null)
				{
					// A number as the first array element selects a page-number destination;
					// anything else, such as a page reference, selects a direct page destination.
					if (cosArray[0] is PdfCosNumber)
					{
						m_destination = new PdfPageNumberDestination(cosArray);
					}
					else
					{
						m_destination = new PdfPageDirectDestination(cosArray);
					}
				}
				else
				{
					PdfCosString cosString = (cosDictionary_instance[PdfNames.Dest] as PdfCosString);

					if (cosString != null)
					{
						m_destination = new PdfNamedDestination();
						
						(m_destination as PdfNamedDestination).Name = cosString;
					}
					else
					{
						// A name-typed Dest is turned into a string, so named destinations always
						// hold their name as a COS string.
						PdfCosName cosName = (cosDictionary_instance[PdfNames.Dest] as PdfCosName);

						if (cosName != null)
						{
							m_destination = new PdfNamedDestination();
							
							(m_destination as PdfNamedDestination).Name = new PdfCosString(cosName.Value);
						}
					}
				}
			}
		}

		#endregion

		#region Properties

		internal PdfCosDictionary InternalDictionary
		{
			get
			{
				return m_cos_dictionary_instance;
			}
			set
			{
				m_cos_dictionary_instance = value;
			}
		}

		/// <summary>
		/// Gets COS dictionary associated with current item.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return m_cos_dictionary_instance;
			}
		}

		/// <summary>
		/// Gets or sets item`s title.
		/// </summary>
		public string Title
		{
			get
			{
				// Returns null when no Title entry exists, which ToString passes through.
				return m_cos_dictionary_instance.GetString(PdfNames.Title, null);
			}
			set
			{
				if (value == null)
				{
					m_cos_dictionary_instance[PdfNames.Title] = null;
				}
				else
				{
					m_cos_dictionary_instance[PdfNames.Title] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets parent item.
		/// </summary>
		public PdfOutlineItem Parent
		{
			get
			{
				return m_parent;
			}
			internal set
			{
				// Only a changed parent rewrites the dictionary, which then links to the parent's
				// dictionary rather than to the wrapper.
				if (value != m_parent)
				{
					m_parent = value;

					if (m_parent != null)
					{
						m_cos_dictionary_instance[PdfNames.Parent] = m_parent.InternalDictionary;
					}
					else
					{
						m_cos_dictionary_instance[PdfNames.Parent] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets child item collection.
		/// </summary>
		public PdfOutlineItemCollection Items
		{
			get
			{
				return m_items;
			}
		}

		/// <summary>
		/// Gets or sets color of this item in the outline view.
		/// </summary>
		public PdfRgbColor Color
		{
			get
			{
				PdfCosArray colorArray = (m_cos_dictionary_instance[PdfNames.C] as PdfCosArray);

				if (colorArray != null)
				{
					// Only a three-component array is read as RGB; any other length or a missing
					// entry falls back to black. Each component is scaled and rounded, e.g. 0.5
					// gives 255 * 0.5 + 0.5 = 128.
					if (colorArray.Length == 3)
					{
						double[] colorBytes = colorArray.ToDoubleArray();

						return new PdfRgbColor((byte)(255 * colorBytes[0] + 0.5),
											   (byte)(255 * colorBytes[1] + 0.5),
											   (byte)(255 * colorBytes[2] + 0.5));
					}
				}

				return new PdfRgbColor(0, 0, 0);
			}
			set
			{
				if (value != null)
				{
					m_cos_dictionary_instance[PdfNames.C] = new PdfCosArray(value.Components);
				}
				else
				{
					m_cos_dictionary_instance[PdfNames.C] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets visual style of this item in the outline view.
		/// </summary>
		public PdfOutlineItemVisualStyle VisualStyle
		{
			get
			{
				int styleNumber = m_cos_dictionary_instance.GetInteger(PdfNames.F, 0);

				// Stored values above 3 read as style 0.
				if (styleNumber > 3)
				{
					styleNumber = 0;
				}

				return (PdfOutlineItemVisualStyle)styleNumber;
			}
			set
			{
				// Compares against the current decoded style, so setting the same value writes
				// nothing; values outside 0–3 are stored as 0.
				if (value != this.VisualStyle)
				{
					int styleNumber = (int)value;

					if (styleNumber < 0 || styleNumber > 3)
					{
						styleNumber = 0;
					}

					m_cos_dictionary_instance[PdfNames.F] = new PdfCosNumber(styleNumber);
				}
			}
		}

		/// <summary>
		/// Gets or sets action associated with this item.
		/// </summary>
		public PdfAction Action
		{
			get
			{
				return m_action;
			}
			set
			{
				if (m_action != value)
				{
					m_action = value;

					if (m_action == null)
					{
						m_cos_dictionary_instance[PdfNames.A] = null;
					}
					else
					{
						// An assigned action replaces any destination in both the dictionary and
						// the cached field; assigning null leaves the destination untouched.
						m_cos_dictionary_instance[PdfNames.A] = m_action.CosAction;

						m_cos_dictionary_instance[PdfNames.Dest] = null;
						m_destination = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets destination associated with this item.
		/// </summary>
		public PdfDestination Destination
		{
			get
			{
				return m_destination;
			}
			set
			{
				if (m_destination != value)
				{
					m_destination = value;

					if (m_destination == null)
					{
						m_cos_dictionary_instance[PdfNames.Dest] = null;
					}
					else
					{
						PdfNamedDestination namedDestination = (value as PdfNamedDestination);

						if (namedDestination != null)
						{
							// Named destinations are written as their name string, and other
							// destinations as their raw destination value.
							m_cos_dictionary_instance[PdfNames.Dest] = namedDestination.Name;
						}
						else
						{
							m_cos_dictionary_instance[PdfNames.Dest] = m_destination.RawDestination;
						}						

						// Mirrors the Action setter: a non-null destination removes the action.
						m_cos_dictionary_instance[PdfNames.A] = null;
						m_action = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets boolean value indicating if child nodes should be expanded or collapsed.
		/// If true - child items should be expanded.
		/// </summary>
		public bool Expanded
		{
			get
			{
				// Zero or positive Count means expanded. Toggling negates Count, so Count 3
				// becomes -3 (collapsed), but Count 0 stays 0 and still reads as expanded.
				return this.Count >= 0;
			}
			set
			{
				if (value != this.Expanded)
				{
					this.Count = -this.Count;
				}
			}
		}

		internal int Count
		{
			get
			{
				return m_cos_dictionary_instance.GetInteger(PdfNames.Count, 0);
			}
			set
			{
				// Writes only when the value changes, which avoids replacing the stored number
				// with an equal one.
				if (value != this.Count)
				{
					m_cos_dictionary_instance[PdfNames.Count] = new PdfCosNumber(value);
				}
			}
		}

		#endregion

		#region Methods

		public override string ToString()
		{
			// Yields null for an item without a title.
			return this.Title;
		}

		#endregion
	}
}
