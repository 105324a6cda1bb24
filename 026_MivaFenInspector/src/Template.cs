/*
 * Template is a named width-and-height pair with a catalogue of public static presets and a shared
 * tolerance. AttachCommand checks whether a template's width and height each lie within a
 * tolerance of given values. FormatTeltanex walks the presets in declaration order using the
 * shared tolerance and returns the first match, or a new template carrying the given size when
 * nothing matches. Equality and hashing use only width and height, so templates with different
 * names but the same size compare equal. The presets and the tolerance are plain static fields, so
 * assigning to them changes what later lookups find.
 */
using System;

namespace MivaFen.Inspector
{
	public class Template
	{
		/// <summary>
		/// Set once in the constructor and exposed read-only through SelectIcon, SaveDevice and
		/// ExtractStub.
		/// </summary>
		private string name;

		private double width, height;

		/// <summary>
		/// Arguments are stored as given, with no check for a null name or for negative or NaN
		/// sizes.
		/// </summary>
		public Template (string lineAvailable, double managerInitialized, double activeMessage)
		{
			name = lineAvailable;
			width = managerInitialized;
			height = activeMessage;
		}

		/// <summary>
		/// Each preset takes its name and size from shared lookups. FormatTeltanex tries the
		/// presets in this same order, so when a size lies within tolerance of two presets,
		/// declaration order decides which one wins.
		/// </summary>
		public static Template lastPropStore = new Template (IconConverterContextEditor.NavigateXmlFile(2541), 
			                             PaneManagerContextEditor.AttachDrive(2916), PaneManagerContextEditor.AttachDrive(2924));

		public static Template childVariable = new Template (IconConverterContextEditor.NavigateXmlFile(2546), 
			                              PaneManagerContextEditor.AttachDrive(2932), PaneManagerContextEditor.AttachDrive(2940));

		public static Template messageCollection = new Template (IconConverterContextEditor.NavigateXmlFile(2551), 
			                             PaneManagerContextEditor.AttachDrive(2948), PaneManagerContextEditor.AttachDrive(2956));

		public static Template activeManager = new Template (IconConverterContextEditor.NavigateXmlFile(2556), 
			                            PaneManagerContextEditor.AttachDrive(2964), PaneManagerContextEditor.AttachDrive(2972));

		public static Template addressAvailable = new Template (IconConverterContextEditor.NavigateXmlFile(2561), 
			                              PaneManagerContextEditor.AttachDrive(2980), PaneManagerContextEditor.AttachDrive(2988));

		public static Template lockMap = new Template (IconConverterContextEditor.NavigateXmlFile(2566), 
			                 PaneManagerContextEditor.AttachDrive(2996), PaneManagerContextEditor.AttachDrive(3004));

		/// <summary>
		/// These fields are not readonly, so replacing a preset changes both direct uses of the
		/// field and the results of FormatTeltanex from then on.
		/// </summary>
		public static Template rootUri = new Template (IconConverterContextEditor.NavigateXmlFile(2571), 
			                PaneManagerContextEditor.AttachDrive(3012), PaneManagerContextEditor.AttachDrive(3020));

		public static Template currentName = new Template (IconConverterContextEditor.NavigateXmlFile(2576), 
			                             PaneManagerContextEditor.AttachDrive(3028), PaneManagerContextEditor.AttachDrive(3036));

		public static Template categoryEnabled = new Template (IconConverterContextEditor.NavigateXmlFile(2581), 
			                               PaneManagerContextEditor.AttachDrive(3044), PaneManagerContextEditor.AttachDrive(3052));

		public static Template childAddress = new Template (IconConverterContextEditor.NavigateXmlFile(2586), 
			                              PaneManagerContextEditor.AttachDrive(3060), PaneManagerContextEditor.AttachDrive(3068));

		public static Template logHeader = new Template (IconConverterContextEditor.NavigateXmlFile(2591), 
			                             PaneManagerContextEditor.AttachDrive(3076), PaneManagerContextEditor.AttachDrive(3084));

