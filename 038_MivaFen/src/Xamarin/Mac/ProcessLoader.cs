/*
 * Represents one line as a list of FileLoader fragments, with no bounds of its own.
 * DisableComponent appends fragments, the width properties sum each fragment's
 * RebuildSolution(false), and FindPane writes the fragments while spreading extra space after
 * those that have OrderProcess set. The virtual InsertXmlFile, PrintXmlFile, RebuildSolution and
 * DisableComponent let a subclass such as DriveContext change ordering and start new lines; here
 * RebuildSolution returns null.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class ProcessLoader : PdfTextLine
	{
		protected List<FileLoader>	parentFilter;

		protected FileLoader messageCount;

		protected int cancelID;

		internal ProcessLoader() : base(null)
		{
			parentFilter = new List<FileLoader>();
			messageCount = null;
			cancelID = - 1;
		}

		internal override double	OrderMenuItem	{ get
		{
			double			num = 0;
			for (int i = 0; i < parentFilter.Count; i++)
			{
				num += parentFilter[i].RebuildSolution(false);
			}
			return num;
		}}

		internal override bool BuildAspect	{ get
		{
			int			num = PrintXmlFile;
			for (int i = InsertXmlFile; i <= num; i++)
			{
				if (parentFilter[i].OrderProcess)
				{
					return true; 
				}
			}
			return false;
		}}

		internal virtual int InsertXmlFile	{ get
		{
			return 0;
		}}

		internal virtual int PrintXmlFile	{ get
		{
			int			num = parentFilter.Count - 1;
			while (  num >= 0 && (parentFilter[num].OrderProcess))
			{
				num--;
			}
			return num;
		}}

		internal override double CheckVector	{ get
		{
			int			num = PrintXmlFile;
			while (  num >= 0 && (parentFilter[num].OrderProcess))
			{
				num--;
			}
			double			num2 = 0;
			for (int i = 0; i <= num; i++)
			{
				num2 += parentFilter[i].RebuildSolution(false);
			}
			return num2;
		}}

		internal virtual ProcessLoader RebuildSolution()
		{
			return null;
		}

		internal virtual void DisableComponent(FileLoader fragment)
		{
			parentFilter.Add(fragment);
		}

		/// <summary>
		/// With a positive width and at least one OrderProcess fragment in range, the space left
		/// after the measured fragments is split evenly among those fragments, and width is cleared
		/// so each fragment receives 0. Fragments whose ClearBookmark is VectorInvoker.parentFilter
		/// are skipped throughout. Example: width 200, measured total 180 and two such fragments
		/// give a gap of 10 each, and num4 ends at 200. With no such fragment, each fragment
		/// receives the original width. A gap is emitted only when it is positive, and the final
		/// CopyImage passes minus the accumulated num4.
		/// </summary>
		internal override void FindPane(Stream stream, byte[] prefix, byte[] suffix, double width)
		{
			double				num = 0;
			int				num2 = InsertXmlFile;
			int				num3 = PrintXmlFile;
			double				num4;
			if (width > 0)
			{
				int				num5 = 0;
				double				num6 = 0;
				for (int i = num2; i <= num3; i++)
				{
					if (this.parentFilter[i].ClearBookmark != VectorInvoker.parentFilter)
					{
						if (this.parentFilter[i].OrderProcess)
						{
							num5++;
						}
						num6 += this.parentFilter[i].RebuildSolution(true);
					}
				}
				if (num5 > 0)
				{
					num = (width - num6) / (double)num5;
					width = 0;
				}
			}
			num4 = 0;
			for (int j = num2; j <= num3; j++)
			{
				if (this.parentFilter[j].ClearBookmark != VectorInvoker.parentFilter)
				{
					this.parentFilter[j].InsertXmlFile(stream, prefix, suffix, width);
					num4 += this.parentFilter[j].RebuildSolution(true);
					if (this.parentFilter[j].OrderProcess && num > 0)
					{
						DockingPaneEditor.CopyImage(stream, num, 0);
						num4 += num;
					}
				}
			}
			DockingPaneEditor.CopyImage(stream, -num4, 0);
		}
	}
}
