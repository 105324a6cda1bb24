/*
 * Holds settings as plain get/set properties and answers two kinds of lookup. ToggleAssistant
 * binary-searches a flat array of fixed-size records whose first two values are an inclusive key
 * range, falling back to a default record; HideDatabase and ViewDrive apply it to the
 * UncheckMethod/ViewSelection and ReduceDevice/ReplaceProject pairs. DeployRegistry maps a key
 * through AddMenuItem and ListEditor.AddMemory and then through the SaveSelection table.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class NetworkEventArgs
    {
        private Int32 closeMenuItem;
        private double registerActivity;
        private double disconnectClient;
        private double splitQueue;
        private double selectDevice;
        private double sortPane;
        private double changeView;
        private StreamInvoker listEditor;
        private bool enableDatabase;
        private bool copyForm;
        private ConfigProvider openAssistant;
        private ConfigProvider replaceVector;
        private ConfigProvider addMenuItem;
        private ushort[] saveSelection;
        private ushort[] cleanActivity;
        /// <summary>
        /// Default 3-value record; its length fixes the record size used when searching
        /// UncheckMethod.
        /// </summary>
        private Int32[] viewSelection;
        /// <summary>
        /// Both search tables start null, so lookups return the defaults until a table is assigned.
        /// </summary>
        private Int32[] uncheckMethod;
        /// <summary>
        /// Default 5-value record; its length fixes the record size for ReduceDevice searches, so
        /// arrays filled from it need at least 5 slots.
        /// </summary>
        private Int32[] replaceProject;
        private Int32[] reduceDevice;

        /// <summary>
        /// Only the two default records, an empty CleanActivity and CopyForm = true are set; every
        /// other field keeps its zero, false or null default, including ListEditor, which
        /// DeployRegistry dereferences.
        /// </summary>
        internal NetworkEventArgs()
        {
            this.viewSelection = new int[] { 0, 0xFFFF, 1000 };
            this.replaceProject = new int[] { 0, 0xFFFF, -1000, 500, 880 };
            this.cleanActivity = new ushort[0];
            this.copyForm = true;
        }

        internal Int32 CloseMenuItem
        {
            get
            {
                return this.closeMenuItem;
            }

            set
            {
                this.closeMenuItem = value;
            }
        }

        internal double RegisterActivity
        {
            get
            {
                return this.registerActivity;
            }

            set
            {
                this.registerActivity = value;
            }
        }

        internal double DisconnectClient
        {
            get
            {
                return this.disconnectClient;
            }

            set
            {
                this.disconnectClient = value;
            }
        }

        internal double SplitQueue
        {
            get
            {
                return this.splitQueue;
            }

            set
            {
                this.splitQueue = value;
            }
        }

        internal double SelectDevice
        {
            get
            {
                return this.selectDevice;
            }

            set
            {
                this.selectDevice = value;
            }
        }

        internal double SortPane
        {
            get
            {
                return this.sortPane;
            }

            set
            {
                this.sortPane = value;
            }
        }

        internal double ChangeView
        {
            get
            {
                return this.changeView;
            }

            set
            {
                this.changeView = value;
            }
        }

        internal StreamInvoker ListEditor
        {
            get
            {
                return this.listEditor;
            }

            set
            {
                this.listEditor = value;
            }
        }

        internal bool EnableDatabase
        {
            get
            {
                return this.enableDatabase;
            }

            set
            {
                this.enableDatabase = value;
            }
        }

        internal bool CopyForm
        {
            get
            {
                return this.copyForm;
            }

            set
            {
                this.copyForm = value;
            }
        }

        internal ConfigProvider OpenAssistant
        {
            get
            {
                return this.openAssistant;
            }

            set
            {
                this.openAssistant = value;
            }
        }

        internal ConfigProvider ReplaceVector
        {
            get
            {
                return this.replaceVector;
            }

            set
            {
                this.replaceVector = value;
            }
        }

        internal ConfigProvider AddMenuItem
        {
            get
            {
                return this.addMenuItem;
            }

            set
            {
                this.addMenuItem = value;
            }
        }

        internal ushort[] SaveSelection
        {
            get
            {
                return this.saveSelection;
            }

            set
            {
                this.saveSelection = value;
            }
        }

        internal ushort[] CleanActivity
        {
            get
            {
                return this.cleanActivity;
            }

            set
            {
                this.cleanActivity = value;
            }
        }

        internal Int32[] ViewSelection
        {
            get
            {
                return this.viewSelection;
            }

            set
            {
                this.viewSelection = value;
            }
        }

        internal Int32[] UncheckMethod
        {
            get
            {
                return this.uncheckMethod;
            }

            set
            {
                this.uncheckMethod = value;
            }
        }

        internal Int32[] ReplaceProject
        {
            get
            {
                return this.replaceProject;
            }

            set
            {
                this.replaceProject = value;
            }
        }

        internal Int32[] ReduceDevice
        {
            get
            {
                return this.reduceDevice;
            }

            set
            {
                this.reduceDevice = value;
            }
        }

        /// <summary>
        /// Fills ranges, which must hold at least 3 values, with the UncheckMethod record covering
        /// key or else the ViewSelection default, and returns whether a table record matched.
        /// </summary>
        internal bool HideDatabase(Int32 key, double[] ranges)
        {
            return this.ToggleAssistant(key, ranges, this.uncheckMethod, this.viewSelection);
        }

        /// <summary>
        /// Fills enc with the ReduceDevice record for key. On a miss enc already holds the
        /// ReplaceProject default, and only enc[3] is replaced by half the third value of the
        /// 3-value lookup: with no UncheckMethod table that value is 1000, giving enc[3] = 500.
        /// </summary>
        internal void ViewDrive(Int32 key, double[] enc)
        {
            if (!this.ToggleAssistant(key, enc, this.reduceDevice, this.replaceProject))
            {
                double[] ranges = new double[3];
                bool success = this.ToggleAssistant(key, ranges, this.uncheckMethod, this.viewSelection);
                enc[3] = ranges[2] / 2;
            }
        }

        /// <summary>
        /// Binary search over info viewed as records of defInfo.Length values, each starting with
        /// an inclusive low and high key; records must be sorted by key and must not overlap for
        /// the right one to be found. A match copies the whole record into ranges and returns true;
        /// a null or empty table, or a miss, copies defInfo and returns false. ranges must hold at
        /// least defInfo.Length values.
        /// </summary>
        internal bool ToggleAssistant(Int32 key, double[] ranges, Int32[] info, Int32[] defInfo)
        {
            Int32 structSize = defInfo.Length;
            bool success = false;
            if (info == null)
            {
                Array.Copy(defInfo, ranges, structSize);
            }
            else
            {
                Int32 min = 0;
                // Integer division ignores any trailing partial record, and an empty table gives
                // max = -1 so the loop never runs.
                Int32 max = info.Length / structSize - 1;
                while (min <= max)
                {
                    // Example with records {0,9,500, 10,19,600} and key 12: max is 1, mid 0 fails
                    // because 12 > 9 so min becomes 1, then mid 1 covers 10..19 and ranges becomes
                    // {10,19,600}.
                    Int32 mid = (min + max) >> 1;
                    if (key < info[structSize * mid])
                    {
                        max = mid - 1;
                        continue;
                    }
                    if (key > info[structSize * mid + 1])
                    {
                        min = mid + 1;
                        continue;
                    }
                    Array.Copy(info, structSize * mid, ranges, 0, structSize);
                    success = true;
                    break;
                }
                if (!success)
                {
                    Array.Copy(defInfo, ranges, structSize);
                }
            }
            return success;
        }

        /// <summary>
        /// Returns key unchanged when ListEditor.AddMemory is null. Otherwise key goes through
        /// AddMenuItem.PublishProject and then AddMemory.CopyDialog when AddMenuItem is set, and is
        /// then replaced by SaveSelection[key] when that table exists and key is in range; negative
        /// or out-of-range keys pass through. ListEditor itself must be non-null.
        /// </summary>
        internal Int32 DeployRegistry(Int32 key)
        {
            if (this.listEditor.AddMemory != null)
            {
                if (this.addMenuItem != null)
                {
                    key = this.addMenuItem.PublishProject(key);
                    key = this.listEditor.AddMemory.CopyDialog(key);
                }
                if (null != this.saveSelection && key < this.saveSelection.Length && key >= 0)
                {
                    return this.saveSelection[key];
                }
                else
                {
                    return key;
                }
            }
            else
            {
                return key;
            }
        }
    }
}
