/*
 * Models a node whose interior color and border settings drive a drawn appearance, stored as
 * entries in BatchBuildQueue and in the ResourceDictionary held by lastSyncObject. Setting
 * AttachOptions, CloseControl or UnregisterTreeNode rebuilds the appearance through SortRegistry.
 * SortRegistry writes a command stream for a closed four-curve path sized from the box and
 * rotation, then stores it under SelectionLoader.lastWindow and in managerHandle. SelectMenu
 * writes these settings as XML attributes, and ResolveXmlFile reads the same names back through
 * the property setters, so loading also triggers rebuilds. SortRegistry does nothing while
 * rootWindow is true.
 */
using System;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector;

public class MethodCollection : ToolbarTree
{
	/// <summary>
	/// Backs CloseControl; once assigned, the dictionary's ReplaceComponent points back to this
	/// node.
	/// </summary>
	private ResourceDictionary lastSyncObject;

	public MenuType AttachOptions
	{
		get
		{
			// Stays null when the wrapperMap entry is not a SolutionList or holds a component
			// count other than 1, 3 or 4.
			MenuType color = null;
			if (BatchBuildQueue[SelectionLoader.wrapperMap] is SolutionList solutionList)
			{
				double[] components = solutionList.SavePage();
				switch (components.Length)
				{
				case 1:
					color = new ReferenceFactory(components[0]);
					break;
				case 3:
					// Three components are taken as 0 to 1 values and scaled to bytes with
					// rounding, e.g. 0.5 gives 255 * 0.5 + 0.5 = 128.0, so 128.
					color = new PackageSerializer((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
					break;
				case 4:
					color = new SolutionDictionary(components[0], components[1], components[2], components[3]);
					break;
				}
			}
			return color;
		}
		set
		{
			// An assignment equal to the current value changes nothing and skips the rebuild.
			if (AttachOptions != value)
			{
				if (value != null)
				{
					// Values whose EditBuilder.ResolveNetwork matches any of these three
					// PaneLoader values are rejected before anything is stored.
					if (value.EditBuilder.ResolveNetwork == PaneLoader.managerInitialized || value.EditBuilder.ResolveNetwork == PaneLoader.lastPropStore || value.EditBuilder.ResolveNetwork == PaneLoader.activeMessage)
					{
						throw new ArgumentOutOfRangeException("value", "Colors of RGB type are not suppored to define color on a page.");
					}
					// Stored as raw components, which the getter maps back to a color type by
					// count.
					double[] freeView = value.FreeView;
					BatchBuildQueue[SelectionLoader.wrapperMap] = new SolutionList(freeView);
				}
				else
				{
					BatchBuildQueue[SelectionLoader.wrapperMap] = null;
				}
				SortRegistry(lineAvailable: true);
			}
		}
	}

	public ResourceDictionary CloseControl
	{
		get
		{
			return lastSyncObject;
		}
		set
		{
			// The field is set before the null check, so assigning null clears it and calls
			// QuoteWindow with "Backgound" instead of rebuilding.
			lastSyncObject = value;
			if (lastSyncObject != null)
			{
				// Copies the dictionary's RebuildAddin into the node and links the dictionary back
				// to this node before redrawing.
				BatchBuildQueue[SelectionLoader.timerHandle] = lastSyncObject.RebuildAddin;
				lastSyncObject.ReplaceComponent = this;
				SortRegistry(lineAvailable: true);
			}
			else
			{
				BatchBuildQueue.QuoteWindow("Backgound");
			}
		}
	}

	internal override ResourceTree UnregisterTreeNode
	{
		get
		{
			return base.UnregisterTreeNode;
		}
		set
		{
			base.UnregisterTreeNode = value;
			// The drawn size comes from this box, so any change redraws.
			SortRegistry(lineAvailable: true);
		}
	}

	public MethodCollection()
	{
		// Seeds three default entries, then builds the first appearance.
		BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.childLock;
		BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(0.0, 0.0, 0.0);
		BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(1.0, 1.0, 1.0);
		sessionDisposed = StoreContext.activeManager;
		SortRegistry(lineAvailable: false);
	}

	/// <summary>
	/// Used when loading from an existing AddinHelper. It rebuilds lastSyncObject from the
	/// timerHandle entry but does not call SortRegistry.
	/// </summary>
	internal MethodCollection(AddinHelper lineAvailable)
		: base(lineAvailable)
	{
		sessionDisposed = StoreContext.activeManager;
		if (lineAvailable[SelectionLoader.timerHandle] is AddinHelper borderDictionary)
		{
			lastSyncObject = new ResourceDictionary(borderDictionary);
			lastSyncObject.ReplaceComponent = this;
		}
	}

	internal override void SortRegistry(bool lineAvailable)
	{
		if (rootWindow)
		{
			return;
		}
		WindowType windowType = new WindowType();
		windowType[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
		windowType[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
		windowType[SelectionLoader.nameInstance] = new Component(1.0);
		SolutionList solutionList = new SolutionList();
		solutionList.ExtractOutline(SelectionLoader.filterInstance);
		AddinHelper resources = new AddinHelper();
		resources[SelectionLoader.previousVariable] = solutionList;
		string methodArguemnts = "";
		// At a CleanSolution of 1 or more, a scale entry using CleanSolution on both axes is
		// added. methodArguemnts then becomes "flateDecompress", which is written first into the
		// stream.
		if (CleanSolution >= 1.0 && CleanSolution != 0.0)
		{
			AspectStack aspectStack = new AspectStack();
			aspectStack[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;
			aspectStack[SelectionLoader.logInitialized] = new Component(CleanSolution);
			aspectStack[SelectionLoader.outputDisposed] = new Component(CleanSolution);
			AddinHelper scaleResources = new AddinHelper();
			scaleResources["scaleMatrix"] = aspectStack;
			resources[SelectionLoader.namesDisposed] = scaleResources;
			methodArguemnts = "flateDecompress";
		}
		windowType[SelectionLoader.previousKeywords] = resources;
		ResourceTree box = UnregisterTreeNode;
		double width = box.RemoveProcess;
		double height = box.DisposeMethod;
		int rotation = FindPartition;
		// Rotations 1, 2 and 3 swap the sides, e.g. a 100 by 50 box with rotation 1 gives size
		// [50, 100].
		if (rotation == 2 || rotation == 1 || rotation == 3)
		{
			width = box.DisposeMethod;
			height = box.RemoveProcess;
		}
		double[] sizeValues = new double[2];
		sizeValues[0] = width;
		sizeValues[1] = height;
		double[] size = sizeValues;
		windowType[SelectionLoader.namesCache] = new SolutionList(size);
		double[] bounds = SelectionLayout.SaveLine(size, rotation);
		windowType[SelectionLoader.cancelEnabled] = new SolutionList(bounds);
		windowType.RemoveImage = new DirectoryContext();
		BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, methodArguemnts);
		// operatorIndex picks the suffix written before " f*". It becomes 3 after a border color
		// is set and grows by 2 when an interior color is set.
		string[] fillOperators = new string[4] { "", " /ToUnicode ", " /View", " /DifferentPages" };
		int operatorIndex = 0;
		double borderWidth = 0.0;
		// Without CloseControl the border width stays 0 and the style is the one "solid" maps to.
		BookmarkEditor borderStyle = BookmarkEditor.lineAvailable;
		double[] dashPattern = null;
		if (lastSyncObject != null)
		{
			borderWidth = lastSyncObject.EditConfig;
			borderStyle = lastSyncObject.AttachDrive;
			dashPattern = lastSyncObject.ToggleDatabase;
		}
		MenuType menuType = CleanOptions();
		// The border color is used only when the border width is positive.
		if (menuType != null && borderWidth > 0.0)
		{
			int borderColorIndex = menuType.PublishReference(idAvailable, 0);
			BookmarkLoader.OrderPartition(windowType.RemoveImage, idAvailable, 3, borderColorIndex, true);
			operatorIndex = 3;
		}
		if (AttachOptions != null)
		{
			int interiorColorIndex = AttachOptions.PublishReference(idAvailable, 0);
			BookmarkLoader.OrderPartition(windowType.RemoveImage, idAvailable, 2, interiorColorIndex, false);
			operatorIndex += 2;
		}
		if (borderWidth > 0.0)
		{
			BookmarkLoader.SaveLine((Stream)windowType.RemoveImage, new double[1] { borderWidth });
			BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, " gs");
		}
		// A solid style with no dash pattern gets two entries of twice the width, e.g. width 1.5
		// gives [3, 3]. The pattern is written between " re" and " re f".
		if (borderStyle == BookmarkEditor.lineAvailable)
		{
			if (dashPattern == null)
			{
				dashPattern = new double[2]
				{
					2.0 * borderWidth,
					2.0 * borderWidth
				};
			}
			BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, " W");
			BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, " re");
			BookmarkLoader.SaveLine((Stream)windowType.RemoveImage, dashPattern);
			BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, " re f");
		}
		// Centre at half the size, and each radius shrinks by half the border width plus 2. For
		// 100 by 50 with border 2, the centre is (50, 25) with radii 47 and 22. The path starts at
		// (97, 25). Four curves then end at (50, 47), (3, 25), (50, 3) and (97, 25), each with two
		// control points offset by controlFactor times a radius.
		double controlFactor = 3.0;
		double centerX = width / 2.0;
		double centerY = height / 2.0;
		double radiusX = (width - borderWidth) / 2.0 - 2.0;
		double radiusY = (height - borderWidth) / 2.0 - 2.0;
		BookmarkLoader.SaveLine((Stream)windowType.RemoveImage, new double[] { centerX + radiusX, centerY });
		BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, " m");
		BookmarkLoader.SaveLine((Stream)windowType.RemoveImage, new double[] { centerX + radiusX, centerY + radiusY * controlFactor, centerX + radiusX * controlFactor, centerY + radiusY, centerX, centerY + radiusY });
		BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, " c");
		BookmarkLoader.SaveLine((Stream)windowType.RemoveImage, new double[] { centerX - radiusX * controlFactor, centerY + radiusY, centerX - radiusX, centerY + radiusY * controlFactor, centerX - radiusX, centerY });
		BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, " c");
		BookmarkLoader.SaveLine((Stream)windowType.RemoveImage, new double[] { centerX - radiusX, centerY - radiusY * controlFactor, centerX - radiusX * controlFactor, centerY - radiusY, centerX, centerY - radiusY });
		BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, " c");
		BookmarkLoader.SaveLine((Stream)windowType.RemoveImage, new double[] { centerX + radiusX * controlFactor, centerY - radiusY, centerX + radiusX, centerY - radiusY * controlFactor, centerX + radiusX, centerY });
		BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, " c");
		BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, fillOperators[operatorIndex] + " f*");
		// The finished stream is replaced by what StubService.DisposeMethod returns before the
		// WindowType is stored.
		windowType.RemoveImage = StubService.DisposeMethod((Stream)windowType.RemoveImage);
		windowType[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
		AddinHelper normalAppearance = new AddinHelper();
		normalAppearance[SelectionLoader.parentSyncObject] = windowType;
		// The same WindowType is reachable through lastWindow/parentSyncObject and through
		// managerHandle.
		BatchBuildQueue[SelectionLoader.lastWindow] = normalAppearance;
		managerHandle = new ContextSettings(windowType);
	}

	protected override bool CleanAssistant(System.Xml.XmlWriter lineAvailable)
	{
		// Opens the element that SelectMenu then fills with attributes, and returns true.
		lineAvailable.WriteStartElement("annotation-markup-annotation");
		return true;
	}

	protected override void SelectMenu(System.Xml.XmlWriter lineAvailable)
	{
		// Base attributes come first, then the color and border attributes.
		base.SelectMenu(lineAvailable);
		MenuType interiorColor = AttachOptions;
		if (interiorColor != null)
		{
			lineAvailable.WriteAttributeString("interior-color", interiorColor.ProcessMenu().IncreaseDrive());
		}
		if (lastSyncObject != null)
		{
			MenuType borderColor = lastSyncObject.RemoveProcess;
			if (borderColor != null)
			{
				lineAvailable.WriteAttributeString("border-color", borderColor.ProcessMenu().IncreaseDrive());
			}
			// Always written when a border dictionary exists, with one decimal in invariant
			// culture, e.g. 0.5 gives "0.5".
			lineAvailable.WriteAttributeString("border-width", string.Format(CultureInfo.InvariantCulture, "{0:F1}", lastSyncObject.EditConfig));
			double[] dashPattern = lastSyncObject.ToggleDatabase;
			if (dashPattern != null)
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				for (int i = 0; i < dashPattern.Length; i++)
				{
					// Each value ends with a space, e.g. [3, 1.5] gives "3.0 1.5 ". Reading drops
					// empty entries, so the trailing space is harmless.
					stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:F1} ", dashPattern[i]);
				}
				lineAvailable.WriteAttributeString("border-spacing", stringBuilder.ToString());
			}
			// Written as the lowercased name of AttachDrive.
			lineAvailable.WriteAttributeString("border-style", lastSyncObject.AttachDrive.ToString().ToLower());
		}
	}

	internal override void ResolveXmlFile(XmlNode lineAvailable, XmlNameCache managerInitialized)
	{
		base.ResolveXmlFile(lineAvailable, managerInitialized);
		if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName("interior-color"), out var interiorColorText))
		{
			// Goes through the setter, so the type check can throw and a rebuild follows.
			AttachOptions = PackageSerializer.QuoteStore(interiorColorText);
		}
		// A fresh dictionary always replaces any earlier one, even when no border attribute is
		// present, and it is stored before its fields are filled.
		CloseControl = new ResourceDictionary();
		if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName("border-color"), out var borderColorText))
		{
			CloseControl.RemoveProcess = PackageSerializer.QuoteStore(borderColorText);
		}
		if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName("border-width"), out var borderWidthText))
		{
			// A value that fails to parse leaves 0, so no border is drawn.
			double.TryParse(borderWidthText, NumberStyles.Float, CultureInfo.InvariantCulture, out var borderWidth);
			CloseControl.EditConfig = borderWidth;
		}
		if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName("border-spacing"), out var borderSpacingText))
		{
			string[] parts = borderSpacingText.Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			double[] values = new double[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				// Entries that fail to parse become 0.
				double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]);
			}
			CloseControl.ToggleDatabase = values;
		}
		lineAvailable.Attributes.TryGetValue(managerInitialized.GetName("border-style"), out var borderStyleText);
		// A missing or unlisted style matches no case and leaves AttachDrive at the dictionary's
		// default.
		switch (borderStyleText)
		{
		case "dashed":
			CloseControl.AttachDrive = BookmarkEditor.managerInitialized;
			break;
		case "solid":
			CloseControl.AttachDrive = BookmarkEditor.lineAvailable;
			break;
		case "inset":
			CloseControl.AttachDrive = BookmarkEditor.lastPropStore;
			break;
		case "underline":
			CloseControl.AttachDrive = BookmarkEditor.childVariable;
			break;
		case "beveled":
			CloseControl.AttachDrive = BookmarkEditor.activeMessage;
			break;
		}
	}
}
