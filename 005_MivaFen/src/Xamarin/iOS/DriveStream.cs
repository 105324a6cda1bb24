/*
 * DriveStream is a mutable record of eleven fields: six ints, two ProcessScope values, two flags
 * and one StoreManager value. Each field is read and written through its own internal property,
 * with no validation and no side effects. Only the constructor gives any field a starting value
 * other than the language default, so a new instance differs from a zeroed one in just two places.
 */
using MivaFen.Security;

namespace MivaFen.Xamarin.iOS
{
    internal class DriveStream
    {
        int value;
        ProcessScope firstScope;
        ProcessScope secondScope;
        bool firstFlag;
        bool secondFlag;
        int position;
        StoreManager kind;
        int level;
        int offset;
        int length;
        int count;

        /// <summary>
        /// Only position and kind are set here. The other nine fields keep their defaults:
        /// CloseMenuItem, FreeAddin, ConnectDeployment, NavigateForm and InsertWindow read 0,
        /// ExitGroup and PrintControl read false, and both scopes hold their type's default.
        /// </summary>
        internal DriveStream()
        {
            // OrderForm therefore reads -1 rather than 0 until it is assigned, so a check for an
            // unassigned value has to test for -1.
            position = -1;
            // ChangeResource starts as StoreManager.childId rather than the type's default value.
            kind = StoreManager.childId;
        }

        internal int CloseMenuItem
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        internal ProcessScope BuildFile
        {
            get
            {
                return firstScope;
            }
            set
            {
                firstScope = value;
            }
        }

        internal ProcessScope UpdateGroup
        {
            get
            {
                return secondScope;
            }
            set
            {
                secondScope = value;
            }
        }
        internal bool ExitGroup
        {
            get
            {
                return firstFlag;
            }
            set
            {
                firstFlag = value;
            }
        }

        internal bool PrintControl
        {
            get
            {
                return secondFlag;
            }
            set
            {
                secondFlag = value;
            }
        }

        internal int OrderForm
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        internal StoreManager ChangeResource
        {
            get
            {
                return kind;
            }
            set
            {
                kind = value;
            }
        }

        internal int FreeAddin
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }

        internal int ConnectDeployment
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        internal int NavigateForm
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        internal int InsertWindow
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }
    }
}
