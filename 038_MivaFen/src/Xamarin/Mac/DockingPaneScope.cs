/*
 * Defines two BookmarkEditor subclasses, each with one shared instance built when the class is
 * first used. Their constructors set queryToken from TreeNodeService.ClearVector and fill idHandle
 * so each entry holds its own index cast to byte; TreeNodeProvider also sets name.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Mac;

internal class DockingPaneScope : BookmarkEditor
{
	static DockingPaneScope pathSet = new DockingPaneScope();

	internal static DockingPaneScope ReplaceBitmap
	{
		get
		{
			return pathSet;
		}
	}

	internal DockingPaneScope()
	{
		queryToken = TreeNodeService.ClearVector( 620148 );

		for ( int
				i = 0; i < idHandle.Length; i++ )
			idHandle[i] = (byte)i;
	}
}

internal class TreeNodeProvider : BookmarkEditor
{
	static TreeNodeProvider pathSet = new TreeNodeProvider();

	internal static TreeNodeProvider ReplaceBitmap
	{
		get
		{
			return pathSet;
		}
	}

	internal TreeNodeProvider()
	{
		queryToken = TreeNodeService.ClearVector( 621176 );

		for ( int
				i = 0; i < idHandle.Length; i++ )
			idHandle[i] = (byte)i;

		name = TreeNodeService.ClearVector( 70421 );
	}
}
