/*
 * Parses one lookup from a stream into an array of subtables and then runs glyphs through them.
 * DeviceScope.ReplaceFile reads the header, and the parser then uses its lookup type in
 * nodeEnabled and its offsets in logCount. Each offset is resolved against the lookup's start
 * position, and the matching subtable parser is chosen from the ActivatorToken codes.
 * ViewSelection and QuoteAspect pass their input through the subtables in array order, and each
 * result feeds the next. GenerateRegistry and DisconnectEmulator answer from the lookup type or
 * from the subtables.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class TemplateScope : DeviceScope
	{
		OptionsQueue[] rootNode;
		internal TemplateScope()
		{

		}
		internal OptionsQueue[] SortControl { get { return rootNode; } set { rootNode = value; } }
		internal static TemplateScope PublishMenuItem(Stream uI16Tracker, int urlDisposed, BookmarkSerializer keywordsMap)
		{
			// Subtable offsets are relative to this start, so it is saved before any reading moves
			// the stream.
			long menuUri = uI16Tracker.Position;
			TemplateScope uI8BeybladeId = new TemplateScope();
			// Checked only for a positive length. For example, start 100 and length 50 against a
			// stream of length 140 gives 150 > 140, so IsValid is false.
			if (urlDisposed > 0)
				uI8BeybladeId.IsValid = menuUri + urlDisposed <= uI16Tracker.Length;
			// This must run before the array is sized, because the loop reads logCount and
			// nodeEnabled afterwards.
			DeviceScope.ReplaceFile(uI8BeybladeId, uI16Tracker);
			// Only the ActivatorToken.variable case sets this value, and it is read only for that
			// case.
			ushort emulatorType = 0;
			uI8BeybladeId.rootNode = new OptionsQueue[uI8BeybladeId.logCount.Length];
			for (int arrowDirection = 0; arrowDirection < uI8BeybladeId.logCount.Length; ++arrowDirection)
			{
				// The returned position goes unused. Each subtable parser reads from the stream's
				// current position, so this seek sets where it starts.
				long loadContent = uI16Tracker.Seek(menuUri + uI8BeybladeId.logCount[arrowDirection], SeekOrigin.Begin);
				switch (uI8BeybladeId.nodeEnabled)
				{
					case ActivatorToken.activeValues:
						uI8BeybladeId.rootNode[arrowDirection] = PageEditor.PublishMenuItem(uI16Tracker);
						break;
					case ActivatorToken.urlDisposed:
						uI8BeybladeId.rootNode[arrowDirection] = RegistryInvoker.PublishMenuItem(uI16Tracker);
						break;
					case ActivatorToken.keywordsMap:
						uI8BeybladeId.rootNode[arrowDirection] = AspectProvider.PublishMenuItem(uI16Tracker);
						break;
					case ActivatorToken.versionSet:
						uI8BeybladeId.rootNode[arrowDirection] = GroupDesigner.PublishMenuItem(uI16Tracker);
						break;
					case ActivatorToken.valuesLength:
						uI8BeybladeId.rootNode[arrowDirection] = DomainManager.PublishMenuItem(uI16Tracker, keywordsMap);
						break;
					case ActivatorToken.nextData:
						uI8BeybladeId.rootNode[arrowDirection] = DeploymentType.PublishMenuItem(uI16Tracker, keywordsMap);
						break;
					case ActivatorToken.variable:
						uI8BeybladeId.rootNode[arrowDirection] = ComponentTree.PublishMenuItem(uI16Tracker, keywordsMap, out emulatorType);
						break;
					case ActivatorToken.handlerInstance:
						throw new NotImplementedException();
				}
				// A variable lookup stores the inner type reported by its subtable, and other
				// lookups store their own type. For example, a variable lookup whose subtable
				// reports 4 gets DisablePage 4.
				uI8BeybladeId.rootNode[arrowDirection].DisablePage = (uI8BeybladeId.nodeEnabled == ActivatorToken.variable) ? emulatorType : uI8BeybladeId.nodeEnabled;
			}
			return uI8BeybladeId;
		}
		internal override bool GenerateRegistry()
		{
			// For a variable lookup, the result depends on what the first subtable reports. An
			// empty subtable array gives false.
			if (nodeEnabled == ActivatorToken.variable)
				return rootNode.Length != 0 && rootNode[0].DisablePage == ActivatorToken.handlerInstance;
			else
				return nodeEnabled == ActivatorToken.handlerInstance;
		}

		/// <summary>
		/// Checks whether glyph is after end of the glyph class progression chain definition.
		/// </summary>
		/// <param name="urlData">Glyph index to examine.</param>
		/// <returns>True if the specified glyph index is after the end of the chain, false otherwise.</returns>
		internal override bool DisconnectEmulator(int urlData)
		{
			bool localeMode = false;
			// Stops at the first subtable that returns true. Returns false when none does or the
			// array is empty.
			for (int uuidUrl = 0; uuidUrl < rootNode.Length; ++uuidUrl)
			{
				localeMode = rootNode[uuidUrl].DisconnectEmulator(urlData);
				if (localeMode)
					break;
			}
			return localeMode;
		}
		/// <summary>
		/// Evaluates input glyph index.
		/// </summary>
		/// <param name="lockStatus">Original glyph index to evaluate.</param>
		/// <returns>Returns evaluated glyph index.</returns>
		internal int ViewSelection(int lockStatus)
		{
			int workerReady = lockStatus;
			// Each subtable receives the previous result. A subtable that keeps the base
			// OptionsQueue behaviour returns -1, and the next subtable receives that -1.
			for (int idAllow = 0; idAllow < rootNode.Length; ++idAllow)
				workerReady = rootNode[idAllow].ViewSelection(workerReady);
			return workerReady;
		}
		/// <summary>
		/// Execute the feature substitution.
		/// </summary>
		/// <param name="scriptName">Original glyph sequence.</param>
		/// <returns>Glyph sequence with applied substitutions.</returns>
		internal ushort[] QuoteAspect(ushort[] scriptName)
		{
			ushort[] resultScope = scriptName;
			// Each subtable transforms the previous output. An empty subtable array returns the
			// input array itself.
			for (int jsonHandler = 0; jsonHandler < rootNode.Length; ++jsonHandler)
				resultScope = rootNode[jsonHandler].QuoteAspect(resultScope);
			return resultScope;
		}
		public override string ToString()
		{
			// This label remains when nodeEnabled matches none of the cases.
			string statusMap = SolutionQueue.TestLine(0x2007D);
			switch (nodeEnabled)
			{
				case ActivatorToken.activeValues:
					statusMap = SolutionQueue.TestLine(0x200A4);
					break;
				case ActivatorToken.urlDisposed:
					statusMap = SolutionQueue.TestLine(0x200B1);
					break;
				case ActivatorToken.keywordsMap:
					statusMap = SolutionQueue.TestLine(0x200C2);
					break;
				case ActivatorToken.versionSet:
					statusMap = SolutionQueue.TestLine(0x200D5);
					break;
				case ActivatorToken.valuesLength:
					statusMap = SolutionQueue.TestLine(0x200E6);
					break;
				case ActivatorToken.nextData:
					statusMap = SolutionQueue.TestLine(0x200F5);
					break;
				case ActivatorToken.variable:
					statusMap = SolutionQueue.TestLine(0x20114);
					break;
				case ActivatorToken.handlerInstance:
					statusMap = SolutionQueue.TestLine(0x2013F);
					break;
			}
			return statusMap;
		}
	}
}
