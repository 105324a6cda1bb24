/*
 * Parses a GIF block stream into a header, an optional global colour table, the image frames and
 * the stream-wide extensions. StreamAttribute reads the header, then loops over
 * SelectionCollection.TestProcess until the trailer, routing each block by its JoinToolbox
 * category. Per-frame extensions collect in a pending list, which each image copies as it is read.
 * A new empty list then starts for the next image. The repeat count comes from a matching
 * application extension, and otherwise is 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MivaFen.View.Wpf
{
	#region Class StreamAttribute

	internal class StreamAttribute
	{
		#region Constructors
		
		private StreamAttribute() { }

		/// <summary>
		/// validateLogicalScreen is passed through to every image and to the 0x01 extension parser.
		/// </summary>
		internal static StreamAttribute ChangeGroup(Stream data, bool validateLogicalScreen)
		{
			StreamAttribute instance = new StreamAttribute();
			instance.Read(data, validateLogicalScreen);
			return instance;
		}
		#endregion

		#region Properties

		public BuilderEditor Header
		{
			get;
			private set;
		}

		public VectorStream[] GlobalColorTable
		{
			get;
			set;
		}
		
		public IList<ProjectLoader> Frames
		{
			get;
			set;
		}
		
		public IList<OutlineSet> Extensions
		{
			get;
			set;
		}
		
		public ushort RepeatCount
		{
			get;
			set;
		}

		#endregion

		#region Methods

		private void Read(Stream data, bool validateLogicalScreen)
		{
			this.Header = BuilderEditor.DisposeSelection(data);

			// The global table is read only when the logical screen descriptor says one follows,
			// and in the size it reports.
			if (this.Header.LogicalScreenDescriptor.HasGlobalColorTable)
			{
				this.GlobalColorTable = TemplateCollection.SearchTextFile(data, this.Header.LogicalScreenDescriptor.GlobalColorTableSize);
			}

			this.ReadBlocks(data, validateLogicalScreen);

			// Only the first application extension accepted by TemplateCollection.ExtractIcon is
			// used.
			LineDictionary applicationExtension = this.Extensions.OfType<LineDictionary>().FirstOrDefault(TemplateCollection.ExtractIcon);
			if (applicationExtension != null)
			{
				this.RepeatCount = TemplateCollection.AddDatabase(applicationExtension);
			}
			else
			{
				this.RepeatCount = 1;
			}
		}

		/// <summary>
		/// Leaves the loop only on a trailer block or an exception, since end of stream throws
		/// inside TestProcess.
		/// </summary>
		private void ReadBlocks(Stream data, bool validateLogicalScreen)
		{
			List<ProjectLoader> images = new List<ProjectLoader>();

			List<OutlineSet> currentBlockExtensions = new List<OutlineSet>();
			List<OutlineSet> allExtensions = new List<OutlineSet>();

			while (true)
			{
				// The pending list is passed in so that an image read here can copy the extensions
				// that came before it.
				SelectionCollection block = SelectionCollection.TestProcess(data, currentBlockExtensions, validateLogicalScreen);

				// After each image a new pending list starts, so an extension is attached only to
				// the next image that follows it.
				if (block.JoinToolbox == DatabaseService.optionsCollection)
				{
					currentBlockExtensions = new List<OutlineSet>();
				}

				if (block is ProjectLoader)
				{
					images.Add((ProjectLoader)block);
				}
				else 
				{
					if (block is OutlineSet)
					{
						OutlineSet extension = (OutlineSet)block;
						// Per-frame extensions, such as the graphic control extension, wait for
						// the next image. Comment and application extensions go into the
						// stream-wide list. Any other category is not kept.
						switch (extension.JoinToolbox)
						{
							case DatabaseService.valuesEnabled:
								currentBlockExtensions.Add(extension);
								break;
							case DatabaseService.currentMessage:
								allExtensions.Add(extension);
								break;
						}
					}
					else if (block is MenuItemSite)
					{
						break;
					}
				}
			}

			// Both lists are exposed as read-only wrappers.
			this.Frames = images.AsReadOnly();
			this.Extensions = allExtensions.AsReadOnly();
		}

		#endregion
	}

	#endregion

	#region Class ProjectLoader

	internal class ProjectLoader : SelectionCollection
	{
		#region Constructors

		private ProjectLoader() { }

		internal static ProjectLoader EditRegistry(Stream data, IEnumerable<OutlineSet> extensions, bool validateLogicalScreen)
		{
			ProjectLoader instance = new ProjectLoader();
			instance.Read(data, extensions, validateLogicalScreen);
			return instance;
		}

		#endregion

		#region Properties

		public BitmapContext Descriptor
		{
			get;
			private set;
		}

		public VectorStream[] LocalColorTable
		{
			get;
			private set;
		}

		public IList<OutlineSet> Extensions
		{
			get;
			private set;
		}

		public AspectAttribute ImageData
		{
			get;
			private set;
		}

		#endregion

		internal override DatabaseService JoinToolbox
		{
			get { return DatabaseService.optionsCollection; }
		}

		#region METHODS

		private void Read(Stream data, IEnumerable<OutlineSet> extensions, bool validateLogicalScreen)
		{
			// The descriptor decides whether a local colour table follows; the image data is read
			// after it.
			this.Descriptor = BitmapContext.BatchBuildForm(data);
			if (this.Descriptor.HasLocalColorTable)
			{
				this.LocalColorTable = TemplateCollection.SearchTextFile(data, this.Descriptor.LocalColorTableSize);
			}
			this.ImageData = AspectAttribute.SearchTextFile(data, validateLogicalScreen);
			// Copies the pending extensions, so replacing that list afterwards does not change
			// this frame's list.
			this.Extensions = extensions.ToList().AsReadOnly();
		}

		#endregion

		/// <summary>
		/// Image separator byte matched in TestProcess.
		/// </summary>
		internal const int fontInitialized = 0x2C;
	}

	#endregion

	#region Class NodeEventArgs

	/// <summary>
	/// Graphic Control Extension
	/// </summary>
	internal class NodeEventArgs : OutlineSet
	{
		#region Constructors

		private NodeEventArgs() { }

		#endregion

		#region Methods

		internal static NodeEventArgs SearchTemplate(Stream data)
		{
			NodeEventArgs instance = new NodeEventArgs();
			instance.Read(data);
			return instance;
		}

		private void Read(Stream data)
		{
			byte[] buffer = new byte[6];
			// Six bytes are read: the size, the packed flags, a two-byte delay, the transparent
			// index and one more byte that is not used.
			TemplateCollection.SelectGroup(data, buffer, 0, buffer.Length);

			// Block Size
			this.BlockSize = buffer[0];
			// Any size other than 4 throws with the expected and actual values.
			if (this.BlockSize != 4)
			{
				throw TemplateCollection.BatchBuildForm(ReferenceList.ViewDomain(8390), 4, this.BlockSize);
			}

			// For a packed byte of 0x09, the disposal method is (0x09 & 28) >> 2 = 2, user input
			// is off and transparency is on; delay bytes of 10 and 0 give 100 milliseconds.
			byte packed = buffer[1];

			// Reserved [111x xxxx]

			// Disposal Method [xxx1 1100]
			this.DisposalMethod = (packed & 28) >> 2;

			// User Input [xxxx xx1x]
			this.UserInput = (packed & 2) != 0;

			// Transparent Color Flag [xxxx xxx1]
			this.HasTransparency = (packed & 1) != 0;

			// Delay Time (ticks of 10ms)
			this.Delay = BitConverter.ToUInt16(buffer, 2) * 10;

			// Transparent Color Index
			this.TransparencyIndex = buffer[4];
		}
		#endregion

		#region Properties

		public int BlockSize
		{
			get;
			private set;
		}

		public int DisposalMethod
		{
			get;
			private set;
		}

		public bool UserInput
		{
			get;
			private set;
		}

		public bool HasTransparency
		{
			get;
			private set;
		}

		public int Delay
		{
			get;
			private set;
		}

		public int TransparencyIndex
		{
			get;
			private set;
		}

		#endregion

		internal override DatabaseService JoinToolbox
		{
			get { return DatabaseService.valuesEnabled; }
		}

		internal const int valuesEnabled = 0xF9;
	}

	#endregion

	#region Class BuilderEditor

	internal class BuilderEditor : SelectionCollection
	{
		#region Constructors

		private BuilderEditor() { }

		internal static BuilderEditor DisposeSelection(Stream data)
		{
			BuilderEditor instance = new BuilderEditor();
			instance.Read(data);
			return instance;
		}

		#endregion

		#region Properties

		public string Signature
		{
			get;
			private set;
		}

		public string Version
		{
			get;
			private set;
		}

		public AssistantFactory LogicalScreenDescriptor
		{
			get;
			private set;
		}

		#endregion

		internal override DatabaseService JoinToolbox
		{
			get { return DatabaseService.currentLog; }
		}

		#region Methods

		/// <summary>
		/// Reads two 3-character strings and checks them against resource strings, the version
		/// against either of two; a mismatch throws with the value read. The logical screen
		/// descriptor is read only after both checks pass.
		/// </summary>
		private void Read(Stream data)
		{
			this.Signature = TemplateCollection.OrderMemory(data, 3);
			if (this.Signature != ReferenceList.ViewDomain(8441))
			{
				throw TemplateCollection.Build(this.Signature);
			}

			this.Version = TemplateCollection.OrderMemory(data, 3);
			if (this.Version != ReferenceList.ViewDomain(8448) && this.Version != ReferenceList.ViewDomain(8455))
			{
				throw TemplateCollection.ExitView(this.Version);
			}

			this.LogicalScreenDescriptor = AssistantFactory.BatchBuildForm(data);
		}

		#endregion
	}

	#endregion
}
