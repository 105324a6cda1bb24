/*
 * Defines two MenuResolver subclasses that write themselves into a stream through FindEmulator,
 * and each passes an operator type to its base constructor. ContextLoader first stores its filter
 * into the QueueType properties under a fixed key. It then writes each property entry as its key,
 * a separator byte and its value, followed by the raw data bytes between fixed strings. ViewStack
 * holds a rectangle with x and y radii and writes those six numbers before the base output.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
	public class ContextLoader : MenuResolver
	{
		private QueueType m_properties;

		private ImageList m_filter;

		private WindowLoader m_previousFilter;

		private byte[] m_data;

		private DiskOptions m_origin;

		public ContextLoader()
			: base((global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617224))
		{
		}

		public ContextLoader(QueueType properties, byte[] data)
			: this(properties, data, null)
		{
		}

		internal ContextLoader(QueueType properties, byte[] data, DiskOptions origin)
			: base((global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617228))
		{
			m_properties = properties;
			m_data   = data;
			m_origin = origin;
		}

		public QueueType Properties
		{
			get { return m_properties; }
			set
			{
				// The internal constructor still accepts null properties, and in that case
				// FindEmulator writes nothing at all.
				if (value == null) throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(108230));
				m_properties = value;
			}
		}

		public ImageList Filter
		{
			get { return m_filter; }
			set { m_filter = value; }
		}

		public WindowLoader PreviousFilter
		{
			get { return m_previousFilter; }
			set { m_previousFilter = value; }
		}

		public byte[] Data
		{
			get { return m_data; }
			set { m_data = value; }
		}

		public DiskOptions Origin
		{
			get { return m_origin; }
		}

		internal override void FindEmulator(Stream stream)
		{
			if (m_properties != null)
			{
				// The entry is overwritten whenever a filter is set, or when the stored entry
				// differs from PreviousFilter. For example, with a null Filter and a stored entry
				// that is not PreviousFilter, the entry is reset to null. With a null Filter and a
				// stored entry equal to PreviousFilter, it is left alone.
				if ((object)m_properties[SolutionEventArgs.previousManager] != m_previousFilter || m_filter != null)
				{
					m_properties[SolutionEventArgs.previousManager] = m_filter;
				}

				CommandSettings.BuildDomain(stream, ImageOptionsAspectDesigner.BuildDomain(108261));

				// One writer is created for each call and is reused for every entry value that is
				// not an ActivityAttribute.
				TextFileProvider writer = new TextFileProvider(PaneScopeAspectDesigner.HideSolution(1617188), stream, new PathScope(), PaneScopeAspectDesigner.HideSolution(1617192) != 0);

				foreach (KeyValuePair<ImageList, WindowLoader> entry in m_properties.FindEmulator)
				{
					CommandSettings.BuildDomain(stream, entry.Key.DisconnectToolbar);

					stream.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1617196));

					// ActivityAttribute values are written as their ListReference number followed
					// by a fixed string instead of being written in full.
					ActivityAttribute reference = (object)entry.Value as ActivityAttribute;

					if(reference != null)
					{
						CommandSettings.OrderPackage(stream, new long[] { reference.ListReference });

						CommandSettings.BuildDomain(stream, ImageOptionsAspectDesigner.BuildDomain(108268));
					}
					else
					{
						entry.Value.DisablePane(writer, PaneScopeAspectDesigner.HideSolution(1617208));
					}

					stream.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1617212));
				}

				CommandSettings.BuildDomain(stream, ImageOptionsAspectDesigner.BuildDomain(108275));

				// Data is written in full from offset 0, so it must be set before this runs
				// whenever Properties is not null.
				stream.Write(m_data, 0, m_data.Length);

				stream.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1617220));

				CommandSettings.BuildDomain(stream, ImageOptionsAspectDesigner.BuildDomain(108282));
			}
		}
	}

	public class ViewStack : MenuResolver
	{
		private double m_x;

		private double m_y;

		private double m_width;

		private double m_height;

		private double m_rx;

		private double m_ry;

		public ViewStack()
			: base((global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617320))
		{
		}

		public ViewStack(double x, double y, double width, double height, double rx, double ry)
			: base((global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617324))
		{
			m_x      = x;
			m_y      = y;
			m_width  = width;
			m_height = height;
			m_rx     = rx;
			m_ry     = ry;
		}

		public double X
		{
			get { return m_x; }
			set { m_x = value; }
		}

		public double Y
		{
			get { return m_y; }
			set { m_y = value; }
		}

		public double Width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		public double Height
		{
			get { return m_height; }
			set { m_height = value; }
		}

		public double RadiusX
		{
			get { return m_rx; }
			set { m_rx = value; }
		}

		public double RadiusY
		{
			get { return m_ry; }
			set { m_ry = value; }
		}

		/// <summary>
		/// The six values are written in constructor order (x, y, width, height, rx, ry) before
		/// anything the base class writes.
		/// </summary>
		internal override void FindEmulator(Stream stream)
		{
			CommandSettings.HideSolution(stream, new double[] {
				m_x,
				m_y,
				m_width,
				m_height,
				m_rx,
				m_ry
			});

			base.FindEmulator(stream);
		}
	}
}
