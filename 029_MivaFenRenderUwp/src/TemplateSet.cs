/*
 * Bundles a DeviceProvider with flags, a double array, bounding boxes and an int array.
 * DisconnectGroup builds one from a stream, leaving LoadRegistry null if loading throws, which
 * StoreManager.FindCommand checks for.
 */
using System.IO;
using System.Runtime.CompilerServices;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class TemplateSet
	{
		public TemplateSet()
		{
		}

		internal DeviceProvider LoadRegistry {
			get {
				return loadRegistry;
			}
			set {
				loadRegistry = value;
			}
		}

		internal bool EditContext {
			get {
				return editContext;
			}
			set {
				editContext = value;
			}
		}

		internal bool DisableToolbox {
			get {
				return disableToolbox;
			}
			set {
				disableToolbox = value;
			}
		}

		internal bool JoinTextFile {
			get {
				return joinTextFile;
			}
			set {
				joinTextFile = value;
			}
		}

		internal double[] SplitContext {
			get {
				return splitContext;
			}
			set {
				splitContext = value;
			}
		}

		internal bool Unregister {
			get {
				return unregister;
			}
			set {
				unregister = value;
			}
		}

		internal BoundingBox[] ExitTextFile {
			get {
				return exitTextFile;
			}
			set {
				exitTextFile = value;
			}
		}

		internal int[] PrintDrive {
			get {
				return printDrive;
			}
			set {
				printDrive = value;
			}
		}

		internal double[] CopyStream(int command, PdfMatrix matrix, double[] entry)
		{
			// Clones the array so the transform never alters splitContext, which must already be
			// set. The incoming entry and command play no part in the result.
			entry = (double[])splitContext.Clone();
			matrix.TransformPoints(entry);
			return entry;
		}

		internal static TemplateSet DisconnectGroup(Stream stream, string name, string altName, int index, bool unregisterValue, bool firstOption, bool secondOption)
		{
			var templateSet = new TemplateSet();
			// A load failure is swallowed, so callers must handle a null LoadRegistry. Unregister
			// is set either way.
			try {
				templateSet.LoadRegistry = DeviceProvider.ShowPath(stream, name, altName, index, firstOption, secondOption);
			} catch {
			}
			templateSet.Unregister = unregisterValue;
			return templateSet;
		}

		private DeviceProvider loadRegistry;

		private bool editContext;

		private bool disableToolbox;

		private bool joinTextFile;

		private double[] splitContext;

		private bool unregister;

		private BoundingBox[] exitTextFile;

		private int[] printDrive;
	}
}
