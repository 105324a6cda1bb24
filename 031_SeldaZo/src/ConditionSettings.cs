/*
 * Holds the shared state for pixel generators: the image, the stepping object in manager, an alpha
 * byte and sampling offsets. FormatControl is a no-op that subclasses override to fill count
 * pixels.
 */
using MivaFen.Content;

namespace SeldaZo {
	internal class ConditionSettings {
		protected const int activeCaption = 256;
		protected const int logID = 8;
		protected const int userDataCount = 255;

		protected RegistryScope manager;
		protected PdfVisualImage versionMap;
		protected int outputHandle;
		protected int messageAvailable;
		protected double lineEnabled;
		protected double userDataID;
		protected int rootAddress;
		protected byte currentLog;

		internal ConditionSettings (PdfVisualImage image, RegistryScope mapper, byte alpha) {
			versionMap = image;
			manager = mapper;
			currentLog = alpha;
			// Offsets start at half a pixel, and in 1/256 units at 128, which is half of
			// activeCaption.
			lineEnabled = userDataID = 0.5;
			outputHandle = messageAvailable = 128;
		}

		internal RegistryScope UnregisterAssembly {
			get => manager;
			set => manager = value;
		}

		internal PdfVisualImage AttachDockingPane => versionMap;
		internal virtual void UpdateDrive () { }

		internal virtual void FormatControl (int [] pixels, int index, int x, int y, int count) { }
	}
}
