/*
 * Three PartitionInfo subclasses that each pass the base constructor an operator type, decoded
 * through PaneManagerContextEditor.SaveLine, and hold the data that operator writes. Each
 * ProcessControl override writes its own bytes to the stream and then calls base.ProcessControl.
 * When the main field is null it writes nothing at all, not even the base part. ConfigEventArgs
 * and ContextManager share one rule for BuilderResolver data: use its cached FindProcess bytes, or
 * build bytes from AddMethod when none are cached.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms.Design;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector;

public class DomainQueue : PartitionInfo
{
	internal DomainQueue(DriveLoader lineAvailable, AspectStack managerInitialized)
		: base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619149))
	{
		// The setter rejects null, but this constructor and the parameterless one can leave the
		// field null, so ProcessControl checks for it.
		activeWindow = lineAvailable;
		nextVersion  = managerInitialized;
	}

	public DomainQueue()
		: base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619145))
	{
	}

	public DomainQueue(DriveLoader lineAvailable)
		: this(lineAvailable, null)
	{
	}

	public DriveLoader ConnectConfig {
		get => activeWindow;

		set {
			if (value is null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(109098));

			activeWindow = value;
		}
	}

	public AspectCollection LoadBitmap {
		get {
			// When nothing is cached, the collection is built only if nextVersion is set. Once a
			// collection is cached, whether it is rebuilt depends on the value SaveLine returns.
			if (cancelSet is null ? nextVersion is not null : (byte)PaneManagerContextEditor.SaveLine(1619137) != 0)
				cancelSet = AspectCollection.DisableAssistant(nextVersion);

			return cancelSet;
		}
	}

	internal override void ProcessControl(Stream lineAvailable)
	{
		if (activeWindow is not null) {
			// Writes the value first, then the one-byte code, then the base output. If the field
			// is null, the stream is left untouched.
			BookmarkLoader.NavigateXmlFile(lineAvailable, activeWindow.AddMethod);
			lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1619141));
			base.ProcessControl(lineAvailable);
		}
	}

	private AspectStack    nextVersion;
	private DriveLoader    activeWindow;
	private AspectCollection cancelSet;
}

public class ConfigEventArgs : PartitionInfo
{
	internal ConfigEventArgs(SolutionList lineAvailable, ClientInfo managerInitialized)
		: base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619445))
	{
		activeLog    = lineAvailable;
		variableCache  = managerInitialized;
	}

	public ConfigEventArgs()
		: base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619441))
	{
	}

	public ConfigEventArgs(SolutionList lineAvailable)
		: this(lineAvailable, null)
	{
	}

	public SolutionList ChangeDeployment {
		get => activeLog;
		set => activeLog = value;
	}

	public ClientInfo SaveResource => variableCache;

	internal override void ProcessControl(Stream lineAvailable)
	{
		if (activeLog is not null) {
			// The items are written between an opening byte and a closing byte. Both bytes are
			// written only when activeLog is non-null.
			lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1619409));
			for (int i = PaneManagerContextEditor.SaveLine(1619413); i < activeLog.OpenQueue; i += PaneManagerContextEditor.SaveLine(1619433)) {
				// Each item is handled according to its ShowServer kind. Numeric items are written
				// as a double array, byte items are written through HidePath, and items of any
				// other kind are skipped.
				if ((int)activeLog[i].ShowServer == PaneManagerContextEditor.SaveLine(1619417)) {
					double[] operands = new double[PaneManagerContextEditor.SaveLine(1619421)];
					operands[PaneManagerContextEditor.SaveLine(1619425)] = (activeLog[i] as Component).AddMethod;
					BookmarkLoader.SaveLine(lineAvailable, operands);
				}
				else if ((int)activeLog[i].ShowServer == PaneManagerContextEditor.SaveLine(1619429)) {
					BuilderResolver offer = activeLog[i] as BuilderResolver;

					// Uses the cached FindProcess bytes when present. Otherwise it builds the
					// bytes from AddMethod.
					byte[] structure = offer.FindProcess is not null ? offer.FindProcess : AssistantEditor.RebuildAddin(offer.AddMethod);

					offer.HidePath(lineAvailable, structure);
				}
			}

			lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1619437));
			base.ProcessControl(lineAvailable);
		}
	}

	private SolutionList activeLog;
	private ClientInfo   variableCache;
}

public class ContextManager : PartitionInfo
{
	internal ContextManager(BuilderResolver lineAvailable, ClientInfo managerInitialized)
		: base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619481))
	{
		variableHandle = lineAvailable;
		variableCache  = managerInitialized;
	}

	public ContextManager()
		: base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619477))
	{
	}

	public ContextManager(BuilderResolver lineAvailable)
		: this(lineAvailable, null)
	{
	}

	public BuilderResolver ChangeDeployment {
		get => variableHandle;
		set => variableHandle = value;
	}

	public ClientInfo SaveResource => variableCache;

	internal override void ProcessControl(Stream lineAvailable)
	{
		if (variableHandle is not null) {
			// Follows the same fallback as in ConfigEventArgs, but for a single BuilderResolver
			// and without any surrounding bytes.
			byte[] structure = variableHandle.FindProcess is not null ? variableHandle.FindProcess : AssistantEditor.RebuildAddin(variableHandle.AddMethod);

			variableHandle.HidePath(lineAvailable, structure);
			base.ProcessControl(lineAvailable);
		}
	}

	private BuilderResolver variableHandle;
	private ClientInfo      variableCache;
}
