/*
 * Holds a run of entries as parallel arrays: PrintControl values, ExitGroup code points,
 * UpdateGroup types, and the matching AddinEventArgs objects. BuildFile cuts a site so that each
 * entry with a nonzero type stands alone and runs of zero-type entries stay together. DisableDrive
 * sums the entries' ReplaceFile values over the whole site.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal class SolutionSite
    {
        private AddinToken          _token;

        private byte[]              _types;

        private int[]               _stubInfo;

        private int[]               _selectedIndex;

        private AddinEventArgs[]    _entries;

        private bool                _flag = false;

        /// <summary>
        /// Copies the first _count items; both arrays must hold at least that many, or indexing or
        /// Array.Copy throws. Entries are copied as references, so the AddinEventArgs objects stay
        /// shared with the caller.
        /// </summary>
        internal SolutionSite (SelectionTable[] _paragraph, AddinEventArgs[] _currentLevel, int _count)
        {
            _token = AddinToken.nextData;

            _selectedIndex = new int [_count];
            _stubInfo = new int [_count];
            _types = new byte [_count];

            for (int i = 0; i < _selectedIndex.Length; i++)
            {
                _stubInfo [i] = _paragraph [i].PrintControl;
                _selectedIndex [i] = _paragraph [i].ExitGroup;
                _types [i] = _paragraph [i].UpdateGroup;
            }

            _entries = new AddinEventArgs [_count];
            System.Array.Copy (_currentLevel, 0, _entries, 0, _count);
        }

        /// <summary>
        /// Copies the range from start for length items out of every array, and Array.Copy throws
        /// if that range runs past any array's end.
        /// </summary>
        internal SolutionSite (int[] _stubInfoArray, int[] _selectedIndexArray, byte[] _levelArray, AddinEventArgs[] _runArray, int start, int length)
        {
            _token = AddinToken.nextData;

            _stubInfo = new int [length];
            _selectedIndex = new int [length];
            _types = new byte [length];

            System.Array.Copy (_stubInfoArray, start, _stubInfo, 0, length);
            System.Array.Copy (_selectedIndexArray, start, _selectedIndex, 0, length);
            System.Array.Copy (_levelArray, start, _types, 0, length);

            _entries = new AddinEventArgs [length];
            System.Array.Copy (_runArray, start, _entries, 0, length);
        }

        internal AddinToken BuildPage
        {
            get { return _token; }
            set { _token = value; }
        }

        internal byte[] SplitBookmark
        {
            get { return _types; }
        }

        internal int[] ReplaceFile
        {
            get { return _stubInfo; }
        }

        internal int[] BatchBuildTreeNode
        {
            get { return _selectedIndex; }
        }

        internal AddinEventArgs[] UpdateOptions
        {
            get { return _entries; }
        }

        internal double DisableDrive
        {
            get
            {
                double D = 0;
                for (int i = 0; i < _entries.Length; i++)
                    D += _entries [i].ReplaceFile;
                return D;
            }
        }

        internal bool DisconnectPartition
        {
            // True only for a one-entry site with a nonzero type, the shape BuildFile gives to
            // such entries.
            get { return _types.Length == 1 && (_types [0] != 0x0); }
        }

        internal bool CloseMenuItem
        {
            get { return _flag; }
            set { _flag = value; }
        }

        /// <summary>
        /// Types [0, 0, 3, 0] produce three sites: entries 0 to 1, entry 2, and entry 3.
        /// </summary>
        internal List<SolutionSite> BuildFile ()
        {
            List<SolutionSite> sol = new List<SolutionSite> ();

            SolutionSite info;

            int start = 0;
            int length = 0;

            for (int i = 0; i < _selectedIndex.Length; i++)
            {
                if (_types [i] != 0x0)
                {
                    if (length > 0)
                    {
                        info = new SolutionSite (_stubInfo, _selectedIndex, _types, _entries, start, length);
                        // Runs of zero-type entries inherit _flag and the token. Single
                        // nonzero-type sites get only the token, so their CloseMenuItem stays
                        // false.
                        info.CloseMenuItem = _flag;
                        info._token = _token;
                        sol.Add (info);
                        length = 0;
                    }

                    info = new SolutionSite (_stubInfo, _selectedIndex, _types, _entries, i, 1);
                    info._token = _token;
                    sol.Add (info);
                }
                else
                {
                    if(length == 0)
                        start = i;

                    length++;
                }
            }

            if (length > 0)
            {
                info = new SolutionSite (_stubInfo, _selectedIndex, _types, _entries, start, length);
                info.CloseMenuItem = _flag;
                info._token = _token;
                sol.Add (info);
                length = 0;
            }

            return sol;
        }
    }
}
