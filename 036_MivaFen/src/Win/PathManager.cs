/*
 * Reads an optional unsigned value followed by up to two FileEditor records, each parsed with its
 * own flag mask. All of them are read in that order, straight from the current stream position.
 */
using System.Security;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class PathManager : OtfTable
	{
		ushort m_sessionDisposed;
		FileEditor m_nodeMap;
		FileEditor m_variableDisposed;

		public PathManager()
		{
		}

		internal static PathManager RemoveDeployment(System.IO.Stream previousMessage, bool wrapperInitialized,
			short fontCollection,short handlerDisposed)
		{
			PathManager manager = new PathManager();
			// When the flag is false, nothing is read and ConnectOutline stays 0.
			if (wrapperInitialized)
			{
				manager.m_sessionDisposed = GenerateResource(previousMessage, ref manager.isValid);
			}
			// A zero mask skips the record entirely and leaves it null; the next record then
			// starts where this one would have.
			if (fontCollection != 0)
			{
				manager.m_nodeMap = FileEditor.ReplaceDeployment(previousMessage, fontCollection);
			}
			if (handlerDisposed != 0)
			{
				manager.m_variableDisposed = FileEditor.ReplaceDeployment(previousMessage, handlerDisposed);
			}
			return manager;
		}

		internal ushort ConnectOutline
		{
			get { return m_sessionDisposed; }
		}

		internal FileEditor OrderSelection
		{
			get { return m_nodeMap; }
		}

		internal FileEditor AttachDockingPane
		{
			get { return m_variableDisposed; }
		}
	}
}
