/*
 * Reads a nested, count-prefixed structure from a stream positioned at its start. DomainService
 * reads four header fields, the last being the number of AspectFactory entries. Each AspectFactory
 * reads its own count and that many BookmarkOptions, each holding two values read as doubles. All
 * reads are sequential with no seeking, so the entries must be contiguous, and the stream ends
 * just past the last pair.
 */
using System.IO;
using System.IO.Compression;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class DomainService : Graphics.Fonts.Otf.OtfTable
	{
		internal DomainService()
		{
			// Tag set in the constructor, so tables created by CopyTreeNode carry it.
			this.tag = 1635148146;
		}

		internal ushort SortServer
		{
			get
			{
				return this.nodeInitialized;
			}
			set
			{
				this.nodeInitialized = value;
			}
		}
		private ushort nodeInitialized;

		internal ushort CloseReference
		{
			get
			{
				return this.nextData;
			}
			set
			{
				this.nextData = value;
			}
		}
		private ushort nextData;

		internal ushort RemoveProject
		{
			get
			{
				return this.childId;
			}
			set
			{
				this.childId = value;
			}
		}
		private ushort childId;

		internal ushort BatchBuildResource
		{
			get
			{
				return this.sessionLength;
			}
			set
			{
				this.sessionLength = value;
			}
		}
		private ushort sessionLength;

		internal AspectFactory[] QuoteView
		{
			get
			{
				return this.containerSet;
			}
			set
			{
				this.containerSet = value;
			}
		}
		private AspectFactory[] containerSet;

		/// <summary>
		/// nextData is the table length and is used only for the bounds check, with 0 skipping it.
		/// The fourth field both sets BatchBuildResource and sizes QuoteView, so the two must be
		/// kept in agreement.
		/// </summary>
		internal static DomainService CopyTreeNode(Stream nodeInitialized, uint nextData)
		{
			var table = new DomainService();

			if (nextData > 0)
			{
				table.IsValid = nodeInitialized.Position + nextData <= nodeInitialized.Length;
			}

			table.nodeInitialized = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.nextData = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.childId = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.sessionLength = OtfTable.ProcessEditor(nodeInitialized, ref table.isValid);
			table.containerSet = new AspectFactory[table.sessionLength];

			for (int count = 0; count < table.sessionLength; count++)
			{
				table.containerSet[count] = AspectFactory.CopyTreeNode(nodeInitialized, 0);
			}

			return table;
		}
	}

	internal class AspectFactory : Graphics.Fonts.Otf.OtfTable
	{
		internal AspectFactory()
		{
		}

		internal ushort CheckBuilder
		{
			get
			{
				return this.syncObjectSet;
			}
			set
			{
				this.syncObjectSet = value;
			}
		}
		private ushort syncObjectSet;

		internal BookmarkOptions[] GenerateContext
		{
			get
			{
				return this.userDataHeader;
			}
			set
			{
				this.userDataHeader = value;
			}
		}
		private BookmarkOptions[] userDataHeader;

		/// <summary>
		/// The count comes first, then the pairs; a count of 0 gives an empty array and consumes
		/// only the count field.
		/// </summary>
		internal static AspectFactory CopyTreeNode(Stream nodeInitialized, int nextData)
		{
			var contour = new AspectFactory();

			if (nextData > 0)
			{
				contour.IsValid = nodeInitialized.Position + nextData <= nodeInitialized.Length;
			}

			contour.syncObjectSet = OtfTable.ProcessEditor(nodeInitialized, ref contour.isValid);
			contour.userDataHeader = new BookmarkOptions[contour.syncObjectSet];

			for (int count = 0; count < contour.syncObjectSet; count++)
			{
				contour.userDataHeader[count] = BookmarkOptions.CopyTreeNode(nodeInitialized, 0);
			}

			return contour;
		}
	}

	internal class BookmarkOptions : Graphics.Fonts.Otf.OtfTable
	{
		internal BookmarkOptions()
		{
		}

		internal double CopyAction
		{
			get
			{
				return this.valuesEnabled;
			}
			set
			{
				this.valuesEnabled = value;
			}
		}
		private double valuesEnabled;

		internal double ExtractAction
		{
			get
			{
				return this.parentCancel;
			}
			set
			{
				this.parentCancel = value;
			}
		}
		private double parentCancel;

		/// <summary>
		/// Reads two consecutive values through OpenStream, the first exposed as CopyAction and the
		/// second as ExtractAction.
		/// </summary>
		internal static BookmarkOptions CopyTreeNode(Stream nodeInitialized, int nextData)
		{
			var table = new BookmarkOptions();

			if (nextData > 0)
			{
				table.IsValid = nodeInitialized.Position + nextData <= nodeInitialized.Length;
			}

			table.valuesEnabled = OtfTable.OpenStream(nodeInitialized, ref table.isValid);
			table.parentCancel = OtfTable.OpenStream(nodeInitialized, ref table.isValid);

			return table;
		}
	}
}
