/*
 * Keeps a MemorySerializer made at construction; Process records the script analysis and passes
 * the font to the serializer's JoinLine with null and zero, and returns true every time.
 * TextScriptAnalysis stays null until Process has run.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Win;

namespace MivaFen.Win
{
	internal class AssemblyQueue
	{
		private EmulatorDictionary _textScriptAnalysis;
		private MemorySerializer _textContext;

		internal AssemblyQueue()
		{
			this._textContext = new MemorySerializer();
		}

		internal EmulatorDictionary TextScriptAnalysis
		{
			get { return this._textScriptAnalysis; }
		}

		internal MemorySerializer TextContext
		{
			get { return _textContext; }
		}

		internal bool Process(OtfFont font, EmulatorDictionary scriptAnalysis)
		{
			this._textScriptAnalysis = scriptAnalysis;
			this._textContext.JoinLine(font, null, 0);
			return true;
		}
	}
}