		public static Template sessionEnabled = new Template (IconConverterContextEditor.NavigateXmlFile(2598), 
			                              PaneManagerContextEditor.AttachDrive(3092), PaneManagerContextEditor.AttachDrive(3100));

		public static Template dataHeader = new Template (IconConverterContextEditor.NavigateXmlFile(2603), 
			                            PaneManagerContextEditor.AttachDrive(3108), PaneManagerContextEditor.AttachDrive(3116));

		public static Template categorySet = new Template (IconConverterContextEditor.NavigateXmlFile(2608), 
			                             PaneManagerContextEditor.AttachDrive(3124), PaneManagerContextEditor.AttachDrive(3132));

		public static Template nextWrapper = new Template (IconConverterContextEditor.NavigateXmlFile(2613), 
			                             PaneManagerContextEditor.AttachDrive(3140), PaneManagerContextEditor.AttachDrive(3148));

		public static Template managerEnabled = new Template (IconConverterContextEditor.NavigateXmlFile(2618), 
			                              PaneManagerContextEditor.AttachDrive(3156), PaneManagerContextEditor.AttachDrive(3164));

		public static Template idAvailable = new Template (IconConverterContextEditor.NavigateXmlFile(2623), 
			                           PaneManagerContextEditor.AttachDrive(3172), PaneManagerContextEditor.AttachDrive(3180));

		public static Template rootWindow = new Template (IconConverterContextEditor.NavigateXmlFile(2628), 
			                            PaneManagerContextEditor.AttachDrive(3188), PaneManagerContextEditor.AttachDrive(3196));

		public static Template sessionDisposed = new Template (IconConverterContextEditor.NavigateXmlFile(2633), 
			                             PaneManagerContextEditor.AttachDrive(3204), PaneManagerContextEditor.AttachDrive(3212));

		public static Template firstPath = new Template (IconConverterContextEditor.NavigateXmlFile(2638), 
			                       PaneManagerContextEditor.AttachDrive(3220), PaneManagerContextEditor.AttachDrive(3228));

		public static Template lineHeader = new Template (IconConverterContextEditor.NavigateXmlFile(2643), 
			                            PaneManagerContextEditor.AttachDrive(3236), PaneManagerContextEditor.AttachDrive(3244));

		public static Template reasonPosition = new Template (IconConverterContextEditor.NavigateXmlFile(2648), 
			                              PaneManagerContextEditor.AttachDrive(3252), PaneManagerContextEditor.AttachDrive(3260));

		/// <summary>
		/// Reordering these declarations changes FormatTeltanex results only if its if-chain is
		/// reordered to match, since the chain names each field explicitly.
		/// </summary>
		public static Template nameCount = new Template (IconConverterContextEditor.NavigateXmlFile(2655), 
			                           PaneManagerContextEditor.AttachDrive(3268), PaneManagerContextEditor.AttachDrive(3276));

		public static Template currentCategory = new Template (IconConverterContextEditor.NavigateXmlFile(2660), 
			                               PaneManagerContextEditor.AttachDrive(3284), PaneManagerContextEditor.AttachDrive(3292));

		public static Template currentSyncObject = new Template (IconConverterContextEditor.NavigateXmlFile(2665), 
			                                 PaneManagerContextEditor.AttachDrive(3300), PaneManagerContextEditor.AttachDrive(3308));

		public static Template pathCount = new Template (IconConverterContextEditor.NavigateXmlFile(2670), PaneManagerContextEditor.AttachDrive(3316), 
			                   PaneManagerContextEditor.AttachDrive(3324));

		public static Template windowSet = new Template (IconConverterContextEditor.NavigateXmlFile(2675), 
			                         PaneManagerContextEditor.AttachDrive(3332), PaneManagerContextEditor.AttachDrive(3340));

		public static Template captionCache = new Template (IconConverterContextEditor.NavigateXmlFile(2680), 
			                         PaneManagerContextEditor.AttachDrive(3348), PaneManagerContextEditor.AttachDrive(3356));

