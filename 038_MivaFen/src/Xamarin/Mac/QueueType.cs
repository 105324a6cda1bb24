using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac;

internal class QueueType : PdfCosDictionaryContainer
{
	internal QueueType(){}

	internal QueueType( PdfCosDictionary activeOptions ) : base( activeOptions )
	{
	}

	/// <summary>
	/// Depth-first walk collecting each reachable container once per pass; ProcessObject marks
	/// visited ones so shared or cyclic references are not added twice.
	/// </summary>
	internal LinkedList<ProcessContext> DisconnectWindow( ServerToken activeOptions )
	{
		var stackI = new Stack<PdfCosObject>();
		stackI.Push( this );

		var tree = new LinkedList<ProcessContext>();

		while ( stackI.Count > 0 )
		{
			var tokenMeta = stackI.Pop();

			// A dictionary container already claimed for this pass id is skipped together with its
			// children.
			if ( tokenMeta.Type == PdfCosObjectType.Cos &&
				( tokenMeta as PdfCosDictionaryContainer ).CheckActivator( activeOptions.NavigateGroup ) )
				continue;

			switch ( tokenMeta.Type )
			{
				case PdfCosObjectType.Dictionary:
					foreach ( var item in ( tokenMeta as PdfCosDictionary ).PublishBitmap )
					{
						tokenMeta = item.Value;

						switch ( tokenMeta.Type )
						{
							case PdfCosObjectType.Array:
							case PdfCosObjectType.CosContainer:
							case PdfCosObjectType.Cos:
							case PdfCosObjectType.Dictionary:
								stackI.Push( tokenMeta );
								break;
						}
					}
					break;

				case PdfCosObjectType.Cos:

					var byteMetaHandle = tokenMeta as PdfCosDictionaryContainer;

					if ( byteMetaHandle.ProcessObject( activeOptions ) )
					{
						var nAllList = tree.AddLast( byteMetaHandle );

						foreach ( var item in byteMetaHandle.PublishBitmap )
						{
							tokenMeta = item.Value;

							switch ( tokenMeta.Type )
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Cos:
								case PdfCosObjectType.Dictionary:
									stackI.Push( tokenMeta );
									break;
							}
						}
					}
					break;

				case PdfCosObjectType.CosContainer:
					// Containers are collected but their wrapped objects are not walked here.
					var byteMeta = tokenMeta as Assembly;

					if ( byteMeta.ProcessObject( activeOptions ) )
					{
						tree.AddLast( byteMeta );
					}
					break;

				case PdfCosObjectType.Array:
					var byteMetaU = tokenMeta as PdfCosArrayContainer;

					// Only array containers are collected; plain arrays are still walked for their
					// children.
					if ( byteMetaU != null )
					{
						if ( byteMetaU.ProcessObject( activeOptions ) )
						{
							var nPoint = tree.AddLast( byteMetaU );
						}
					}

					var nameKey = tokenMeta as PdfCosArray;

					for ( int
							i = 0; i < nameKey.Length; i++ )
					{
						tokenMeta = nameKey[i];

						switch ( tokenMeta.Type )
						{
							case PdfCosObjectType.Array:
							case PdfCosObjectType.CosContainer:
							case PdfCosObjectType.Cos:
							case PdfCosObjectType.Dictionary:
								stackI.Push( tokenMeta );
								break;
						}
					}
					break;
			}
		}

