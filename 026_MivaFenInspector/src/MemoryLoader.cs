/*
 * Reads a token stream from a TextFileStack and dispatches each operator, together with the
 * operands gathered before it, to overridable handlers. AllocateBookmark drives a ToolbarDesigner
 * tokenizer over the stream, reusing the pathDisposed byte buffer for every token. Numeric
 * operands go into the parentManager array and other operands into the timerEnabled list, and the
 * virtual FindPartition receives all three at each operator token. Protected helpers let a
 * subclass check operand shapes (HidePath), write operands into a DatabaseProvider state, or read
 * an inline block straight from the stream (BatchBuildQueue). nextMessage is set only while
 * AllocateBookmark runs, and ProcessImage sets a volatile flag that ends the read loop early.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen;
using MivaFen.Graphics.Operators;
namespace MivaFen.Inspector;

public class MemoryLoader
{
	/// <summary>
	/// Stream handed to the constructor; AllocateBookmark reads from the TextFileStack it is given
	/// as a parameter instead.
	/// </summary>
	protected TextFileStack lastQuery;

	/// <summary>
	/// Stack of DatabaseProvider states; each constructor pushes one entry, and FindProcess
	/// replaces the whole stack with a single given state.
	/// </summary>
	protected Stack<DatabaseProvider> syncObjectID;

	/// <summary>
	/// Tokenizer over the stream being read; created at the start of AllocateBookmark and cleared
	/// at its end, so BatchBuildQueue can only use it during that call.
	/// </summary>
	internal ToolbarDesigner nextMessage;

	/// <summary>
	/// Stop request checked at the top of each AllocateBookmark iteration; volatile so the loop
	/// sees a value that ProcessImage writes from another thread.
	/// </summary>
	private volatile bool captionInitialized;

	protected object currentPropStore;

	/// <summary>
	/// Stream position of the operator token before the most recent one; AllocateBookmark shifts
	/// versionInitialized into it whenever a new operator arrives.
	/// </summary>
	protected long namesLength;

	/// <summary>
	/// Stream position taken just after the most recent operator token was read.
	/// </summary>
	protected long versionInitialized;

	/// <summary>
	/// Non-numeric operands collected since the last operator; cleared after each dispatch to
	/// FindPartition.
	/// </summary>
	private List<OptionsConverter> timerEnabled;

	/// <summary>
	/// Numeric operand array: one slot is read as an index, and each new number is written at the
	/// position that slot names, so the slot must be reset before the next operator's operands are
	/// gathered.
	/// </summary>
	private double[] parentManager;

	/// <summary>
	/// Byte buffer that the tokenizer fills with each token's raw bytes; its length caps how large
	/// a single token can be.
	/// </summary>
	protected byte[] pathDisposed;

	/// <summary>
	/// Builds a reader with a fresh default state; a null buffer is replaced by a new one whose
	/// size comes from SaveLine.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public MemoryLoader(TextFileStack lineAvailable, byte[] managerInitialized)
	{
		syncObjectID = new Stack<DatabaseProvider>();
		syncObjectID.Push(new DatabaseProvider());
		timerEnabled = new List<OptionsConverter>();
		// The operand array's size and the reset value of its index slot both come from
		// PaneManagerContextEditor constants, and AllocateBookmark reapplies the same kind of
		// reset after each operator.
		parentManager = new double[PaneManagerContextEditor.SaveLine(2634417)];
		parentManager[PaneManagerContextEditor.SaveLine(2634421)] = PaneManagerContextEditor.AttachDrive(2634425);
		// Only this constructor sets the stop flag from a constant; the other one leaves it at the
		// default false.
		captionInitialized = PaneManagerContextEditor.SaveLine(2634433) != 0;
		if (managerInitialized == null)
		{
			managerInitialized = new byte[PaneManagerContextEditor.SaveLine(2634437)];
		}
		pathDisposed = managerInitialized;
		lastQuery = lineAvailable;
	}

	/// <summary>
	/// Builds a reader whose starting state is a new DatabaseProvider filled by AttachCommand from
	/// the given one, so the state the caller passes in is not the object pushed on the stack.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public MemoryLoader(TextFileStack lineAvailable, DatabaseProvider managerInitialized, byte[] activeMessage)
	{
		syncObjectID = new Stack<DatabaseProvider>();
		DatabaseProvider dataProcess = new DatabaseProvider();
		dataProcess.AttachCommand(managerInitialized);
		syncObjectID.Push(dataProcess);
		timerEnabled = new List<OptionsConverter>();
		parentManager = new double[PaneManagerContextEditor.SaveLine(2634441)];
		parentManager[PaneManagerContextEditor.SaveLine(2634445)] = PaneManagerContextEditor.AttachDrive(2634449);
		// Same null-buffer fallback as the other constructor.
		if (activeMessage == null)
		{
			activeMessage = new byte[PaneManagerContextEditor.SaveLine(2634457)];
		}
		pathDisposed = activeMessage;
		lastQuery = lineAvailable;
	}

	/// <summary>
	/// Plain get/set over currentPropStore; nothing else in this class reads or writes that field.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public object SaveMenu
	{
		get
		{
			return currentPropStore;
		}
		set
		{
			currentPropStore = value;
		}
	}

	/// <summary>
	/// Runs the main tokenizing loop over lineAvailable. managerInitialized true clears operands
	/// left from an earlier call; activeMessage decides, together with the stop flag, whether
	/// UncheckDirectory runs at the end. Any token whose length comes back below a constant aborts
	/// the whole read with a PackageList exception.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void AllocateBookmark(TeltanexManager lineAvailable, bool managerInitialized, bool activeMessage)
	{
		int tokenLength = PaneManagerContextEditor.SaveLine(2632781);
		bool keepReading = PaneManagerContextEditor.SaveLine(2632785) != 0;
		// Both position fields start from the same constant, so the first operator sees equal old
		// and new positions until the loop updates them.
		namesLength = (versionInitialized = PaneManagerContextEditor.SaveLine(2632789));
		// Without this reset, operands left by an earlier call that stopped between operators
		// would join the first operator of this call.
		if (managerInitialized)
		{
			timerEnabled.Clear();
			parentManager[PaneManagerContextEditor.SaveLine(2632793)] = PaneManagerContextEditor.AttachDrive(2632797);
		}
		OptionsConverter menuDesign = null;
		// Each call makes a new tokenizer over the given stream, so tokenizer state does not carry
		// from one call to the next.
		nextMessage = new ToolbarDesigner(lineAvailable);
		// keepReading starts from a constant, and the loop continues while it equals another
		// constant; the case 0/4 branch below changes it to end the loop.
		while ((keepReading ? 1 : 0) == PaneManagerContextEditor.SaveLine(2632913))
		{
			// A stop request from ProcessImage ends the loop before the next token is read,
			// leaving any operands already gathered in parentManager and timerEnabled.
			if (captionInitialized)
			{
				break;
			}
			ConfigInvoker implementation;
			// The tokenizer writes the token's bytes into pathDisposed and reports its kind
			// through implementation; the return value is the token length, or a value below the
			// bound checked next on failure.
			tokenLength = nextMessage.ReplaceComponent.ExitAssistant(pathDisposed, out implementation);
			// On a failed token, a window of bytes before the current position is decoded as UTF-8
			// and added to the exception message so the caller can see where the read failed.
			if (tokenLength < PaneManagerContextEditor.SaveLine(2632805))
			{
				// The window start is clamped to a floor, so a failure near the start of the
				// stream still reads from a valid position instead of a negative one.
				long start = lineAvailable.Position - PaneManagerContextEditor.SaveLine(2632809);
				if (start < PaneManagerContextEditor.SaveLine(2632813))
				{
					start = PaneManagerContextEditor.SaveLine(2632817);
				}
				// read can be less than the buffer length near the end of the stream, so only the
				// read bytes are decoded.
				byte[] context = new byte[PaneManagerContextEditor.SaveLine(2632821)];
				lineAvailable.Position = start;
				int read = lineAvailable.Read(context, PaneManagerContextEditor.SaveLine(2632825), context.Length);
				string snippet = System.Text.Encoding.UTF8.GetString(context, PaneManagerContextEditor.SaveLine(2632829), read);
				throw new PackageList(string.Concat(IconConverterContextEditor.NavigateXmlFile(651587), snippet));
			}
			// The token kind is chosen in ranges: a low range holding number tokens and offset
			// cases, then two exact kinds further up.
			int tokenType = (int)implementation;
			if (tokenType <= PaneManagerContextEditor.SaveLine(2632833))
			{
				// The unsigned compare also rejects negative kinds, since a negative int cast to
				// uint becomes a very large value.
				if ((uint)tokenType <= (uint)PaneManagerContextEditor.SaveLine(2632837))
				{
					// Number token: the index slot is advanced first, then the parsed value is
					// stored at the position it now names, so each number lands one slot after the
					// previous one.
					parentManager[PaneManagerContextEditor.SaveLine(2632877)] = parentManager[PaneManagerContextEditor.SaveLine(2632881)] + PaneManagerContextEditor.AttachDrive(2632885);
					// The number is parsed from the first tokenLength bytes of the shared buffer.
					parentManager[(int)parentManager[PaneManagerContextEditor.SaveLine(2632893)]] = AssistantEditor.EditConfig(pathDisposed, PaneManagerContextEditor.SaveLine(2632897), tokenLength);
				}
				else
				{
					// Other token kinds are matched by their offset from a base constant; offsets
					// not listed (such as 1, 2, 5, 7) are read and then ignored.
					switch (tokenType - PaneManagerContextEditor.SaveLine(2632841))
					{
					// These two kinds set keepReading from a constant, which the loop condition
					// then tests before reading again.
					case 0:
					case 4:
						keepReading = PaneManagerContextEditor.SaveLine(2632853) != 0;
						break;
					// Operator token: positions shift so namesLength keeps the previous operator's
					// position, then the operator's bytes are mapped to a
					// PdfContentStreamOperatorType.
					case 3:
					{
						namesLength = versionInitialized;
						versionInitialized = lineAvailable.Position;
						PdfContentStreamOperatorType opType = PartitionInfo.ClearWindow(pathDisposed, tokenLength);
						// The handler gets the live array and list rather than copies, so it must
						// use them before the clear and reset that follow.
						FindPartition(opType, parentManager, timerEnabled);
						timerEnabled.Clear();
						// Restores the index slot so the next operator's numbers start again from
						// the first operand position.
						parentManager[PaneManagerContextEditor.SaveLine(2632901)] = PaneManagerContextEditor.AttachDrive(2632905);
						break;
					}
					// Offsets 6 and 8 build an operand object through the tokenizer itself
					// (EditConfig and ToggleDatabase with constant arguments); both can read
					// beyond the current token.
					case 6:
						menuDesign = nextMessage.EditConfig(pathDisposed, PaneManagerContextEditor.SaveLine(2632865), PaneManagerContextEditor.SaveLine(2632869));
						timerEnabled.Add(menuDesign);
						break;
					case 8:
						menuDesign = nextMessage.ToggleDatabase(pathDisposed, PaneManagerContextEditor.SaveLine(2632857), PaneManagerContextEditor.SaveLine(2632861));
						timerEnabled.Add(menuDesign);
						break;
					}
				}
			}
			else if (tokenType == PaneManagerContextEditor.SaveLine(2632845))
			{
				// Text-like token: the decoded token bytes get a fixed prefix added before
				// SelectionLoader.CheckClient turns them into an operand.
				menuDesign = SelectionLoader.CheckClient(IconConverterContextEditor.NavigateXmlFile(1671) + TreeNodeQueue.AddAssembly.PublishReference(pathDisposed, PaneManagerContextEditor.SaveLine(2632873), tokenLength));
				timerEnabled.Add(menuDesign);
			}
			else if (tokenType == PaneManagerContextEditor.SaveLine(2632849))
			{
				// The token bytes are copied out because pathDisposed is refilled by the next
				// ExitAssistant call, and the stored BuilderResolver must keep this token's bytes.
				byte[] data = new byte[tokenLength];
				System.Array.Copy(pathDisposed, data, tokenLength);
				menuDesign = new BuilderResolver();
				(menuDesign as BuilderResolver).FindProcess = data;
				timerEnabled.Add(menuDesign);
			}
		}
		// With activeMessage true, UncheckDirectory runs only when the stop flag matches a
		// constant; with activeMessage false, the outcome is fixed by another constant.
		if ((activeMessage ? ((captionInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(2632917) ? 1 : 0) : PaneManagerContextEditor.SaveLine(2632921)) != 0)
		{
			UncheckDirectory();
		}
		// Releasing the tokenizer here means any later BatchBuildQueue call outside
		// AllocateBookmark finds nextMessage null.
		nextMessage = null;
	}

	/// <summary>
	/// Called once per operator token with the operator type, the numeric operand array and the
	/// other operands; empty here, so this class alone only walks the stream.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual void FindPartition(PdfContentStreamOperatorType lineAvailable, double[] managerInitialized, List<OptionsConverter> activeMessage)
	{
	}

	/// <summary>
	/// Called after the read loop when the condition on activeMessage and the stop flag holds;
	/// empty here.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual void UncheckDirectory()
	{
	}

	/// <summary>
	/// Requests that a running AllocateBookmark stop before its next token by setting the volatile
	/// flag from a constant.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ProcessImage()
	{
		captionInitialized = PaneManagerContextEditor.SaveLine(2632925) != 0;
	}

	/// <summary>
	/// Discards every saved state and makes lineAvailable the only entry on the stack.
	/// </summary>
	internal void FindProcess(DatabaseProvider lineAvailable)
	{
		syncObjectID.Clear();
		syncObjectID.Push(lineAvailable);
	}

	/// <summary>
	/// Checks whether the operands collected for an operator have the expected shape. Most operator
	/// codes compare one operand-array slot with a constant and then require the list to hold a set
	/// count; some also require its single entry to be a BuilderResolver, DriveLoader or
	/// SolutionList. Codes that match no branch keep the default result.
	/// </summary>
	protected bool HidePath(PdfContentStreamOperatorType lineAvailable, double[] managerInitialized, List<OptionsConverter> activeMessage)
	{
		// Default result from a constant; codes with no matching branch, and the empty case 2
		// below, return it unchanged.
		bool result = PaneManagerContextEditor.SaveLine(2632929) != 0;
		int operatorCode = (int)lineAvailable;
		if (operatorCode <= PaneManagerContextEditor.SaveLine(2632933))
		{
			if (operatorCode <= PaneManagerContextEditor.SaveLine(2632937))
			{
				if (operatorCode <= PaneManagerContextEditor.SaveLine(2632941))
				{
					if (operatorCode == PaneManagerContextEditor.SaveLine(2632945))
					{
						// When the slot matches and the list count matches, the answer is the type
						// test on the list entry; otherwise it falls back to a constant.
						result = (managerInitialized[PaneManagerContextEditor.SaveLine(2633773)] == PaneManagerContextEditor.AttachDrive(2633777) && activeMessage.Count == PaneManagerContextEditor.SaveLine(2633785)) ? (activeMessage[PaneManagerContextEditor.SaveLine(2633789)] is BuilderResolver) : PaneManagerContextEditor.SaveLine(2633793) != 0;
					}
					else if (operatorCode == PaneManagerContextEditor.SaveLine(2632949))
					{
						result = (managerInitialized[PaneManagerContextEditor.SaveLine(2633749)] == PaneManagerContextEditor.AttachDrive(2633753) && activeMessage.Count == PaneManagerContextEditor.SaveLine(2633761)) ? (activeMessage[PaneManagerContextEditor.SaveLine(2633765)] is BuilderResolver) : PaneManagerContextEditor.SaveLine(2633769) != 0;
					}
					else
					{
						// These compare-and-count checks take the constant branch when the slot
						// differs; only when the slot matches does the list count decide the
						// result.
						switch (operatorCode - PaneManagerContextEditor.SaveLine(2632953))
						{
						case 0:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633369)] != PaneManagerContextEditor.AttachDrive(2633373) ? PaneManagerContextEditor.SaveLine(2633385) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633381);
							break;
						case 3:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633389)] != PaneManagerContextEditor.AttachDrive(2633393) ? PaneManagerContextEditor.SaveLine(2633405) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633401);
							break;
						case 4:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633261)] != PaneManagerContextEditor.AttachDrive(2633265) ? PaneManagerContextEditor.SaveLine(2633277) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633273);
							break;
						case 6:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633449)] != PaneManagerContextEditor.AttachDrive(2633453) ? PaneManagerContextEditor.SaveLine(2633465) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633461);
							break;
						}
					}
				}
				else
				{
					int offset = operatorCode - PaneManagerContextEditor.SaveLine(2632957);
					// The range test keeps the switch to offsets 0 to 10; offsets 1, 2, 3 and 5
					// have no case and keep the default.
					if (offset >= 0 && offset <= 10)
					{
						switch (offset)
						{
						case 0:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633057)] != PaneManagerContextEditor.AttachDrive(2633061) ? PaneManagerContextEditor.SaveLine(2633073) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633069);
							break;
						case 4:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633349)] != PaneManagerContextEditor.AttachDrive(2633353) ? PaneManagerContextEditor.SaveLine(2633365) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633361);
							break;
						case 6:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633305)] != PaneManagerContextEditor.AttachDrive(2633309) ? PaneManagerContextEditor.SaveLine(2633321) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633317);
							break;
						case 7:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633409)] != PaneManagerContextEditor.AttachDrive(2633413) ? PaneManagerContextEditor.SaveLine(2633425) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633421);
							break;
						case 8:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633241)] != PaneManagerContextEditor.AttachDrive(2633245) ? PaneManagerContextEditor.SaveLine(2633257) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633253);
							break;
						case 9:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633121)] != PaneManagerContextEditor.AttachDrive(2633125) ? PaneManagerContextEditor.SaveLine(2633137) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633133);
							break;
						case 10:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633181)] != PaneManagerContextEditor.AttachDrive(2633185) ? PaneManagerContextEditor.SaveLine(2633197) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633193);
							break;
						}
					}
					else
					{
						switch (operatorCode - PaneManagerContextEditor.SaveLine(2632961))
						{
						case 0:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633797)] != PaneManagerContextEditor.AttachDrive(2633801) ? PaneManagerContextEditor.SaveLine(2633813) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633809);
							break;
						case 1:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633429)] != PaneManagerContextEditor.AttachDrive(2633433) ? PaneManagerContextEditor.SaveLine(2633445) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633441);
							break;
						// Offset 2 is listed but sets nothing, so that code returns the default
						// result.
						case 2:
							break;
						case 3:
							result = managerInitialized[PaneManagerContextEditor.SaveLine(2633817)] != PaneManagerContextEditor.AttachDrive(2633821) ? PaneManagerContextEditor.SaveLine(2633833) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633829);
							break;
						default:
							// Codes not caught by offsets 0 to 3 get one last exact comparison
							// against a separate constant.
							if (operatorCode == PaneManagerContextEditor.SaveLine(2632965))
							{
								result = (managerInitialized[PaneManagerContextEditor.SaveLine(2633533)] == PaneManagerContextEditor.AttachDrive(2633537) && activeMessage.Count == PaneManagerContextEditor.SaveLine(2633545)) ? (activeMessage[PaneManagerContextEditor.SaveLine(2633549)] is DriveLoader) : PaneManagerContextEditor.SaveLine(2633553) != 0;
							}
							break;
						}
					}
				}
			}
			else if (operatorCode <= PaneManagerContextEditor.SaveLine(2632969))
			{
				if (operatorCode == PaneManagerContextEditor.SaveLine(2632973))
				{
					result = (managerInitialized[PaneManagerContextEditor.SaveLine(2633097)] == PaneManagerContextEditor.AttachDrive(2633101) && activeMessage.Count == PaneManagerContextEditor.SaveLine(2633109)) ? (activeMessage[PaneManagerContextEditor.SaveLine(2633113)] is DriveLoader) : PaneManagerContextEditor.SaveLine(2633117) != 0;
				}
				else if (operatorCode == PaneManagerContextEditor.SaveLine(2632977))
				{
					result = managerInitialized[PaneManagerContextEditor.SaveLine(2633489)] != PaneManagerContextEditor.AttachDrive(2633493) ? PaneManagerContextEditor.SaveLine(2633505) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633501);
				}
				else if (operatorCode == PaneManagerContextEditor.SaveLine(2632981))
				{
					result = managerInitialized[PaneManagerContextEditor.SaveLine(2633161)] != PaneManagerContextEditor.AttachDrive(2633165) ? PaneManagerContextEditor.SaveLine(2633177) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633173);
				}
			}
			else if (operatorCode == PaneManagerContextEditor.SaveLine(2632985))
			{
				// The only check that requires a SolutionList entry, the type InsertDisk reads its
				// list entry as.
				result = (managerInitialized[PaneManagerContextEditor.SaveLine(2633725)] == PaneManagerContextEditor.AttachDrive(2633729) && activeMessage.Count == PaneManagerContextEditor.SaveLine(2633737)) ? (activeMessage[PaneManagerContextEditor.SaveLine(2633741)] is SolutionList) : PaneManagerContextEditor.SaveLine(2633745) != 0;
			}
			else if (operatorCode == PaneManagerContextEditor.SaveLine(2632989))
			{
				result = managerInitialized[PaneManagerContextEditor.SaveLine(2633601)] != PaneManagerContextEditor.AttachDrive(2633605) ? PaneManagerContextEditor.SaveLine(2633617) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633613);
			}
			else
			{
				switch (operatorCode - PaneManagerContextEditor.SaveLine(2632993))
				{
				case 0:
					result = managerInitialized[PaneManagerContextEditor.SaveLine(2633221)] != PaneManagerContextEditor.AttachDrive(2633225) ? PaneManagerContextEditor.SaveLine(2633237) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633233);
					break;
				case 1:
					result = managerInitialized[PaneManagerContextEditor.SaveLine(2633141)] != PaneManagerContextEditor.AttachDrive(2633145) ? PaneManagerContextEditor.SaveLine(2633157) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633153);
					break;
				case 3:
					result = (managerInitialized[PaneManagerContextEditor.SaveLine(2633557)] == PaneManagerContextEditor.AttachDrive(2633561) && activeMessage.Count == PaneManagerContextEditor.SaveLine(2633569)) ? (activeMessage[PaneManagerContextEditor.SaveLine(2633573)] is DriveLoader) : PaneManagerContextEditor.SaveLine(2633577) != 0;
					break;
				}
			}
		}
		else if (operatorCode <= PaneManagerContextEditor.SaveLine(2632997))
		{
			if (operatorCode <= PaneManagerContextEditor.SaveLine(2633001))
			{
				if (operatorCode == PaneManagerContextEditor.SaveLine(2633005))
				{
					result = (managerInitialized[PaneManagerContextEditor.SaveLine(2633701)] == PaneManagerContextEditor.AttachDrive(2633705) && activeMessage.Count == PaneManagerContextEditor.SaveLine(2633713)) ? (activeMessage[PaneManagerContextEditor.SaveLine(2633717)] is BuilderResolver) : PaneManagerContextEditor.SaveLine(2633721) != 0;
				}
				else if (operatorCode == PaneManagerContextEditor.SaveLine(2633009))
				{
					result = managerInitialized[PaneManagerContextEditor.SaveLine(2633621)] != PaneManagerContextEditor.AttachDrive(2633625) ? PaneManagerContextEditor.SaveLine(2633637) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633633);
				}
				else if (operatorCode == PaneManagerContextEditor.SaveLine(2633013))
				{
					result = managerInitialized[PaneManagerContextEditor.SaveLine(2633641)] != PaneManagerContextEditor.AttachDrive(2633645) ? PaneManagerContextEditor.SaveLine(2633657) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633653);
				}
			}
			else if (operatorCode == PaneManagerContextEditor.SaveLine(2633017))
			{
				result = managerInitialized[PaneManagerContextEditor.SaveLine(2633661)] != PaneManagerContextEditor.AttachDrive(2633665) ? PaneManagerContextEditor.SaveLine(2633677) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633673);
			}
			else if (operatorCode == PaneManagerContextEditor.SaveLine(2633021))
			{
				result = managerInitialized[PaneManagerContextEditor.SaveLine(2633681)] != PaneManagerContextEditor.AttachDrive(2633685) ? PaneManagerContextEditor.SaveLine(2633697) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633693);
			}
			else if (operatorCode == PaneManagerContextEditor.SaveLine(2633025))
			{
				result = managerInitialized[PaneManagerContextEditor.SaveLine(2633581)] != PaneManagerContextEditor.AttachDrive(2633585) ? PaneManagerContextEditor.SaveLine(2633597) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633593);
			}
		}
		else if (operatorCode <= PaneManagerContextEditor.SaveLine(2633029))
		{
			if (operatorCode == PaneManagerContextEditor.SaveLine(2633033))
			{
				result = managerInitialized[PaneManagerContextEditor.SaveLine(2633077)] != PaneManagerContextEditor.AttachDrive(2633081) ? PaneManagerContextEditor.SaveLine(2633093) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633089);
			}
			else if (operatorCode == PaneManagerContextEditor.SaveLine(2633037))
			{
				result = (managerInitialized[PaneManagerContextEditor.SaveLine(2633281)] == PaneManagerContextEditor.AttachDrive(2633285) && activeMessage.Count == PaneManagerContextEditor.SaveLine(2633293)) ? (activeMessage[PaneManagerContextEditor.SaveLine(2633297)] is DriveLoader) : PaneManagerContextEditor.SaveLine(2633301) != 0;
			}
			else if (operatorCode == PaneManagerContextEditor.SaveLine(2633041))
			{
				result = (managerInitialized[PaneManagerContextEditor.SaveLine(2633325)] == PaneManagerContextEditor.AttachDrive(2633329) && activeMessage.Count == PaneManagerContextEditor.SaveLine(2633337)) ? (activeMessage[PaneManagerContextEditor.SaveLine(2633341)] is DriveLoader) : PaneManagerContextEditor.SaveLine(2633345) != 0;
			}
		}
		else if (operatorCode == PaneManagerContextEditor.SaveLine(2633045))
		{
			result = managerInitialized[PaneManagerContextEditor.SaveLine(2633201)] != PaneManagerContextEditor.AttachDrive(2633205) ? PaneManagerContextEditor.SaveLine(2633217) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633213);
		}
		else if (operatorCode == PaneManagerContextEditor.SaveLine(2633049))
		{
			result = managerInitialized[PaneManagerContextEditor.SaveLine(2633469)] != PaneManagerContextEditor.AttachDrive(2633473) ? PaneManagerContextEditor.SaveLine(2633485) != 0 : activeMessage.Count == PaneManagerContextEditor.SaveLine(2633481);
		}
		else if (operatorCode == PaneManagerContextEditor.SaveLine(2633053))
		{
			result = (managerInitialized[PaneManagerContextEditor.SaveLine(2633509)] == PaneManagerContextEditor.AttachDrive(2633513) && activeMessage.Count == PaneManagerContextEditor.SaveLine(2633521)) ? (activeMessage[PaneManagerContextEditor.SaveLine(2633525)] is DriveLoader) : PaneManagerContextEditor.SaveLine(2633529) != 0;
		}
		return result;
	}

	/// <summary>
	/// Builds an ActionEventArgs from six consecutive operand slots and passes it to the state's
	/// SortRegistry through DetachStore.
	/// </summary>
	protected void ResolveDialog(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		ActionEventArgs ea = new ActionEventArgs(managerInitialized[PaneManagerContextEditor.SaveLine(2633837)], managerInitialized[PaneManagerContextEditor.SaveLine(2633841)], managerInitialized[PaneManagerContextEditor.SaveLine(2633845)], managerInitialized[PaneManagerContextEditor.SaveLine(2633849)], managerInitialized[PaneManagerContextEditor.SaveLine(2633853)], managerInitialized[PaneManagerContextEditor.SaveLine(2633857)]);
		lineAvailable.SortRegistry.DetachStore(ea);
	}

	/// <summary>
	/// Sets one colour space and its matching initial colour on the state. This one writes AddStub,
	/// PublishPane and FormatTeltanex; ResolveXmlFile is the same but writes the other colour slot.
	/// Names that resolve through the resources take priority over the known built-in names.
	/// </summary>
	protected void DetachForm(DatabaseProvider lineAvailable, AddinHelper managerInitialized, DriveLoader activeMessage)
	{
		// AddStub takes the raw name first, so it keeps that name even when a later step returns
		// early or no fallback matches.
		lineAvailable.AddStub = activeMessage.AddMethod;
		OptionsConverter optionsConverter = TextFileStack.ExtractTemplate(managerInitialized, SelectionLoader.firstMessage, activeMessage);
		// A null lookup sends control to the built-in name checks below; if none of those match
		// either, PublishPane and FormatTeltanex keep their old values.
		if (optionsConverter != null)
		{
			lineAvailable.PublishPane = SolutionOptions.ViewVector(optionsConverter);
			// A converter that ViewVector cannot turn into a pane ends the call with only AddStub
			// changed.
			if (lineAvailable.PublishPane == null)
			{
				return;
			}
			lineAvailable.PublishPane.SaveAspect = activeMessage.AddMethod;
			PaneLoader resolveNetwork = lineAvailable.PublishPane.ResolveNetwork;
			// The pane's kind, as an offset from a base constant, picks the name and the size of
			// the starting value array; kinds with no case keep whatever FormatTeltanex held.
			switch ((int)resolveNetwork - PaneManagerContextEditor.SaveLine(2633861))
			{
			case 0:
				lineAvailable.AddStub = IconConverterContextEditor.NavigateXmlFile(21811);
				lineAvailable.FormatTeltanex = new double[PaneManagerContextEditor.SaveLine(2633865)];
				break;
			case 1:
			{
				lineAvailable.AddStub = IconConverterContextEditor.NavigateXmlFile(21832);
				double[] formatValues = new double[PaneManagerContextEditor.SaveLine(2633869)];
				formatValues[PaneManagerContextEditor.SaveLine(2633873)] = PaneManagerContextEditor.AttachDrive(2633877);
				lineAvailable.FormatTeltanex = formatValues;
				break;
			}
			case 2:
				lineAvailable.AddStub = IconConverterContextEditor.NavigateXmlFile(21788);
				lineAvailable.FormatTeltanex = new double[PaneManagerContextEditor.SaveLine(2633885)];
				break;
			// Kind 7 relies on the pane being a ControlAttribute and calls OrderComponent on it
			// instead of setting a value array.
			case 7:
				(lineAvailable.PublishPane as ControlAttribute).OrderComponent();
				break;
			// Kind 6 sizes the value array from the kind of the pane's CleanComponent; an
			// unmatched kind leaves FormatTeltanex as it was.
			case 6:
			{
				EditorManager editorManager = lineAvailable.PublishPane as EditorManager;
				int baseSpace = (int)editorManager.CleanComponent.ResolveNetwork;
				if (baseSpace == PaneManagerContextEditor.SaveLine(2633889))
				{
					lineAvailable.FormatTeltanex = new double[PaneManagerContextEditor.SaveLine(2633893)];
				}
				else if (baseSpace == PaneManagerContextEditor.SaveLine(2633897))
				{
					double[] formatValues = new double[PaneManagerContextEditor.SaveLine(2633901)];
					formatValues[PaneManagerContextEditor.SaveLine(2633905)] = PaneManagerContextEditor.AttachDrive(2633909);
					lineAvailable.FormatTeltanex = formatValues;
				}
				else if (baseSpace == PaneManagerContextEditor.SaveLine(2633917))
				{
					lineAvailable.FormatTeltanex = new double[PaneManagerContextEditor.SaveLine(2633921)];
				}
				break;
			}
			// Kind 10 sets only BatchBuildNetwork to the built-in name, leaving AddStub as the raw
			// name.
			case 10:
				lineAvailable.BatchBuildNetwork = IconConverterContextEditor.NavigateXmlFile(21855);
				break;
			}
		}
		else if (activeMessage.AddMethod == IconConverterContextEditor.NavigateXmlFile(21855))
		{
			lineAvailable.BatchBuildNetwork = IconConverterContextEditor.NavigateXmlFile(21855);
			lineAvailable.PublishPane = new EditorProvider((MenuItemTree)null);
			lineAvailable.PublishPane.SaveAspect = activeMessage.AddMethod;
		}
		else if (activeMessage.AddMethod == IconConverterContextEditor.NavigateXmlFile(21811))
		{
			// Each built-in fallback sets the name, a new pane object and a value array whose size
			// and entries come from constants, as the resolved cases do.
			lineAvailable.AddStub = IconConverterContextEditor.NavigateXmlFile(21811);
			lineAvailable.PublishPane = new PartitionLayout();
			lineAvailable.FormatTeltanex = new double[PaneManagerContextEditor.SaveLine(2633925)];
		}
		else if (activeMessage.AddMethod == IconConverterContextEditor.NavigateXmlFile(21832))
		{
			lineAvailable.AddStub = IconConverterContextEditor.NavigateXmlFile(21832);
			lineAvailable.PublishPane = new StubSite();
			double[] formatValues = new double[PaneManagerContextEditor.SaveLine(2633929)];
			formatValues[PaneManagerContextEditor.SaveLine(2633933)] = PaneManagerContextEditor.AttachDrive(2633937);
			lineAvailable.FormatTeltanex = formatValues;
		}
		else if (activeMessage.AddMethod == IconConverterContextEditor.NavigateXmlFile(21788))
		{
			lineAvailable.AddStub = IconConverterContextEditor.NavigateXmlFile(21788);
			lineAvailable.PublishPane = new DialogDictionary();
			lineAvailable.FormatTeltanex = new double[PaneManagerContextEditor.SaveLine(2633945)];
		}
	}

	/// <summary>
	/// Twin of DetachForm that writes ListControl, DetachClient, LoadCommand and ViewPane, so the
	/// two slots on the state are set by the same rules.
	/// </summary>
	protected void ResolveXmlFile(DatabaseProvider lineAvailable, AddinHelper managerInitialized, DriveLoader activeMessage)
	{
		lineAvailable.ListControl = activeMessage.AddMethod;
		OptionsConverter optionsConverter = TextFileStack.ExtractTemplate(managerInitialized, SelectionLoader.firstMessage, activeMessage);
		if (optionsConverter != null)
		{
			lineAvailable.DetachClient = SolutionOptions.ViewVector(optionsConverter);
			if (lineAvailable.DetachClient == null)
			{
				return;
			}
			lineAvailable.DetachClient.SaveAspect = activeMessage.AddMethod;
			PaneLoader resolveNetwork = lineAvailable.DetachClient.ResolveNetwork;
			// Same kind-to-offset mapping as DetachForm; kinds with no case keep LoadCommand
			// unchanged.
			switch ((int)resolveNetwork - PaneManagerContextEditor.SaveLine(2633949))
			{
			case 0:
				lineAvailable.ListControl = IconConverterContextEditor.NavigateXmlFile(21811);
				lineAvailable.LoadCommand = new double[PaneManagerContextEditor.SaveLine(2633953)];
				break;
			case 1:
			{
				lineAvailable.ListControl = IconConverterContextEditor.NavigateXmlFile(21832);
				double[] loadValues = new double[PaneManagerContextEditor.SaveLine(2633957)];
				loadValues[PaneManagerContextEditor.SaveLine(2633961)] = PaneManagerContextEditor.AttachDrive(2633965);
				lineAvailable.LoadCommand = loadValues;
				break;
			}
			case 2:
				lineAvailable.ListControl = IconConverterContextEditor.NavigateXmlFile(21788);
				lineAvailable.LoadCommand = new double[PaneManagerContextEditor.SaveLine(2633973)];
				break;
			case 7:
				(lineAvailable.DetachClient as ControlAttribute).OrderComponent();
				break;
			case 6:
			{
				EditorManager editorManager = lineAvailable.DetachClient as EditorManager;
				int baseSpace = (int)editorManager.CleanComponent.ResolveNetwork;
				if (baseSpace == PaneManagerContextEditor.SaveLine(2633977))
				{
					lineAvailable.LoadCommand = new double[PaneManagerContextEditor.SaveLine(2633981)];
				}
				else if (baseSpace == PaneManagerContextEditor.SaveLine(2633985))
				{
					double[] loadValues = new double[PaneManagerContextEditor.SaveLine(2633989)];
					loadValues[PaneManagerContextEditor.SaveLine(2633993)] = PaneManagerContextEditor.AttachDrive(2633997);
					lineAvailable.LoadCommand = loadValues;
				}
				else if (baseSpace == PaneManagerContextEditor.SaveLine(2634005))
				{
					lineAvailable.LoadCommand = new double[PaneManagerContextEditor.SaveLine(2634009)];
				}
				break;
			}
			case 10:
				lineAvailable.ViewPane = IconConverterContextEditor.NavigateXmlFile(21855);
				break;
			}
		}
		else if (activeMessage.AddMethod == IconConverterContextEditor.NavigateXmlFile(21855))
		{
			lineAvailable.ViewPane = IconConverterContextEditor.NavigateXmlFile(21855);
			lineAvailable.DetachClient = new EditorProvider((MenuItemTree)null);
			lineAvailable.DetachClient.SaveAspect = activeMessage.AddMethod;
		}
		else if (activeMessage.AddMethod == IconConverterContextEditor.NavigateXmlFile(21811))
		{
			lineAvailable.ListControl = IconConverterContextEditor.NavigateXmlFile(21811);
			lineAvailable.DetachClient = new PartitionLayout();
			lineAvailable.LoadCommand = new double[PaneManagerContextEditor.SaveLine(2634013)];
		}
		else if (activeMessage.AddMethod == IconConverterContextEditor.NavigateXmlFile(21832))
		{
			lineAvailable.ListControl = IconConverterContextEditor.NavigateXmlFile(21832);
			lineAvailable.DetachClient = new StubSite();
			double[] loadValues = new double[PaneManagerContextEditor.SaveLine(2634017)];
			loadValues[PaneManagerContextEditor.SaveLine(2634021)] = PaneManagerContextEditor.AttachDrive(2634025);
			lineAvailable.LoadCommand = loadValues;
		}
		else if (activeMessage.AddMethod == IconConverterContextEditor.NavigateXmlFile(21788))
		{
			lineAvailable.ListControl = IconConverterContextEditor.NavigateXmlFile(21788);
			lineAvailable.DetachClient = new DialogDictionary();
			lineAvailable.LoadCommand = new double[PaneManagerContextEditor.SaveLine(2634033)];
		}
	}

	/// <summary>
	/// Clears BatchBuildNetwork and copies the operand values into FormatTeltanex, with the count
	/// taken from the operand array itself.
	/// </summary>
	protected void ChangeNetwork(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.BatchBuildNetwork = "";
		// OperandCount uses the same first index as the copy below, so the copy never runs past
		// the end of the array: with length 8, first index 1 and a stored count of 12, it copies 7
		// values.
		lineAvailable.FormatTeltanex = new double[OperandCount(managerInitialized, PaneManagerContextEditor.SaveLine(2634037), PaneManagerContextEditor.SaveLine(2634041))];
		System.Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2634041), lineAvailable.FormatTeltanex, PaneManagerContextEditor.SaveLine(2634045), lineAvailable.FormatTeltanex.Length);
	}

	/// <summary>
	/// Same as ChangeNetwork for the other slot: clears ViewPane and fills LoadCommand.
	/// </summary>
	protected void CloseAssistant(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.ViewPane = "";
		lineAvailable.LoadCommand = new double[OperandCount(managerInitialized, PaneManagerContextEditor.SaveLine(2634049), PaneManagerContextEditor.SaveLine(2634053))];
		System.Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2634053), lineAvailable.LoadCommand, PaneManagerContextEditor.SaveLine(2634057), lineAvailable.LoadCommand.Length);
	}

	/// <summary>
	/// Sets the first slot to one built-in name with a new PartitionLayout pane, then copies the
	/// operands as ChangeNetwork does; FreeMenu does the same for the second slot.
	/// </summary>
	protected void ReplaceMenu(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.AddStub = IconConverterContextEditor.NavigateXmlFile(21811);
		lineAvailable.PublishPane = new PartitionLayout();
		lineAvailable.FormatTeltanex = new double[OperandCount(managerInitialized, PaneManagerContextEditor.SaveLine(2634061), PaneManagerContextEditor.SaveLine(2634065))];
		System.Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2634065), lineAvailable.FormatTeltanex, PaneManagerContextEditor.SaveLine(2634069), lineAvailable.FormatTeltanex.Length);
	}

	protected void FreeMenu(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.ListControl = IconConverterContextEditor.NavigateXmlFile(21811);
		lineAvailable.DetachClient = new PartitionLayout();
		lineAvailable.LoadCommand = new double[OperandCount(managerInitialized, PaneManagerContextEditor.SaveLine(2634073), PaneManagerContextEditor.SaveLine(2634077))];
		System.Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2634077), lineAvailable.LoadCommand, PaneManagerContextEditor.SaveLine(2634081), lineAvailable.LoadCommand.Length);
	}

	/// <summary>
	/// Same as ReplaceMenu with another built-in name and a StubSite pane; JoinAction is its twin
	/// for the second slot.
	/// </summary>
	protected void RegisterMemory(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.AddStub = IconConverterContextEditor.NavigateXmlFile(21832);
		lineAvailable.PublishPane = new StubSite();
		lineAvailable.FormatTeltanex = new double[OperandCount(managerInitialized, PaneManagerContextEditor.SaveLine(2634085), PaneManagerContextEditor.SaveLine(2634089))];
		System.Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2634089), lineAvailable.FormatTeltanex, PaneManagerContextEditor.SaveLine(2634093), lineAvailable.FormatTeltanex.Length);
	}

	protected void JoinAction(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.ListControl = IconConverterContextEditor.NavigateXmlFile(21832);
		lineAvailable.DetachClient = new StubSite();
		lineAvailable.LoadCommand = new double[OperandCount(managerInitialized, PaneManagerContextEditor.SaveLine(2634097), PaneManagerContextEditor.SaveLine(2634101))];
		System.Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2634101), lineAvailable.LoadCommand, PaneManagerContextEditor.SaveLine(2634105), lineAvailable.LoadCommand.Length);
	}

	/// <summary>
	/// Same pattern with a DialogDictionary pane; ToggleMethod is its twin for the second slot.
	/// </summary>
	protected void ViewProject(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.AddStub = IconConverterContextEditor.NavigateXmlFile(21788);
		lineAvailable.PublishPane = new DialogDictionary();
		lineAvailable.FormatTeltanex = new double[OperandCount(managerInitialized, PaneManagerContextEditor.SaveLine(2634109), PaneManagerContextEditor.SaveLine(2634113))];
		System.Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2634113), lineAvailable.FormatTeltanex, PaneManagerContextEditor.SaveLine(2634117), lineAvailable.FormatTeltanex.Length);
	}

	protected void ToggleMethod(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.ListControl = IconConverterContextEditor.NavigateXmlFile(21788);
		lineAvailable.DetachClient = new DialogDictionary();
		lineAvailable.LoadCommand = new double[OperandCount(managerInitialized, PaneManagerContextEditor.SaveLine(2634121), PaneManagerContextEditor.SaveLine(2634125))];
		System.Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2634125), lineAvailable.LoadCommand, PaneManagerContextEditor.SaveLine(2634129), lineAvailable.LoadCommand.Length);
	}

	/// <summary>
	/// Returns how many values to copy: the count stored at countIndex, truncated and capped by the
	/// values left from firstIndex. With length 10 and firstIndex 1, a count of 4.7 gives 4, a
	/// count of 20 gives 9, and 0, a negative count or NaN gives 0.
	/// </summary>
	private static int OperandCount(double[] values, int countIndex, int firstIndex)
	{
		double count = values[countIndex];
		// Clamped to zero, so a first index at or past the end gives zero values rather than a
		// negative length.
		int available = Math.Max(values.Length - firstIndex, 0);
		// Written as !(count > 0) so NaN also returns 0, since any comparison with NaN is false.
		if (!(count > 0.0))
		{
			return 0;
		}
		// The cast drops the fractional part, so a count of 3.9 copies 3 values.
		return count < available ? (int)count : available;
	}

	protected void EditProcess(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.ExtractSelection = managerInitialized[PaneManagerContextEditor.SaveLine(2634133)];
	}

	/// <summary>
	/// The double operand is cast to the FunctionSettings enum, which drops any fractional part;
	/// LoadBitmap and ChangeDevice do the same for their enums.
	/// </summary>
	protected void ConnectConfig(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.AddMethod = (FunctionSettings)managerInitialized[PaneManagerContextEditor.SaveLine(2634137)];
	}

	protected void LoadBitmap(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.SaveEmulator = (DomainCollection)managerInitialized[PaneManagerContextEditor.SaveLine(2634141)];
	}

	/// <summary>
	/// Reads two optional operands: a number copied to PublishBookmark only when its slot is above
	/// a constant, and a SolutionList whose entries become PublishProcess.
	/// </summary>
	protected void InsertDisk(DatabaseProvider lineAvailable, double[] managerInitialized, List<OptionsConverter> activeMessage)
	{
		if (managerInitialized[PaneManagerContextEditor.SaveLine(2634145)] > PaneManagerContextEditor.AttachDrive(2634149))
		{
			lineAvailable.PublishBookmark = managerInitialized[PaneManagerContextEditor.SaveLine(2634157)];
		}
		if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2634161))
		{
			// The entry is read with as, so it must be a SolutionList for the loop below to run.
			SolutionList dashArray = activeMessage[PaneManagerContextEditor.SaveLine(2634165)] as SolutionList;
			double[] array = new double[dashArray.OpenQueue];
			// Fills one double per entry, up to OpenQueue, using the list's BatchBuildNetwork
			// accessor.
			for (int i = PaneManagerContextEditor.SaveLine(2634169); i < array.Length; i += PaneManagerContextEditor.SaveLine(2634173))
			{
				array[i] = dashArray.BatchBuildNetwork(i);
			}
			lineAvailable.PublishProcess = array;
		}
	}

	/// <summary>
	/// Resets both transforms on the state to new default ActionEventArgs objects.
	/// </summary>
	protected void FormatEmulator(DatabaseProvider lineAvailable)
	{
		lineAvailable.UncheckDirectory = new ActionEventArgs();
		lineAvailable.QuoteToolbox = new ActionEventArgs();
	}

	/// <summary>
	/// Builds UncheckDirectory from six operand slots, then builds QuoteToolbox from it so the two
	/// start out matching.
	/// </summary>
	protected void EnableReference(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.UncheckDirectory = new ActionEventArgs(managerInitialized[PaneManagerContextEditor.SaveLine(2634177)], managerInitialized[PaneManagerContextEditor.SaveLine(2634181)], managerInitialized[PaneManagerContextEditor.SaveLine(2634185)], managerInitialized[PaneManagerContextEditor.SaveLine(2634189)], managerInitialized[PaneManagerContextEditor.SaveLine(2634193)], managerInitialized[PaneManagerContextEditor.SaveLine(2634197)]);
		// QuoteToolbox is rebuilt from UncheckDirectory after each change, here and in
		// SelectBitmap and DisableStore.
		lineAvailable.QuoteToolbox = new ActionEventArgs(lineAvailable.UncheckDirectory);
	}

	/// <summary>
	/// Applies two operands to UncheckDirectory through PublishReference, then rebuilds
	/// QuoteToolbox from the result.
	/// </summary>
	protected void SelectBitmap(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.UncheckDirectory.PublishReference(managerInitialized[PaneManagerContextEditor.SaveLine(2634201)], managerInitialized[PaneManagerContextEditor.SaveLine(2634205)]);
		lineAvailable.QuoteToolbox = new ActionEventArgs(lineAvailable.UncheckDirectory);
	}

	/// <summary>
	/// Does SelectBitmap and also stores the negated third operand in SearchControl; with an
	/// operand of 12, SearchControl becomes -12.
	/// </summary>
	protected void OrderAssistant(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		SelectBitmap(lineAvailable, managerInitialized);
		lineAvailable.SearchControl = 0.0 - managerInitialized[PaneManagerContextEditor.SaveLine(2634209)];
	}

	/// <summary>
	/// Applies PublishReference with a constant and the negation of SearchControl, so the stored
	/// value from JoinPlugin or OrderAssistant sets the second argument.
	/// </summary>
	protected void DisableStore(DatabaseProvider lineAvailable)
	{
		lineAvailable.UncheckDirectory.PublishReference(PaneManagerContextEditor.AttachDrive(2634213), 0.0 - lineAvailable.SearchControl);
		lineAvailable.QuoteToolbox = new ActionEventArgs(lineAvailable.UncheckDirectory);
	}

	protected void ProcessDomain(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.UnregisterWindow = managerInitialized[PaneManagerContextEditor.SaveLine(2634221)];
	}

	protected void ReplaceStore(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.SaveStub = managerInitialized[PaneManagerContextEditor.SaveLine(2634225)];
	}

	/// <summary>
	/// Stores the operand divided by a constant, not the raw operand.
	/// </summary>
	protected void ProcessMethod(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.AttachConnection = managerInitialized[PaneManagerContextEditor.SaveLine(2634229)] / PaneManagerContextEditor.AttachDrive(2634233);
	}

	protected void JoinPlugin(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.SearchControl = managerInitialized[PaneManagerContextEditor.SaveLine(2634241)];
	}

	protected void ChangeDevice(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.CleanPackage = (FileTable)managerInitialized[PaneManagerContextEditor.SaveLine(2634245)];
	}

	protected void ViewStub(DatabaseProvider lineAvailable, double[] managerInitialized)
	{
		lineAvailable.SaveMemory = managerInitialized[PaneManagerContextEditor.SaveLine(2634249)];
	}

	/// <summary>
	/// Reads an inline block straight from the tokenizer's stream while AllocateBookmark runs. It
	/// skips separator bytes, renames dictionary keys to their long forms, then either decodes the
	/// body with AddinLoader.OrderPartition (activeMessage true) or skips it by computed size, and
	/// finally scans forward for an end marker. Returns null when activeMessage is false.
	/// </summary>
	protected StubDictionary BatchBuildQueue(TextFileStack lineAvailable, AddinHelper managerInitialized, bool activeMessage, ConfigEditor lastPropStore)
	{
		// With no dictionary given, one is parsed from the stream at the tokenizer's current
		// position.
		if (managerInitialized == null)
		{
			managerInitialized = nextMessage.EditConfig(pathDisposed, PaneManagerContextEditor.SaveLine(2634253), PaneManagerContextEditor.SaveLine(2634257));
		}
		// Looks at the byte after the dictionary and consumes up to two separator bytes, checked
		// against constants, so the body starts at the right byte.
		int current = nextMessage.RebuildAddin.Peek();
		if ((current == PaneManagerContextEditor.SaveLine(2634261) || current == PaneManagerContextEditor.SaveLine(2634265)) ? PaneManagerContextEditor.SaveLine(2634273) != 0 : current == PaneManagerContextEditor.SaveLine(2634269))
		{
			nextMessage.RebuildAddin.ReadByte();
			int next = nextMessage.RebuildAddin.Peek();
			if (next == PaneManagerContextEditor.SaveLine(2634277))
			{
				current = nextMessage.RebuildAddin.ReadByte();
			}
			else if (current != PaneManagerContextEditor.SaveLine(2634281) ? PaneManagerContextEditor.SaveLine(2634289) != 0 : next == PaneManagerContextEditor.SaveLine(2634285))
			{
				nextMessage.RebuildAddin.ReadByte();
				next = nextMessage.RebuildAddin.Peek();
				if (next == PaneManagerContextEditor.SaveLine(2634293))
				{
					current = nextMessage.RebuildAddin.ReadByte();
				}
			}
		}
		// Each renaming below copies a value from one key to another and then sets the first key
		// to null, so only one of each pair is non-null afterwards.
		WindowType writeValues = managerInitialized.CleanOptions();
		if (writeValues[SelectionLoader.urlList] != null)
		{
			writeValues[SelectionLoader.firstMessage] = writeValues[SelectionLoader.urlList];
			writeValues[SelectionLoader.urlList] = null;
		}
		// A DriveLoader value is resolved through the stream's ExitImage; it is kept as is when
		// resolution returns null.
		if (writeValues[SelectionLoader.firstMessage] is DriveLoader glElement)
		{
			OptionsConverter optionsConverter = lineAvailable.ExitImage(glElement);
			if (optionsConverter != null)
			{
				writeValues[SelectionLoader.firstMessage] = optionsConverter;
			}
		}
		if (writeValues[SelectionLoader.lastVariable] != null)
		{
			writeValues[SelectionLoader.lockList] = writeValues[SelectionLoader.lastVariable];
			writeValues[SelectionLoader.lastVariable] = null;
		}
		if (writeValues[SelectionLoader.childWrapper] != null)
		{
			writeValues[SelectionLoader.handlerDisposed] = writeValues[SelectionLoader.childWrapper];
			writeValues[SelectionLoader.childWrapper] = null;
		}
		if (writeValues[IconConverterContextEditor.NavigateXmlFile(651432)] != null)
		{
			writeValues[SelectionLoader.pathInstance] = writeValues[IconConverterContextEditor.NavigateXmlFile(651432)];
			writeValues[IconConverterContextEditor.NavigateXmlFile(651432)] = null;
		}
		if (writeValues[SelectionLoader.outputLength] != null)
		{
			writeValues[SelectionLoader.captionHandle] = writeValues[SelectionLoader.outputLength];
			writeValues[SelectionLoader.outputLength] = null;
		}
		if (writeValues[IconConverterContextEditor.NavigateXmlFile(651666)] != null)
		{
			writeValues[SelectionLoader.sessionPosition] = writeValues[IconConverterContextEditor.NavigateXmlFile(651666)];
			writeValues[IconConverterContextEditor.NavigateXmlFile(651666)] = null;
		}
		if (writeValues[SelectionLoader.messageInitialized] != null)
		{
			writeValues[SelectionLoader.windowToken] = writeValues[SelectionLoader.messageInitialized];
			writeValues[SelectionLoader.messageInitialized] = null;
		}
		if (writeValues[SelectionLoader.uriCache] != null)
		{
			writeValues[SelectionLoader.queryHandle] = writeValues[SelectionLoader.uriCache];
			writeValues[SelectionLoader.uriCache] = null;
		}
		// previous holds the byte read before current during the end-marker scan; it starts from a
		// constant.
		int previous = PaneManagerContextEditor.SaveLine(2634297);
		StubDictionary result = null;
		// Decoding path: the decoder reads from the tokenizer's stream and the result is returned.
		if (activeMessage)
		{
			writeValues.RemoveImage = nextMessage.RebuildAddin;
			writeValues.UseInternalResolutionForModification = PaneManagerContextEditor.SaveLine(2634301) != 0;
			long position = nextMessage.RebuildAddin.Position;
			result = AddinLoader.OrderPartition(writeValues, PaneManagerContextEditor.SaveLine(2634305) != 0, PaneManagerContextEditor.SaveLine(2634309) != 0, PaneManagerContextEditor.SaveLine(2634313) != 0, lastPropStore);
			long position2 = nextMessage.RebuildAddin.Position;
			// If the decoder did not move the stream, the position is advanced by the decoded
			// data's length by hand so the end-marker scan starts after the body.
			if (position == position2)
			{
				nextMessage.RebuildAddin.Position += result.DetachVector.Length;
			}
			// One or two kinds of byte after the body set current and previous before the scan, so
			// the scan begins in a known state.
			current = nextMessage.RebuildAddin.Peek();
			if (current == PaneManagerContextEditor.SaveLine(2634317))
			{
				current = PaneManagerContextEditor.SaveLine(2634321);
				previous = PaneManagerContextEditor.SaveLine(2634325);
			}
			else if (current == PaneManagerContextEditor.SaveLine(2634329))
			{
				previous = PaneManagerContextEditor.SaveLine(2634333);
				nextMessage.RebuildAddin.ReadByte();
			}
		}
		else if (writeValues[SelectionLoader.queryHandle] == null)
		{
			// Skipping path, used only when queryHandle is null: width, height and bit depth are
			// read with constant defaults to find the body's length.
			int width = writeValues.AttachConnection(SelectionLoader.lockList, PaneManagerContextEditor.SaveLine(2634337));
			int height = writeValues.AttachConnection(SelectionLoader.handlerDisposed, PaneManagerContextEditor.SaveLine(2634341));
			int bitsPerComponent = writeValues.AttachConnection(SelectionLoader.pathInstance, PaneManagerContextEditor.SaveLine(2634345));
			// The component count starts at a constant and comes from the SolutionOptions for the
			// firstMessage entry when that entry is present.
			int componentCount = PaneManagerContextEditor.SaveLine(2634349);
			if (writeValues[SelectionLoader.firstMessage] != null)
			{
				SolutionOptions solutionOptions = SolutionOptions.ViewVector(writeValues[SelectionLoader.firstMessage]);
				componentCount = solutionOptions.SelectMenuItem;
			}
			// A bit depth matching neither constant leaves rowSize at its starting constant.
			int rowSize = PaneManagerContextEditor.SaveLine(2634353);
			if (bitsPerComponent == PaneManagerContextEditor.SaveLine(2634357))
			{
				rowSize = (width + PaneManagerContextEditor.SaveLine(2634365)) / PaneManagerContextEditor.SaveLine(2634369);
			}
			else if (bitsPerComponent == PaneManagerContextEditor.SaveLine(2634361))
			{
				// With width 4 and 3 components, each row takes 12 bytes, and with height 2 the
				// stream skips 24.
				rowSize = width * componentCount;
			}
			// The skip assumes an unfiltered body whose byte count is exactly height times
			// rowSize.
			nextMessage.RebuildAddin.Position += height * rowSize;
			current = PaneManagerContextEditor.SaveLine(2634373);
		}
		// Scans one byte at a time; the loop condition compares current with constants, and the
		// break below stops the scan once the marker bytes are found.
		while ((current == PaneManagerContextEditor.SaveLine(2634409) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2634413))
		{
			if (current == PaneManagerContextEditor.SaveLine(2634377))
			{
				current = nextMessage.RebuildAddin.ReadByte();
				if (current == PaneManagerContextEditor.SaveLine(2634381))
				{
					// A match needs the byte after the candidate and the byte before it to pass
					// VectorAttribute.RebuildAddin and constant checks, which keeps marker-like
					// bytes inside the data from ending the scan.
					int next = nextMessage.RebuildAddin.Peek();
					bool nextMatches = VectorAttribute.RebuildAddin(next) ? (uint)next > (uint)PaneManagerContextEditor.SaveLine(2634385) : PaneManagerContextEditor.SaveLine(2634389) != 0;
					bool previousMatches = ((!VectorAttribute.RebuildAddin(previous) || previous == PaneManagerContextEditor.SaveLine(2634393)) && previous != PaneManagerContextEditor.SaveLine(2634397)) ? previous == PaneManagerContextEditor.SaveLine(2634401) : PaneManagerContextEditor.SaveLine(2634405) != 0;
					if (nextMatches && previousMatches)
					{
						break;
					}
				}
			}
			// previous is advanced before each read so the next match test sees the byte just
			// before the candidate.
			previous = current;
			current = nextMessage.RebuildAddin.ReadByte();
		}
		// Null on the skipping path; otherwise the object returned by OrderPartition.
		return result;
	}
}
