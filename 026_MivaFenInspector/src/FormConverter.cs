/*
 * Turns drawing callbacks from the PageTable base into XML elements written to an XmlTextWriter.
 * The constructor builds a base layout, _itemRotation, from the dialog's position and size and the
 * orientation code comp. Most drawing overrides build a new ProjectLayout from that base, combine
 * it with the current state's addressSet through GenerateForm, and write it as a six-number Layout
 * attribute. _parentDepthStack keeps one counter array per nesting level: EnablePage pushes a
 * level, Allocate and NavigateDevice add to its open-element count, and PrintNetwork pops it and
 * closes that many elements. Every override that reaches its end sets managerLength back to
 * lastColor.
 */
using System;
using System.Drawing;
using System.Text;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Passes null to the PageTable constructor. All writing goes through the XmlTextWriter handed
    /// in, so the caller opens and closes the surrounding document.
    /// </summary>
    internal class FormConverter : PageTable
    {
        // 아이콘 상태
        private static readonly string[] s_iconStatus = new string[]
        {
            "normal", // 보통
            "cool",   // 푸른기운
            "warm",   // 붉은기운
        };

        // Font 비트
        private static readonly string[] s_fontDirection = new string[]
        {
            "normal",
            "vertical",
            "reverse-oblique",
        };

        // 표시방법
        private static readonly string[] s_shawToggle = new string[]
        {
            "annotation-layer", 
            "content-layer", 
        };

        // 현재 위치
        private double _currentPos;
        // 뷰 넓이
        private double _viewWidth;

        // 행렬값
        private byte[] _numUps;
        // 아이템 조각
        private PackageStack _unitTailor;
        // XmlTextWriter
        private XmlTextWriter _xmlTW;
        // 매니저
        private RegistryScope _manager;
        // Stack
        private Stack<int[]> _parentDepthStack;
        // 컨테이너 카운터
        private int _groupCounter;
        // ItemRotation
        private ProjectLayout _itemRotation;

        // 뷰 트레이더
        private ProjectLayout _viewTrader;

        /// <summary>
        /// For comp 0, 2 or -2 the view keeps ToggleResource as _currentPos and ReplaceConnection
        /// as _viewWidth. For the quarter turns 1, 3, -1 and -3, and for any other value, the two
        /// are swapped.
        /// </summary>
        internal FormConverter(XmlTextWriter xmlTW, RegistryScope manager, DialogDictionary dict, int comp)
            : base(null)
        {
            _manager = manager;
            _xmlTW = xmlTW;

            if (comp == 0 || comp == 2 || comp == -2)
            {
                _currentPos = dict.ToggleResource;
                _viewWidth = dict.ReplaceConnection;
            }
            else
            {
                _currentPos = dict.ReplaceConnection;
                _viewWidth = dict.ToggleResource;
            }

            // _itemRotation must be built before _viewTrader, which is constructed from it on the
            // next line.
            _itemRotation = ListConfig(dict.HideSolution, dict.OrderPackage, dict.ReduceAspect, dict.SplitBookmark, comp);

            _viewTrader = new ProjectLayout(_itemRotation);

            _numUps = new byte[6];

            _parentDepthStack = new Stack<int[]>();
            // A bottom level is pushed so that Peek in Allocate and NavigateDevice has an entry
            // before any EnablePage call. PrintNetwork never pops this level because it checks
            // Count > 1.
            _parentDepthStack.Push(new int[4]);
            _groupCounter = 0;
            _unitTailor = new PackageStack(0, 0, _currentPos, _viewWidth);
        }

        /// <summary>
        /// Builds the orientation layout for comp using a fixed 600 by 400 reference size. Codes 1
        /// and -3, 2 and -2, and 3 and -1 share a branch, and any other code returns a new
        /// ProjectLayout with none of these calls made.
        /// </summary>
        internal ProjectLayout ListConfig(double imagePosX, double imagePosY, double w, double h, int comp)
        {
            double imageWidth = 600.0;  // 이미지 넓이의 기준
            double imageHeight = 400.0;  // 이미지 높이의 기준

            ProjectLayout matrix = new ProjectLayout();
            switch (comp)
            {
                // Orientation 0 has no EnablePage call. It only offsets by the image x and the
                // height h, then calls PrintNetwork with the height negated.
                case 0:
                    matrix.QuoteReference(-imagePosX, h);
                    matrix.PrintNetwork(imageWidth, -imageHeight);
                    break;
                case -3:
                // The quarter turns pass -90 or 90 to EnablePage first. Their QuoteReference
                // offsets differ: this case uses the image position, and case 3 uses the size (w,
                // h).
                case 1:   // 오른 시계
                    matrix.EnablePage(-90);
                    matrix.PrintNetwork(imageWidth, -imageHeight);
                    matrix.QuoteReference(-imagePosX, -imagePosY);
                    break;
                case -2:
                case 2:   // 180도
                    // The half turn negates the width instead of the height and offsets by -w and
                    // -imagePosY.
                    matrix.PrintNetwork(-imageWidth, imageHeight);
                    matrix.QuoteReference(-w, -imagePosY);
                    break;
                case -1:
                case 3:  // 왼 시계
                    matrix.EnablePage(90);
                    matrix.PrintNetwork(imageWidth, -imageHeight);
                    matrix.QuoteReference(-w, -h);
                    break;
                default:
                    break;
            }
            return matrix;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnablePage(DirectoryLoader con)
        {
            // Opens a new nesting level. The pushed counter starts at zero, so elements opened at
            // this level are closed when the matching PrintNetwork pops it.
            base.EnablePage(con);
            _parentDepthStack.Push(new int[4]);
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintNetwork(DirectoryLoader con)
        {
            base.PrintNetwork(con);
            // Closes every element counted at the level being left. For example, one Allocate with
            // isReleased false plus one NavigateDevice leaves count[3] at 3, so WriteEndElement
            // runs three times here.
            if (_parentDepthStack.Count > 1)
            {
                int[] count = _parentDepthStack.Pop();
                while (count[3] > 0)
                {
                    _xmlTW.WriteEndElement();
                    count[3]--;
                }
            }
            // Resets the clip rectangle after each close, including when only the bottom level
            // remained and nothing was popped.
            _unitTailor = new PackageStack(0, 0, _currentPos, _viewWidth);
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyConfig(DirectoryLoader con)
        {
            base.CopyConfig(con);
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveEmulator(AssistantSettings r, DirectoryLoader con, bool isStrokingColorSpace)
        {
            // With CheckTeltanex off, the whole callback is skipped, including the base call and
            // the reset of managerLength.
            if (_manager.CheckTeltanex == false)
                return;

            base.RemoveEmulator(r, con, isStrokingColorSpace);

            // Fills _numUps from the current state before the State and Element attributes read
            // it.
            managerLength.queryHeader.Allocate(managerLength.addressMap, 0, _numUps, _numUps.Length);

            // GenerateForm is called on this new instance, not on the _itemRotation field.
            var itemRotation = new ProjectLayout(_itemRotation);
            itemRotation.GenerateForm(managerLength.addressSet);

            _xmlTW.WriteStartElement("PushGraphicsState");
            _xmlTW.WriteAttributeString("Id", JoinFile(r));
            // State and Element carry the same text: three bytes followed by ",0,0". For example,
            // bytes 10, 20 and 30 give "10,20,30,0,0".
            _xmlTW.WriteAttributeString("State", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},0,0", _numUps[0], _numUps[1], _numUps[2]));
            _xmlTW.WriteAttributeString("Element", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},0,0", _numUps[0], _numUps[1], _numUps[2]));
            _xmlTW.WriteAttributeString("Vec", string.Format(CultureInfo.InvariantCulture, "{0}", con.FindEmulator));
            _xmlTW.WriteAttributeString("Component", string.Format(CultureInfo.InvariantCulture, "{0}", con.UpdatePage));
            _xmlTW.WriteAttributeString("Attribute", s_fontDirection[(int)con.ReplaceActivity]);
            _xmlTW.WriteAttributeString("ProcessTerminated", s_iconStatus[(int)con.CopyDomain]);

            // Resource lists the values separated by ", ". For example, {1, 2.5} gives "1, 2.5".
            // Post is written only when Resource is.
            if (con.DisableProject != null && con.DisableProject.Length > 0)
            {
                string str = string.Format(CultureInfo.InvariantCulture, "{0}", con.DisableProject[0]);
                for (int i = 1; i < con.DisableProject.Length; ++i)
                    str += string.Format(CultureInfo.InvariantCulture, ", {0}", con.DisableProject[i]);

                _xmlTW.WriteAttributeString("Resource", str);
                _xmlTW.WriteAttributeString("Post", string.Format(CultureInfo.InvariantCulture, "{0}", con.SelectProcess));
            }
            _xmlTW.WriteAttributeString("Layout", SaveActivator(itemRotation));
            _xmlTW.WriteEndElement(); // PushGraphicsState
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearDomain(AssistantSettings r, DirectoryLoader con, ConnectionDesigner desc, bool isFirst)
        {
            // The first call is skipped when CheckTeltanex is off or SortDisk is on. Later calls
            // are always written.
            if (_manager.CheckTeltanex == false && isFirst == true)
                return;
            if (_manager.SortDisk == true && isFirst == true)
                return;

            base.ClearDomain(r, con, desc, isFirst);

            // Same order as RemoveEmulator: fill _numUps, then build the layout, then write.
            managerLength.queryHeader.Allocate(managerLength.addressMap, 0, _numUps, _numUps.Length);

            var itemRotation = new ProjectLayout(_itemRotation);
            itemRotation.GenerateForm(managerLength.addressSet);

            _xmlTW.WriteStartElement("PushGraphicsState");
            _xmlTW.WriteAttributeString("Id", JoinFile(r));
            _xmlTW.WriteAttributeString("State", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},0,0", _numUps[0], _numUps[1], _numUps[2]));
            _xmlTW.WriteAttributeString("Attribute", string.Format(CultureInfo.InvariantCulture, "{0}", con.RemoveAction));
            // Bit 8 of the handler chooses between the two layer names in s_shawToggle.
            _xmlTW.WriteAttributeString("ProcessTerminated", s_shawToggle[(((int)managerLength.handler & (0x1 << 8)) >> 8) & 0x1]);
            _xmlTW.WriteAttributeString("Layout", SaveActivator(itemRotation));
            _xmlTW.WriteEndElement(); // PushGraphicsState
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Allocate(AssistantSettings r, DirectoryLoader con, ConnectionDesigner p, bool isReleased)
        {
            // When isReleased is true, only the base call and the state reset run, and nothing is
            // written.
            base.Allocate(r, con, p, isReleased);

            var itemRotation = new ProjectLayout(_itemRotation);
            itemRotation.GenerateForm(managerLength.addressSet);

            string groupId = JoinFile(r);
            if (!isReleased)
            {
                var parent = _parentDepthStack.Peek();
                // Counts the EndSoftMask element opened below, which is not closed here. The
                // PrintNetwork that pops this level closes it.
                parent[3] += 1;
                // The post-increment uses the current counter for this id. For example, with
                // _groupCounter at 0 the id is "sg0", the counter becomes 1, and the EndSoftMask
                // id is "Commandsg0".
                string id = "sg" + _groupCounter++.ToString();
                _xmlTW.WriteStartElement("BeginSoftMask");
                _xmlTW.WriteAttributeString("Id", id);

                _xmlTW.WriteStartElement("PushGraphicsState");
                _xmlTW.WriteAttributeString("Id", groupId);
                _xmlTW.WriteAttributeString("ProcessTerminated", s_shawToggle[(((int)managerLength.handler & (0x1 << 8)) >> 8) & 0x1]);
                _xmlTW.WriteAttributeString("Layout", SaveActivator(itemRotation));
                _xmlTW.WriteEndElement(); // PushGraphicsState

                // BeginSoftMask and its nested PushGraphicsState are closed right away. Only
                // EndSoftMask stays open.
                _xmlTW.WriteEndElement(); // BeginSoftMask
                _xmlTW.WriteStartElement("EndSoftMask");
                _xmlTW.WriteAttributeString("Id", string.Format(CultureInfo.InvariantCulture, "Command{0}", id));
            }

            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateDevice(AssistantSettings context, DirectoryLoader con)
        {
            base.NavigateDevice(context, con);
            var parent = _parentDepthStack.Peek();
            // Adds two to the open-element count of the current level. This method writes nothing
            // itself, so the later PrintNetwork calls WriteEndElement twice more for it.
            parent[3] += 2;
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchConnection(StoreManager op, DirectoryLoader con, bool isStroking, bool isWinding)
        {
            // Gated by CheckTeltanex like RemoveEmulator. It also returns after the base call when
            // op.EnablePage is null.
            if (_manager.CheckTeltanex == false)
                return;

            base.SearchConnection(op, con, isStroking, isWinding);

            if (op.EnablePage == null)
                return;

            var itemRotation = new ProjectLayout(_itemRotation);
            itemRotation.GenerateForm(op.CopyConfig);

            // 아이템조각 범위확인
            LineList p = new LineList((int)_unitTailor.Publish, (int)_unitTailor.ReduceAspect
                , (int)(_unitTailor.Publish + _unitTailor.SplitBookmark)
                , (int)(_unitTailor.ReduceAspect + _unitTailor.Join));
            byte[] clip = null;
            // When RemoveEmulator is set, four bytes are read from op.EnablePage into clip. Only
            // the first three are used, as the color.
            if (op.RemoveEmulator == true)
            {
                clip = new byte[4];
                op.EnablePage.Allocate(op.ClearDomain, 0, clip, 4);
            }

            // 중복성확인
            if (op.QuoteReference[0] < op.QuoteReference[2] && op.QuoteReference[1] < op.QuoteReference[3])
            {
                var rct = itemRotation.InsertProject(op.QuoteReference[0], op.QuoteReference[1], op.QuoteReference[2], op.QuoteReference[3]); ;

                LineList c = new LineList(rct[0], rct[1], rct[2], rct[3]);
                p = LineList.UncheckEmulator(p, c);
                if (p.Publish == 0 || p.ReduceAspect == 0) // 중복된 경우
                    return;
            }

            // 실지 이미지 아이템 조각 규모
            ProjectLayout m = ProjectLayout.SortActivator(-p.firstContainer, -p.activeAddress);
            var fr = m.InsertProject(p.firstContainer, p.activeAddress, p.userDataDisposed, p.currentNode);
            LineList fromCalBox = new LineList(fr[0], fr[1], fr[2], fr[3]);

            TreeNodeList dataRect = new TreeNodeList(fromCalBox.Publish, fromCalBox.ReduceAspect);
            m.GenerateForm(itemRotation);

            if (clip != null)
            {
                // Packs the three clip bytes as an opaque color. For example, bytes 255, 128 and 0
                // give 0xFFFF8000, which is then written to every entry of RemoveToolbar.
                int rgb = unchecked((int)0xff000000) | clip[0] << 16 | clip[1] << 8 | clip[2];

                for (int i = 0; i < dataRect.RemoveToolbar.Length; ++i)
                    dataRect.RemoveToolbar[i] = rgb;
            }
            // The value from DetachDisk picks the ViewInvoker routine. Values 5 and 6, and any
            // value not listed, draw nothing. The alpha argument rounds timer times 255, so 0.5
            // gives (int)128.0, which is 128.
            switch ((int)op.BuildFile.DetachDisk(SolutionEventArgs.categoryCount, 0.0))
            {
                case 0:
                    ViewInvoker.OrderPackage(op, (ConfigFactory)dataRect, m, (int)(managerLength.timer * 255 + 0.5), 0);
                    break;
                case 1:
                    ViewInvoker.Publish(op, (ConfigFactory)dataRect, m, (int)(managerLength.timer * 255 + 0.5), 0);
                    break;
                case 2:
                    ViewInvoker.ReduceAspect(op, (ConfigFactory)dataRect, m, (int)(managerLength.timer * 255 + 0.5), 0);
                    break;
                case 3:
                    ViewInvoker.SplitBookmark(op, (ConfigFactory)dataRect, m, (int)(managerLength.timer * 255 + 0.5), 0);
                    break;
                case 4:
                    ViewInvoker.Join(op, (ConfigFactory)dataRect, m, (int)(managerLength.timer * 255 + 0.5), 0);
                    break;
                case 5:
                    break;
                case 6:
                    break;
            }
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeCommand(PartitionInfo unchecked_info, DirectoryLoader con)
        {
            // Runs only when NavigateIcon is on. Otherwise the base call and the state reset are
            // skipped.
            if (_manager.NavigateIcon == false)
                return;
            base.FreeCommand(unchecked_info, con);

            var itemRotation = new ProjectLayout(_itemRotation);
            itemRotation.GenerateForm(managerLength.addressSet);
            ProcessOptions h = unchecked_info.Publish as ProcessOptions;
            ActivityTree setRect = h.BatchBuildDeployment.GenerateResource as ActivityTree;

            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocatePane(PartitionInfo unchecked_info, DirectoryLoader con)
        {
            if (_manager.NavigateIcon == false)
                return;
            // Same NavigateIcon gate as FreeCommand. Here _numUps is also refilled from the
            // current state.
            base.AllocatePane(unchecked_info, con);

            var itemRotation = new ProjectLayout(_itemRotation);
            itemRotation.GenerateForm(managerLength.addressSet);
            managerLength.queryHeader.Allocate(managerLength.addressMap, 0, _numUps, _numUps.Length);

            ProcessOptions h = unchecked_info.Publish as ProcessOptions;
            ActivityTree setRect = h.BatchBuildDeployment.GenerateResource as ActivityTree;
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortActivator(LineHelper acolor, DirectoryLoader con)
        {
            base.SortActivator(acolor, con);

            // Builds a layout from the bookmark layout and combines it with _itemRotation through
            // GenerateForm. The corners of ReplaceConnection are then mapped through it.
            ProjectLayout m = new ProjectLayout(acolor.InsertBookmark);
            m.GenerateForm(_itemRotation);
            double[] r = acolor.ReplaceConnection;
            double[] m2 = m.InsertProject(r[0], r[1], r[2], r[3]);
            // Turns the mapped corners into origin plus width and height. For example, corners
            // (2,3,12,8) become (2,3,10,5). Indices 4 and 5 are also written, so InsertProject
            // must return at least six values.
            m2[2] = m2[2] - m2[0];
            m2[5] = 1;
            m2[3] = m2[3] - m2[1];
            m2[4] = 1;

            r = acolor.ReplaceConnection;
            // The same source rectangle is mapped through the bookmark layout and then through
            // _itemRotation. This gives the source box that UpdateIcon maps onto the destination
            // box.
            r = acolor.InsertBookmark.InsertProject(r[0], r[1], r[2], r[3]);
            r = _itemRotation.InsertProject(r[0], r[1], r[2], r[3]);
            ProjectLayout myCtx = UpdateIcon(r, new double[] { m2[0], m2[1], m2[0] + m2[2], m2[1] + m2[3] });
            myCtx.GenerateForm(_itemRotation);

            // The fitted layout replaces the base, so every later callback uses it.
            _itemRotation = myCtx;
            managerLength = lastColor;
        }

        /// <summary>
        /// Builds a scale-and-offset layout that maps srcRect onto destRect on each axis, with Join
        /// and ToggleResource set to zero. For example, source x 0 to 10 onto destination x 5 to 25
        /// gives a scale of (5-25)/(0-10) = 2 and an offset of 5 - 0*2 = 5. A source extent below
        /// 0.0001 gets a scale of 1.
        /// </summary>
        private ProjectLayout UpdateIcon(double[] srcRect, double[] destRect)
        {
            int srcLeft = 0, srcBottom = 1, srcRight = 2, srcTop = 3;
            ProjectLayout mat = new ProjectLayout();

            // Left
            double val = srcRect[srcLeft] - srcRect[srcRight];
            mat.SplitBookmark = Math.Abs(val) < 0.0001 ? 1 : (destRect[srcLeft] - destRect[srcRight]) / val;

            // Bottom
            val = srcRect[srcBottom] - srcRect[srcTop];
            mat.ReplaceConnection = Math.Abs(val) < 0.0001 ? 1 : (destRect[srcBottom] - destRect[srcTop]) / val;

            // X
            mat.DetachControl = destRect[srcLeft] - srcRect[srcLeft] * mat.SplitBookmark;
            // Y
            mat.FormatPackage = destRect[srcBottom] - srcRect[srcBottom] * mat.ReplaceConnection;

            mat.Join = 0;
            mat.ToggleResource = 0;
            return mat;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeNetwork(LineHelper op)
        {
            base.ChangeNetwork(op);
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertProject(double[] graphicsState, DirectoryLoader con)
        {
            // Without BuildDialog, nothing is done, and the base call and state reset are skipped
            // too.
            if (con.BuildDialog == null)
                return;

            base.InsertProject(graphicsState, con);

            // managerLength.currentNode is read as an object array: a TextFileLayout first and
            // then eight corner values as four x,y pairs.
            object[] arg = managerLength.currentNode as object[];
            TextFileLayout ipc = arg[0] as TextFileLayout;
            double[] ci = arg[1] as double[];

            // Takes the smaller x of the first two corners and the larger x of the last two, and
            // likewise for y, to form the image box.
            double minX = Math.Min(ci[0], ci[2]);
            double maxX = Math.Max(ci[4], ci[6]);
            double minY = Math.Min(ci[1], ci[3]);
            double maxY = Math.Max(ci[5], ci[7]);

            OutlineStack pt0 = new OutlineStack(minX, minY);
            OutlineStack pt1 = new OutlineStack(maxX, minY);
            OutlineStack pt2 = new OutlineStack(minX, maxY);
            OutlineStack pt3 = new OutlineStack(maxX, maxY);

            // Each corner passes through addressSet and then _itemRotation. The box is then
            // rebuilt from the minimum and maximum of the four results, so it stays axis-aligned
            // whatever those layouts do.
            pt0 = managerLength.addressSet.ClearDomain(pt0);
            pt1 = managerLength.addressSet.ClearDomain(pt1);
            pt2 = managerLength.addressSet.ClearDomain(pt2);
            pt3 = managerLength.addressSet.ClearDomain(pt3);

            pt0 = _itemRotation.ClearDomain(pt0);
            pt1 = _itemRotation.ClearDomain(pt1);
            pt2 = _itemRotation.ClearDomain(pt2);
            pt3 = _itemRotation.ClearDomain(pt3);

            double nx = Math.Min(Math.Min(pt0.HideSolution, pt1.HideSolution), Math.Min(pt2.HideSolution, pt3.HideSolution));
            double ny = Math.Min(Math.Min(pt0.OrderPackage, pt1.OrderPackage), Math.Min(pt2.OrderPackage, pt3.OrderPackage));
            double nx2 = Math.Max(Math.Max(pt0.HideSolution, pt1.HideSolution), Math.Max(pt2.HideSolution, pt3.HideSolution));
            double ny2 = Math.Max(Math.Max(pt0.OrderPackage, pt1.OrderPackage), Math.Max(pt2.OrderPackage, pt3.OrderPackage));

            LineList nr = new LineList(nx, ny, nx2, ny2);

            // Only a box with positive size is stored on ipc. The base layout is then shifted by
            // its minimum corner, and _viewTrader is rebuilt from the shifted layout.
            if (nr.Publish > 0 && nr.ReduceAspect > 0)
            {
                ipc.InsertBookmark = new[] { nr.firstContainer, nr.activeAddress, nr.userDataDisposed, nr.currentNode };

                _itemRotation = new ProjectLayout(_itemRotation);
                _itemRotation.DetachControl -= nr.firstContainer;
                _itemRotation.FormatPackage -= nr.activeAddress;
                _viewTrader = new ProjectLayout(_itemRotation);
            }

            if (ipc.FormatPackage == true && ipc.DeployProject != null)  // ImageMask=true
            {
                // When the view's color space is null, an IconEventArgs is used in its place to
                // read the four mask bytes.
                ImageAttribute colorSpace = (ipc.ReplaceConnection.RebuildNetwork as ViewInfo).Publish;
                if (colorSpace == null)
                    colorSpace = new IconEventArgs();
                byte[] maskColor = new byte[4];
                colorSpace.Allocate(ipc.CleanEditor, 0, maskColor, 4);
            }

            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindBuilder(DirectoryLoader con)
        {
            // Same BuildDialog gate as InsertProject.
            if (con.BuildDialog == null)
                return;

            base.FindBuilder(con);

            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishServer(DirectoryLoader con)
        {
            base.PublishServer(con);
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GenerateResource(double[] pt, double[] origin, DirectoryLoader con, ViewInfo brushmap)
        {
            base.GenerateResource(pt, origin, con, brushmap);
            managerLength = lastColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchAction(DirectoryLoader con, ViewInfo po0)
        {
            base.SearchAction(con, po0);
            managerLength = lastColor;
        }

        /// <summary>
        /// Writes the path segments from CheckTeltanex up to EditStub as SVG-style path text. k
        /// walks the coordinate array two values per point. px and py track the current point,
        /// which segment kinds 3 and 4 need.
        /// </summary>
        internal static string JoinFile(Memory ops)
        {
            double px = 0, py = 0;
            StringBuilder sg = new StringBuilder();
            double[] ap = ops.ListConfig;
            var k = ops.UpdateIcon;
            var st = ops.NavigateIcon;

            int p0 = ops.CheckTeltanex;
            int pe = ops.CheckTeltanex + ops.EditStub;
            // EditStub counts segment kinds after the first one, CheckTeltanex. k starts at
            // UpdateIcon and advances by however many values each kind uses.
            for (int p = p0; p < pe; p++)
            {
                switch (st[p])
                {
                    case 0:
                        sg.AppendFormat(CultureInfo.InvariantCulture, "M {0} {1} ", ap[k], ap[k + 1]);
                        px = ap[k++];
                        py = ap[k++];
                        break;
                    case 1:
                        sg.AppendFormat(CultureInfo.InvariantCulture, "L {0} {1} ", ap[k], ap[k + 1]);
                        px = ap[k++];
                        py = ap[k++];
                        break;
                    case 2:
                        sg.AppendFormat(CultureInfo.InvariantCulture, "C {0} {1} {2} {3} {4} {5} ", ap[k], ap[k + 1], ap[k + 2], ap[k + 3], ap[k + 4], ap[k + 5]);
                        px = ap[k + 4];
                        py = ap[k + 5];
                        k += 6;
                        break;
                    case 3:
                        // Kind 3 uses the current point as the first control point and reads four
                        // values.
                        sg.AppendFormat(CultureInfo.InvariantCulture, "C {0} {1} {2} {3} {4} {5} ", px, py, ap[k], ap[k + 1], ap[k + 2], ap[k + 3]);
                        px = ap[k + 2];
                        py = ap[k + 3];
                        k += 4;
                        break;
                    case 4:
                        // Kind 4 reads four values and repeats its end point as the second control
                        // point.
                        sg.AppendFormat(CultureInfo.InvariantCulture, "C {0} {1} {2} {3} {4} {5} ", ap[k], ap[k + 1], ap[k + 2], ap[k + 3], ap[k + 2], ap[k + 3]);
                        px = ap[k + 2];
                        py = ap[k + 3];
                        k += 4;
                        break;
                    case 5:
                        // Closing reads no coordinates and does not move the current point. For
                        // example, kinds {0,1,5} with values {0,0,10,0} give "M 0 0 L 10 0 Z ".
                        sg.Append("Z ");
                        break;
                    default:
                        break;
                }
            }
            return sg.ToString();
        }

        private static string SaveActivator(ProjectLayout m)
        {
            // Writes the six layout values in the fixed order SplitBookmark, Join, ToggleResource,
            // ReplaceConnection, DetachControl, FormatPackage. The layout UpdateIcon builds, for
            // instance, gives "2,0,0,sy,5,ty".
            string s = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5}", m.SplitBookmark, m.Join, m.ToggleResource, m.ReplaceConnection, m.DetachControl, m.FormatPackage);
            return s;
        }
    }
}