		return tree;
	}

	internal Dictionary<ProcessContext, bool> DisconnectWindow()
	{
		return DisconnectWindow( (PdfCosObject)this );
	}

	/// <summary>
	/// Static walk without pass ids; the map itself is the visited set, so each container appears
	/// once even in cycles.
	/// </summary>
	internal static Dictionary<ProcessContext, bool> DisconnectWindow( PdfCosObject activeOptions )
	{
		var stackI = new Stack<PdfCosObject>();
		stackI.Push( activeOptions);

		var nMap = new Dictionary<ProcessContext, bool>( );

		while ( stackI.Count > 0 )
		{
			var tokenMeta = stackI.Pop();

			switch ( tokenMeta.Type )
			{
				case PdfCosObjectType.Dictionary:
					var ascii = tokenMeta as PdfCosDictionary;
					var setI = ascii.Keys;

					for ( int
							i = 0; i < setI.Length; i++ )
					{
						tokenMeta = ascii[setI[i]];

						switch ( tokenMeta.Type )
						{
							case PdfCosObjectType.Array:
							case PdfCosObjectType.CosContainer:
							case PdfCosObjectType.Dictionary:
								stackI.Push( tokenMeta );
								break;

							case PdfCosObjectType.Cos:
								// Skip pushing containers already in the map to avoid revisiting
								// shared objects.
								if ( !nMap.ContainsKey( tokenMeta as PdfCosDictionaryContainer ) )
									stackI.Push( tokenMeta );
								break;
						}
					}
					break;

				case PdfCosObjectType.Cos:
					var hashi = tokenMeta as PdfCosDictionaryContainer;

					if ( !nMap.ContainsKey( hashi ) )
					{
						nMap[hashi] = true;

						var setII = hashi.Keys;

						for ( int
								i = 0; i < setII.Length; i++ )
						{
							tokenMeta = hashi[setII[i]];

							switch ( tokenMeta.Type )
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Dictionary:
									stackI.Push( tokenMeta );
									break;

								case PdfCosObjectType.Cos:
									if ( !nMap.ContainsKey( tokenMeta as PdfCosDictionaryContainer ) )
										stackI.Push( tokenMeta );
									break;
							}
						}
					}
					break;

				case PdfCosObjectType.CosContainer:
					var hash = tokenMeta as Assembly;

					if ( !nMap.ContainsKey( hash ) )
					{
						nMap[hash] = true;
					}
					break;

				case PdfCosObjectType.Array:
					var thisPointer = true;

					var byteMetaU = tokenMeta as PdfCosArrayContainer;
					if ( byteMetaU != null )
					{
						if ( !nMap.ContainsKey( byteMetaU ) )
						{
							nMap[byteMetaU] = true;
						}
						else
						{
							// An array container seen before is not re-walked, which stops cycles
							// through arrays.
							thisPointer = false;
						}
					}

					if ( thisPointer )
					{
						var position = tokenMeta as PdfCosArray;

						for ( int
								i = 0; i < position.Length; i++ )
						{
							tokenMeta = position[i];

							switch ( tokenMeta.Type )
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Dictionary:
									stackI.Push( tokenMeta );
									break;

								case PdfCosObjectType.Cos:
									if ( !nMap.ContainsKey( tokenMeta as PdfCosDictionaryContainer ) )
										stackI.Push( tokenMeta );
									break;
							}
						}
					}
					break;
			}
		}

		return nMap;
	}


	internal Dictionary<ProcessContext, bool> NavigateImage( PdfCosDictionary activeOptions )
	{
		var stackI = new Stack<PdfCosObject>();
		stackI.Push( activeOptions );
		// The page's Type entry is removed for the walk and restored at the end; an exception in
		// between leaves it removed.
		activeOptions[PdfNames.Type] = null;

		var nMap = new Dictionary<ProcessContext, bool>( );

		while ( stackI.Count > 0 )
		{
			var tokenMeta = stackI.Pop();

			switch ( tokenMeta.Type )
			{
				case PdfCosObjectType.Dictionary:
					var ascii = tokenMeta as PdfCosDictionary;
					var setI = ascii.Keys;

					for ( int
							i = 0; i < setI.Length; i++ )
					{
						tokenMeta = ascii[setI[i]];

						switch ( tokenMeta.Type )
						{
							case PdfCosObjectType.Array:
							case PdfCosObjectType.CosContainer:
							case PdfCosObjectType.Dictionary:
								stackI.Push( tokenMeta );
								break;

							case PdfCosObjectType.Cos:
								if ( !nMap.ContainsKey( tokenMeta as PdfCosDictionaryContainer ) )
									stackI.Push( tokenMeta );
								break;
						}
					}
					break;

				case PdfCosObjectType.Cos:
					var hashi = tokenMeta as PdfCosDictionaryContainer;
					string getI = hashi.SaveTeltanex( TreeNodeService.ClearVector( 24463 ),"" );
					// Dictionary containers whose type matches either of these two values are
					// neither collected nor walked.
					if ( getI == TreeNodeService.ClearVector( 455377 ) )
					{
						continue;
					}
					if ( getI == TreeNodeService.ClearVector( 455430 ) )
						continue;

					if ( !nMap.ContainsKey( hashi ) )
					{
						nMap[hashi] = true;

						var setII = hashi.Keys;

						for ( int
								i = 0; i < setII.Length; i++ )
						{
							tokenMeta = hashi[setII[i]];

							switch ( tokenMeta.Type )
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Dictionary:
									stackI.Push( tokenMeta );
									break;

								case PdfCosObjectType.Cos:
									if ( !nMap.ContainsKey( tokenMeta as PdfCosDictionaryContainer ) )
										stackI.Push( tokenMeta );
									break;
							}
						}
					}
					break;

				case PdfCosObjectType.CosContainer:
					var hash = tokenMeta as Assembly;

					if ( !nMap.ContainsKey( hash ) )
					{
						nMap[hash] = true;
					}
					break;

				case PdfCosObjectType.Array:
					var thisPointer = true;

					var byteMetaU = tokenMeta as PdfCosArrayContainer;
					if ( byteMetaU != null )
					{
						if ( !nMap.ContainsKey( byteMetaU ) )
						{
							nMap[byteMetaU] = true;
						}
						else
						{
							thisPointer = false;
						}
					}

					if ( thisPointer )
					{
						var position = tokenMeta as PdfCosArray;

						for ( int
								i = 0; i < position.Length; i++ )
						{
							tokenMeta = position[i];

							switch ( tokenMeta.Type )
							{
								case PdfCosObjectType.Array:
								case PdfCosObjectType.CosContainer:
								case PdfCosObjectType.Dictionary:
									stackI.Push( tokenMeta );
									break;

								case PdfCosObjectType.Cos:
									if ( !nMap.ContainsKey( tokenMeta as PdfCosDictionaryContainer ) )
										stackI.Push( tokenMeta );
									break;
							}
						}
					}
					break;
			}
		}

		// Always restored as Page, whatever the entry held before.
		activeOptions[PdfNames.Type] = PdfNames.Page;

		return nMap;
	}

}
internal class ToolboxConverter : PdfCosName
{
	internal ToolboxConverter( string activeOptions ) : base( activeOptions )
	{
	}

	/// <summary>
	/// Writes nothing here; this name writes no output of its own at this step.
	/// </summary>
	internal override void ConnectDomain( ServerToken activeOptions, long parentFilter )
	{
	}
}

internal class VectorAttribute : PdfCosNumber
{
	internal VectorAttribute( double activeOptions ) : base( activeOptions )
	{
	}

	/// <summary>
	/// Writes nothing here; this number writes no output of its own at this step.
	/// </summary>
	internal override void ConnectDomain( ServerToken activeOptions, long parentFilter )
	{
	}
}
