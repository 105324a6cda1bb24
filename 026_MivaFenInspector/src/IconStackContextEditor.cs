/*
 * Keeps a large block of per-instance state and moves parts of it between float arrays and typed
 * byte buffers. messageCollection encodes the gk-by-gk matrix in currentCategory and the first gk
 * qa values into growable pathCount slots. It then records both slot numbers in a new lastUrl
 * entry tagged with a sequence value. childVariable later finds an entry by that value, checks its
 * sizes and decodes it back into currentCategory and qa, through static delegate tables indexed by
 * each slot's element type code, with byte widths from elementSizes. lastPropStore merges queued
 * pt chunks into one buffer, managerInitialized copies another instance's state, and lockMap
 * passes fields and component data to ConfigScopeContextEditor.NavigateXmlFile along with a
 * Stream.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal class IconStackContextEditor
	{
		/// <summary>
		/// Allocates pr and fills every element, so the copy loop in managerInitialized can call
		/// into pr elements without null checks; arrays such as qa, pt, pathCount and lastUrl are
		/// not allocated here.
		/// </summary>
		public IconStackContextEditor()
		{
			pr = new ProjectCollectionContextEditor[PaneManagerContextEditor.SaveLine(2729243)];
			for (int i = PaneManagerContextEditor.SaveLine(2729247); i < pr.Length; i += PaneManagerContextEditor.SaveLine(2729251)) pr[i] = new ProjectCollectionContextEditor();
		}
		/// <summary>
		/// Drops the reference to lineHeader and resets reasonPosition to a fixed start value; no
		/// other field changes.
		/// </summary>
		public void lineAvailable()
		{
			lineHeader = null;
			reasonPosition = (uint)PaneManagerContextEditor.SaveLine(2728567);
		}
		/// <summary>
		/// Makes this instance mirror lineAvailable. Scalars are copied by value, pp and pz are
		/// copied into this instance's own arrays, and each pr element copies its counterpart.
		/// Every other array field (pt, pu, pw, qa, lineHeader, nameCount, currentCategory,
		/// currentSyncObject, pathCount, lastUrl) is assigned by reference, so later in-place edits
		/// through either instance show up in both.
		/// </summary>
		public void managerInitialized(IconStackContextEditor lineAvailable)
		{
			pk = lineAvailable.pk;
			pl = lineAvailable.pl;
			pm = lineAvailable.pm;
			pn = lineAvailable.pn;
			po = lineAvailable.po;
			// Buffer.BlockCopy counts bytes, not elements, so the fixed length here must fit
			// within both pp arrays; each instance keeps its own array.
			Buffer.BlockCopy(lineAvailable.pp, PaneManagerContextEditor.SaveLine(2728571), pp, PaneManagerContextEditor.SaveLine(2728575), PaneManagerContextEditor.SaveLine(2728579));
			pq = lineAvailable.pq;
			// Walks a fixed index range rather than pr.Length, so both pr arrays, filled by the
			// constructor, must cover that range.
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2728583); i < (uint)PaneManagerContextEditor.SaveLine(2728591); i += (uint)PaneManagerContextEditor.SaveLine(2728587)) pr[(int)i].lineAvailable(lineAvailable.pr[(int)i]);
			ps = lineAvailable.ps;
			pt = lineAvailable.pt;
			pu = lineAvailable.pu;
			pv = lineAvailable.pv;
			pw = lineAvailable.pw;
			px = lineAvailable.px;
			py = lineAvailable.py;
			Buffer.BlockCopy(lineAvailable.pz, PaneManagerContextEditor.SaveLine(2728595), pz, PaneManagerContextEditor.SaveLine(2728599), PaneManagerContextEditor.SaveLine(2728603));
			qa = lineAvailable.qa;
			firstPath = lineAvailable.firstPath;
			lineHeader = lineAvailable.lineHeader;
			reasonPosition = lineAvailable.reasonPosition;
			nameCount = lineAvailable.nameCount;
			currentCategory = lineAvailable.currentCategory;
			currentSyncObject = lineAvailable.currentSyncObject;
			pathCount = lineAvailable.pathCount;
			windowSet = lineAvailable.windowSet;
			captionCache = lineAvailable.captionCache;
			lastUrl = lineAvailable.lastUrl;
			childContainer = lineAvailable.childContainer;
			keywordsLength = lineAvailable.keywordsLength;
			generatorSet = lineAvailable.generatorSet;
			nextVariable = lineAvailable.nextVariable;
			managerHandle = lineAvailable.managerHandle;
		}
		/// <summary>
		/// Grows pathCount by a fixed step: captionCache is raised first, the first windowSet slots
		/// are carried over by reference and the new tail gets fresh objects. Callers invoke it
		/// when windowSet equals captionCache, so every slot below the new capacity is non-null
		/// afterwards.
		/// </summary>
		public void activeMessage()
		{
			captionCache += (uint)PaneManagerContextEditor.SaveLine(2728607);
			var grown = new TreeNodeFactoryContextEditor[ captionCache];
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2728611); i < windowSet; i += (uint)PaneManagerContextEditor.SaveLine(2728615)) grown[i] = pathCount[i];
			for (uint i = windowSet; i < captionCache; i += (uint)PaneManagerContextEditor.SaveLine(2728619)) grown[i] = new TreeNodeFactoryContextEditor();
			pathCount = grown;
		}
		/// <summary>
		/// Merges the queued pt chunks into one pw buffer a single time. If pw already exists it
		/// only calls a method on lineAvailable and returns; if nextVariable is zero it does
		/// nothing.
		/// </summary>
		public void lastPropStore(VectorTypeContextEditor lineAvailable)
		{
			if (pw != null)
			{
				bool x = lineAvailable.lastPropStore(IconConverterContextEditor.NavigateXmlFile(742074), new object[PaneManagerContextEditor.SaveLine(2728623)]);
				return;
			}
			if (nextVariable == 0) return;
			// First pass: the buffer size is the start value plus every chunk size in pt[0..ps);
			// for example, sizes 5 and 7 add 12 bytes.
			uint length = (uint)PaneManagerContextEditor.SaveLine(2728627);
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2728631); i < ps; i += (uint)PaneManagerContextEditor.SaveLine(2728635)) length += pt[i].managerInitialized;
			pw = new byte[ length];
			py = length;
			length = (uint)PaneManagerContextEditor.SaveLine(2728639);
			// Second pass: each chunk with data is copied at the running offset, then its data is
			// released and its size reset, so the chunk list no longer holds those bytes.
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2728643); i < ps; i += (uint)PaneManagerContextEditor.SaveLine(2728655))
			{
				if (pt[i].lineAvailable != null)
				{
					Buffer.BlockCopy(pt[i].lineAvailable, PaneManagerContextEditor.SaveLine(2728647), pw, (int)( length), (int)( pt[i].managerInitialized));
					length += pt[i].managerInitialized;
					pt[i].lineAvailable = null;
					pt[i].managerInitialized = (uint)PaneManagerContextEditor.SaveLine(2728651);
				}
			}
			// The chunk list is dropped, and pu now refers to the same array as pw, with px
			// matching its length py.
			ps = (uint)PaneManagerContextEditor.SaveLine(2728659);
			pt = null;
			pu = pw;
			pv = PaneManagerContextEditor.SaveLine(2728663);
			px = py;
		}
		/// <summary>
		/// Restores the matrix and component values saved under the entry whose nr equals
		/// managerInitialized. It returns early with a fixed result when no entry matches, when the
		/// entry's stored dimension ns differs from gk, or when either stored block has the wrong
		/// byte size. Otherwise it fills currentCategory and qa and returns the final fixed result.
		/// </summary>
		public bool childVariable(ActivatorServiceContextEditor lineAvailable, uint managerInitialized)
		{
			// entry is reassigned on every iteration, so each recorded entry is tested in turn.
			var entry = lastUrl[PaneManagerContextEditor.SaveLine(2728667)];
			uint index = (uint)PaneManagerContextEditor.SaveLine(2728671);
			for (; index < childContainer; index += (uint)PaneManagerContextEditor.SaveLine(2728675))
			{
				entry = lastUrl[index];
				if (entry.nr == managerInitialized)
				{
					break;
				}
			}
			// index only reaches childContainer when the search ran off the end, so this is the
			// no-match case.
			if (index == childContainer)
			{
				return PaneManagerContextEditor.SaveLine(2728679) != 0;
			}
			if (entry.ns != lineAvailable.gk)
			{
				return PaneManagerContextEditor.SaveLine(2728683) != 0;
			}
			// The matrix block is optional: a null result leaves currentCategory untouched. Its
			// byte size must equal the element width for its type code times gk squared; with a
			// width of 4 and gk of 3 that is 36 bytes, decoding 9 floats into a newly allocated
			// currentCategory.
			var matrixData = entry.lineAvailable();
			if (matrixData != null)
			{
				uint expectedSize = elementSizes[(int)( matrixData.lineAvailable)] * lineAvailable.gk * lineAvailable.gk;
				if (matrixData.childVariable != expectedSize)
				{
					return PaneManagerContextEditor.SaveLine(2728687) != 0;
				}
				uint count = lineAvailable.gk * lineAvailable.gk;
				currentCategory = new float[ count];
				matrixReaders[(int)matrixData.lineAvailable](matrixData.lastPropStore, currentCategory, count);
			}
			// The vector block holds gk values, so with a width of 4 and gk of 3 it must be 12
			// bytes. Each decoded float is truncated to int into qa[index].childAddress (2.7
			// becomes 2), so qa needs at least gk components.
			var vectorData = entry.managerInitialized();
			if (vectorData != null)
			{
				uint expectedSize = elementSizes[(int)vectorData.lineAvailable] * lineAvailable.gk;
				if (vectorData.childVariable != expectedSize)
				{
					return PaneManagerContextEditor.SaveLine(2728691) != 0;
				}
				uint count = lineAvailable.gk;
				float[] values = new float[ count];
				vectorReaders[(int)vectorData.lineAvailable](vectorData.lastPropStore, values, count);
				// index is reused as the component counter, since the search result is no longer
				// needed.
				for (index = (uint)PaneManagerContextEditor.SaveLine(2728695); index < lineAvailable.gk; index += (uint)PaneManagerContextEditor.SaveLine(2728699))
				{
					qa[index].childAddress = (int)( values[index]);
				}
			}
			return PaneManagerContextEditor.SaveLine(2728703) != 0;
		}
		/// <summary>
		/// Saves the current matrix and qa values as a new lastUrl entry that childVariable can
		/// later look up by sequence. It does nothing unless po equals a fixed value. A matrix slot
		/// is written only when currentCategory is non-null, while the vector slot is always
		/// written. Each slot takes the next free pathCount position at windowSet, and the array
		/// grows first when it is full.
		/// </summary>
		public void messageCollection(ActivatorServiceContextEditor lineAvailable)
		{
			if ((int)po != PaneManagerContextEditor.SaveLine(2728707)) return;
			uint sequence = (uint)PaneManagerContextEditor.SaveLine(2728711);
			// matrixSlot keeps this fixed default when no matrix is written, and the entry records
			// that default.
			int matrixSlot = PaneManagerContextEditor.SaveLine(2728715);
			uint count, size;
			if (currentCategory != null)
			{
				if (windowSet == captionCache)
				{
					activeMessage();
				}
				matrixSlot = (int)( windowSet);
				pathCount[matrixSlot].lastPropStore = null;
				pathCount[matrixSlot].activeMessage = sequence;
				// sequence advances once per slot written, so the final value stored in entry.nr
				// depends on whether a matrix slot was used.
				sequence += (uint)PaneManagerContextEditor.SaveLine(2728719);
				pathCount[matrixSlot].managerInitialized = (CommandInvokerContextEditor)PaneManagerContextEditor.SaveLine(2728723);
				pathCount[matrixSlot].lineAvailable = (FunctionOptionsContextEditor)PaneManagerContextEditor.SaveLine(2728727);
				count = lineAvailable.gk * lineAvailable.gk;
				// The slot's old buffer is replaced by one sized count times the element width of
				// the slot's fixed type code, then filled by the writer for that code.
				size = count * elementSizes[(int)pathCount[matrixSlot].lineAvailable];
				pathCount[matrixSlot].lastPropStore = new byte[ size];
				writers[(int)pathCount[matrixSlot].lineAvailable](currentCategory, pathCount[matrixSlot].lastPropStore, count);
				pathCount[matrixSlot].childVariable = size;
				windowSet += (uint)PaneManagerContextEditor.SaveLine(2728731);
			}
			int vectorSlot = PaneManagerContextEditor.SaveLine(2728735);
			// A second capacity check is needed because the matrix slot may have just taken the
			// last free position.
			if (windowSet == captionCache)
			{
				activeMessage();
				vectorSlot = (int)( windowSet);
				if (matrixSlot >= PaneManagerContextEditor.SaveLine(2728739)) matrixSlot = vectorSlot - PaneManagerContextEditor.SaveLine(2728743);
			}
			// Whatever the branch above set, the vector slot is the current windowSet position.
			vectorSlot = (int)( windowSet);
			pathCount[vectorSlot].lastPropStore = null;
			pathCount[vectorSlot].activeMessage = sequence;
			sequence += (uint)PaneManagerContextEditor.SaveLine(2728747);
			pathCount[vectorSlot].managerInitialized = (CommandInvokerContextEditor)PaneManagerContextEditor.SaveLine(2728751);
			pathCount[vectorSlot].lineAvailable = (FunctionOptionsContextEditor)PaneManagerContextEditor.SaveLine(2728755);
			count = lineAvailable.gk;
			size = count * elementSizes[(int)pathCount[vectorSlot].lineAvailable];
			pathCount[vectorSlot].lastPropStore = new byte[ size];
			// qa childAddress values are widened to float before encoding; childVariable truncates
			// them back to int on restore.
			float[] values = new float[ count];
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2728759); i < count; i += (uint)PaneManagerContextEditor.SaveLine(2728763))
			{
				var component = qa[i];
				values[i] = component.childAddress;
			}
			writers[(int)pathCount[vectorSlot].lineAvailable](values, pathCount[vectorSlot].lastPropStore, count);
			pathCount[vectorSlot].childVariable = size;
			windowSet += (uint)PaneManagerContextEditor.SaveLine(2728767);
			// lastUrl grows by a fixed step when full, copying old entries by reference and
			// creating new ones for the tail, so lastUrl[childContainer] below is never null.
			if (childContainer == keywordsLength)
			{
				uint oldLength = keywordsLength;
				keywordsLength += (uint)PaneManagerContextEditor.SaveLine(2728771);
				var grown = new PathStackContextEditor[ keywordsLength];
				for (uint i = (uint)PaneManagerContextEditor.SaveLine(2728775); i < oldLength; i += (uint)PaneManagerContextEditor.SaveLine(2728779)) grown[i] = lastUrl[i];
				for (uint i = oldLength; i < keywordsLength; i += (uint)PaneManagerContextEditor.SaveLine(2728783)) grown[i] = new PathStackContextEditor();
				lastUrl = grown;
			}
			// The existing entry object is filled in place. It records this instance twice, both
			// slot indices, the dimension gk in ns and the sequence value in nr, which
			// childVariable matches against its argument.
			var entry = lastUrl[childContainer];
			entry.activeMessage = this;
			entry.lastPropStore = matrixSlot;
			entry.activeManager = (uint)PaneManagerContextEditor.SaveLine(2728787);
			entry.ns = lineAvailable.gk;
			entry.nr = sequence;
			entry.childVariable = this;
			entry.messageCollection = vectorSlot;
			childContainer += (uint)PaneManagerContextEditor.SaveLine(2728795);
		}
		/// <summary>
		/// Offsets firstPath by a fixed amount and scales it in int arithmetic, then casts through
		/// uint. A negative product therefore wraps to a large value before becoming float; for
		/// example, -1 becomes about 4.29e9.
		/// </summary>
		public static float activeManager(IconStackContextEditor lineAvailable) => (float)(uint)(((int)lineAvailable.firstPath - PaneManagerContextEditor.SaveLine(2728799)) * PaneManagerContextEditor.SaveLine(2728803));
		/// <summary>
		/// Ignores its argument and returns the value ReplaceComponent gives for a fixed key.
		/// </summary>
		public static float addressAvailable(IconStackContextEditor lineAvailable) => PaneManagerContextEditor.ReplaceComponent(2728807);
		/// <summary>
		/// Sends an opening record, then pk, pl, pm and po, then one group per component in
		/// qa[0..lineAvailable), then a closing record. Each goes through
		/// ConfigScopeContextEditor.NavigateXmlFile with managerInitialized as the stream and a
		/// format string from IconConverterContextEditor.NavigateXmlFile. lineAvailable must not
		/// exceed the length of qa.
		/// </summary>
		public void lockMap(int lineAvailable, Stream managerInitialized)
		{
			ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742163), new object[PaneManagerContextEditor.SaveLine(2728811)]);
			object[] args = new object[PaneManagerContextEditor.SaveLine(2728815)];
			// Fields that can be zero get an extra leading argument: an empty string when zero,
			// otherwise a looked-up string; the same rule applies to pl, ob and childVariable
			// below.
			args[PaneManagerContextEditor.SaveLine(2728819)] = pk == 0 ? "" : IconConverterContextEditor.NavigateXmlFile(718768);
			args[PaneManagerContextEditor.SaveLine(2728823)] = pk;
			ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742200), args);
			args = new object[PaneManagerContextEditor.SaveLine(2728827)];
			args[PaneManagerContextEditor.SaveLine(2728831)] = pl == 0 ? "" : IconConverterContextEditor.NavigateXmlFile(718768);
			args[PaneManagerContextEditor.SaveLine(2728835)] = (int)( pl);
			ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742235), args);
			args = new object[PaneManagerContextEditor.SaveLine(2728839)];
			args[PaneManagerContextEditor.SaveLine(2728843)] = pm;
			ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742268), args);
			args = new object[PaneManagerContextEditor.SaveLine(2728847)];
			args[PaneManagerContextEditor.SaveLine(2728851)] = po;
			ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742303), args);
			for (int i = PaneManagerContextEditor.SaveLine(2728855); i < lineAvailable; i += PaneManagerContextEditor.SaveLine(2729023))
			{
				var component = qa[i];
				args = new object[PaneManagerContextEditor.SaveLine(2728859)];
				args[PaneManagerContextEditor.SaveLine(2728863)] = i;
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742330), args);
				args = new object[PaneManagerContextEditor.SaveLine(2728867)];
				args[PaneManagerContextEditor.SaveLine(2728871)] = component.ob == 0 ? "" : IconConverterContextEditor.NavigateXmlFile(718768);
				args[PaneManagerContextEditor.SaveLine(2728875)] = component.ob;
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742361), args);
				args = new object[PaneManagerContextEditor.SaveLine(2728879)];
				args[PaneManagerContextEditor.SaveLine(2728883)] = component.managerInitialized;
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742398), args);
				args = new object[PaneManagerContextEditor.SaveLine(2728887)];
				args[PaneManagerContextEditor.SaveLine(2728891)] = component.activeMessage;
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742445), args);
				args = new object[PaneManagerContextEditor.SaveLine(2728895)];
				args[PaneManagerContextEditor.SaveLine(2728899)] = component.lastPropStore;
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742478), args);
				args = new object[PaneManagerContextEditor.SaveLine(2728903)];
				args[PaneManagerContextEditor.SaveLine(2728907)] = component.childVariable == 0 ? "" : IconConverterContextEditor.NavigateXmlFile(718768);
				args[PaneManagerContextEditor.SaveLine(2728911)] = component.childVariable;
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742511), args);
				args = new object[PaneManagerContextEditor.SaveLine(2728915)];
				args[PaneManagerContextEditor.SaveLine(2728919)] = component.messageCollection;
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742554), args);
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742585), new object[PaneManagerContextEditor.SaveLine(2728923)]);
				// Lists currentName[j] and categoryEnabled[j] pairs, so both arrays need at least
				// managerInitialized entries.
				for (uint j = (uint)PaneManagerContextEditor.SaveLine(2728927); j < component.managerInitialized; j += (uint)PaneManagerContextEditor.SaveLine(2728943))
				{
					args = new object[PaneManagerContextEditor.SaveLine(2728931)];
					args[PaneManagerContextEditor.SaveLine(2728935)] = component.currentName[j];
					args[PaneManagerContextEditor.SaveLine(2728939)] = component.categoryEnabled[j];
					ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742632), args);
				}
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(31324), new object[PaneManagerContextEditor.SaveLine(2728947)]);
				args = new object[PaneManagerContextEditor.SaveLine(2728951)];
				args[PaneManagerContextEditor.SaveLine(2728955)] = component.activeManager;
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742653), args);
				args = new object[PaneManagerContextEditor.SaveLine(2728959)];
				args[PaneManagerContextEditor.SaveLine(2728963)] = component.lockMap;
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742684), args);
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742719), new object[PaneManagerContextEditor.SaveLine(2728967)]);
				// The pair count is a fixed number when activeManager equals a fixed code;
				// otherwise it is derived linearly from the component's managerInitialized.
				// addressAvailable must hold at least that many entries.
				int pairCount = (int)component.activeManager == PaneManagerContextEditor.SaveLine(2728971) ? PaneManagerContextEditor.SaveLine(2728983) : (int)( component.managerInitialized) * PaneManagerContextEditor.SaveLine(2728975) - PaneManagerContextEditor.SaveLine(2728979);
				for (int k = PaneManagerContextEditor.SaveLine(2728987); k < pairCount; k += PaneManagerContextEditor.SaveLine(2729003))
				{
					args = new object[PaneManagerContextEditor.SaveLine(2728991)];
					args[PaneManagerContextEditor.SaveLine(2728995)] = component.addressAvailable[k].managerInitialized;
					args[PaneManagerContextEditor.SaveLine(2728999)] = component.addressAvailable[k].lineAvailable;
					// Reuses the format entry of the first pair list, and both lists are closed
					// with the same record.
					ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742632), args);
				}
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(31324), new object[PaneManagerContextEditor.SaveLine(2729007)]);
				args = new object[PaneManagerContextEditor.SaveLine(2729011)];
				args[PaneManagerContextEditor.SaveLine(2729015)] = component.rootUri;
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742760), args);
				ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(742795), new object[PaneManagerContextEditor.SaveLine(2729019)]);
			}
			ConfigScopeContextEditor.NavigateXmlFile(managerInitialized, IconConverterContextEditor.NavigateXmlFile(733223), new object[PaneManagerContextEditor.SaveLine(2729027)]);
		}

		/// <summary>
		/// Decoder shape: reads activeMessage elements from the byte array into the float array.
		/// </summary>
		private delegate void FileLoaderContextEditor(byte[] lineAvailable, float[] managerInitialized, uint activeMessage);
		/// <summary>
		/// Encoder shape: writes activeMessage floats into the byte array.
		/// </summary>
		private delegate void LineStreamContextEditor(float[] lineAvailable, byte[] managerInitialized, uint activeMessage);

		/// <summary>
		/// Reads each element through AddinTreeContextEditor.childVariable at an offset advancing
		/// by a fixed stride; integers above 16777216 can lose precision as float, so 16777217
		/// becomes 16777216.
		/// </summary>
		private static void rootUri(byte[] lineAvailable, float[] managerInitialized, uint activeMessage)
		{
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729031), offset = (uint)PaneManagerContextEditor.SaveLine(2729035); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729043))
			{
				uint value = AddinTreeContextEditor.childVariable(lineAvailable, (int)( offset));
				offset += (uint)PaneManagerContextEditor.SaveLine(2729039);
				managerInitialized[i] = (float)( value);
			}
		}
		/// <summary>
		/// Same loop as rootUri, but reads through AddinTreeContextEditor.lastPropStore.
		/// </summary>
		private static void currentName(byte[] lineAvailable, float[] managerInitialized, uint activeMessage)
		{
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729047), offset = (uint)PaneManagerContextEditor.SaveLine(2729051); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729059))
			{
				uint value = AddinTreeContextEditor.lastPropStore(lineAvailable, (int)( offset));
				offset += (uint)PaneManagerContextEditor.SaveLine(2729055);
				managerInitialized[i] = (float)( value);
			}
		}
		/// <summary>
		/// Reads floats directly through an out parameter, so no conversion is applied.
		/// </summary>
		private static void categoryEnabled(byte[] lineAvailable, float[] managerInitialized, uint activeMessage)
		{
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729063), offset = (uint)PaneManagerContextEditor.SaveLine(2729067); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729075))
			{
				float value;
				AddinTreeContextEditor.addressAvailable(lineAvailable, (int)( offset), out value);
				offset += (uint)PaneManagerContextEditor.SaveLine(2729071);
				managerInitialized[i] = value;
			}
		}
		/// <summary>
		/// Reads doubles and narrows each to float, rounding away the extra precision.
		/// </summary>
		private static void childAddress(byte[] lineAvailable, float[] managerInitialized, uint activeMessage)
		{
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729079), offset = (uint)PaneManagerContextEditor.SaveLine(2729083); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729091))
			{
				double value;
				AddinTreeContextEditor.activeManager(lineAvailable, (int)( offset), out value);
				offset += (uint)PaneManagerContextEditor.SaveLine(2729087);
				managerInitialized[i] = (float)( value);
			}
		}
		/// <summary>
		/// Same steps as rootUri; this copy sits in the vector table.
		/// </summary>
		private static void logHeader(byte[] lineAvailable, float[] managerInitialized, uint activeMessage)
		{
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729095), offset = (uint)PaneManagerContextEditor.SaveLine(2729099); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729107))
			{
				uint value = AddinTreeContextEditor.childVariable(lineAvailable, (int)( offset));
				offset += (uint)PaneManagerContextEditor.SaveLine(2729103);
				managerInitialized[i] = (float)( value);
			}
		}
		/// <summary>
		/// Same steps as currentName, for the vector table.
		/// </summary>
		private static void sessionEnabled(byte[] lineAvailable, float[] managerInitialized, uint activeMessage)
		{
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729111), offset = (uint)PaneManagerContextEditor.SaveLine(2729115); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729123))
			{
				uint value = AddinTreeContextEditor.lastPropStore(lineAvailable, (int)( offset));
				offset += (uint)PaneManagerContextEditor.SaveLine(2729119);
				managerInitialized[i] = (float)( value);
			}
		}
		/// <summary>
		/// Same steps as categoryEnabled, for the vector table.
		/// </summary>
		private static void dataHeader(byte[] lineAvailable, float[] managerInitialized, uint activeMessage)
		{
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729127), offset = (uint)PaneManagerContextEditor.SaveLine(2729131); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729139))
			{
				float value;
				AddinTreeContextEditor.addressAvailable(lineAvailable, (int)( offset), out value);
				offset += (uint)PaneManagerContextEditor.SaveLine(2729135);
				managerInitialized[i] = value;
			}
		}
		/// <summary>
		/// Same steps as childAddress, for the vector table.
		/// </summary>
		private static void categorySet(byte[] lineAvailable, float[] managerInitialized, uint activeMessage)
		{
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729143), offset = (uint)PaneManagerContextEditor.SaveLine(2729147); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729155))
			{
				double value;
				AddinTreeContextEditor.activeManager(lineAvailable, (int)( offset), out value);
				offset += (uint)PaneManagerContextEditor.SaveLine(2729151);
				managerInitialized[i] = (float)( value);
			}
		}
		/// <summary>
		/// Truncates each float toward zero to uint, so 2.9 becomes 2, and writes it at an offset
		/// advancing by a fixed stride, passing a fixed extra argument to the write helper.
		/// </summary>
		private static void nextWrapper(float[] lineAvailable, byte[] managerInitialized, uint activeMessage)
		{
			int offset = PaneManagerContextEditor.SaveLine(2729159);
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729163); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729175))
			{
				uint value = (uint)( lineAvailable[i]);
				AddinTreeContextEditor.managerInitialized(managerInitialized, offset, value, (uint)PaneManagerContextEditor.SaveLine(2729167));
				offset += PaneManagerContextEditor.SaveLine(2729171);
			}
		}
		/// <summary>
		/// Same steps as nextWrapper, with its own fixed extra argument and stride.
		/// </summary>
		private static void managerEnabled(float[] lineAvailable, byte[] managerInitialized, uint activeMessage)
		{
			int offset = PaneManagerContextEditor.SaveLine(2729179);
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729183); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729195))
			{
				uint value = (uint)( lineAvailable[i]);
				AddinTreeContextEditor.managerInitialized(managerInitialized, offset, value, (uint)PaneManagerContextEditor.SaveLine(2729187));
				offset += PaneManagerContextEditor.SaveLine(2729191);
			}
		}
		/// <summary>
		/// Writes each float unchanged through AddinTreeContextEditor.lockMap.
		/// </summary>
		private static void idAvailable(float[] lineAvailable, byte[] managerInitialized, uint activeMessage)
		{
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729199), offset = (uint)PaneManagerContextEditor.SaveLine(2729203); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729211))
			{
				float value = lineAvailable[i];
				AddinTreeContextEditor.lockMap(managerInitialized, (int)( offset), value);
				offset += (uint)PaneManagerContextEditor.SaveLine(2729207);
			}
		}
		/// <summary>
		/// Widens each float to double before writing, so no value is lost.
		/// </summary>
		private static void rootWindow(float[] lineAvailable, byte[] managerInitialized, uint activeMessage)
		{
			for (uint i = (uint)PaneManagerContextEditor.SaveLine(2729215), offset = (uint)PaneManagerContextEditor.SaveLine(2729219); i < activeMessage; i += (uint)PaneManagerContextEditor.SaveLine(2729227))
			{
				double value = lineAvailable[i];
				AddinTreeContextEditor.messageCollection(managerInitialized, (int)( offset), value);
				offset += (uint)PaneManagerContextEditor.SaveLine(2729223);
			}
		}

		/// <summary>
		/// pl starts from a fixed code cast to the enum; lockMap passes it as int.
		/// </summary>
		public BitmapScopeContextEditor pl = (BitmapScopeContextEditor)PaneManagerContextEditor.SaveLine(2729231);
		public uint pk;
		/// <summary>
		/// pp and pz get fixed lengths here and are never replaced by this class's methods;
		/// managerInitialized copies into them.
		/// </summary>
		public float[] pp = new float[PaneManagerContextEditor.SaveLine(2729235)];
		public uint pm;
		public uint pn;
		public uint po;
		public uint pq;
		public ProjectCollectionContextEditor[] pr;
		/// <summary>
		/// ps counts the queued chunks in pt; lastPropStore consumes both and resets them.
		/// </summary>
		public uint ps;
		public SelectionHelperContextEditor[] pt;
		public byte[] pu;
		public int pv;
		/// <summary>
		/// pw is the merged buffer from lastPropStore and py its byte length; once pw is set, later
		/// lastPropStore calls skip merging.
		/// </summary>
		public byte[] pw;
		public uint px;
		public uint py;
		public float[] pz = new float[PaneManagerContextEditor.SaveLine(2729239)];
		/// <summary>
		/// qa components carry the values saved and restored per gk index and the fields that
		/// lockMap lists.
		/// </summary>
		public ComponentDictionaryContextEditor[] qa;
		public int sessionDisposed;
		public uint firstPath;
		public byte[] lineHeader;
		public uint reasonPosition;
		public double[] nameCount;
		/// <summary>
		/// currentCategory holds the gk-by-gk matrix; messageCollection encodes it when non-null
		/// and childVariable replaces it on restore.
		/// </summary>
		public float[] currentCategory;
		public float[] currentSyncObject;
		public const uint lastSyncObject = 10;
		/// <summary>
		/// pathCount holds encoded slots: windowSet is the number in use and captionCache the
		/// capacity, and activeMessage grows it.
		/// </summary>
		public TreeNodeFactoryContextEditor[] pathCount;
		public uint windowSet;
		public uint captionCache;
		/// <summary>
		/// lastUrl holds saved entries: childContainer counts the entries in use and keywordsLength
		/// is the capacity.
		/// </summary>
		public PathStackContextEditor[] lastUrl;
		public uint childContainer;
		public uint keywordsLength;
		public uint generatorSet;
		public uint nextVariable;
		public uint managerHandle;
		public const uint variableAvailable = 10;
		/// <summary>
		/// elementSizes gives the byte width per element type code; the three delegate tables are
		/// indexed by the same code, so each table must cover every code stored in a slot.
		/// </summary>
		private static uint[] elementSizes;
		private static IconStackContextEditor.FileLoaderContextEditor[] matrixReaders;
		private static IconStackContextEditor.FileLoaderContextEditor[] vectorReaders;
		private static IconStackContextEditor.LineStreamContextEditor[] writers;
		/// <summary>
		/// Runs once before the type is first used, so the tables are ready before any encode or
		/// decode. The sizes come from a table filled by ToggleDatabase, and each delegate table is
		/// sized and filled at fixed positions.
		/// </summary>
		static IconStackContextEditor()
		{
			var sizes = new uint[PaneManagerContextEditor.SaveLine(2729255)];
			PaneManagerContextEditor.ToggleDatabase(sizes, 2729259);
			elementSizes = sizes;
			var readers = new IconStackContextEditor.FileLoaderContextEditor[PaneManagerContextEditor.SaveLine(2729276)];
			readers[PaneManagerContextEditor.SaveLine(2729280)] = rootUri;
			readers[PaneManagerContextEditor.SaveLine(2729284)] = currentName;
			readers[PaneManagerContextEditor.SaveLine(2729288)] = categoryEnabled;
			readers[PaneManagerContextEditor.SaveLine(2729292)] = childAddress;
			matrixReaders = readers;
			readers = new IconStackContextEditor.FileLoaderContextEditor[PaneManagerContextEditor.SaveLine(2729296)];
			readers[PaneManagerContextEditor.SaveLine(2729300)] = logHeader;
			readers[PaneManagerContextEditor.SaveLine(2729304)] = sessionEnabled;
			readers[PaneManagerContextEditor.SaveLine(2729308)] = dataHeader;
			readers[PaneManagerContextEditor.SaveLine(2729312)] = categorySet;
			vectorReaders = readers;
			var encoders = new IconStackContextEditor.LineStreamContextEditor[PaneManagerContextEditor.SaveLine(2729316)];
			encoders[PaneManagerContextEditor.SaveLine(2729320)] = nextWrapper;
			encoders[PaneManagerContextEditor.SaveLine(2729324)] = managerEnabled;
			encoders[PaneManagerContextEditor.SaveLine(2729328)] = idAvailable;
			encoders[PaneManagerContextEditor.SaveLine(2729332)] = rootWindow;
			writers = encoders;
		}
	}
}