		public static Template lastUrl = new Template (IconConverterContextEditor.NavigateXmlFile(2685), PaneManagerContextEditor.AttachDrive(3364), 
			                PaneManagerContextEditor.AttachDrive(3372));

		public static Template childContainer = new Template (IconConverterContextEditor.NavigateXmlFile(2690), 
			                                PaneManagerContextEditor.AttachDrive(3380), PaneManagerContextEditor.AttachDrive(3388));

		public static Template keywordsLength = new Template (IconConverterContextEditor.NavigateXmlFile(2695), 
			                                PaneManagerContextEditor.AttachDrive(3396), PaneManagerContextEditor.AttachDrive(3404));

		public static Template generatorSet = new Template (IconConverterContextEditor.NavigateXmlFile(2700), 
			                          PaneManagerContextEditor.AttachDrive(3412), PaneManagerContextEditor.AttachDrive(3420));

		public static Template nextVariable = new Template (IconConverterContextEditor.NavigateXmlFile(2705), PaneManagerContextEditor.AttachDrive(3428), 
			                 PaneManagerContextEditor.AttachDrive(3436));

		public static Template managerHandle = new Template (IconConverterContextEditor.NavigateXmlFile(2712), PaneManagerContextEditor.AttachDrive(3444), 
			                 PaneManagerContextEditor.AttachDrive(3452));

		public static Template lastSyncObject = new Template (IconConverterContextEditor.NavigateXmlFile(2725), 
			                                PaneManagerContextEditor.AttachDrive(3460), PaneManagerContextEditor.AttachDrive(3468));

		public static Template variableAvailable = new Template (IconConverterContextEditor.NavigateXmlFile(2736), 
			                               PaneManagerContextEditor.AttachDrive(3476), PaneManagerContextEditor.AttachDrive(3484));

		public static Template currentUrl = new Template (IconConverterContextEditor.NavigateXmlFile(2751), PaneManagerContextEditor.AttachDrive(3492), 
			                PaneManagerContextEditor.AttachDrive(3500));

		public static Template variableCollection = new Template (IconConverterContextEditor.NavigateXmlFile(2764), 
			                                PaneManagerContextEditor.AttachDrive(3508), PaneManagerContextEditor.AttachDrive(3516));

		public static Template fontInitialized = new Template (IconConverterContextEditor.NavigateXmlFile(2783), 
			                               PaneManagerContextEditor.AttachDrive(3524), PaneManagerContextEditor.AttachDrive(3532));

		public static Template currentLine = new Template (IconConverterContextEditor.NavigateXmlFile(2794), PaneManagerContextEditor.AttachDrive(3540), 
			                 PaneManagerContextEditor.AttachDrive(3548));

		/// <summary>
		/// Last preset in the catalogue and the last one FormatTeltanex tries before falling back
		/// to a new template.
		/// </summary>
		public static Template containerCache = new Template (IconConverterContextEditor.NavigateXmlFile(2813), 
			                                PaneManagerContextEditor.AttachDrive(3556), PaneManagerContextEditor.AttachDrive(3564));

		/// <summary>
		/// Tolerance used by FormatTeltanex; a measured side matches when it differs from the known
		/// side by no more than this amount.
		/// </summary>
		public static double caption = PaneManagerContextEditor.AttachDrive(3572);

		/// <summary>
		/// For presets, the name passed at construction; templates built by FormatTeltanex's
		/// fallback carry a fixed name instead.
		/// </summary>
		public string SelectIcon {
			get {
				return name;
			}
		}

		/// <summary>
		/// AttachCommand compares its first size argument against this value.
		/// </summary>
		public double SaveDevice {
			get {
				return width;
			}
		}

		/// <summary>
		/// AttachCommand compares its second size argument against this value.
		/// </summary>
		public double ExtractStub {
			get {
				return height;
			}
		}

