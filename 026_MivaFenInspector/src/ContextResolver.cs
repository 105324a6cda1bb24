/*
 * Keeps typed properties and the ViewOptions dictionary inherited from ContextSite in step,
 * rebuilds a generated object whenever the style settings or the page box change, and writes and
 * reads all of it as XML. Constructors and setters mirror each value into ViewOptions under
 * SolutionEventArgs keys, and the MenuLoader and OutlineOptions setters each clear the other's
 * entry. DisableProject draws into a content stream from the page size, rotation and VectorStack
 * settings, then stores the result in ViewOptions and in currentLog. QuoteLine and FormatMenu
 * write attributes and child elements through ReduceNetwork and GenerateProcess, and JoinRegistry
 * reads the same names back through SearchDisk and RebuildPlugin.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Xml;
    using MivaFen.Core.Xml;
    using XmlNode = MivaFen.Core.Xml.XmlNode;

    /// <summary>
    /// Each of the three fields caches a typed view of one ViewOptions entry, so any change made
    /// through the properties below must update both the field and the dictionary.
    /// </summary>
    public class ContextResolver : ContextSite
    {
		/// <summary>
		/// Typed form of the QueueType under SolutionEventArgs.generatorAvailable. It is null when
		/// the nextLine entry is in use instead.
		/// </summary>
		private OutlineOptions userDataToken;
		/// <summary>
		/// Typed form of the SolutionEventArgs.nextLine entry. Its concrete type (MenuItemToken,
		/// CommandContext or FileContext) depends on what that entry held when it was read.
		/// </summary>
		private MenuLoader outputPosition;
		/// <summary>
		/// Style settings mirrored under SolutionEventArgs.activeOutput. Its Publish property
		/// points back at this resolver.
		/// </summary>
		private VectorStack cancelCache;

		/// <summary>
		/// A new instance starts with no MenuLoader, OutlineOptions or VectorStack. Only fixed
		/// defaults are put into ViewOptions.
		/// </summary>
		public ContextResolver()
            : base()
        {
			// set default values
			this.ViewOptions[SolutionEventArgs.pathID] = SolutionEventArgs.activeManager;
			this.ViewOptions[SolutionEventArgs.containerPosition] = SolutionEventArgs.lockHeader;
			// The array length and the two slots come from HideSolution, and both slots get
			// ReduceAspect values before the array is wrapped in a QueueOptions.
			Double[] timerElement = new Double[PaneScopeAspectDesigner.HideSolution(2648206)];
			timerElement[PaneScopeAspectDesigner.HideSolution(2648210)] = PaneScopeAspectDesigner.ReduceAspect(2648214);
			timerElement[PaneScopeAspectDesigner.HideSolution(2648222)] = PaneScopeAspectDesigner.ReduceAspect(2648226);
			this.ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(timerElement);
			this.colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(2648234);
		}

        /// <summary>
        /// Rebuilds the typed fields from a dictionary read elsewhere. Each entry is type-tested,
        /// so a missing entry or one of an unexpected type leaves its field null.
        /// </summary>
        internal ContextResolver(QueueType firstContainer)
            : base(firstContainer, PaneScopeAspectDesigner.HideSolution(2648238) != 0)
        {
			QueueType mivaFenInspectorElement = this.ViewOptions[SolutionEventArgs.generatorAvailable] as QueueType;
			if (mivaFenInspectorElement != null)
				userDataToken = OutlineOptions.CleanEditor(mivaFenInspectorElement);

			// The nextLine entry may hold one of three shapes, tested in order: a QueueOptions,
			// then a ControlConverter, then an ImageList. A value of any other type leaves
			// outputPosition null.
			QueueOptions actionElement = this.ViewOptions[SolutionEventArgs.nextLine] as QueueOptions;
			if (actionElement != null)
			{
				// The element's type at the fixed index decides the wrapper: a ConnectionLayout
				// there gives a MenuItemToken, anything else a CommandContext built over the same
				// QueueOptions.
				if (actionElement[PaneScopeAspectDesigner.HideSolution(2648242)] is ConnectionLayout)
					outputPosition = new MenuItemToken(actionElement);
				else
					outputPosition = new CommandContext(actionElement);
			}
			else
			{
				// A named value, not an array, is wrapped in a FileContext that keeps it in
				// DetachControl, so CopyImage can write it back unchanged.
				ControlConverter linkElement = this.ViewOptions[SolutionEventArgs.nextLine] as ControlConverter;
				if (linkElement != null)
				{
					outputPosition = new FileContext();
					(outputPosition as FileContext).DetachControl = linkElement;
				}
				else
				{
					ImageList jumpElement = this.ViewOptions[SolutionEventArgs.nextLine] as ImageList;
					if (jumpElement != null)
					{
						outputPosition = new FileContext();
						(outputPosition as FileContext).DetachControl = jumpElement;
					}
				}
			}

            // Publish is set right after creation so the VectorStack holds a reference back to
            // this resolver, just as the ToggleView setter does.
            QueueType numbersElement = this.ViewOptions[SolutionEventArgs.activeOutput] as QueueType;
            if (numbersElement != null)
            {
                cancelCache = new VectorStack(numbersElement);
                cancelCache.Publish = this;
            }

			this.colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(2648246);
		}

		/// <summary>
		/// Setting a non-null value moves ownership to this property: the generatorAvailable entry
		/// takes the new value's DetachControl, while the nextLine entry and the cached MenuLoader
		/// are cleared.
		/// </summary>
		public OutlineOptions PublishResource
		{
			get { return userDataToken; }
			set
			{
				// Assigning the same reference again changes nothing, so ViewOptions is not
				// rewritten.
				if (userDataToken != value)
				{
					userDataToken = value;
					if (userDataToken != null)
					{
						this.ViewOptions[SolutionEventArgs.generatorAvailable] = userDataToken.DetachControl;
						this.ViewOptions[SolutionEventArgs.nextLine] = null;
						outputPosition = null;
					}
					else
						this.ViewOptions[SolutionEventArgs.generatorAvailable] = null;
				}
			}
		}

        /// <summary>
        /// Mirror of PublishResource: a non-null MenuLoader is stored under nextLine and clears the
        /// generatorAvailable entry and the cached OutlineOptions. Setting null clears only
        /// nextLine.
        /// </summary>
        public MenuLoader CopyImage
        {
            get { return outputPosition; }
            set
            {
				if (outputPosition != value)
				{
					outputPosition = value;
					if (outputPosition == null)
						this.ViewOptions[SolutionEventArgs.nextLine] = null;
					else
					{
						// When ToggleResource matches the constant from HideSolution, the stored
						// value is the FileContext's DetachControl, which keeps the named value
						// that the constructor wrapped. Otherwise the value stored is the loader's
						// Join.
						if ((Int32)outputPosition.ToggleResource == PaneScopeAspectDesigner.HideSolution(2647602))
							this.ViewOptions[SolutionEventArgs.nextLine] = (outputPosition as FileContext).DetachControl;
						else
							this.ViewOptions[SolutionEventArgs.nextLine] = outputPosition.Join;
						this.ViewOptions[SolutionEventArgs.generatorAvailable] = null;
						userDataToken = null;
					}
				}
            }
        }

		/// <summary>
		/// The getter turns the string stored under the looked-up key into a ConnectionEditor
		/// value. A missing key gives String.Empty, and that or any unmatched string falls through
		/// to the first default.
		/// </summary>
		public ConnectionEditor RegisterDatabase
		{
			get
			{
				// set default value
				ConnectionEditor activeConnection = (ConnectionEditor)PaneScopeAspectDesigner.HideSolution(2647606);

			    string connectionStringsElement = this.ViewOptions.PrintResource(ImageOptionsAspectDesigner.BuildDomain(49006), String.Empty);
				if (connectionStringsElement == ImageOptionsAspectDesigner.BuildDomain(55852))
					activeConnection = (ConnectionEditor)PaneScopeAspectDesigner.HideSolution(2647610);
				else if (connectionStringsElement == ImageOptionsAspectDesigner.BuildDomain(14649))
					activeConnection = (ConnectionEditor)PaneScopeAspectDesigner.HideSolution(2647614);
				else if (connectionStringsElement == ImageOptionsAspectDesigner.BuildDomain(2455))
					activeConnection = (ConnectionEditor)PaneScopeAspectDesigner.HideSolution(2647618);

				return activeConnection;
			}
			set
			{
                // The setter stores an ImageList made from a fixed prefix plus a slice of the enum
                // value's name. The getter compares the stored text against three fixed strings,
                // so a value reads back as set only when the resulting text matches one of them.
                this.ViewOptions[SolutionEventArgs.containerPosition] = new ImageList(ImageOptionsAspectDesigner.BuildDomain(1671) + value.ToString().Substring(PaneScopeAspectDesigner.HideSolution(2647622), PaneScopeAspectDesigner.HideSolution(2647626)));
			}
		}

		/// <summary>
		/// There is no equality check, so every non-null assignment rewrites the activeOutput
		/// entry, sets the back-reference and rebuilds the generated object through DisableProject.
		/// </summary>
		public VectorStack ToggleView
        {
            get { return cancelCache; }
            set
            {
                cancelCache = value;
                if (cancelCache != null)
                {
                    this.ViewOptions[SolutionEventArgs.activeOutput] = cancelCache.OrderPackage;
                    cancelCache.Publish = this;
                    this.DisableProject(PaneScopeAspectDesigner.HideSolution(2647630) != 0);
                }
                else
                    this.ViewOptions.JoinForm(ImageOptionsAspectDesigner.BuildDomain(30315));
            }
        }

		/// <summary>
		/// The page box feeds the size and drawing in DisableProject, so replacing it runs the
		/// rebuild right after the base setter stores it.
		/// </summary>
		internal override DialogDictionary DeleteXmlFile
		{
			get { return base.DeleteXmlFile; }
			set
			{
				base.DeleteXmlFile = value;
				this.DisableProject(PaneScopeAspectDesigner.HideSolution(2647634) != 0);
			}
		}

		/// <summary>
		/// Builds a fresh dictionary each time and replaces both the urlCollection entry and
		/// currentLog, so only the latest result survives. When parentFont is set it returns before
		/// building anything.
		/// </summary>
		internal override void DisableProject(Boolean firstContainer)
		{
			if (parentFont)
				return;

			ImageCollection serverPathElement = new ImageCollection();
            serverPathElement[SolutionEventArgs.childContainer] = SolutionEventArgs.activeVariable;
			serverPathElement[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;
			serverPathElement[SolutionEventArgs.currentUri] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(2647638));

			// A nested QueueType holds a QueueOptions with one entry added through DisposeOutline,
			// and it is stored under dataDisposed.
			QueueOptions upconvertElement = new QueueOptions();
			upconvertElement.DisposeOutline(SolutionEventArgs.currentQuery);
			QueueType metadataElement = new QueueType();
			metadataElement[SolutionEventArgs.previousCategory] = upconvertElement;
			serverPathElement[SolutionEventArgs.dataDisposed] = metadataElement;

            // Width and height are read from the page box before rotation is applied. Both are
            // used below in the size array and the drawing coordinates.
            DialogDictionary pageOriginElement = this.DeleteXmlFile;
            Double pageOriginElementWidth = pageOriginElement.ToggleResource;
            Double pageOriginElementHeight = pageOriginElement.ReplaceConnection;

            // swap width and height for rotated pages
            Int32 rotationElement = this.GenerateImage;
			// Four rotation values are matched. Any other value, including one outside the
			// expected set, keeps the unswapped size. Example: a 600 by 800 box with a matching
			// rotation becomes 800 wide and 600 high.
			if (rotationElement == PaneScopeAspectDesigner.HideSolution(2647646)
				|| rotationElement == PaneScopeAspectDesigner.HideSolution(2647650)
				|| rotationElement == PaneScopeAspectDesigner.HideSolution(2647654)
				|| rotationElement == PaneScopeAspectDesigner.HideSolution(2647658))
			{
                pageOriginElementWidth = pageOriginElement.ReplaceConnection;
                pageOriginElementHeight = pageOriginElement.ToggleResource;
            }

			// The size array holds the possibly swapped width and height at two HideSolution
			// indexes, and it is stored under the address key.
			Double[] proceedList = new Double[PaneScopeAspectDesigner.HideSolution(2647666)];
			proceedList[PaneScopeAspectDesigner.HideSolution(2647670)] = pageOriginElementWidth;
			proceedList[PaneScopeAspectDesigner.HideSolution(2647674)] = pageOriginElementHeight;
			serverPathElement[SolutionEventArgs.address] = new QueueOptions(proceedList);

			// StreamOptions.HideSolution derives a second array from the size and the rotation,
			// and it is stored under childTimer, separate from the plain size.
			Double[] mediaBoxElement = StreamOptions.HideSolution(proceedList, rotationElement);
            serverPathElement[SolutionEventArgs.childTimer] = new QueueOptions(mediaBoxElement);

            // create content stream
            serverPathElement.ChangePartition = new DeploymentOptions();
			// Defaults hold when there is no VectorStack: a constant width, a default unit and no
			// margin. The margin may then be built from the width further down.
			Double addinReferenceElementWidth = PaneScopeAspectDesigner.ReduceAspect(2647678);
            BitmapEventArgs addinReferenceElementUnit = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2647686);
			Double[] addinReferenceElementPageMargin = null;
			if (cancelCache != null)
            {
                addinReferenceElementWidth = cancelCache.Join;
				addinReferenceElementUnit = cancelCache.ReduceAspect;
                addinReferenceElementPageMargin = cancelCache.SplitBookmark;
            }
			else
			{
				// Fallback when there is no VectorStack: a QueueOptions under childName with
				// AttachAspect at or above the threshold supplies the width through
				// IncreaseDevice. A shorter or missing entry keeps the default width.
				QueueOptions mivaFenInspectorElement = this.ViewOptions[SolutionEventArgs.childName] as QueueOptions;
				if (mivaFenInspectorElement != null && mivaFenInspectorElement.AttachAspect >= PaneScopeAspectDesigner.HideSolution(2647690))
					addinReferenceElementWidth = mivaFenInspectorElement.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(2647702));
			}

            PluginResolver addinGeneratorElement = this.SearchMethod();

			Int32 rgbPenElementResourceName;
			// Drawing happens only when SearchMethod found a PluginResolver and the width is above
			// the threshold. Otherwise the stream stays empty but is still finished and stored
			// below.
			if (addinGeneratorElement != null && addinReferenceElementWidth > PaneScopeAspectDesigner.ReduceAspect(2647706))
			{
				// The generator registers colorMap and returns a resource name, which AddProcess
				// then references in the stream before the width operand is written.
				rgbPenElementResourceName = addinGeneratorElement.PrintNetwork(colorMap, PaneScopeAspectDesigner.HideSolution(2647718));
				CommandSettings.AddProcess(serverPathElement.ChangePartition, colorMap, PaneScopeAspectDesigner.HideSolution(2647722), rgbPenElementResourceName, PaneScopeAspectDesigner.HideSolution(2647726) != 0);

				Double[] lineWidthElement = new Double[PaneScopeAspectDesigner.HideSolution(2647730)];
				lineWidthElement[PaneScopeAspectDesigner.HideSolution(2647734)] = addinReferenceElementWidth;
				CommandSettings.HideSolution(serverPathElement.ChangePartition, lineWidthElement);

				CommandSettings.BuildDomain(serverPathElement.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(30911));

				BitmapEventArgs addinReferenceElementUnitType = addinReferenceElementUnit;
				// For this unit a single straight segment is drawn. Both ends sit at width divided
				// by a constant on one axis, and the end point's other coordinate is the page
				// width, so a 600-wide page ends the segment at 600.
				if ((Int32)addinReferenceElementUnitType == PaneScopeAspectDesigner.HideSolution(2647738))
				{
					Double[] lineStartElement = new Double[PaneScopeAspectDesigner.HideSolution(2647742)];
					lineStartElement[PaneScopeAspectDesigner.HideSolution(2647746)] = addinReferenceElementWidth / PaneScopeAspectDesigner.ReduceAspect(2647750);
					CommandSettings.HideSolution(serverPathElement.ChangePartition, lineStartElement);
					CommandSettings.BuildDomain(serverPathElement.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(663361));

					Double[] lineEndElement = new Double[PaneScopeAspectDesigner.HideSolution(2647758)];
					lineEndElement[PaneScopeAspectDesigner.HideSolution(2647762)] = pageOriginElementWidth;
					lineEndElement[PaneScopeAspectDesigner.HideSolution(2647766)] = addinReferenceElementWidth / PaneScopeAspectDesigner.ReduceAspect(2647770);
					CommandSettings.HideSolution(serverPathElement.ChangePartition, lineEndElement);
					CommandSettings.BuildDomain(serverPathElement.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(663368));
				}
				else
				{
					// For this unit a margin operand is written before the rectangle. When
					// VectorStack gave no margin, two entries are made as constant multiples of
					// the width, so they scale with it.
					if ((Int32)addinReferenceElementUnit == PaneScopeAspectDesigner.HideSolution(2647778))
					{
						if (addinReferenceElementPageMargin == null)
						{
							addinReferenceElementPageMargin = new Double[PaneScopeAspectDesigner.HideSolution(2647782)];
							addinReferenceElementPageMargin[PaneScopeAspectDesigner.HideSolution(2647786)] = PaneScopeAspectDesigner.ReduceAspect(2647790) * addinReferenceElementWidth;
							addinReferenceElementPageMargin[PaneScopeAspectDesigner.HideSolution(2647798)] = PaneScopeAspectDesigner.ReduceAspect(2647802) * addinReferenceElementWidth;
						}

						CommandSettings.BuildDomain(serverPathElement.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(654712));
						CommandSettings.BuildDomain(serverPathElement.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(30946));
						CommandSettings.HideSolution(serverPathElement.ChangePartition, addinReferenceElementPageMargin);
						CommandSettings.BuildDomain(serverPathElement.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(654721));
					}

					// The rectangle is inset by the width: two entries are width divided by a
					// constant, and the size is page minus width. Example: width 2 on 600 by 800
					// gives 598 and 798 for the last two entries.
					Double[] rectangleElement = new Double[PaneScopeAspectDesigner.HideSolution(2647810)];
					rectangleElement[PaneScopeAspectDesigner.HideSolution(2647814)] = addinReferenceElementWidth / PaneScopeAspectDesigner.ReduceAspect(2647818);
					rectangleElement[PaneScopeAspectDesigner.HideSolution(2647826)] = addinReferenceElementWidth / PaneScopeAspectDesigner.ReduceAspect(2647830);
					rectangleElement[PaneScopeAspectDesigner.HideSolution(2647838)] = pageOriginElementWidth - addinReferenceElementWidth;
					rectangleElement[PaneScopeAspectDesigner.HideSolution(2647842)] = pageOriginElementHeight - addinReferenceElementWidth;
					CommandSettings.HideSolution(serverPathElement.ChangePartition, rectangleElement);

                    CommandSettings.BuildDomain(serverPathElement.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(663379));
				}
			}

            // ToolbarLayout.ReplaceConnection returns the finished stream, and it must be assigned
            // back because the built DeploymentOptions is replaced rather than changed in place.
            serverPathElement.ChangePartition = ToolbarLayout.ReplaceConnection(serverPathElement.ChangePartition);

            serverPathElement[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;

            // create xobject
            QueueType frameControlElement = new QueueType();
            frameControlElement[SolutionEventArgs.firstVariable] = serverPathElement;
            this.ViewOptions[SolutionEventArgs.urlCollection] = frameControlElement;
            currentLog = new StoreOptions(serverPathElement);
		}

		/// <summary>
		/// Opens the element that holds this resolver's attributes and children. The base class
		/// decides what to do with the returned flag.
		/// </summary>
		protected override Boolean InsertActivator(XmlWriter firstContainer)
        {
			firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(654458));
			return PaneScopeAspectDesigner.HideSolution(2647846) != 0;
		}

        /// <summary>
        /// Attributes are written after the base ones. The VectorStack attributes appear only when
        /// one is set, but the security attribute is written every time through the
        /// RegisterDatabase getter.
        /// </summary>
        protected override void QuoteLine(XmlWriter firstContainer)
        {
            base.QuoteLine(firstContainer);
            if (cancelCache != null)
            {
                PluginResolver renderReferenceElement = cancelCache.ToggleResource;
                if (renderReferenceElement != null)
                    firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(654763), renderReferenceElement.CopyConfig().SaveBookmark());

                // InvariantCulture keeps the decimal separator fixed, so JoinRegistry can parse
                // the width with the same culture whatever the machine's locale.
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(97994), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(654774), cancelCache.Join));
                Double[] pageMargin = cancelCache.SplitBookmark;
                if (pageMargin != null)
                {
                    // Each margin entry is appended with the same invariant format, and
                    // JoinRegistry splits the text on one separator character. The format must
                    // therefore put that separator between entries for the values to parse back
                    // one by one.
                    StringBuilder renderSimpleElement = new StringBuilder();
                    for (Int32 marginIndex = PaneScopeAspectDesigner.HideSolution(2647858); marginIndex < pageMargin.Length; marginIndex += PaneScopeAspectDesigner.HideSolution(2647870))
                        renderSimpleElement.AppendFormat(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(654795), pageMargin[marginIndex]);

                    firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(654824), renderSimpleElement.ToString());
                }

                // The unit is written as its lower-cased enum name, and JoinRegistry compares
                // against five fixed strings when reading.
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(533254), cancelCache.ReduceAspect.ToString().ToLower());
            }

            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663392), RegisterDatabase.ToString());
        }

		/// <summary>
		/// Children are written after the base content. The MenuLoader and the OutlineOptions each
		/// get their own wrapper element, and JoinRegistry looks for those same names among the
		/// child nodes.
		/// </summary>
		protected override void FormatMenu(XmlWriter firstContainer, Int32 activeAddress)
		{
			base.FormatMenu(firstContainer, activeAddress);
            if (this.CopyImage != null)
            {
                firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663411));
                this.ReduceNetwork(firstContainer, this.CopyImage);
                firstContainer.WriteEndElement();
            }

			if (this.PublishResource != null)
			{
				firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663420));
				this.GenerateProcess(firstContainer, this.PublishResource);
				firstContainer.WriteEndElement();
			}
		}

		/// <summary>
		/// Writes one MenuLoader. A named value (ImageList or ControlConverter) becomes a single
		/// element carrying its name. Anything else becomes an element named after its
		/// UncheckEmulator value, with a page index and the coordinates that value uses.
		/// </summary>
		private void ReduceNetwork(XmlWriter firstContainer, MenuLoader activeAddress)
        {
            WindowLoader actionElement = activeAddress.Join;
            ImageList jumpElement = actionElement as ImageList;
            if (jumpElement != null)
            {
                firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663445));
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(2036), jumpElement.DisconnectToolbar);
                firstContainer.WriteEndElement();
            }
            else
            {
				ControlConverter linkElement = actionElement as ControlConverter;
                if (linkElement != null)
                {
                    firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663445));
					firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(2036), linkElement.DisconnectToolbar);
                    firstContainer.WriteEndElement();
                }
                else
                {
					// Page index used when neither a MenuItemToken page nor a CommandContext
					// reference is found.
					Int32 seekElement = PaneScopeAspectDesigner.HideSolution(2647874);

					CommandContext renderPublisherElement = null;
					XmlFileInvoker namingReferenceElement = null;

                    MenuItemToken renderStreamElement = activeAddress as MenuItemToken;
                    if (renderStreamElement != null)
						seekElement = renderStreamElement.EnablePage;
					else
					{
                        // For a CommandContext the index is the position of its QuoteReference
                        // inside that reference's DisableProject.DisposeDirectory, so IndexOf
                        // returns -1 when the reference is not in that list.
                        renderPublisherElement = activeAddress as CommandContext;
                        if (renderPublisherElement.QuoteReference != null)
                        {
							namingReferenceElement = renderPublisherElement.QuoteReference;
							seekElement = namingReferenceElement.DisableProject.DisposeDirectory.IndexOf(namingReferenceElement);
							// The reference is cleared only while the element is written and is
							// restored once it is closed, so the caller's CommandContext ends up
							// holding it again.
							renderPublisherElement.QuoteReference = null;
						}
					}

                    ImageInfo namingContextElement = activeAddress as ImageInfo;
                    // The element name is the enum value's ToString, which SearchDisk parses back
                    // with Enum.TryParse, so renaming an enum member changes the XML.
                    firstContainer.WriteStartElement(namingContextElement.UncheckEmulator.ToString());
					firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663456), seekElement.ToString());

                    // Each case writes only the coordinates that kind uses, all with the same
                    // invariant format. addressSet writes four, the activeAddress and queryHeader
                    // kinds write none, and an unlisted kind also writes none.
                    switch (namingContextElement.UncheckEmulator)
                    {
                        case PartitionStream.firstContainer:
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663465), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.IncreaseDatabase));
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663474), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.SplitBookmark));
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663481), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.BuildFile));
                            break;
                        case PartitionStream.activeAddress:
                        case PartitionStream.queryHeader:
                            break;
                        case PartitionStream.userDataDisposed:
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663474), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.SplitBookmark));
                            break;
                        case PartitionStream.currentNode:
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663465), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.IncreaseDatabase));
                            break;
                        case PartitionStream.addressSet:
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663465), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.IncreaseDatabase));
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663490), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.DeployProject));
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663503), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.InsertBookmark));
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663474), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.SplitBookmark));
                            break;
                        case PartitionStream.addressMap:
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663474), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.SplitBookmark));
                            break;
                        case PartitionStream.timer:
                            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663465), String.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(33184), namingContextElement.IncreaseDatabase));
                            break;
                    }

                    firstContainer.WriteEndElement();
                    // Restores the reference taken off before writing, and also sets the flag on
                    // the context's Join from a HideSolution constant.
                    if (renderPublisherElement != null)
                    {
						renderPublisherElement.QuoteReference = namingReferenceElement;
						renderPublisherElement.Join.ShowBookmark = PaneScopeAspectDesigner.HideSolution(2647966) != 0;
                    }
                }
            }
        }

		/// <summary>
		/// Writes one OutlineOptions inside a wrapper element. The string under its type key picks
		/// one of five layouts, and each branch casts to the matching concrete class. An unmatched
		/// string leaves the wrapper empty.
		/// </summary>
		private void GenerateProcess(XmlWriter firstContainer, OutlineOptions activeAddress)
		{
			firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663514));

			String connectionElementName = activeAddress.DetachControl.PrintResource(ImageOptionsAspectDesigner.BuildDomain(2131), String.Empty);
			// This layout nests a MenuLoader two elements deep. The inner MenuLoader element is
			// written even when BuildFile is null, and then it stays empty.
			if (connectionElementName == ImageOptionsAspectDesigner.BuildDomain(501138))
			{
				firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663527));

				firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663411));

				NodeSite renderNodeElement = activeAddress as NodeSite;
                if (renderNodeElement.BuildFile != null)
                    this.ReduceNetwork(firstContainer, renderNodeElement.BuildFile);

				firstContainer.WriteEndElement();

				firstContainer.WriteEndElement();

			}
            else if (connectionElementName == ImageOptionsAspectDesigner.BuildDomain(501162))
			{
                // Layout with a flag attribute written as one of two fixed strings, an optional
                // MenuLoader, and one element carrying PrintNetwork as an attribute.
                AssemblyInvoker uriElement = activeAddress as AssemblyInvoker;

                firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663536));
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663547), uriElement.RemoveEmulator ? ImageOptionsAspectDesigner.BuildDomain(663566) : ImageOptionsAspectDesigner.BuildDomain(550047));

				firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663411));
                if (uriElement.BuildFile != null)
                    this.ReduceNetwork(firstContainer, uriElement.BuildFile);
				firstContainer.WriteEndElement();

				firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663573));
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663582), uriElement.PrintNetwork);
                firstContainer.WriteEndElement();

				firstContainer.WriteEndElement();
            }
			else if (connectionElementName == ImageOptionsAspectDesigner.BuildDomain(29439))
			{
				// Same PrintNetwork element as the branch above, but with no flag or MenuLoader.
				AddinStack actionElement = activeAddress as AddinStack;

				firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663607));

                firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663573));
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(663582), actionElement.PrintNetwork);
                firstContainer.WriteEndElement();

				firstContainer.WriteEndElement();
			}
            else if (connectionElementName == ImageOptionsAspectDesigner.BuildDomain(504814))
			{
				NetworkResolver renderArrayElement = activeAddress as NetworkResolver;

                firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(13405));
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(2036), renderArrayElement.ListConfig);
                firstContainer.WriteEndElement();
			}
            else if (connectionElementName == ImageOptionsAspectDesigner.BuildDomain(502187))
			{
                // ClearDomain is written as its ToString text, and RebuildPlugin maps five fixed
                // strings back to values.
                ProcessList mivaFenInspectorElement = activeAddress as ProcessList;

				firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(663445));
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(2036), mivaFenInspectorElement.ClearDomain.ToString());
				firstContainer.WriteEndElement();
			}

			firstContainer.WriteEndElement();
		}

		/// <summary>
		/// Reads back what QuoteLine and FormatMenu wrote. A fresh VectorStack is assigned through
		/// ToggleView first, which also rebuilds, and each attribute found then sets a field on
		/// that object directly rather than through a ToggleView setter.
		/// </summary>
		internal override void JoinRegistry(XmlNode firstContainer, XmlNameCache activeAddress)
		{
			base.JoinRegistry(firstContainer, activeAddress);
            this.ToggleView = new VectorStack();

            // set uri
            String optionGroupElement;
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(654763)), out optionGroupElement))
				this.ToggleView.ToggleResource = OptionsOptions.UnregisterTemplate(optionGroupElement);

			// set width
			String optionCollectionElement;
			if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(97994)), out optionCollectionElement))
			{
			    Double optionElement;
				// The parse result is not checked. Double.TryParse sets its output to 0 when the
				// text does not parse, so a malformed width is stored as 0.
				Boolean optionElementResult = Double.TryParse(optionCollectionElement, (NumberStyles)PaneScopeAspectDesigner.HideSolution(2647970), CultureInfo.InvariantCulture, out optionElement);
			    this.ToggleView.Join = optionElement;
			}

			// set page margin
			String controlGeneratorElementId;
			if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(654824)), out controlGeneratorElementId))
			{
				// A one-character separator array is used with a split-options value from
				// HideSolution. Each piece is parsed into the matching slot, so the margin has one
				// entry per piece, and a piece that fails becomes 0.
				Char[] separatorElement = new Char[PaneScopeAspectDesigner.HideSolution(2647974)];
				separatorElement[PaneScopeAspectDesigner.HideSolution(2647978)] = (Char)PaneScopeAspectDesigner.HideSolution(2647982);
				String[] parentProperty = controlGeneratorElementId.Split(separatorElement, (StringSplitOptions)PaneScopeAspectDesigner.HideSolution(2647986));
                Double[] outlineOptionsElement = new Double[parentProperty.Length];
				for (Int32 saveToMemoryElement = PaneScopeAspectDesigner.HideSolution(2647990); saveToMemoryElement < parentProperty.Length; saveToMemoryElement += PaneScopeAspectDesigner.HideSolution(2647998))
					Double.TryParse(parentProperty[saveToMemoryElement], (NumberStyles)PaneScopeAspectDesigner.HideSolution(2647994), CultureInfo.InvariantCulture, out outlineOptionsElement[saveToMemoryElement]);
				this.ToggleView.SplitBookmark = outlineOptionsElement;
			}

			// set unit
			String collectionRecentElement;
			// Five fixed strings each map to a unit value. Any other text leaves the unit the new
			// VectorStack started with.
			if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(533254)), out collectionRecentElement))
			{
				if (collectionRecentElement == ImageOptionsAspectDesigner.BuildDomain(654837))
					this.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2648002);
				else if (collectionRecentElement == ImageOptionsAspectDesigner.BuildDomain(654848))
					this.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2648006);
				else if (collectionRecentElement == ImageOptionsAspectDesigner.BuildDomain(654861))
					this.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2648010);
				else if (collectionRecentElement == ImageOptionsAspectDesigner.BuildDomain(654876))
					this.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2648014);
				else if (collectionRecentElement == ImageOptionsAspectDesigner.BuildDomain(654887))
					this.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(2648018);
			}

			// set security
			String activeElementCaption;
			// The security value goes through the RegisterDatabase setter, so it is stored in
			// ViewOptions as text. Unmatched text leaves the current entry alone.
			if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663392)), out activeElementCaption))
			{
				if (activeElementCaption == ImageOptionsAspectDesigner.BuildDomain(663620))
					this.RegisterDatabase = (ConnectionEditor)PaneScopeAspectDesigner.HideSolution(2648022);
				else if (activeElementCaption == ImageOptionsAspectDesigner.BuildDomain(663629))
					this.RegisterDatabase = (ConnectionEditor)PaneScopeAspectDesigner.HideSolution(2648026);
				else if (activeElementCaption == ImageOptionsAspectDesigner.BuildDomain(663642))
					this.RegisterDatabase = (ConnectionEditor)PaneScopeAspectDesigner.HideSolution(2648030);
				else if (activeElementCaption == ImageOptionsAspectDesigner.BuildDomain(663657))
					this.RegisterDatabase = (ConnectionEditor)PaneScopeAspectDesigner.HideSolution(2648034);
			}

			// Scans every child node. A MenuLoader child is written straight into the nextLine
			// entry without the CopyImage setter, so outputPosition is not refreshed here.
			for (Int32 saveToRegistryElement = PaneScopeAspectDesigner.HideSolution(2648038); saveToRegistryElement < firstContainer.ChildNodes.Count; saveToRegistryElement += PaneScopeAspectDesigner.HideSolution(2648066))
			{
                if (firstContainer.ChildNodes[saveToRegistryElement].Name.Value == ImageOptionsAspectDesigner.BuildDomain(663411)
                    && firstContainer.ChildNodes[saveToRegistryElement].ChildNodes.Count > PaneScopeAspectDesigner.HideSolution(2648042))
                {
                    WindowLoader collectionKeyElement = this.SearchDisk(firstContainer.ChildNodes[saveToRegistryElement].ChildNodes[PaneScopeAspectDesigner.HideSolution(2648050)], activeAddress);
                    this.ViewOptions[SolutionEventArgs.nextLine] = collectionKeyElement;
                }

                // An OutlineOptions child goes through PublishResource, whose non-null setter
                // clears nextLine. If it comes after a MenuLoader child, that loader's entry is
                // lost, so the result depends on child order.
                if (firstContainer.ChildNodes[saveToRegistryElement].Name.Value == ImageOptionsAspectDesigner.BuildDomain(663420)
                    && firstContainer.ChildNodes[saveToRegistryElement].ChildNodes.Count > PaneScopeAspectDesigner.HideSolution(2648054))
                {
                    OutlineOptions metadataElement = this.RebuildPlugin(firstContainer.ChildNodes[saveToRegistryElement].ChildNodes[PaneScopeAspectDesigner.HideSolution(2648062)], activeAddress);
                    this.PublishResource = metadataElement;
                }
			}
		}

        /// <summary>
        /// Parses one MenuLoader element and returns a WindowLoader, or null when the name matches
        /// none of the known names or a named element has no or empty text.
        /// </summary>
        private WindowLoader SearchDisk(XmlNode firstContainer, XmlNameCache activeAddress)
        {
            WindowLoader actionElement = null;
			MenuItemToken mivaFenInspectorElement = new MenuItemToken();
            String nodeName = firstContainer.Name.Value;

            if (nodeName == ImageOptionsAspectDesigner.BuildDomain(663445))
            {
                String indexElementValue;
                firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(2036)), out indexElementValue);
                if (!String.IsNullOrEmpty(indexElementValue))
                {
                    // Four fixed strings map to predefined SolutionEventArgs values, and any other
                    // non-empty text becomes a new ControlConverter carrying that text.
                    if (indexElementValue == ImageOptionsAspectDesigner.BuildDomain(663738))
                        actionElement = SolutionEventArgs.managerCollection;
                    else if (indexElementValue == ImageOptionsAspectDesigner.BuildDomain(663757))
                        actionElement = SolutionEventArgs.colorInstance;
                    else if (indexElementValue == ImageOptionsAspectDesigner.BuildDomain(663774))
                        actionElement = SolutionEventArgs.lastId;
                    else if (indexElementValue == ImageOptionsAspectDesigner.BuildDomain(663791))
                        actionElement = SolutionEventArgs.idSet;
                    else
                        actionElement = new ControlConverter(indexElementValue);
                }
            }
            else if (nodeName == ImageOptionsAspectDesigner.BuildDomain(663666)
                || nodeName == ImageOptionsAspectDesigner.BuildDomain(663673)
                || nodeName == ImageOptionsAspectDesigner.BuildDomain(663680)
                || nodeName == ImageOptionsAspectDesigner.BuildDomain(663689)
                || nodeName == ImageOptionsAspectDesigner.BuildDomain(663698)
                || nodeName == ImageOptionsAspectDesigner.BuildDomain(663707)
                || nodeName == ImageOptionsAspectDesigner.BuildDomain(663716)
                || nodeName == ImageOptionsAspectDesigner.BuildDomain(663727))
            {
                Int32 bindServerInfoElementResult;
                // A missing page attribute leaves EnablePage at its default. Text that fails to
                // parse stores 0, because Int32.TryParse zeroes its output on failure.
                if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663456)), out String defaultDatabaseElementValue))
                {
                    Boolean defaultDatabaseElementResult = Int32.TryParse(defaultDatabaseElementValue, (NumberStyles)PaneScopeAspectDesigner.HideSolution(2648122), CultureInfo.InvariantCulture, out bindServerInfoElementResult);
                    mivaFenInspectorElement.EnablePage = bindServerInfoElementResult;
                }

                PartitionStream linkElement;
                // The element name sets the kind. The case-sensitivity flag comes from a
                // HideSolution constant, and a name that does not parse leaves UncheckEmulator at
                // its default.
                if (Enum.TryParse<PartitionStream>(firstContainer.Name.Value, PaneScopeAspectDesigner.HideSolution(2648130) != 0, out linkElement))
                    mivaFenInspectorElement.UncheckEmulator = linkElement;

                String defaultProviderElementValue;
                Boolean defaultProviderElementResult;
                // Each coordinate is set only when its attribute exists, mirroring the per-kind
                // switch in ReduceNetwork. A present but unparsable value is stored as 0.
                if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663465)), out defaultProviderElementValue))
                {
                    Double nameElementResult;
                    Boolean nameElementResultResult = Double.TryParse(defaultProviderElementValue, (NumberStyles)PaneScopeAspectDesigner.HideSolution(2648134), CultureInfo.InvariantCulture, out nameElementResult);
                    mivaFenInspectorElement.IncreaseDatabase = nameElementResult;
                }
                if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663490)), out defaultProviderElementValue))
                {
                    Double xElementResult;
                    defaultProviderElementResult = Double.TryParse(defaultProviderElementValue, (NumberStyles)PaneScopeAspectDesigner.HideSolution(2648138), CultureInfo.InvariantCulture, out xElementResult);
                    mivaFenInspectorElement.DeployProject = xElementResult;
                }
                if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663503)), out defaultProviderElementValue))
                {
                    Double yElementResult;
                    defaultProviderElementResult = Double.TryParse(defaultProviderElementValue, (NumberStyles)PaneScopeAspectDesigner.HideSolution(2648142), CultureInfo.InvariantCulture, out yElementResult);
                    mivaFenInspectorElement.InsertBookmark = yElementResult;
                }
                if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663474)), out defaultProviderElementValue))
                {
                    Double heightElementResult;
                    defaultProviderElementResult = Double.TryParse(defaultProviderElementValue, (NumberStyles)PaneScopeAspectDesigner.HideSolution(2648146), CultureInfo.InvariantCulture, out heightElementResult);
                    mivaFenInspectorElement.SplitBookmark = heightElementResult;
                }
                if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663481)), out defaultProviderElementValue))
                {
                    Double zoomElementResult;
                    defaultProviderElementResult = Double.TryParse(defaultProviderElementValue, (NumberStyles)PaneScopeAspectDesigner.HideSolution(2648146), CultureInfo.InvariantCulture, out zoomElementResult);
                    mivaFenInspectorElement.BuildFile = zoomElementResult;
                }

                // The result is the token's Join, not the token itself.
                actionElement = mivaFenInspectorElement.Join;
            }

            return actionElement;
        }

		/// <summary>
		/// Reverses GenerateProcess: it looks at one child picked by a fixed index and builds the
		/// class its name selects. It returns null when there are no children or the name is
		/// unknown.
		/// </summary>
		private OutlineOptions RebuildPlugin(XmlNode firstContainer, XmlNameCache activeAddress)
		{
			OutlineOptions outlineProviderElement = null;

			if (firstContainer.ChildNodes.Count > PaneScopeAspectDesigner.HideSolution(2648150))
			{
				XmlNode usedUseOptionGetOrDefaultElement = firstContainer.ChildNodes[PaneScopeAspectDesigner.HideSolution(2648154)];
				String usedUseOptionGetOrDefaultElementName = usedUseOptionGetOrDefaultElement.Name.Value;
				if (usedUseOptionGetOrDefaultElementName == ImageOptionsAspectDesigner.BuildDomain(663527))
				{
					// The MenuLoader sits two levels down, and each level is checked for children
					// before it is indexed, so a partial nesting yields a NodeSite with no
					// nextLine entry.
					outlineProviderElement = new NodeSite();

					if (usedUseOptionGetOrDefaultElement.ChildNodes.Count > PaneScopeAspectDesigner.HideSolution(2648158))
					{
						XmlNode usedOptionGetOrDefaultElement = usedUseOptionGetOrDefaultElement.ChildNodes[PaneScopeAspectDesigner.HideSolution(2648162)];
						if (usedOptionGetOrDefaultElement.ChildNodes.Count > PaneScopeAspectDesigner.HideSolution(2648158))
						{
							WindowLoader renderServerOptionGetOrDefaultElement = this.SearchDisk(usedOptionGetOrDefaultElement.ChildNodes[PaneScopeAspectDesigner.HideSolution(2648162)], activeAddress);
							outlineProviderElement.DetachControl[SolutionEventArgs.nextLine] = renderServerOptionGetOrDefaultElement;
						}
					}
				}
				else if (usedUseOptionGetOrDefaultElementName == ImageOptionsAspectDesigner.BuildDomain(663536))
				{
					outlineProviderElement = new AssemblyInvoker();

					// The flag is true only when the attribute equals the exact string written for
					// true. A missing attribute or any other text gives false.
					usedUseOptionGetOrDefaultElement.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663547)), out String renderNetworkOptionGetOrDefaultElement);
					(outlineProviderElement as AssemblyInvoker).RemoveEmulator = renderNetworkOptionGetOrDefaultElement == ImageOptionsAspectDesigner.BuildDomain(663566);

					// All children are scanned, so if several carry a MenuLoader or PrintNetwork,
					// the last one wins.
					for (Int32 networkOptionGetOrDefaultElement = PaneScopeAspectDesigner.HideSolution(2648166); networkOptionGetOrDefaultElement < usedUseOptionGetOrDefaultElement.ChildNodes.Count; networkOptionGetOrDefaultElement += PaneScopeAspectDesigner.HideSolution(2648170))
					{
						if (usedUseOptionGetOrDefaultElement.ChildNodes[networkOptionGetOrDefaultElement].Name.Value == ImageOptionsAspectDesigner.BuildDomain(663411)
							&& usedUseOptionGetOrDefaultElement.ChildNodes[networkOptionGetOrDefaultElement].ChildNodes.Count > PaneScopeAspectDesigner.HideSolution(2648158))
						{
							WindowLoader networkOptionGetOrDefaultResult = this.SearchDisk(usedUseOptionGetOrDefaultElement.ChildNodes[networkOptionGetOrDefaultElement].ChildNodes[PaneScopeAspectDesigner.HideSolution(2648162)], activeAddress);
							outlineProviderElement.DetachControl[SolutionEventArgs.nextLine] = networkOptionGetOrDefaultResult;
						}

						if (usedUseOptionGetOrDefaultElement.ChildNodes[networkOptionGetOrDefaultElement].Name.Value == ImageOptionsAspectDesigner.BuildDomain(663573))
						{
							if (usedUseOptionGetOrDefaultElement.ChildNodes[networkOptionGetOrDefaultElement].Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663582)), out String buildDomainOptionGetOrDefaultElement))
							    (outlineProviderElement as AssemblyInvoker).PrintNetwork = buildDomainOptionGetOrDefaultElement;
						}
					}
				}
				else if (usedUseOptionGetOrDefaultElementName == ImageOptionsAspectDesigner.BuildDomain(663607))
				{
					// Only PrintNetwork is read here, and when several matching children exist the
					// last one wins.
					outlineProviderElement = new AddinStack();

					for (Int32 buildDomainOptionGetOrDefaultResult = PaneScopeAspectDesigner.HideSolution(2648174); buildDomainOptionGetOrDefaultResult < usedUseOptionGetOrDefaultElement.ChildNodes.Count; buildDomainOptionGetOrDefaultResult += PaneScopeAspectDesigner.HideSolution(2648178))
					{
						if (usedUseOptionGetOrDefaultElement.ChildNodes[buildDomainOptionGetOrDefaultResult].Name.Value == ImageOptionsAspectDesigner.BuildDomain(663573))
						{
							if (usedUseOptionGetOrDefaultElement.ChildNodes[buildDomainOptionGetOrDefaultResult].Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(663582)), out String buildDomainOptionGetOrDefaultResultResult))
							    (outlineProviderElement as AddinStack).PrintNetwork = buildDomainOptionGetOrDefaultResultResult;
						}
					}
				}
				else if (usedUseOptionGetOrDefaultElementName == ImageOptionsAspectDesigner.BuildDomain(13405))
				{
					outlineProviderElement = new NetworkResolver();

					if (usedUseOptionGetOrDefaultElement.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(2036)), out String buildDomainOptionGetOrDefaultResultElement))
					    (outlineProviderElement as NetworkResolver).ListConfig = buildDomainOptionGetOrDefaultResultElement;
				}
				else if (usedUseOptionGetOrDefaultElementName == ImageOptionsAspectDesigner.BuildDomain(663445))
				{
					// Five fixed strings map to ClearDomain values. Missing, empty or unmatched
					// text leaves the new ProcessList's default.
					outlineProviderElement = new ProcessList();

					Boolean indexOptionGetOrDefaultElementResult  = usedUseOptionGetOrDefaultElement.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(2036)), out String indexOptionGetOrDefaultElement);
					if (!String.IsNullOrEmpty(indexOptionGetOrDefaultElement))
					{
						if (indexOptionGetOrDefaultElement == ImageOptionsAspectDesigner.BuildDomain(663738))
							(outlineProviderElement as ProcessList).ClearDomain = (EmulatorToken)PaneScopeAspectDesigner.HideSolution(2648186);
						else if (indexOptionGetOrDefaultElement == ImageOptionsAspectDesigner.BuildDomain(663757))
							(outlineProviderElement as ProcessList).ClearDomain = (EmulatorToken)PaneScopeAspectDesigner.HideSolution(2648190);
						else if (indexOptionGetOrDefaultElement == ImageOptionsAspectDesigner.BuildDomain(663774))
							(outlineProviderElement as ProcessList).ClearDomain = (EmulatorToken)PaneScopeAspectDesigner.HideSolution(2648194);
						else if (indexOptionGetOrDefaultElement == ImageOptionsAspectDesigner.BuildDomain(663791))
							(outlineProviderElement as ProcessList).ClearDomain = (EmulatorToken)PaneScopeAspectDesigner.HideSolution(2648198);
						else if (indexOptionGetOrDefaultElement == ImageOptionsAspectDesigner.BuildDomain(663808))
							(outlineProviderElement as ProcessList).ClearDomain = (EmulatorToken)PaneScopeAspectDesigner.HideSolution(2648202);
					}
				}
			}

			return outlineProviderElement;
		}
	}
}
