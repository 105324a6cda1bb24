/*
 * Maps a string to the entry at the same index of the parallel wrapperHandle array, returning an
 * empty string when it is absent from handlerID or the index lies beyond wrapperHandle.
 */
using System;

namespace MivaFen.Xamarin.Android
{
        internal partial class ProjectResolver
        {
                internal static string ReplaceVector( string handlerID )
                {
                        string _wrapperHandle = "";
                        // Array.IndexOf compares with Equals, so the match is exact and the first
                        // one wins.
                        int _id = Array.IndexOf(ProjectResolver.handlerID, handlerID);

                        if( _id >= 0 )
                        {
                                if( _id < wrapperHandle.Length )
                                {
                                        _wrapperHandle = wrapperHandle[_id];
                                }
                        }

                        return _wrapperHandle;
                }
        }
}