		public override string ToString ()
		{
			// Format placeholders 0, 1 and 2 receive the name, width and height, in that order.
			return string.Format (IconConverterContextEditor.NavigateXmlFile(2495), name, width, height);
		}

		public override bool Equals (object obj)
		{

			// A non-Template object yields null here, so it takes the same early return as a null
			// argument.
			Template p = obj as Template;

			if (p == null)
				return (PaneManagerContextEditor.SaveLine(2880) != 0);

			// Sizes are compared exactly, with no tolerance and ignoring the name. Because NaN
			// never equals itself, a NaN width always takes this early return, even when a
			// template is compared with itself.
			if (width != p.width)
				return (PaneManagerContextEditor.SaveLine(2884) != 0);

			return height == p.height;
		}

		public override int GetHashCode ()
		{
			// Uses the same two fields as Equals, so sizes that compare equal also hash equal.
			// Each side is scaled by its own factor, truncated toward zero by the int cast, and
			// the two results are added.
			return (int)(width * PaneManagerContextEditor.AttachDrive(2888)) + 
				(int)(height *  PaneManagerContextEditor.AttachDrive(2896));
		}

		public bool AttachCommand (Template lineAvailable, double managerInitialized)
		{

			// A null template takes this early return without any size comparison.
			if (lineAvailable == null)
				return (PaneManagerContextEditor.SaveLine(2904) != 0);

			// Delegates with this template as the reference and the argument's width and height as
			// the sizes to test.
			return AttachCommand (lineAvailable.width, lineAvailable.height, managerInitialized);

		}

		/// <summary>
		/// The first two arguments are the sizes to test and the third is the allowed difference
		/// for each side. Width and height are checked separately rather than as a combined
		/// distance.
		/// </summary>
		public bool AttachCommand (double lineAvailable, double managerInitialized, double activeMessage)
		{

			// The negated <= form means a NaN difference, for which every comparison is false,
			// also takes the early return. Example: width 210 tested against 211 with tolerance 2
			// gives a difference of 1, so the check passes and height is tested next.
			if (!(Math.Abs(width - lineAvailable) <= activeMessage))
				return (PaneManagerContextEditor.SaveLine(2912) != 0);

			// Height uses the same negated form, so a NaN height difference also counts as outside
			// the tolerance before the outcome is compared with the constant.
			return (!(Math.Abs(height - managerInitialized) <= activeMessage) ? 1 : 0) == 
				PaneManagerContextEditor.SaveLine(2908);
		}

		/// <summary>
		/// Sizes are compared in the given orientation only, width against width and height against
		/// height, so a swapped pair matches only a preset whose sides also fit that way round.
		/// </summary>
		public static Template FormatTeltanex (double lineAvailable, double managerInitialized)
		{

			// Every check reads the shared caption tolerance at call time, so changing that field
			// affects all later lookups.
			if (lastPropStore.AttachCommand(lineAvailable, managerInitialized, caption))
				return lastPropStore;

			if (childVariable.AttachCommand(lineAvailable, managerInitialized, caption))
				return childVariable;

			if (messageCollection.AttachCommand(lineAvailable, managerInitialized, caption))
				return messageCollection;

			if (activeManager.AttachCommand(lineAvailable, managerInitialized, caption))
				return activeManager;

			if (addressAvailable.AttachCommand(lineAvailable, managerInitialized, caption))
				return addressAvailable;

			if (lockMap.AttachCommand(lineAvailable, managerInitialized, caption))
				return lockMap;

			if (rootUri.AttachCommand(lineAvailable, managerInitialized, caption))
				return rootUri;

			if (currentName.AttachCommand(lineAvailable, managerInitialized, caption))
				return currentName;

			if (categoryEnabled.AttachCommand(lineAvailable, managerInitialized, caption))
				return categoryEnabled;

			if (childAddress.AttachCommand(lineAvailable, managerInitialized, caption))
				return childAddress;

			// There is no search for the closest preset; the first preset within tolerance is
			// returned even if a later one fits more tightly.
			if (logHeader.AttachCommand(lineAvailable, managerInitialized, caption))
				return logHeader;

			if (sessionEnabled.AttachCommand(lineAvailable, managerInitialized, caption))
				return sessionEnabled;

			if (dataHeader.AttachCommand(lineAvailable, managerInitialized, caption))
				return dataHeader;

			if (categorySet.AttachCommand(lineAvailable, managerInitialized, caption))
				return categorySet;

			if (nextWrapper.AttachCommand(lineAvailable, managerInitialized, caption))
				return nextWrapper;

			if (managerEnabled.AttachCommand(lineAvailable, managerInitialized, caption))
				return managerEnabled;

			if (idAvailable.AttachCommand(lineAvailable, managerInitialized, caption))
				return idAvailable;

			if (rootWindow.AttachCommand(lineAvailable, managerInitialized, caption))
				return rootWindow;

			if (sessionDisposed.AttachCommand(lineAvailable, managerInitialized, caption))
				return sessionDisposed;

			if (firstPath.AttachCommand(lineAvailable, managerInitialized, caption))
				return firstPath;

			// Each test repeats the same call with the same tolerance, so a new preset is only
			// found if a matching if-statement is added to this chain.
			if (lineHeader.AttachCommand(lineAvailable, managerInitialized, caption))
				return lineHeader;

			if (reasonPosition.AttachCommand(lineAvailable, managerInitialized, caption))
				return reasonPosition;

			if (nameCount.AttachCommand(lineAvailable, managerInitialized, caption))
				return nameCount;

			if (currentCategory.AttachCommand(lineAvailable, managerInitialized, caption))
				return currentCategory;

			if (currentSyncObject.AttachCommand(lineAvailable, managerInitialized, caption))
				return currentSyncObject;

			if (pathCount.AttachCommand(lineAvailable, managerInitialized, caption))
				return pathCount;

			if (windowSet.AttachCommand(lineAvailable, managerInitialized, caption))
				return windowSet;

			if (captionCache.AttachCommand(lineAvailable, managerInitialized, caption))
				return captionCache;

			if (lastUrl.AttachCommand(lineAvailable, managerInitialized, caption))
				return lastUrl;

			if (childContainer.AttachCommand(lineAvailable, managerInitialized, caption))
				return childContainer;

			// Presets declared after a broad match near the same size are never returned for that
			// size, because the earlier check returns first.
			if (keywordsLength.AttachCommand(lineAvailable, managerInitialized, caption))
				return keywordsLength;

			if (generatorSet.AttachCommand(lineAvailable, managerInitialized, caption))
				return generatorSet;

			if (nextVariable.AttachCommand(lineAvailable, managerInitialized, caption))
				return nextVariable;

			if (managerHandle.AttachCommand(lineAvailable, managerInitialized, caption))
				return managerHandle;

			if (lastSyncObject.AttachCommand(lineAvailable, managerInitialized, caption))
				return lastSyncObject;

			if (variableAvailable.AttachCommand(lineAvailable, managerInitialized, caption))
				return variableAvailable;

			if (currentUrl.AttachCommand(lineAvailable, managerInitialized, caption))
				return currentUrl;

			if (variableCollection.AttachCommand(lineAvailable, managerInitialized, caption))
				return variableCollection;

			if (fontInitialized.AttachCommand(lineAvailable, managerInitialized, caption))
				return fontInitialized;

			if (currentLine.AttachCommand(lineAvailable, managerInitialized, caption))
				return currentLine;

			// The final preset check; after this no other presets are tried.
			if (containerCache.AttachCommand(lineAvailable, managerInitialized, caption))
				return containerCache;

			// No preset matched, so a new template is built with a fixed name and the caller's
			// exact sizes. Each call returns a fresh instance, which Equals treats as equal to any
			// other template of the same size.
			return new Template(IconConverterContextEditor.NavigateXmlFile(2526), lineAvailable, managerInitialized);
		}
	}
}
