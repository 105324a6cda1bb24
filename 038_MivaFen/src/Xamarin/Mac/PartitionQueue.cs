using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// 实现类PartitionQueue
    /// </summary>
    internal class PartitionQueue
    {
        /// <summary>
        /// 源文件流
        /// </summary>
        private OutlineSet referenceSite;

        /// <summary>
        /// 对象解析器
        /// </summary>
        private WindowContext resourceLoader;

        /// <summary>
        /// 安全处理程序
        /// </summary>
        private PdfSecurityHandler currentCategory;

        /// <summary>
        /// PDF版本号
        /// </summary>
        private string urlHandle;

        /// <summary>
        /// startxref偏移量
        /// </summary>
        private long lockHeader;

        /// <summary>
        /// 是否已确定交叉引用格式
        /// </summary>
        private bool parentManager;

        /// <summary>
        /// 交叉引用是否为流格式
        /// </summary>
        private bool logHandle;

        /// <summary>
        /// 读取缓冲区
        /// </summary>
        private byte[] addressInstance = new byte[1024 * 1024 * 5];

        /// <summary>
        /// trailer字典列表
        /// </summary>
        private List<PdfCosDictionary> activeUrl;

        /// <summary>
        /// 目录字典
        /// </summary>
        private ReferenceLoader namesCount;

        /// <summary>
        /// 可选内容属性字典
        /// </summary>
        private PdfCosDictionary nextWindow;

        /// <summary>
        /// 交互式表单字典
        /// </summary>
        private PdfCosDictionary variableCount;

        /// <summary>
        /// 信息字典
        /// </summary>
        private PdfCosDictionaryContainer timerSet;

        /// <summary>
        /// 交叉引用条目
        /// </summary>
        private PdfXrefEntry[] queryList;

        /// <summary>
        /// 页面叶子节点
        /// </summary>
        private List<PdfCosDictionaryContainer> uriToken;

        /// <summary>
        /// 页面对象编号
        /// </summary>
        private List<long> pathPosition;

        /// <summary>
        /// 页数
        /// </summary>
        private int variableCollection;

        /// <summary>
        /// 已解析的trailer偏移量
        /// </summary>
        private HashSet<long> visitedTrailerOffsets = new HashSet<long>();

        /// <summary>
        /// 初始化PartitionQueue类的新实例
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        internal PartitionQueue(Stream inputStream)
        {
            // Later methods seek referenceSite and then ask resourceLoader to parse, which relies
            // on the parser reading from this same stream object; every Seek here therefore sets
            // where the next parse begins.
            referenceSite = new OutlineSet(inputStream);
            resourceLoader = new WindowContext(referenceSite);

            // The lists start empty. Only the trailer parsers fill activeUrl, and most loaders
            // index activeUrl[0], so they must not run before a trailer has been found.
            activeUrl = new List<PdfCosDictionary>();
            uriToken = new List<PdfCosDictionaryContainer>();
            pathPosition = new List<long>();
        }

        /// <summary>
        /// 解密文档，并设置accessPermissions, user及owner密码。
        /// </summary>
        /// <param name="password">密码</param>
        internal void AllocateReference(string password)
        {
            // Decryption setup needs the first trailer, so an empty trailer list is reported as
            // invalid data rather than being treated as an unencrypted document.
            if (this.activeUrl.Count <= 0)
            {
                throw new PdfInvalidDataException(FileCollection.DetachQueue(486032));
            }

            PdfCosDictionary encryptDictionary = null;
            // A BuilderLayout handler goes in first, which QuoteImage treats as the case with no
            // decryption. An encryption dictionary stored as an indirect object is therefore read
            // without decryption, and the placeholder stays in use when the trailer has no such
            // entry.
            this.currentCategory = new BuilderLayout();
            // The entry keyed by DetachQueue(453022) may be an indirect reference or an inline
            // dictionary. Both are accepted, and any other value leaves encryptDictionary null, so
            // no handler is built.
            if (this.activeUrl[0][FileCollection.DetachQueue(453022)] is PdfCosIndirectReference encryptReference)
            {
                encryptDictionary = this.FormatTeltanex(encryptReference, this.currentCategory) as PdfCosDictionary;
            }
            else
            {
                encryptDictionary = this.activeUrl[0][FileCollection.DetachQueue(453022)] as PdfCosDictionary;
            }

            if (encryptDictionary != null)
            {
                // Resolves every indirect value reachable from the encryption dictionary in place,
                // so the handler factory below sees direct values only.
                this.TestMemory(encryptDictionary, false, true);
                byte[] idKey = null;
                // The first element of the array under DetachQueue(26399) is the key material
                // given to the handler. With a missing array, or one of fewer than two elements,
                // idKey stays null.
                PdfCosArray idArray = this.activeUrl[0][FileCollection.DetachQueue(26399)] as PdfCosArray;
                if (idArray != null && idArray.Length > 1)
                {
                    idKey = (idArray[0] as PdfCosString).BinaryValue;
                }

                // Replaces the placeholder with the real handler and hands the same instance to
                // the parser, so every object read after this goes through it.
                this.currentCategory = PdfStandardSecurityHandler.LoadToolbox(encryptDictionary, idKey, password);
                this.resourceLoader.ChangeNode = this.currentCategory;
            }
        }

        /// <summary>
        /// 使用密码验证文档的权限。
        /// </summary>
        /// <returns>返回验证结果</returns>
        internal bool EnableMemory(string filePassword, int securityV)
        {
            // Returns true when the trailer has no indirect encryption entry, or when securityV is
            // neither 1 nor 2; only those two values run a password check.
            bool result = true;
            this.currentCategory = new BuilderLayout();
            // Only an indirect encryption entry is examined here. Unlike AllocateReference, an
            // inline dictionary is skipped and result stays true.
            if (this.activeUrl[0][FileCollection.DetachQueue(453022)] is PdfCosIndirectReference encryptReference)
            {
                var encryptDictionary = this.FormatTeltanex(encryptReference, this.currentCategory) as PdfCosDictionaryContainer;
                if (encryptDictionary != null)
                {
                    this.TestMemory(encryptDictionary, false, true);
                    byte[] idKey = null;
                    PdfCosArray idArray = this.activeUrl[0][FileCollection.DetachQueue(26399)] as PdfCosArray;
                    if (idArray != null)
                    {
                        if (idArray.Length > 1)
                        {
                            idKey = (idArray[0] as PdfCosString).BinaryValue;
                        }
                    }

                    byte[] firstKey, secondKey, thirdKey, fourthKey, fifthKey;
                    // ShowAspect builds a handler from the password and hands back five byte
                    // arrays; only the first two are used, by the check that securityV selects.
                    // The new handler stays in currentCategory but, unlike AllocateReference, is
                    // not given to resourceLoader.
                    this.currentCategory = PdfStandardSecurityHandler.ShowAspect(encryptDictionary, idKey, filePassword, out firstKey, out secondKey, out thirdKey, out fourthKey, out fifthKey);
                    switch (securityV)
                    {
                        case 1:
                            // securityV 1 runs ResolveControl and securityV 2 runs FormatConfig on
                            // the same two arrays. The cast expects ShowAspect to have returned a
                            // PdfStandardSecurityHandler.
                            result = (this.currentCategory as PdfStandardSecurityHandler).ResolveControl(firstKey, secondKey);
                            break;
                        case 2:
                            result = (this.currentCategory as PdfStandardSecurityHandler).FormatConfig(firstKey, secondKey);
                            break;
                        default:
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 加载根目录
        /// </summary>
        internal void BatchBuildTemplate()
        {
            // The catalog must be reached through an indirect Root reference in the first trailer;
            // an inline value or a missing entry fails with invalid data.
            if (!(this.activeUrl[0][PdfNames.Root] is PdfCosIndirectReference rootReference))
            {
                throw new PdfInvalidDataException(FileCollection.DetachQueue(486125));
            }

            // Read through currentCategory, so TestToolbox or AllocateReference must have set the
            // handler before this call.
            if (!(this.FormatTeltanex(rootReference, this.currentCategory) is PdfCosDictionaryContainer root))
            {
                throw new PdfInvalidDataException(FileCollection.DetachQueue(486202));
            }

            // Wraps the catalog in a ReferenceLoader and copies its object number, original number
            // and file offset, so the wrapper can stand in for the same object.
            this.namesCount = new ReferenceLoader((PdfCosDictionary)root);
            this.namesCount.AddProcess = root.AddProcess;
            this.namesCount.OriginalObjectNumber = root.AddProcess;
            this.namesCount.FileOffset = root.FileOffset;

            // Stores the wrapper in the catalog's cross-reference slot, indexed by the object
            // number kept in AddProcess. Later FormatTeltanex calls for the catalog then return
            // namesCount itself instead of parsing the object again.
            this.queryList[root.AddProcess].ReferencedObject = this.namesCount;
        }

        /// <summary>
        /// 加载可选内容属性。
        /// </summary>
        internal void NavigateConnection()
        {
            // Optional content properties may be inline or indirect. The indirect form is resolved
            // into nextWindow but not written back into the catalog, so namesCount keeps the
            // reference.
            this.nextWindow = this.namesCount[PdfNames.OCProperties] as PdfCosDictionary;
            if (this.nextWindow == null)
            {
                if (this.namesCount[PdfNames.OCProperties] is PdfCosIndirectReference optionReference)
                {
                    this.nextWindow = this.FormatTeltanex(optionReference, this.currentCategory) as PdfCosDictionary;
                }
            }

            if (this.nextWindow != null)
            {
                PdfCosDictionary defaultConfig;
                // The default configuration and its ON, OFF and Locked arrays follow one rule: use
                // a direct value, otherwise resolve an indirect one and write it back in place, so
                // later readers of nextWindow find direct values. A missing or wrongly typed entry
                // leaves the local null and nothing is written.
                defaultConfig = this.nextWindow[PdfNames.D] as PdfCosDictionary;
                if (defaultConfig == null)
                {
                    if (this.nextWindow[PdfNames.D] is PdfCosIndirectReference defaultConfigReference)
                    {
                        defaultConfig = this.FormatTeltanex(defaultConfigReference, this.currentCategory) as PdfCosDictionary;
                        if (defaultConfig != null)
                        {
                            this.nextWindow[PdfNames.D] = defaultConfig;
                        }
                    }
                }

                if (defaultConfig != null)
                {
                    PdfCosArray onList = defaultConfig[PdfNames.ON] as PdfCosArray;
                    if (onList == null)
                    {
                        if (defaultConfig[PdfNames.ON] is PdfCosIndirectReference onReference)
                        {
                            onList = this.FormatTeltanex(onReference, this.currentCategory) as PdfCosArray;
                            if (onList != null)
                            {
                                defaultConfig[PdfNames.ON] = onList;
                            }
                        }
                    }

                    PdfCosArray offList;
                    offList = defaultConfig[PdfNames.OFF] as PdfCosArray;
                    if (offList == null)
                    {
                        if (defaultConfig[PdfNames.OFF] is PdfCosIndirectReference offReference)
                        {
                            offList = this.FormatTeltanex(offReference, this.currentCategory) as PdfCosArray;
                            if (offList != null)
                            {
                                defaultConfig[PdfNames.OFF] = offList;
                            }
                        }
                    }

                    PdfCosArray locked;
                    locked = defaultConfig[PdfNames.Locked] as PdfCosArray;
                    if (locked == null)
                    {
                        if (defaultConfig[PdfNames.Locked] is PdfCosIndirectReference lockedReference)
                        {
                            locked = this.FormatTeltanex(lockedReference, this.currentCategory) as PdfCosArray;
                            if (locked != null)
                            {
                                defaultConfig[PdfNames.Locked] = locked;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 加载窗体资源
        /// </summary>
        internal void CloseResource()
        {
            // Same pattern as NavigateConnection for the interactive form. The form dictionary is
            // not written back into the catalog, while its DR entry and that entry's Font
            // dictionary are replaced in place once resolved.
            this.variableCount = this.namesCount[PdfNames.AcroForm] as PdfCosDictionary;
            if (this.variableCount == null)
            {
                if (this.namesCount[PdfNames.AcroForm] is PdfCosIndirectReference formReference)
                {
                    this.variableCount = this.FormatTeltanex(formReference, this.currentCategory) as PdfCosDictionary;
                }
            }

            if (this.variableCount != null)
            {
                PdfCosDictionary defaultResource;
                defaultResource = this.variableCount[PdfNames.DR] as PdfCosDictionary;
                if (defaultResource == null)
                {
                    if (this.variableCount[PdfNames.DR] is PdfCosIndirectReference drReference)
                    {
                        defaultResource = this.FormatTeltanex(drReference, this.currentCategory) as PdfCosDictionary;
                        if (defaultResource != null)
                        {
                            this.variableCount[PdfNames.DR] = defaultResource;
                        }
                    }
                }

                if (defaultResource != null)
                {
                    PdfCosDictionary fontResource;
                    fontResource = defaultResource[PdfNames.Font] as PdfCosDictionary;
                    if (fontResource == null)
                    {
                        if (defaultResource[PdfNames.Font] is PdfCosIndirectReference fontReference)
                        {
                            fontResource = this.FormatTeltanex(fontReference, this.currentCategory) as PdfCosDictionary;
                            if (fontResource != null)
                            {
                                defaultResource[PdfNames.Font] = fontResource;
                            }
                        }
                    }

                    if (fontResource != null)
                    {
                        // Resolves everything reachable below the form's font dictionary in place,
                        // with call false, so container objects keep their AddProcess values.
                        this.TestMemory(fontResource, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// 获取信息词典。
        /// </summary>
        internal void ProcessMenu()
        {
            // Only an indirect info entry is loaded. An inline dictionary leaves timerSet
            // unchanged, and a resolved object that is not a container sets it to null.
            if (this.activeUrl[0][PdfNames.Info] is PdfCosIndirectReference infoReference)
            {
                this.timerSet = this.FormatTeltanex(infoReference, this.currentCategory) as PdfCosDictionaryContainer;
            }
        }

        /// <summary>
        /// 递归初始化页面节点。
        /// </summary>
        internal void BuildConnection()
        {
            // Reads the pages entry as a dictionary, so ReduceMenu must already have replaced the
            // reference; a remaining reference would give null here.
            PdfCosDictionary pagesRoot = this.namesCount[PdfNames.Pages] as PdfCosDictionary;
            // ReplaceMenuItem links kids to parents first and can add leaves to uriToken, so the
            // list is cleared before LoadImage walks the tree again and builds the final leaf list
            // and pathPosition in page order. Both walks set the marker key DetachQueue(486433) on
            // a node while visiting it and remove it when done, so the second walk is not blocked
            // by the first.
            this.ReplaceMenuItem(pagesRoot);
            this.uriToken.Clear();
            this.LoadImage(pagesRoot);
        }

        /// <summary>
        /// 加载页面节点。
        /// </summary>
        internal PdfCosDictionary ReduceMenu()
        {
            // The catalog's pages entry must be an indirect reference. This method replaces it
            // with a direct container, so on a second call the check fails and the method throws.
            if (!(this.namesCount[PdfNames.Pages] is PdfCosIndirectReference pagesReference))
            {
                throw new PdfInvalidDataException(FileCollection.DetachQueue(486273));
            }

            PdfCosDictionaryContainer pagesRoot = null;
            PdfCosObject cosObject = this.FormatTeltanex(pagesReference, this.currentCategory);
            // Accepts a plain dictionary or a container (Cos type). Anything else, including a
            // reference that does not resolve, is invalid data.
            if (cosObject == null || (cosObject.Type != PdfCosObjectType.Dictionary && cosObject.Type != PdfCosObjectType.Cos))
            {
                throw new PdfInvalidDataException(FileCollection.DetachQueue(486360));
            }

            // A plain dictionary is wrapped and stamped with the reference's object number, so
            // later code can map it back to its cross-reference slot; a container already carries
            // that number.
            if (cosObject.Type == PdfCosObjectType.Dictionary)
            {
                pagesRoot = new PdfCosDictionaryContainer(cosObject as PdfCosDictionary);
                pagesRoot.AddProcess = pagesReference.ObjectNumber;
                pagesRoot.OriginalObjectNumber = pagesReference.ObjectNumber;
            }
            else
            {
                pagesRoot = cosObject as PdfCosDictionaryContainer;
            }

            // Writes the container back into the catalog. BuildConnection, CheckDatabase and
            // BuildSolution then read the entry as a dictionary.
            this.namesCount[PdfNames.Pages] = pagesRoot;

            // An indirect count is resolved and stored in place, so the OrderStub read below works
            // on the resolved value rather than on a reference.
            if (pagesRoot[PdfNames.Count] != null)
            {
                if (pagesRoot[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject pcount = this.FormatTeltanex(pagesRoot[PdfNames.Count] as PdfCosIndirectReference, this.currentCategory);
                    pagesRoot[PdfNames.Count] = pcount;
                }
            }

            // The page count comes from the root's DetachQueue(14248) value, or 0 when it is
            // missing. RebuildIcon, SortWindow and BuildSolution accept page numbers from 0 to
            // this count minus one.
            this.variableCollection = pagesRoot.OrderStub(FileCollection.DetachQueue(14248), 0);
            return pagesRoot;
        }

        /// <summary>
        /// 关联页面树的子节点与父节点。
        /// </summary>
        /// <param name="parent">父节点</param>
        private void ReplaceMenuItem(PdfCosDictionary parent)
        {
            // A node that already carries the marker key is on the current path and is skipped;
            // this stops the recursion on trees whose kids point back to an ancestor. The marker
            // is removed at the end, so a node reached again later through another path is walked
            // again.
            if (parent[FileCollection.DetachQueue(486433)] != null)
            {
                return;
            }

            parent[FileCollection.DetachQueue(486433)] = PdfCosNull.UpdateOptions;
            // Kids may be inline or indirect. A resolved indirect array is used here but not
            // written back into parent.
            PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                if (parent[PdfNames.Kids] is PdfCosIndirectReference kidsReference)
                {
                    kids = this.FormatTeltanex(kidsReference, this.currentCategory) as PdfCosArray;
                }
            }

            // The node's DetachQueue(14248) value chooses the branch. When it differs from the
            // number of kids, referenced kids are resolved, linked to this parent and walked; when
            // it equals it, direct dictionary kids are recorded as leaves. For example, a node
            // with 2 kids and a value of 5 recurses, while one with 3 kids and a value of 3 adds
            // up to 3 leaves.
            int kidsCount = parent.OrderStub(FileCollection.DetachQueue(14248), 0);
            if (kids != null)
            {
                if (kids.Length != kidsCount)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        // Only kids stored as indirect references are resolved here. Each resolved
                        // kid gets a direct Parent link to this node and replaces its reference in
                        // the array before the recursive call.
                        if (kids[i] is PdfCosIndirectReference cosReference)
                        {
                            if (this.FormatTeltanex(cosReference, this.currentCategory) is PdfCosDictionary kid)
                            {
                                kid[PdfNames.Parent] = parent;
                                kids[i] = kid;
                                this.ReplaceMenuItem(kid);
                            }
                        }
                    }

                    kids.ShowAspect = false;
                }
                else
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        // Only kids that are already dictionaries are recorded. A kid that is not
                        // a container is wrapped, and uriToken holds the wrapper while the kids
                        // array keeps the original object.
                        if (kids[i] is PdfCosDictionary kid)
                        {
                            kid[PdfNames.Parent] = parent;
                            if (!(kid is PdfCosDictionaryContainer kidContainer))
                            {
                                kidContainer = new PdfCosDictionaryContainer(kid);
                            }

                            this.uriToken.Add(kidContainer);
                        }
                    }
                }
            }

            parent.BuildSolution(FileCollection.DetachQueue(486433));
            parent.ShowAspect = false;
        }

        /// <summary>
        /// 将树转换为数组。
        /// </summary>
        internal void LoadImage(PdfCosDictionary parent)
        {
            // Uses the same marker as ReplaceMenuItem to stop on cycles. The walk is depth first
            // over kids in array order, so leaves reach uriToken and pathPosition in page order.
            if (parent[FileCollection.DetachQueue(486433)] != null)
            {
                return;
            }

            // alreadyAdded becomes true only when a new leaf wrapper replaces the original in its
            // parent's kids array; it is then written to ShowAspect at the end instead of false.
            bool alreadyAdded = false;
            parent[FileCollection.DetachQueue(486433)] = PdfCosNull.UpdateOptions;
            PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                if (parent[PdfNames.Kids] is PdfCosIndirectReference kidsReference)
                {
                    kids = this.FormatTeltanex(kidsReference, this.currentCategory) as PdfCosArray;
                }
            }

            // An indirect Parent is replaced by its resolved object, so the count adjustment below
            // and the later inheritance lookups can follow Parent as a dictionary.
            var parentDict = parent[PdfNames.Parent] as PdfCosIndirectReference;
            if (parentDict != null)
            {
                parent[PdfNames.Parent] = this.FormatTeltanex(parentDict, this.currentCategory);
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    // Each kid is made direct in the array before recursion, so after the walk the
                    // tree holds dictionaries in place of references.
                    var cosDict = kids[i] as PdfCosDictionary;
                    if (cosDict == null)
                    {
                        if (kids[i] is PdfCosIndirectReference kidReference)
                        {
                            cosDict = this.FormatTeltanex(kidReference, this.currentCategory) as PdfCosDictionary;
                        }
                    }

                    if (cosDict != null)
                    {
                        kids[i] = cosDict;
                        this.LoadImage(cosDict);
                    }
                    else
                    {
                        // A kid that cannot be resolved to a dictionary is removed, and i is
                        // stepped back so the next kid, now at the same index, is not skipped.
                        kids.RemoveAt(i);
                        i--;
                        // Walks from this node up through every ancestor and lowers each non-zero
                        // Count by one for the removed kid; a Count of 0 is left alone. For
                        // example, counts of 10 at the root and 4 at this node become 9 and 3.
                        // Indirect Parent links met on the way are resolved but not stored.
                        var tmp = parent;
                        var parrent = parent;
                        while (tmp != null)
                        {
                            int count = tmp.OrderStub(PdfNames.Count, 0);
                            if (count != 0)
                            {
                                count--;
                                tmp[PdfNames.Count] = new PdfCosNumber(count);
                            }

                            parrent = tmp[PdfNames.Parent] as PdfCosDictionary;
                            if (parrent == null)
                            {
                                var refParent = tmp[PdfNames.Parent] as PdfCosIndirectReference;
                                if (refParent != null)
                                {
                                    parrent = this.FormatTeltanex(refParent, this.currentCategory) as PdfCosDictionary;
                                }
                            }

                            tmp = parrent;
                        }
                    }
                }

                kids.ShowAspect = false;
            }
            else
            {
                // A node without kids is a leaf. A plain dictionary leaf is wrapped in a
                // container, and the wrapper replaces the original in its parent's kids array when
                // the parent is already a container and the original is found there.
                var parentContainer = parent as PdfCosDictionaryContainer;
                if (parentContainer == null)
                {
                    parentContainer = new PdfCosDictionaryContainer(parent);
                    // The Parent value is read through the new wrapper and only matches when that
                    // link already holds a container object.
                    var parrentDict = parentContainer[PdfNames.Parent] as PdfCosDictionaryContainer;
                    if (parrentDict != null)
                    {
                        var kidsArr = parrentDict[PdfNames.Kids] as PdfCosArray;
                        if (kidsArr != null)
                        {
                            int index = kidsArr.IndexOf(parent);
                            if (index != -1)
                            {
                                kidsArr[index] = parentContainer;
                                // The marker key is removed from the wrapper as well as from
                                // parent, because the wrapper, not parent, now sits in the tree.
                                parentContainer.BuildSolution(FileCollection.DetachQueue(486433));
                                alreadyAdded = true;
                            }
                        }
                    }
                }

                // The leaf goes to uriToken in walk order, and its OriginalObjectNumber goes to
                // pathPosition, which EditActivator searches to turn an object number into a page
                // index.
                this.uriToken.Add(parentContainer);
                if (parentContainer != null)
                {
                    this.pathPosition.Add(parentContainer.OriginalObjectNumber);
                }
            }

            parent.BuildSolution(FileCollection.DetachQueue(486433));
            parent.ShowAspect = alreadyAdded;
        }

        /// <summary>
        /// 查一下页面树
        /// </summary>
        internal void CheckDatabase()
        {
            // Reads the pages entry as a dictionary, so ReduceMenu must have made it direct before
            // this call.
            var pagesRoot = this.namesCount[PdfNames.Pages] as PdfCosDictionary;
            this.CheckDatabase(pagesRoot);
        }

        private void CheckDatabase(PdfCosDictionary parent)
        {
            // Uses the same marker as the other walks. At this level it records only the object
            // number of a kid-less root and never adds to uriToken, but it calls LoadImage for
            // every kid, so descendants are handled by LoadImage and can add to both lists.
            if (parent[FileCollection.DetachQueue(486433)] != null)
            {
                return;
            }

            parent[FileCollection.DetachQueue(486433)] = PdfCosNull.UpdateOptions;
            var kids = parent[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                if (parent[PdfNames.Kids] is PdfCosIndirectReference kidsReference)
                {
                    kids = this.FormatTeltanex(kidsReference, this.currentCategory) as PdfCosArray;
                }
            }

            if (kids != null)
            {
                // Unlike LoadImage, kids that cannot be resolved stay in the array, and no Count
                // is changed.
                for (int i = 0; i < kids.Length; i++)
                {
                    var cosDict = kids[i] as PdfCosDictionary;
                    if (cosDict == null)
                    {
                        if (kids[i] is PdfCosIndirectReference kidReference)
                        {
                            cosDict = this.FormatTeltanex(kidReference, this.currentCategory) as PdfCosDictionary;
                        }
                    }

                    if (cosDict != null)
                    {
                        kids[i] = cosDict;
                        this.LoadImage(cosDict);
                    }
                }

                kids.ShowAspect = false;
            }
            else
            {
                // Reached only when the root itself has no kids; the cast expects the root to be a
                // container, as ReduceMenu leaves it.
                this.pathPosition.Add((parent as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            parent.BuildSolution(FileCollection.DetachQueue(486433));
            parent.ShowAspect = false;
        }

        /// <summary>
        /// 加载所有尚未解析的对象。
        /// </summary>
        internal void OpenStream()
        {
            // Fills every cross-reference slot that has no parsed object yet: 'n' entries are
            // parsed at their offset, 'o' entries by unpacking the object stream that holds them,
            // and 'f' entries get the shared null object. Other type values are left empty.
            for (int i = 0; i < this.queryList.Length; i++)
            {
                if (this.queryList[i] != null && this.queryList[i].ReferencedObject == null)
                {
                    switch (this.queryList[i].Type)
                    {
                        case 'n':
                            // Seeks the shared stream to the entry's offset and parses one object
                            // there, using the shared 5 MiB buffer (5,242,880 bytes) as scratch
                            // space.
                            this.referenceSite.Seek(this.queryList[i].Offset, SeekOrigin.Begin);
                            this.queryList[i].ReferencedObject = this.resourceLoader.DisconnectCommand(addressInstance, true, string.Empty);
                            PdfCosStream streamObj = this.queryList[i].ReferencedObject as PdfCosStream;
                            if (streamObj != null)
                            {
                                // IncreaseContext is used as the file position of the stream data.
                                // Data not yet read is read here only when the stream's length is
                                // an indirect reference; a stream with an inline length stays
                                // unread by this method.
                                if (streamObj.IncreaseContext > 0 && streamObj.InternalStream == null)
                                {
                                    var refLength = streamObj[PdfNames.Length] as PdfCosIndirectReference;
                                    if (refLength != null)
                                    {
                                        var length = this.FormatTeltanex(refLength, this.currentCategory) as PdfCosNumber;
                                        int dataLength;
                                        // When the length reference does not resolve to a number,
                                        // Width times Height times 3 is used instead; for example
                                        // Width 100 and Height 50 give 15000 bytes, and missing
                                        // values give 0.
                                        if (length == null)
                                        {
                                            int width = streamObj.OrderStub(PdfNames.Width, 0);
                                            int height = streamObj.OrderStub(PdfNames.Height, 0);
                                            length = new PdfCosNumber(width * height * 3);
                                        }

                                        if (length != null)
                                        {
                                            this.referenceSite.Seek(streamObj.IncreaseContext, SeekOrigin.Begin);
                                            dataLength = (int)length.Value;
                                            // DisconnectPlugin reads dataLength bytes from the
                                            // position just set, receiving the stream's AddProcess
                                            // and SequenceNumber values, the current handler and
                                            // the shared buffer.
                                            streamObj.InternalStream = this.resourceLoader.DisconnectPlugin(dataLength, (int)streamObj.AddProcess, (int)streamObj.SequenceNumber, this.currentCategory, addressInstance);
                                        }
                                    }
                                }
                            }

                            break;
                        case 'o':
                            // For 'o' entries Offset holds the number of the containing object
                            // stream, so it is looked up as object (Offset, 0). UnregisterAddin
                            // then fills every slot whose object lives in that stream, not just
                            // slot i.
                            var refObjectStream = new PdfCosIndirectReference((int)this.queryList[i].Offset, 0);
                            if (this.FormatTeltanex(refObjectStream, this.currentCategory) is PdfCosStream objectStream)
                            {
                                this.UnregisterAddin(objectStream, i);
                            }

                            break;
                        case 'f':
                            // A free entry gets the shared null object, so the slot counts as
                            // loaded and is not visited again.
                            this.queryList[i].ReferencedObject = PdfCosNull.UpdateOptions;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 查一下对象流和流对象。
        /// </summary>
        internal void CheckAssistant()
        {
            // Collects, keyed by slot index, the in-use streams whose data is missing or empty, so
            // QuoteImage can read them all after the pass, using the offsets of other objects to
            // bound each one.
            var streamList = new Dictionary<int, PdfCosStream>();
            for (int i = 0; i < this.queryList.Length; i++)
            {
                if (this.queryList[i] != null)
                {
                    if (this.queryList[i].ReferencedObject == null)
                    {
                        switch (this.queryList[i].Type)
                        {
                            case 'n':
                                this.referenceSite.Seek(this.queryList[i].Offset, SeekOrigin.Begin);
                                this.queryList[i].ReferencedObject = this.resourceLoader.DisconnectCommand(addressInstance, true, string.Empty);
                                PdfCosStream streamObj = this.queryList[i].ReferencedObject as PdfCosStream;
                                if (streamObj != null)
                                {
                                    // Unlike OpenStream, an InternalStream of length 0 also counts
                                    // as missing.
                                    if (streamObj.IncreaseContext > 0 && (streamObj.InternalStream == null || streamObj.InternalStream.Length == 0))
                                    {
                                        streamList[i] = streamObj;
                                    }
                                }

                                break;
                            case 'o':
                                var refObjectStream = new PdfCosIndirectReference((int)this.queryList[i].Offset, 0);
                                var objectStream = this.FormatTeltanex(refObjectStream, this.currentCategory) as PdfCosStream;
                                if (objectStream != null)
                                {
                                    // Object stream data is read directly only when its length is
                                    // an indirect number. The stream is then removed from
                                    // streamList under its OriginalObjectNumber, in case the 'n'
                                    // branch had already queued it.
                                    if (objectStream.InternalStream == null)
                                    {
                                        var refLength = objectStream[PdfNames.Length] as PdfCosIndirectReference;
                                        if (refLength != null)
                                        {
                                            if (this.FormatTeltanex(refLength, this.currentCategory) is PdfCosNumber length)
                                            {
                                                this.referenceSite.Seek(objectStream.IncreaseContext, SeekOrigin.Begin);
                                                int dataLength;
                                                dataLength = (int)length.Value;
                                                objectStream.InternalStream = this.resourceLoader.DisconnectPlugin(dataLength, (int)objectStream.AddProcess, (int)objectStream.SequenceNumber, this.currentCategory, addressInstance);
                                                streamList.Remove((int)objectStream.OriginalObjectNumber);
                                            }
                                        }
                                    }

                                    // Unpacking needs the stream's data, so an object stream still
                                    // without data is skipped and its members stay unresolved by
                                    // this method.
                                    if (objectStream.InternalStream != null)
                                    {
                                        this.UnregisterAddin(objectStream, i);
                                    }
                                }

                                break;
                            case 'f':
                                this.queryList[i].ReferencedObject = PdfCosNull.UpdateOptions;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            if (streamList.Count > 0)
            {
                this.QuoteImage(streamList);
            }
        }

        /// <summary>
        /// 读取流对象的数据。
        /// </summary>
        private void QuoteImage(Dictionary<int, PdfCosStream> streamList)
        {
            // Each queued stream's extent is bounded by the next larger offset among all
            // cross-reference entries. The declared length is used unless it is zero or clearly
            // shorter than that gap.
            long[] positions = this.ListSelection();
            foreach (var kvp in streamList)
            {
                PdfCosStream stream = kvp.Value;
                // The value under DetachQueue(439), default empty, is compared below with
                // DetachQueue(12840) to decide whether a recovered length forces the end scan.
                string format = stream.AddDomain(FileCollection.DetachQueue(439), string.Empty);
                PdfCosNumber length = null;
                // The length may be inline or indirect; a missing or non-numeric length counts as
                // 0.
                if (stream[PdfNames.Length] is PdfCosIndirectReference refLength)
                {
                    length = this.FormatTeltanex(refLength, this.currentCategory) as PdfCosNumber;
                }
                else
                {
                    length = stream[PdfNames.Length] as PdfCosNumber;
                }

                if (length == null)
                {
                    length = new PdfCosNumber(0);
                }

                bool zeroLength = false;
                // Positions the shared stream at the data start; every DisconnectPlugin call below
                // reads from here.
                this.referenceSite.Seek(stream.IncreaseContext, SeekOrigin.Begin);
                int dataLength = (int)length.Value;
                int possibleDataLength = 0;
                // Finds this entry's own offset among the sorted offsets and skips equal values,
                // so index lands on the first strictly larger offset, where the next object
                // starts. An offset not in the list leaves the possible length at 0.
                long place = this.queryList[kvp.Key].Offset;
                int index = Array.IndexOf(positions, place);
                if (index != -1)
                {
                    while (index < positions.Length && positions[index] == place)
                    {
                        index++;
                    }

                    // With no larger offset the gap runs to the end of the file. For example, data
                    // starting at 1200 with the next object at 2000 gives a possible length of
                    // 800.
                    if (index == positions.Length)
                    {
                        possibleDataLength = (int)(this.resourceLoader.JoinPlugin.Length - stream.IncreaseContext);
                    }
                    else
                    {
                        possibleDataLength = (int)(positions[index] - stream.IncreaseContext);
                    }

                    // A declared length of 0 takes the gap as its length and records that the
                    // length was recovered.
                    if (dataLength == 0)
                    {
                        dataLength = possibleDataLength;
                        zeroLength = true;
                    }
                }

                // forcedCheck starts true only for a recovered length whose filter value differs
                // from DetachQueue(12840).
                bool forcedCheck = format != FileCollection.DetachQueue(12840) & zeroLength;
                if (dataLength > 0)
                {
                    // The length of the string DetachQueue(486450) is subtracted from the gap
                    // before it is compared with the declared length.
                    possibleDataLength -= FileCollection.DetachQueue(486450).Length;
                    // An adjusted gap more than 8 bytes longer than the declared length overrides
                    // it and forces the scan. For example, a declared 700 and an adjusted gap of
                    // 791 give 791 > 708, so 791 bytes are read and scanned.
                    if (possibleDataLength > (dataLength + 8))
                    {
                        forcedCheck = true;
                        dataLength = possibleDataLength;
                    }

                    // An adjusted gap of exactly 0 gives an empty stream without reading anything.
                    if (possibleDataLength != 0)
                    {
                        if (forcedCheck)
                        {
                            // The forced path reads with a fresh BuilderLayout handler, so the
                            // bytes come back undecrypted; decryption, if any, runs after trimming
                            // below.
                            stream.InternalStream = this.resourceLoader.DisconnectPlugin(dataLength, (int)stream.AddProcess, (int)stream.SequenceNumber, new BuilderLayout(), addressInstance);
                            byte[] endStreamBufferSearch = new byte[] { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };
                            byte[] readBuffer = new byte[endStreamBufferSearch.Length];
                            // Scans backwards from the end for the byte pattern in
                            // endStreamBufferSearch, one position at a time, and a match at pos
                            // cuts the data to the bytes before it. Position 0 is never tested.
                            if (stream.InternalStream.Length > endStreamBufferSearch.Length)
                            {
                                long pos = stream.InternalStream.Length - endStreamBufferSearch.Length;
                                while (pos > 0)
                                {
                                    stream.InternalStream.Position = pos;
                                    stream.InternalStream.Read(readBuffer, 0, readBuffer.Length);
                                    if (ReferenceSite.ExtractWindow(endStreamBufferSearch, 0, readBuffer, 0, endStreamBufferSearch.Length))
                                    {
                                        break;
                                    }

                                    pos--;
                                }

                                // Without a match, data of 21 bytes or fewer is emptied and longer
                                // data is kept whole; data no longer than the pattern is always
                                // emptied.
                                if (pos > 0)
                                {
                                    stream.InternalStream.SetLength(pos);
                                }
                                else if (stream.InternalStream.Length <= 21)
                                {
                                    stream.InternalStream.SetLength(0);
                                }
                            }
                            else
                            {
                                stream.InternalStream.SetLength(0);
                            }

                            if (stream.InternalStream.Length > 0)
                            {
                                // The trimmed data is decrypted with the document handler unless
                                // that handler is the BuilderLayout placeholder; empty data is
                                // left as is.
                                if (!(this.currentCategory is BuilderLayout))
                                {
                                    stream.InternalStream = this.currentCategory.LoadImage(stream.InternalStream, (int)stream.AddProcess, (int)stream.SequenceNumber) as PdfStream;
                                }
                            }
                        }
                        else
                        {
                            // Normal path: the declared or adjusted length is read with the
                            // document handler.
                            stream.InternalStream = this.resourceLoader.DisconnectPlugin(dataLength, (int)stream.AddProcess, (int)stream.SequenceNumber, this.currentCategory, addressInstance);
                        }
                    }
                    else
                    {
                        stream.InternalStream = new PdfBlockStream();
                    }
                }
                else
                {
                    stream.InternalStream = new PdfBlockStream();
                }
            }
        }

        /// <summary>
        /// 获取已排序的位置列表。
        /// </summary>
        private long[] ListSelection()
        {
            // Slots without an entry leave 0 in the array, so after sorting they gather at the
            // front as zeros. Offsets of every entry type go in, including 'o' entries, whose
            // Offset holds an object stream number.
            long[] positions = new long[this.queryList.Length];
            for (int i = 0; i < this.queryList.Length; i++)
            {
                if (this.queryList[i] != null)
                {
                    positions[i] = this.queryList[i].Offset;
                }
            }

            Array.Sort(positions);
            return positions;
        }

        /// <summary>
        /// 加载目录或名称字典中的指定条目。
        /// </summary>
        /// <param name="dictionaryName">字典名称</param>
        internal void ToggleXmlFile(string dictionaryName)
        {
            // Looks the name up in the catalog first and falls back to the names dictionary only
            // when the catalog has no such entry; current records which dictionary held it so the
            // resolved value is written back there.
            var current = this.namesCount;
            PdfCosObject value;
            value = current[dictionaryName];
            if (value == null)
            {
                var names = current[PdfNames.Names] as PdfCosDictionary;
                if (names == null)
                {
                    // An indirect names dictionary is resolved and stored in the catalog, so later
                    // lookups find it direct.
                    if (this.namesCount[PdfNames.Names] is PdfCosIndirectReference namesReference)
                    {
                        names = this.FormatTeltanex(namesReference, this.currentCategory) as PdfCosDictionary;
                        if (names != null)
                        {
                            this.namesCount[PdfNames.Names] = names;
                        }
                    }
                }

                if (names != null)
                {
                    current = names;
                    value = current[dictionaryName];
                }
            }

            if (value != null)
            {
                // An indirect value is resolved and, below, stored in place of the reference; a
                // value that does not resolve leaves the entry unchanged.
                if (value.Type == PdfCosObjectType.IndirectReference)
                {
                    value = this.FormatTeltanex(value as PdfCosIndirectReference, this.currentCategory);
                }
            }

            if (value != null)
            {
                current[dictionaryName] = value;
                // Dictionaries, containers and arrays then have everything reachable below them
                // resolved in place.
                if (value.Type == PdfCosObjectType.Cos || value.Type == PdfCosObjectType.Dictionary || value.Type == PdfCosObjectType.Array)
                {
                    this.TestMemory(value, false, true);
                }
            }
        }

        /// <summary>
        /// 加载书签根字典。
        /// </summary>
        internal PdfCosDictionary RegisterCondition()
        {
            // Runs ReplaceMenuItem over the page tree first. Page objects reached later from
            // outline entries are the same cached objects, so they already carry direct Parent
            // links and resolved kids.
            this.ReplaceMenuItem(this.namesCount[PdfNames.Pages] as PdfCosDictionary);
            var outlinesRoot = this.namesCount[PdfNames.Outlines] as PdfCosDictionary;
            if (outlinesRoot == null)
            {
                if (this.namesCount[PdfNames.Outlines] is PdfCosIndirectReference outlinesReference)
                {
                    outlinesRoot = this.FormatTeltanex(outlinesReference, this.currentCategory) as PdfCosDictionary;
                }
            }

            if (outlinesRoot != null)
            {
                // Resolves the whole outline tree in place with call true. The outline root itself
                // is returned but not written back into the catalog.
                this.TestMemory(outlinesRoot, true, true);
            }

            return outlinesRoot;
        }

        /// <summary>
        /// 加载JavaScript名称树。
        /// </summary>
        internal void CopyToolbar()
        {
            // The names dictionary is resolved and written back into the catalog as in
            // ToggleXmlFile. The JavaScript entry is then stored direct in names and resolved
            // throughout with call true.
            var names = this.namesCount[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                if (this.namesCount[PdfNames.Names] is PdfCosIndirectReference namesReference)
                {
                    names = this.FormatTeltanex(namesReference, this.currentCategory) as PdfCosDictionary;
                    if (names != null)
                    {
                        this.namesCount[PdfNames.Names] = names;
                    }
                }
            }

            if (names != null)
            {
                PdfCosDictionary jsDictionary;
                jsDictionary = names[PdfNames.JavaScript] as PdfCosDictionary;
                if (jsDictionary == null)
                {
                    if (names[PdfNames.JavaScript] is PdfCosIndirectReference jsReference)
                    {
                        jsDictionary = this.FormatTeltanex(jsReference, this.currentCategory) as PdfCosDictionary;
                    }
                }

                if (jsDictionary != null)
                {
                    names[PdfNames.JavaScript] = jsDictionary;
                    this.TestMemory(jsDictionary, true, true);
                }
            }
        }

        /// <summary>
        /// 找到嵌入文件
        /// </summary>
        /// <param name="deep">是否解码流</param>
        internal void OpenView(bool deep)
        {
            // deep goes to TestMemory as setDict, which becomes FormatTeltanex's toDecode. With
            // false, streams met in the embedded file tree are parsed but not queued for data
            // reading.
            var names = this.namesCount[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                if (this.namesCount[PdfNames.Names] is PdfCosIndirectReference namesReference)
                {
                    names = this.FormatTeltanex(namesReference, this.currentCategory) as PdfCosDictionary;
                    if (names != null)
                    {
                        this.namesCount[PdfNames.Names] = names;
                    }
                }
            }

            if (names != null)
            {
                PdfCosDictionary embeddedFiles;
                embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (embeddedFiles == null)
                {
                    if (names[PdfNames.EmbeddedFiles] is PdfCosIndirectReference embeddedFilesReference)
                    {
                        embeddedFiles = this.FormatTeltanex(embeddedFilesReference, this.currentCategory) as PdfCosDictionary;
                    }
                }

                if (embeddedFiles != null)
                {
                    names[PdfNames.EmbeddedFiles] = embeddedFiles;
                    this.TestMemory(embeddedFiles, true, deep);
                }
            }
        }

        /// <summary>
        /// 加载命名目标。
        /// </summary>
        internal void UnregisterXmlFile()
        {
            // Same steps as CopyToolbar, for the Dests entry of the names dictionary; the tree is
            // always resolved with decoding on.
            var names = this.namesCount[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                if (this.namesCount[PdfNames.Names] is PdfCosIndirectReference namesReference)
                {
                    names = this.FormatTeltanex(namesReference, this.currentCategory) as PdfCosDictionary;
                    if (names != null)
                    {
                        this.namesCount[PdfNames.Names] = names;
                    }
                }
            }

            if (names != null)
            {
                PdfCosDictionary dests;
                dests = names[PdfNames.Dests] as PdfCosDictionary;
                if (dests == null)
                {
                    if (names[PdfNames.Dests] is PdfCosIndirectReference destsReference)
                    {
                        dests = this.FormatTeltanex(destsReference, this.currentCategory) as PdfCosDictionary;
                    }
                }

                if (dests != null)
                {
                    names[PdfNames.Dests] = dests;
                    this.TestMemory(dests, true, true);
                }
            }
        }

        /// <summary>
        /// 合并页面资源。
        /// </summary>
        /// <param name="pageNumber">页码</param>
        /// <param name="forFlattener">是否用于扁平化</param>
        /// <param name="deep">是否展开内容</param>
        /// <returns>PdfCosDictionary.</returns>
        internal PdfCosDictionary RebuildIcon(int pageNumber, bool forFlattener, bool deep)
        {
            // Page numbers run from 0 to the page count minus one, as ReduceMenu or the
            // DetachConnection setter left it.
            if (pageNumber < 0 || pageNumber >= this.variableCollection)
            {
                throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(486487));
            }

            // BuildSolution returns the page dictionary inside the tree, not a copy, so every
            // change below alters the shared page object.
            var resultObj = this.BuildSolution(pageNumber);
            foreach (string key in resultObj.Keys)
            {
                // For key DetachQueue(16855), the Annots value is resolved throughout only when
                // forFlattener is set; otherwise it is left as stored.
                if (key == FileCollection.DetachQueue(16855))
                {
                    if (forFlattener)
                    {
                        this.TestMemory(resultObj[PdfNames.Annots], false, true);
                    }

                    continue;
                }
                else if (key == FileCollection.DetachQueue(452235))
                {
                    // With deep set, an indirect Contents is resolved. A Cos result is replaced by
                    // a new array holding the original reference, an array result replaces the
                    // entry directly, and in both cases the slot's cached object is cleared so the
                    // next lookup parses it again.
                    if (deep)
                    {
                        PdfCosObject cosObject;
                        cosObject = resultObj[PdfNames.Contents];
                        if (cosObject.Type != PdfCosObjectType.IndirectReference)
                        {
                            continue;
                        }

                        var refContentObj = cosObject as PdfCosIndirectReference;
                        long objNum = refContentObj.ObjectNumber;
                        cosObject = this.FormatTeltanex(refContentObj, this.currentCategory);
                        if (cosObject.Type == PdfCosObjectType.Cos)
                        {
                            this.queryList[objNum].ReferencedObject = null;
                            var contentArray = new PdfCosArray();
                            contentArray.Add(refContentObj);
                            resultObj[PdfNames.Contents] = contentArray;
                        }
                        else if (cosObject.Type == PdfCosObjectType.Array)
                        {
                            this.queryList[objNum].ReferencedObject = null;
                            resultObj[PdfNames.Contents] = cosObject;
                        }
                    }

                    continue;
                }
                else if (key == FileCollection.DetachQueue(456159))
                {
                    // Resources is resolved, then each Font, XObject, ColorSpace, Pattern, Shading
                    // and Properties sub-entry held as an indirect reference is replaced by its
                    // object. Other sub-entries stay as stored.
                    PdfCosObject cosObject;
                    cosObject = resultObj[PdfNames.Resources];
                    if (cosObject.Type == PdfCosObjectType.IndirectReference)
                    {
                        cosObject = this.FormatTeltanex(cosObject as PdfCosIndirectReference, this.currentCategory);
                    }

                    // A resources reference that does not resolve leaves the entry as the
                    // reference.
                    if (cosObject == null)
                    {
                        continue;
                    }

                    resultObj[PdfNames.Resources] = cosObject;
                    var pageResources = cosObject as PdfCosDictionary;
                    var refFonts = pageResources[PdfNames.Font] as PdfCosIndirectReference;
                    if (refFonts != null)
                    {
                        pageResources[PdfNames.Font] = this.FormatTeltanex(refFonts, this.currentCategory);
                    }

                    var refXObjects = pageResources[PdfNames.XObject] as PdfCosIndirectReference;
                    if (refXObjects != null)
                    {
                        pageResources[PdfNames.XObject] = this.FormatTeltanex(refXObjects, this.currentCategory);
                    }

                    var refColorSpaces = pageResources[PdfNames.ColorSpace] as PdfCosIndirectReference;
                    if (refColorSpaces != null)
                    {
                        pageResources[PdfNames.ColorSpace] = this.FormatTeltanex(refColorSpaces, this.currentCategory);
                    }

                    var refPatterns = pageResources[PdfNames.Pattern] as PdfCosIndirectReference;
                    if (refPatterns != null)
                    {
                        pageResources[PdfNames.Pattern] = this.FormatTeltanex(refPatterns, this.currentCategory);
                    }

                    var refShadings = pageResources[PdfNames.Shading] as PdfCosIndirectReference;
                    if (refShadings != null)
                    {
                        pageResources[PdfNames.Shading] = this.FormatTeltanex(refShadings, this.currentCategory);
                    }

                    var refProperties = pageResources[PdfNames.Properties] as PdfCosIndirectReference;
                    if (refProperties != null)
                    {
                        pageResources[PdfNames.Properties] = this.FormatTeltanex(refProperties, this.currentCategory);
                    }

                    pageResources.ShowAspect = false;
                    continue;
                }
                else if (key == FileCollection.DetachQueue(453787))
                {
                    // The key DetachQueue(453787) has the Group value resolved throughout, with
                    // call false.
                    this.TestMemory(resultObj[PdfNames.Group], false, true);
                    continue;
                }

                // Every other key is resolved one level only: an indirect value is replaced by its
                // object, and nothing beneath it is visited.
                var directDictObj = resultObj[key];
                if (directDictObj.Type == PdfCosObjectType.IndirectReference)
                {
                    directDictObj = this.FormatTeltanex(directDictObj as PdfCosIndirectReference, this.currentCategory);
                    resultObj[key] = directDictObj;
                }
            }

            resultObj.ShowAspect = false;
            return resultObj;
        }

        /// <summary>
        /// 获取指定页面的字典。
        /// </summary>
        /// <param name="items">页码列表</param>
        /// <param name="forFlattener">是否用于扁平化</param>
        /// <param name="deep">是否展开内容</param>
        /// <returns>PdfCosDictionary[].</returns>
        internal PdfCosDictionary[] EnablePartition(int[] items, bool forFlattener, bool deep)
        {
            // When flattening without deep, queryList is replaced for this call by copies made
            // with the PdfXrefEntry copy constructor. Objects resolved during the call are cached
            // on the copies, which are dropped when the original array is restored before
            // returning.
            var originalQueryRecord = this.queryList;
            if (forFlattener)
            {
                if (!deep)
                {
                    var tempList = new PdfXrefEntry[this.queryList.Length];
                    for (int i = 0; i < tempList.Length; i++)
                    {
                        if (this.queryList[i] != null)
                        {
                            tempList[i] = new PdfXrefEntry(this.queryList[i]);
                        }
                    }

                    this.queryList = tempList;
                }
            }

            var res = new PdfCosDictionary[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                PdfCosDictionary temp = null;
                // A leaf cached in uriToken is used when the index is within that list; otherwise
                // the page is found by walking the tree with BuildSolution, which throws for
                // numbers outside the page count.
                if (items[i] < this.uriToken.Count)
                {
                    temp = this.uriToken[items[i]];
                }

                if (temp == null)
                {
                    temp = this.BuildSolution(items[i]);
                }

                // Resources inherited from ancestors are merged into the page first, so the
                // flattened dictionary below starts from the full resource set.
                this.DisposeXmlFile(temp);
                if (forFlattener)
                {
                    // The object number is read before GeneratePlugin and written onto the
                    // dictionary it returns, so the result keeps the page's original number;
                    // TestMemory then resolves that result in place with call true.
                    long originalObjectNumber = (temp as PdfCosDictionaryContainer).OriginalObjectNumber;
                    temp = DomainOptions.GeneratePlugin(temp);
                    (temp as PdfCosDictionaryContainer).OriginalObjectNumber = originalObjectNumber;
                    this.TestMemory(temp, true, true);
                    PdfCosObject cosObject;
                    cosObject = temp[PdfNames.Annots];
                    // The annotation array is replaced by a new array holding the same elements,
                    // so adding or removing elements on the returned page does not change the
                    // array other holders see.
                    if (cosObject != null)
                    {
                        var annowsArray = cosObject as PdfCosArray;
                        if (annowsArray != null)
                        {
                            var newArray = new PdfCosArray();
                            for (int j = 0; j < annowsArray.Length; j++)
                            {
                                newArray.Add(annowsArray[j]);
                            }

                            temp[PdfNames.Annots] = newArray;
                        }
                    }
                }

                // Boxes and Rotate missing on the page are copied from the nearest ancestor that
                // has them, following the inheritance rule of the PDF page tree.
                this.QuoteNode(temp, PdfNames.MediaBox);
                this.QuoteNode(temp, PdfNames.CropBox);
                this.QuoteNode(temp, PdfNames.TrimBox);
                this.QuoteNode(temp, PdfNames.BleedBox);
                this.QuoteNode(temp, PdfNames.ArtBox);
                this.ViewMemory(temp);
                res[i] = temp;
            }

            this.queryList = originalQueryRecord;
            return res;
        }

        /// <summary>
        /// 查询其父节点中的节点。
        /// </summary>
        /// <param name="page">页面</param>
        /// <param name="nodeName">节点名称</param>
        private void QuoteNode(PdfCosDictionary page, PdfCosName nodeName)
        {
            // Only a missing entry is filled. How the ancestors are searched depends on the Parent
            // link: an indirect reference is followed through cross-reference slots that must
            // already hold loaded objects, and a direct dictionary is followed with a visited set,
            // resolving an indirect box value through its slot.
            if (page[nodeName] == null)
            {
                PdfCosArray node = null;
                if (page[PdfNames.Parent] != null)
                {
                    var refParent = page[PdfNames.Parent] as PdfCosIndirectReference;
                    while (refParent != null)
                    {
                        // This loop never loads anything; a missing slot or a slot whose object is
                        // not yet a dictionary ends the search.
                        var xFEnt = this.AttachTreeNode[refParent.ObjectNumber];
                        if (xFEnt == null)
                        {
                            break;
                        }

                        var refParentObj = xFEnt.ReferencedObject as PdfCosDictionary;
                        if (refParentObj == null)
                        {
                            break;
                        }

                        node = refParentObj[nodeName] as PdfCosArray;
                        if (node != null)
                        {
                            break;
                        }

                        refParent = refParentObj[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // The visited set ends the climb if direct Parent links form a loop.
                    var loopedObjects2 = new System.Collections.Generic.HashSet<PdfCosDictionary>();
                    var parentObj = page[PdfNames.Parent] as PdfCosDictionary;
                    while (parentObj != null)
                    {
                        if (loopedObjects2.Contains(parentObj))
                        {
                            break;
                        }

                        loopedObjects2.Add(parentObj);
                        node = parentObj[nodeName] as PdfCosArray;
                        if (node == null)
                        {
                            var refNode = parentObj[nodeName] as PdfCosIndirectReference;
                            if (refNode != null)
                            {
                                var xFilentiy = this.AttachTreeNode[refNode.ObjectNumber];
                                if (xFilentiy == null)
                                {
                                    break;
                                }

                                if (xFilentiy.ReferencedObject == null)
                                {
                                    // An unloaded slot is loaded and cached, so other pages
                                    // inheriting the same box reuse the parsed array.
                                    xFilentiy.ReferencedObject = this.FormatTeltanex(refNode, this.currentCategory) as PdfCosArray;
                                }

                                node = xFilentiy.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (node != null)
                        {
                            break;
                        }

                        parentObj = parentObj[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (node != null)
                {
                    // The ancestor's array object itself is stored, so the page shares it rather
                    // than holding a copy.
                    page[nodeName] = node;
                }
            }
        }

        /// <summary>
        /// 从父节点继承页面的旋转角度。
        /// </summary>
        private void ViewMemory(PdfCosDictionary page)
        {
            // Same two-way ancestor search as QuoteNode, for the Rotate number. A Rotate held as a
            // reference is loaded through its slot and used when the slot's object is a number.
            if (page[PdfNames.Rotate] == null)
            {
                PdfCosNumber node = null;
                if (page[PdfNames.Parent] != null)
                {
                    var refParent = page[PdfNames.Parent] as PdfCosIndirectReference;
                    while (refParent != null)
                    {
                        var xFEnt = this.AttachTreeNode[refParent.ObjectNumber];
                        if (xFEnt == null)
                        {
                            break;
                        }

                        var refParentObj = xFEnt.ReferencedObject as PdfCosDictionary;
                        if (refParentObj == null)
                        {
                            break;
                        }

                        node = refParentObj[PdfNames.Rotate] as PdfCosNumber;
                        if (node != null)
                        {
                            break;
                        }

                        refParent = refParentObj[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // Cycles in direct Parent links end the climb through the visited set.
                    var loopedObjects2 = new System.Collections.Generic.HashSet<PdfCosDictionary>();
                    var parentObj = page[PdfNames.Parent] as PdfCosDictionary;
                    while (parentObj != null)
                    {
                        if (loopedObjects2.Contains(parentObj))
                        {
                            break;
                        }

                        loopedObjects2.Add(parentObj);
                        node = parentObj[PdfNames.Rotate] as PdfCosNumber;
                        if (node == null)
                        {
                            var refNode = parentObj[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (refNode != null)
                            {
                                var xFilentiy = this.AttachTreeNode[refNode.ObjectNumber];
                                if (xFilentiy == null)
                                {
                                    break;
                                }

                                if (xFilentiy.ReferencedObject == null)
                                {
                                    xFilentiy.ReferencedObject = this.FormatTeltanex(refNode, this.currentCategory) as PdfCosArray;
                                }

                                node = xFilentiy.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (node != null)
                        {
                            break;
                        }

                        parentObj = parentObj[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (node != null)
                {
                    // The inherited number is stored on the page itself, so later reads need no
                    // climb.
                    page[PdfNames.Rotate] = node;
                }
            }
        }

        /// <summary>
        /// 合并页面自身及继承的资源对象。
        /// </summary>
        /// <param name="page">页面</param>
        private void DisposeXmlFile(PdfCosDictionary page)
        {
            // pageDisposal becomes the Resources dictionary of the nearest ancestor that has one,
            // found with the same two-way search as QuoteNode; pageResources is the page's own
            // dictionary.
            PdfCosDictionary pageDisposal = null;
            if (page[PdfNames.Parent] != null)
            {
                var pageRef = page[PdfNames.Parent] as PdfCosIndirectReference;
                while (pageRef != null)
                {
                    var xFEnt = this.AttachTreeNode[pageRef.ObjectNumber];
                    if (xFEnt == null)
                    {
                        break;
                    }

                    var referencedObj = xFEnt.ReferencedObject as PdfCosDictionary;
                    if (referencedObj == null)
                    {
                        break;
                    }

                    pageDisposal = referencedObj[PdfNames.Resources] as PdfCosDictionary;
                    if (pageDisposal != null)
                    {
                        break;
                    }

                    pageRef = referencedObj[PdfNames.Parent] as PdfCosIndirectReference;
                }

                var loopedObjects2 = new System.Collections.Generic.HashSet<PdfCosDictionary>();
                var currentPage = page[PdfNames.Parent] as PdfCosDictionary;
                while (currentPage != null)
                {
                    if (loopedObjects2.Contains(currentPage))
                    {
                        break;
                    }

                    loopedObjects2.Add(currentPage);
                    pageDisposal = currentPage[PdfNames.Resources] as PdfCosDictionary;
                    if (pageDisposal == null)
                    {
                        var pageResourcesRef = currentPage[PdfNames.Resources] as PdfCosIndirectReference;
                        if (pageResourcesRef != null)
                        {
                            var xFilentiy = this.AttachTreeNode[pageResourcesRef.ObjectNumber];
                            if (xFilentiy != null)
                            {
                                if (xFilentiy.ReferencedObject == null)
                                {
                                    xFilentiy.ReferencedObject = this.FormatTeltanex(pageResourcesRef, this.currentCategory);
                                }

                                pageDisposal = xFilentiy.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }

                    if (pageDisposal != null)
                    {
                        break;
                    }

                    currentPage = currentPage[PdfNames.Parent] as PdfCosDictionary;
                }
            }

            PdfCosDictionary pageResources;
            pageResources = page[PdfNames.Resources] as PdfCosDictionary;
            if (pageResources == null)
            {
                var pageResourcesRef = page[PdfNames.Resources] as PdfCosIndirectReference;
                if (pageResourcesRef != null)
                {
                    var xFilentiy = this.AttachTreeNode[pageResourcesRef.ObjectNumber];
                    if (xFilentiy != null)
                    {
                        if (xFilentiy.ReferencedObject == null)
                        {
                            xFilentiy.ReferencedObject = this.FormatTeltanex(pageResourcesRef, this.currentCategory);
                        }

                        pageResources = xFilentiy.ReferencedObject as PdfCosDictionary;
                        if (pageResources != null)
                        {
                            // Each time the page's own resources come through an indirect
                            // reference, the Type entry of the loaded dictionary is set to null.
                            pageResources[PdfNames.Type] = null;
                        }
                    }
                }
            }

            if (pageResources != null)
            {
                // UpdateDisk replaces each indirect resource category with its loaded object and
                // marks dictionaries with ResolveResource, which later makes TestMemory walk into
                // them.
                this.UpdateDisk(PdfNames.Font, pageResources);
                this.UpdateDisk(PdfNames.XObject, pageResources);
                this.UpdateDisk(PdfNames.ExtGState, pageResources);
                this.UpdateDisk(PdfNames.Shading, pageResources);
                this.UpdateDisk(PdfNames.Pattern, pageResources);
                this.UpdateDisk(PdfNames.Properties, pageResources);
                this.UpdateDisk(PdfNames.ColorSpace, pageResources);
            }

            if (pageDisposal != null)
            {
                this.UpdateDisk(PdfNames.Font, pageDisposal);
                this.UpdateDisk(PdfNames.XObject, pageDisposal);
                this.UpdateDisk(PdfNames.ExtGState, pageDisposal);
                this.UpdateDisk(PdfNames.Shading, pageDisposal);
                this.UpdateDisk(PdfNames.Pattern, pageDisposal);
                this.UpdateDisk(PdfNames.Properties, pageDisposal);
                this.UpdateDisk(PdfNames.ColorSpace, pageDisposal);
            }

            // When both dictionaries exist and differ, DiskSet.PrintServer combines them. In every
            // other case pageResources takes the ancestor's value, so with only the page's own
            // resources the page entry is left as it was.
            if (pageResources != null && pageDisposal != null)
            {
                if (pageResources != pageDisposal)
                {
                    pageResources = DiskSet.PrintServer(pageResources, pageDisposal);
                }
            }
            else
            {
                pageResources = pageDisposal;
            }

            if (pageResources != null)
            {
                // A container result is rebuilt as a plain PdfCosDictionary from its
                // DeployConnection before it is stored on the page.
                if (pageResources.Type == PdfCosObjectType.Cos)
                {
                    pageResources = new PdfCosDictionary(pageResources.DeployConnection);
                }

                page[PdfNames.Resources] = pageResources;
            }
        }

        private void UpdateDisk(PdfCosName name, PdfCosDictionary parent)
        {
            // Only indirect values that have a cross-reference entry change. The loaded object is
            // cached in the slot and shared by every dictionary referring to it, and a dictionary
            // result is marked with ResolveResource.
            var refObj = parent[name] as PdfCosIndirectReference;
            if (refObj != null)
            {
                var xFilentiy = this.AttachTreeNode[refObj.ObjectNumber];
                if (xFilentiy != null)
                {
                    if (xFilentiy.ReferencedObject == null)
                    {
                        xFilentiy.ReferencedObject = this.FormatTeltanex(refObj, this.currentCategory);
                    }

                    var refObjDict = xFilentiy.ReferencedObject as PdfCosDictionary;
                    if (refObjDict != null)
                    {
                        refObjDict.ResolveResource = true;
                    }

                    parent[name] = xFilentiy.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// 将克隆页节点合并到一个页资源对象。
        /// </summary>
        internal PdfCosDictionary SortWindow(int pageNumber)
        {
            // Builds a new dictionary holding only seven entries copied from the tree's page
            // object, so entries such as Parent are not in the result.
            if (pageNumber < 0 || pageNumber >= this.variableCollection)
            {
                throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(486487));
            }

            var original = this.BuildSolution(pageNumber);
            // Boxes inherited from ancestors are first written onto the page in the tree so the
            // copy picks them up; Rotate is copied only as it is found on the page itself.
            this.QuoteNode(original, PdfNames.MediaBox);
            this.QuoteNode(original, PdfNames.CropBox);
            var result = new PdfCosDictionary();
            result[PdfNames.MediaBox] = original[PdfNames.MediaBox];
            result[PdfNames.CropBox] = original[PdfNames.CropBox];
            result[PdfNames.Rotate] = original[PdfNames.Rotate];
            result[PdfNames.Contents] = original[PdfNames.Contents];
            result[PdfNames.Resources] = original[PdfNames.Resources];
            result[PdfNames.Group] = original[PdfNames.Group];
            result[PdfNames.Annots] = original[PdfNames.Annots];
            // Resolves the copied values in place with call true. The values are the page's own
            // objects, so nested dictionaries and arrays of the tree's page are changed too.
            this.TestMemory(result, true, true);
            this.QuoteNode(result, PdfNames.MediaBox);
            this.QuoteNode(result, PdfNames.CropBox);
            // The annotation array is copied into a new array with the same elements, so the
            // result does not share the array object with the page in the tree.
            var annotsArray = result[PdfNames.Annots] as PdfCosArray;
            if (annotsArray != null)
            {
                var newAnnotsArr = new PdfCosArray();
                for (int i = 0; i < annotsArray.Length; i++)
                {
                    newAnnotsArr.Add(annotsArray[i]);
                }

                result[PdfNames.Annots] = newAnnotsArr;
            }

            return result;
        }

        /// <summary>
        /// 获取对象解析器。
        /// </summary>
        internal WindowContext ClearDisk
        {
            get { return this.resourceLoader; }
        }

        /// <summary>
        /// 获取PdfSecurityHandler类的实例。
        /// </summary>
        internal PdfSecurityHandler DeleteXmlFile
        {
            // Null until TestToolbox or AllocateReference runs; then the BuilderLayout placeholder
            // or the handler built from the password.
            get { return this.currentCategory; }
        }

        /// <summary>
        /// 获取PDF版本号。
        /// </summary>
        internal string TestAssistant
        {
            // Null until AddProcess finds the header; then the 3 bytes that follow the header
            // marker.
            get { return this.urlHandle; }
        }

        /// <summary>
        /// 获取startxref偏移量。
        /// </summary>
        internal long ResolveControl
        {
            // 0 until TestToolbox runs; then the value read after the last startxref marker, or -1
            // when none was found.
            get { return this.lockHeader; }
        }

        /// <summary>
        /// 获取交叉引用是否为流格式。
        /// </summary>
        internal bool FormatConfig
        {
            // Fixed by the first section FreeDialog recognises: true for a stream section, false
            // for a table.
            get { return this.logHandle; }
        }

        /// <summary>
        /// 得到名称目录对象。
        /// </summary>
        internal ReferenceLoader LoadToolbox
        {
            // Null until BatchBuildTemplate or InsertDatabase sets it.
            get { return this.namesCount; }
        }

        /// <summary>
        /// 可选内容属性字典
        /// </summary>
        internal PdfCosDictionary ShowAspect
        {
            get { return this.nextWindow; }
        }

        /// <summary>
        /// 交互式表单字典
        /// </summary>
        internal PdfCosDictionary Allocate
        {
            get { return this.variableCount; }
        }

        /// <summary>
        /// 信息
        /// </summary>
        internal PdfCosDictionaryContainer DisconnectSymbol
        {
            get { return this.timerSet; }
        }

        /// <summary>
        /// 交叉引用条目
        /// </summary>
        internal PdfXrefEntry[] AttachTreeNode
        {
            // Indexed by object number; slots are null where no cross-reference entry was read.
            get { return this.queryList; }
        }

        /// <summary>
        /// 页面叶子节点
        /// </summary>
        internal List<PdfCosDictionaryContainer> DeployActivity
        {
            // Filled by ReplaceMenuItem and LoadImage; BuildConnection clears it between the two
            // walks.
            get { return this.uriToken; }
        }

        /// <summary>
        /// 获取或设置文档中页面的计数。
        /// </summary>
        internal int DetachConnection
        {
            get { return this.variableCollection; }
            // Changing the count moves the bound used by the page-number checks without changing
            // the page tree.
            set { this.variableCollection = value; }
        }

        /// <summary>
        /// 得到一个对象的数量能由文档解析。
        /// </summary>
        internal long SelectDialog
        {
            // Counts every slot, including empty ones and slot 0.
            get { return this.queryList.Length; }
        }

        /// <summary>
        /// 分析并设置cross - reference表和文档中的预告片的信息。
        /// </summary>
        /// <returns>返回是否满足</returns>
        internal bool TestToolbox(string password, bool parseObjects)
        {
            // Returns true only when the header, the startxref value and the whole section chain
            // parse, every 'n' entry points inside the file, and the catalog and its pages
            // reference are found.
            bool status = false;
            // AddProcess returns the header's offset within the first 1024 bytes, or a negative
            // value when it is missing. A header at offset k lets FreeDialog retry each section k
            // bytes later and add k to every offset it reads.
            int headerVersionOffset = this.AddProcess();
            if (headerVersionOffset >= 0)
            {
                this.lockHeader = this.SearchResource();
                if (this.lockHeader > 0)
                {
                    if (this.DeployConnection(addressInstance, this.lockHeader, headerVersionOffset))
                    {
                        status = true;
                        // Any 'n' entry whose offset lies outside 0 to the file length minus one
                        // fails the whole check; for example an offset of 5000 in a 4000-byte
                        // file.
                        for (int i = 0; i < this.queryList.Length; i++)
                        {
                            if (this.queryList[i] != null)
                            {
                                if (this.queryList[i].Type == 'n')
                                {
                                    if (this.queryList[i].Offset >= 0 && this.queryList[i].Offset < this.referenceSite.Length)
                                    {
                                        continue;
                                    }

                                    status = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (status)
            {
                // With parseObjects false no decryption is set up and the placeholder stays, so
                // only structure is checked; the pages reference then only has to exist, not
                // resolve.
                if (parseObjects)
                {
                    this.AllocateReference(password);
                }
                else
                {
                    this.currentCategory = new BuilderLayout();
                }

                PdfCosDictionaryContainer root = null;
                // The catalog must be an indirect reference in the first trailer that resolves to
                // a container; otherwise status becomes false instead of throwing.
                if (this.activeUrl[0][PdfNames.Root] is PdfCosIndirectReference rootReference)
                {
                    root = this.FormatTeltanex(rootReference, this.currentCategory) as PdfCosDictionaryContainer;
                }

                status = root != null;
                if (status)
                {
                    var pagesReference = root[PdfNames.Pages] as PdfCosIndirectReference;
                    status = pagesReference != null;
                    if (status && parseObjects)
                    {
                        status = this.FormatTeltanex(pagesReference, this.currentCategory) is PdfCosDictionaryContainer;
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// 扩大trailerList来存储预告片信息。
        /// </summary>
        /// <param name="minLength">最小长度</param>
        private void PublishPage(long minLength)
        {
            // Grows queryList to at least minLength slots and keeps existing entries at their
            // indices; it never shrinks. For example, 10 slots and a request for 25 give 25 slots,
            // with 10 to 24 empty.
            if (this.queryList == null)
            {
                this.queryList = new PdfXrefEntry[minLength];
            }
            else
            {
                if (minLength > this.queryList.Length)
                {
                    var tempList = new PdfXrefEntry[minLength];
                    System.Array.Copy(this.queryList, 0, tempList, 0, this.queryList.Length);
                    this.queryList = tempList;
                }
            }
        }

        /// <summary>
        /// 检查交叉引用条目范围是否有效。
        /// </summary>
        private bool IsWithinFile(long first, long count)
        {
            // Object numbers and counts are compared with the file's byte length, which limits the
            // table to one slot per byte of file. For example, first 100 and count 50 pass in a
            // 200-byte file and fail in a 120-byte one.
            return first >= 0 && count >= 0 && first + count <= this.referenceSite.Length;
        }

        /// <summary>
        /// 查找文件头并读取版本号。
        /// </summary>
        internal int AddProcess()
        {
            // Only the first 1024 bytes go into the shared buffer, so a header further in is not
            // found.
            this.referenceSite.Seek(0, SeekOrigin.Begin);
            this.referenceSite.Read(addressInstance, 0, 1024);
            byte[] pdfHeaderSearch = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D }; // "%PDF-"
            int headerVersionFirstOffset = ReferenceSite.DetachQueue(addressInstance, 0, pdfHeaderSearch);
            if (headerVersionFirstOffset >= 0)
            {
                // The 3 bytes right after the 5-byte marker become the version string.
                this.urlHandle = MenuResolver.CheckDatabase.EnableMemory(addressInstance, headerVersionFirstOffset + 5, 3);
            }

            return headerVersionFirstOffset;
        }

        /// <summary>
        /// 搜索预告片
        /// </summary>
        /// <returns>返回查找的数据</returns>
        internal long SearchResource()
        {
            // Reads the last 4096 bytes, or the whole file when it is shorter, and scans backwards
            // so the last marker in that window is the one used.
            byte[] buffer = new byte[4096];
            long trailerOffset = -1;
            long retpos = this.referenceSite.Length < buffer.Length ? 0 : this.referenceSite.Length - buffer.Length;
            this.referenceSite.Seek(retpos, SeekOrigin.Begin);
            int readCount = this.referenceSite.Read(buffer, 0, buffer.Length);
            if (readCount > 0)
            {
                byte[] pdfHeaderSearch = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 }; // "startxref"

                for (int i = readCount - pdfHeaderSearch.Length; i >= 0; i--)
                {
                    if (ReferenceSite.ExtractWindow(buffer, i, pdfHeaderSearch, 0, pdfHeaderSearch.Length))
                    {
                        // Steps past the 9-byte marker and any bytes ReferenceSite.JoinPlugin
                        // accepts, then collects the run of bytes 48 to 57, the ASCII digits.
                        i += 9;
                        while (i < readCount && ReferenceSite.JoinPlugin(buffer[i]))
                        {
                            i++;
                        }

                        int s = i;
                        while (i < readCount && buffer[i] >= 48 && buffer[i] <= 57)
                        {
                            i++;
                        }

                        // ConnectActivity turns those digits into the offset; for example, the
                        // marker followed by a line break and 12345 gives 12345. With no marker
                        // the result stays -1, and TestToolbox treats any value not above 0 as
                        // failure.
                        trailerOffset = (long)ResourceTable.ConnectActivity(buffer, s, (i - s));
                        break;
                    }
                }
            }

            return trailerOffset;
        }

        /// <summary>
        /// 开启跟踪预告片
        /// </summary>
        /// <param name="buffer">缓冲区</param>
        /// <param name="trailerOffset">预告片媒体占用资源</param>
        /// <param name="trailerVersionOffset">预告片版本抵消</param>
        /// <returns>返回打开的结果</returns>
        internal bool DeployConnection(byte[] buffer, long trailerOffset, int trailerVersionOffset)
        {
            // Each offset is parsed at most once per instance. A repeated offset returns false,
            // which ends a chain of links that loops back and fails the whole open.
            if (!this.visitedTrailerOffsets.Add(trailerOffset))
            {
                return false;
            }

            if (this.FreeDialog(buffer, trailerOffset, trailerVersionOffset))
            {
                // FreeDialog appends the trailer it parsed, so the last item in activeUrl is the
                // one just read.
                var lastTrailer = this.activeUrl[this.activeUrl.Count - 1];
                // The number under DetachQueue(458150), default -1, names another section, which
                // is followed recursively before this trailer's second link; only positive values
                // are followed.
                long prev = (long)lastTrailer.UnregisterAddin(FileCollection.DetachQueue(458150), -1d);
                if (prev > 0)
                {
                    if (!this.DeployConnection(buffer, prev, trailerVersionOffset))
                    {
                        return false;
                    }
                }

                // The number under DetachQueue(455792) is followed next. A value equal to this
                // section's own offset, or at or past the end of the file, fails the open instead
                // of being read.
                long xrefStm = (long)lastTrailer.UnregisterAddin(FileCollection.DetachQueue(455792), -1d);
                if (xrefStm > 0)
                {
                    if (xrefStm == trailerOffset || xrefStm >= this.referenceSite.Length)
                    {
                        return false;
                    }

                    if (!this.DeployConnection(buffer, xrefStm, trailerVersionOffset))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 打开并解析指定流中的文件trailer部分。
        /// </summary>
        /// <param name="buffer">缓冲区</param>
        /// <param name="trailerOffset">预告片媒体占用资源</param>
        /// <param name="trailerVersionOffset">预告片版本抵消</param>
        /// <returns>返回开放的结果</returns>
        internal bool FreeDialog(byte[] buffer, long trailerOffset, int trailerVersionOffset)
        {
            // Tries the given offset first. If that fails and the header offset is not zero, it
            // retries once at the offset shifted by the header offset, adding the shift to every
            // entry read. For example, with the header at 12 and startxref 5000, it tries 5000
            // with shift 0, then 5012 with shift 12.
            bool res = false;
            int firstOffset = 0;
            int offset = 0;
            while (offset < 2)
            {
                this.referenceSite.Seek(trailerOffset, SeekOrigin.Begin);
                int ch = this.referenceSite.ReadByte();
                // Skips leading bytes that JoinPlugin accepts, then steps back one byte so the
                // parser starts at the first byte that is not skipped.
                while (ReferenceSite.JoinPlugin(ch))
                {
                    ch = this.referenceSite.ReadByte();
                }

                this.referenceSite.Seek(-1, SeekOrigin.Current);
                // A byte 'x' selects the table parser and a digit selects the stream parser; any
                // other byte leaves res false. Since parentManager is set only once, the first
                // section recognised decides logHandle.
                if (ch == (int)'x')
                {
                    if (!this.parentManager)
                    {
                        this.parentManager = true;
                        this.logHandle = false;
                    }

                    res = this.RegisterConfig(buffer, firstOffset);
                }
                else if (ch >= (int)'0' && ch <= (int)'9')
                {
                    if (!this.parentManager)
                    {
                        this.parentManager = true;
                        this.logHandle = true;
                    }

                    res = this.SortPage(buffer, firstOffset);
                }

                if (res || trailerVersionOffset == 0)
                {
                    break;
                }

                offset++;
                trailerOffset += trailerVersionOffset;
                firstOffset = trailerVersionOffset;
            }

            return res;
        }

        /// <summary>
        /// 当交叉引用表使用传统格式时，对文档的trailer部分进行解析。
        /// </summary>
        /// <param name="buffer">缓冲区</param>
        /// <param name="trailerVersionOffset">预告片版本抵消</param>
        private bool RegisterConfig(byte[] buffer, int trailerVersionOffset)
        {
            // The first token must be of kind DirectorySite.queryList. Subsections follow, each a
            // start number and count, then count entries of offset, generation and a type token,
            // until the next byte is not a digit.
            int ch = 0;
            DirectorySite ret;
            int current = this.resourceLoader.PrintDockingPane.DisconnectCommand(buffer, out ret);
            if (ret != DirectorySite.queryList)
            {
                return false;
            }

            // read all xref table sections
            while (true)
            {
                // skip spaces
                this.resourceLoader.PrintDockingPane.PrintDockingPane();

                // check for 0-9
                ch = this.referenceSite.Peek();
                // The loop stops at the first byte outside 0 to 9, leaving the stream at the token
                // checked after the loop.
                if (ch < (int)'0' || ch > (int)'9')
                {
                    break;
                }

                current = this.resourceLoader.PrintDockingPane.DisconnectCommand(buffer, out ret);
                if (ret != DirectorySite.queryList)
                {
                    return false;
                }

                int startObjectNumber = (int)ResourceTable.ConnectActivity(buffer, 0, current);
                current = this.resourceLoader.PrintDockingPane.DisconnectCommand(buffer, out ret);
                if (ret != DirectorySite.queryList)
                {
                    return false;
                }

                int count = (int)ResourceTable.ConnectActivity(buffer, 0, current);
                // A start number or count that does not fit within the file length fails the
                // section before any slot is allocated.
                if (!this.IsWithinFile(startObjectNumber, count))
                {
                    return false;
                }

                // Grows queryList so slots start to start plus count minus one exist; for example
                // start 0 and count 6 need 6 slots.
                this.PublishPage(startObjectNumber + count);
                for (int objIndex = startObjectNumber; objIndex < startObjectNumber + count; objIndex++)
                {
                    current = this.resourceLoader.PrintDockingPane.DisconnectCommand(buffer, out ret);
                    if (ret != DirectorySite.queryList)
                    {
                        return false;
                    }

                    long offset = (long)ResourceTable.ConnectActivity(buffer, 0, current);
                    current = this.resourceLoader.PrintDockingPane.DisconnectCommand(buffer, out ret);
                    if (ret != DirectorySite.queryList)
                    {
                        return false;
                    }

                    int generation = (int)ResourceTable.ConnectActivity(buffer, 0, current);
                    current = this.resourceLoader.PrintDockingPane.DisconnectCommand(buffer, out ret);
                    // The type is the first byte of the third token; its token kind is not
                    // checked, unlike the two numbers.
                    char type = (char)buffer[0];
                    // When a subsection that starts at 1 opens with a free entry of offset 0 and
                    // generation 65535, that entry goes to slot 0 and the counter continues from
                    // there, so the following entries fill slots 1 upward.
                    if (offset == 0 && generation == 65535 && type == 'f' && objIndex == 1)
                    {
                        objIndex = 0;
                    }

                    // don't overwrite already parsed values
                    if (this.queryList[objIndex] == null)
                    {
                        // The stored offset includes the header shift passed in by FreeDialog. The
                        // section at startxref is parsed before the sections it links to, so the
                        // first entry seen for an object number is the one kept.
                        this.queryList[objIndex] = new PdfXrefEntry(offset + trailerVersionOffset, generation, type);
                    }
                }
            }

            // A table with no slots fails the section.
            if (this.queryList == null || this.queryList.Length == 0)
            {
                return false;
            }

            // After the entries, a token of kind DirectorySite.parentManager and then one of kind
            // DirectorySite.namesToken must follow before the trailer dictionary is parsed.
            current = this.resourceLoader.PrintDockingPane.DisconnectCommand(buffer, out ret);
            if (ret != DirectorySite.parentManager)
            {
                return false;
            }

            current = this.resourceLoader.PrintDockingPane.DisconnectCommand(buffer, out ret);
            if (ret != DirectorySite.namesToken)
            {
                return false;
            }

            var dictPlaceholder = this.resourceLoader.ConnectActivity(buffer, 0, 0);
            if (dictPlaceholder == null)
            {
                return false;
            }

            // ClearOutline on the parsed result produces the trailer object added to activeUrl.
            PdfCosStream trailerObj = dictPlaceholder.ClearOutline();
            this.activeUrl.Add(trailerObj);
            return true;
        }

        /// <summary>
        /// 当交叉引用表使用基于流的格式时，用于解析文档trailer部分。
        /// </summary>
        /// <param name="buffer">缓冲区</param>
        /// <param name="trailerVersionOffset">预告片版本抵消</param>
        internal bool SortPage(byte[] buffer, int trailerVersionOffset)
        {
            bool ret = false;
            // Parses the object at the current position; only a stream object is accepted as a
            // section.
            var xrefStmObj = this.resourceLoader.DisconnectCommand(buffer, true, string.Empty) as PdfCosStream;
            if (xrefStmObj != null)
            {
                // The value under DetachQueue(26693) gives the table size; both it and the
                // stream's own object number plus one must fit within the file length.
                int size = xrefStmObj.OrderStub(FileCollection.DetachQueue(26693), 0);
                if (!this.IsWithinFile(0, size) || !this.IsWithinFile(xrefStmObj.AddProcess, 1))
                {
                    return false;
                }

                // The stream itself serves as this section's trailer. The table grows to hold both
                // the size and the stream's own object number; for example size 10 with the stream
                // as object 12 gives 13 slots.
                this.activeUrl.Add(xrefStmObj);
                this.PublishPage(size);
                if (xrefStmObj.AddProcess >= this.queryList.Length)
                {
                    this.PublishPage(xrefStmObj.AddProcess + 1);
                }

                ret = this.IncreaseFile(xrefStmObj, size, trailerVersionOffset);
            }

            return ret;
        }

        /// <summary>
        /// 对交叉引用表流进行解码。
        /// </summary>
        /// <param name="xrefStmObj">Xref STM obj</param>
        /// <param name="size">尺寸</param>
        /// <param name="trailerVersionOffset">预告片版本抵消</param>
        internal bool IncreaseFile(PdfCosStream xrefStmObj, int size, int trailerVersionOffset)
        {
            bool ret = false;
            // Three field widths come from the array under DetachQueue(13143). Without an array
            // under DetachQueue(454115), entries cover objects 0 to size minus one; with it, the
            // array supplies start and count pairs read one after another from the same decoded
            // data.
            var w = xrefStmObj[FileCollection.DetachQueue(13143)] as PdfCosArray;
            if (w != null)
            {
                int ilen = w.AttachTreeNode(0);
                int addrLen = w.AttachTreeNode(1);
                int gennoLen = w.AttachTreeNode(2);
                var stream = xrefStmObj.DecodedStream as PdfBlockStream;
                var index = xrefStmObj[FileCollection.DetachQueue(454115)] as PdfCosArray;
                if (index == null)
                {
                    ret = this.CloneEmulator(stream, 0, size, ilen, addrLen, gennoLen, trailerVersionOffset);
                }
                else
                {
                    // Each pair continues reading where the previous pair stopped, and the
                    // returned value is the one from the last pair.
                    for (int i = 0; i < index.Length; i += 2)
                    {
                        int indexStart = index.AttachTreeNode(i);
                        int indexLength = index.AttachTreeNode(i + 1);
                        ret = this.CloneEmulator(stream, indexStart, indexLength, ilen, addrLen, gennoLen, trailerVersionOffset);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 克隆交叉引用流内容以获取偏移量、类型和通用数。
        /// </summary>
        /// <param name="stream">流</param>
        /// <param name="firstEntryIndex">第一个条目索引</param>
        /// <param name="entriesCount">入口计数</param>
        /// <param name="typeFieldLength">输入的类型长度</param>
        /// <param name="offsetFieldLength">偏移长度</param>
        /// <param name="generationNumberLength">生成数长度</param>
        /// <param name="trailerVersionOffset">预告片版本抵消</param>
        internal bool CloneEmulator(PdfBlockStream stream, int firstEntryIndex, int entriesCount, int typeFieldLength, int offsetFieldLength, int generationNumberLength, int trailerVersionOffset)
        {
            int i;
            int type = 0;
            int offset = 0;
            int generationNumber = 0;
            // Each entry takes typeFieldLength plus offsetFieldLength plus generationNumberLength
            // bytes. For example, widths 1, 2, 1 and bytes 01 00 1F 00 give type 1, offset 31 and
            // generation 0, an 'n' entry at 31 plus the header shift.
            if (!this.IsWithinFile(firstEntryIndex, entriesCount))
            {
                return false;
            }

            this.PublishPage((long)firstEntryIndex + entriesCount);
            for (int entryIndex = firstEntryIndex; entryIndex < firstEntryIndex + entriesCount; entryIndex++)
            {
                // Every field is read big-endian: each byte shifts the value left by 8 and is
                // added to it.
                type = offset = generationNumber = 0;
                for (i = 0; i < typeFieldLength; i++)
                {
                    type = (type << 8) + stream.ReadByte();
                }

                for (i = 0; i < offsetFieldLength; i++)
                {
                    offset = (offset << 8) + stream.ReadByte();
                }

                for (i = 0; i < generationNumberLength; i++)
                {
                    generationNumber = (generationNumber << 8) + stream.ReadByte();
                }

                // Only empty slots are filled, so entries from the section read first win, as in
                // the table parser.
                if (this.queryList[entryIndex] == null)
                {
                    // A zero-width type field means 'n'; otherwise 1 gives 'n', 2 gives 'o', 0
                    // gives 'f', and any other value gives '\0', which the loaders skip.
                    char refType = typeFieldLength == 0 ? 'n' : type == 2 ? 'o' : type == 1 ? 'n' : type == 0 ? 'f' : '\0';
                    // Only 'n' offsets get the header shift; an 'o' entry keeps the field as read,
                    // because it is used as the containing stream's object number.
                    long refOffset = offsetFieldLength == 0 ? 0 : (long)offset;
                    if (refType == 'n')
                    {
                        refOffset += trailerVersionOffset;
                    }

                    int refGeneration = generationNumberLength == 0 ? 0 : generationNumber;
                    this.queryList[entryIndex] = new PdfXrefEntry(refOffset, refGeneration, refType);
                }
            }

            return true;
        }

        /// <summary>
        /// 根据对象交叉引用表的类型，将对象号转化为相应的PdfCosObject。
        /// </summary>
        internal PdfCosObject FormatTeltanex(PdfCosIndirectReference cosRef, PdfSecurityHandler handler, bool toDecode = true, string filterOverride = "")
        {
            // Returns the object cached in the reference's slot, or parses and caches it. Object
            // number 0, numbers outside the table and empty slots give null, and the generation
            // number is not used.
            PdfCosObject resultObj = null;
            var toDec = new Dictionary<int, PdfCosStream>();
            long num = cosRef.ObjectNumber;
            if (num > 0 && num < this.queryList.Length)
            {
                var xrefEnt = this.queryList[num];
                if (xrefEnt != null)
                {
                    resultObj = xrefEnt.ReferencedObject;
                    var refStr = resultObj as PdfCosStream;
                    // A cached stream flagged with UnregisterAssembly is parsed again when
                    // toDecode is true; any other cached object is returned as is.
                    var needToDecodeStream = refStr != null ? refStr.UnregisterAssembly : false;
                    if (resultObj == null || needToDecodeStream & toDecode)
                    {
                        switch (xrefEnt.Type)
                        {
                            case 'f':
                                resultObj = PdfCosNull.UpdateOptions;
                                break;
                            case 'n':
                                // An 'n' entry is parsed at its recorded offset, with toDecode and
                                // filterOverride passed to the parser, and a container result
                                // records that offset as its FileOffset.
                                this.referenceSite.Seek(xrefEnt.Offset, SeekOrigin.Begin);
                                resultObj = this.resourceLoader.DisconnectCommand(addressInstance, toDecode, filterOverride);
                                var refResObj = resultObj as PdfCosDictionaryContainer;
                                if (refResObj != null)
                                {
                                    refResObj.FileOffset = xrefEnt.Offset;
                                }

                                var obtStream = resultObj as PdfCosStream;
                                if (obtStream != null)
                                {
                                    // A stream still missing its data is queued, and its data is
                                    // read by QuoteImage after the switch, bounded by the next
                                    // object's offset.
                                    if (obtStream.IncreaseContext > 0 && obtStream.InternalStream == null)
                                    {
                                        if (toDecode)
                                        {
                                            toDec[(int)num] = obtStream;
                                        }
                                    }
                                }

                                break;
                            case 'o':
                                // An 'o' entry loads its containing stream as object (Offset, 0)
                                // recursively, unpacks all of its members into their slots, then
                                // takes this object's value from its own slot.
                                var refObjectStream = new PdfCosIndirectReference((int)xrefEnt.Offset, 0);
                                if (this.FormatTeltanex(refObjectStream, handler) is PdfCosStream objectStream)
                                {
                                    this.UnregisterAddin(objectStream, (int)num);
                                    resultObj = this.queryList[num].ReferencedObject;
                                    // A dictionary from an object stream is wrapped in a container
                                    // stamped with the object number, so callers that expect
                                    // PdfCosDictionaryContainer, such as BatchBuildTemplate, also
                                    // get one for compressed objects.
                                    if (resultObj is PdfCosDictionary)
                                    {
                                        var container = new PdfCosDictionaryContainer(resultObj as PdfCosDictionary);
                                        container.AddProcess = num;
                                        container.OriginalObjectNumber = num;
                                        this.queryList[num].ReferencedObject = container;
                                        resultObj = container;
                                    }
                                }

                                break;
                            default:
                                break;
                        }

                        // The result is cached even when null; a null cache leaves the slot
                        // unloaded, so a later call tries again.
                        xrefEnt.ReferencedObject = resultObj;
                    }
                }
            }

            if (toDec.Count > 0)
            {
                this.QuoteImage(toDec);
            }

            return resultObj;
        }

        /// <summary>
        /// 展开一个对象流。
        /// </summary>
        /// <param name="objectStream">对象流</param>
        /// <param name="objectStreamNumber">对象流编号</param>
        private void UnregisterAddin(PdfCosStream objectStream, int objectStreamNumber)
        {
            // The member count comes from DetachQueue(16535) and the data start from
            // DetachQueue(453356). A separate WindowContext then reads count pairs of object
            // number and relative offset from the start of the decoded data.
            int count = objectStream.OrderStub(FileCollection.DetachQueue(16535), 0);
            int first = objectStream.OrderStub(FileCollection.DetachQueue(453356), 0);
            var objectNumbers = new int[count];
            var offsets = new int[count];
            var stream = objectStream.DecodedStream as PdfBlockStream;
            var fileProcessor = new WindowContext(stream);
            DirectorySite ret = DirectorySite.namesCount;
            for (int i = 0; i < count; i++)
            {
                int current = fileProcessor.PrintDockingPane.DisconnectCommand(addressInstance, out ret);
                // A value that is not a token of kind DirectorySite.queryList leaves 0 in its
                // place, and object number 0 is skipped below.
                if (ret == DirectorySite.queryList)
                {
                    objectNumbers[i] = (int)ResourceTable.ConnectActivity(addressInstance, 0, current);
                }

                current = fileProcessor.PrintDockingPane.DisconnectCommand(addressInstance, out ret);
                if (ret == DirectorySite.queryList)
                {
                    offsets[i] = (int)ResourceTable.ConnectActivity(addressInstance, 0, current);
                }
            }

            for (int i = 0; i < count; i++)
            {
                if (objectNumbers[i] >= 1 && objectNumbers[i] < this.queryList.Length)
                {
                    // Each member is parsed at the data start plus its relative offset; for
                    // example a start of 40 and an offset of 15 seek to 55 in the decoded data.
                    stream.Seek(first + offsets[i], SeekOrigin.Begin);
                    var cosObj = fileProcessor.BuildActivity(addressInstance, objectNumbers[i]);
                    // The parsed object is stored only when the slot is an 'o' entry naming this
                    // stream, so slots taken from other sections are left alone; an object already
                    // cached in a matching slot is replaced.
                    if (this.queryList[objectNumbers[i]] != null && this.queryList[objectNumbers[i]].Type == 'o' && this.queryList[objectNumbers[i]].Offset == objectStream.AddProcess)
                    {
                        this.queryList[objectNumbers[i]].ReferencedObject = cosObj;
                    }
                }
            }
        }

        /// <summary>
        /// 解析所有交叉引用表类型的所有对象。
        /// </summary>
        internal void OrderStub()
        {
            // Resolves, in place, every indirect value inside every loaded dictionary and array;
            // objects loaded along the way are cached in their own slots.
            for (int i = 0; i < this.queryList.Length; i++)
            {
                if (this.queryList[i] != null && this.queryList[i].ReferencedObject != null)
                {
                    switch (this.queryList[i].ReferencedObject.Type)
                    {
                        case PdfCosObjectType.Cos:
                        case PdfCosObjectType.Dictionary:
                            this.LoadDialog(this.queryList[i].ReferencedObject as PdfCosDictionary);
                            break;
                        case PdfCosObjectType.Array:
                            this.AddDomain(this.queryList[i].ReferencedObject as PdfCosArray);
                            break;
                        default:
                            break;
                    }
                }
            }

            for (int i = 0; i < this.uriToken.Count; i++)
            {
                // Leaf wrappers whose OriginalObjectNumber is 0 are resolved here as well.
                if (this.uriToken[i].OriginalObjectNumber == 0)
                {
                    this.LoadDialog(this.uriToken[i]);
                }
            }
        }

        /// <summary>
        /// 解析词典对象中的所有值。
        /// </summary>
        /// <param name="dictionary">字典</param>
        internal void LoadDialog(PdfCosDictionary dictionary)
        {
            // Replaces each indirect value with its object, or the shared null when it does not
            // resolve, and recurses into direct dictionaries and arrays; the resolved values
            // themselves are not recursed into here.
            foreach (string key in dictionary.Keys)
            {
                switch (dictionary[key].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        var dictValue = this.FormatTeltanex(dictionary[key] as PdfCosIndirectReference, this.currentCategory);
                        if (dictValue == null)
                        {
                            dictValue = PdfCosNull.UpdateOptions;
                        }

                        dictionary[key] = dictValue;
                        break;
                    case PdfCosObjectType.Dictionary:
                        this.LoadDialog(dictionary[key] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.AddDomain(dictionary[key] as PdfCosArray);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 解析数组对象中的所有值。
        /// </summary>
        /// <param name="array">数组</param>
        private void AddDomain(PdfCosArray array)
        {
            // The array counterpart of LoadDialog, with the same rules for each element.
            for (int i = 0; i < array.Length; i++)
            {
                switch (array[i].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        var arrayValue = this.FormatTeltanex(array[i] as PdfCosIndirectReference, this.currentCategory);
                        if (arrayValue == null)
                        {
                            arrayValue = PdfCosNull.UpdateOptions;
                        }

                        array[i] = arrayValue;
                        break;
                    case PdfCosObjectType.Dictionary:
                        this.LoadDialog(array[i] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.AddDomain(array[i] as PdfCosArray);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 获取给定对象编号的页面索引。
        /// </summary>
        /// <param name="pdfNumber">pdf数字</param>
        /// <returns>返回结果</returns>
        internal int EditActivator(long pdfNumber)
        {
            // Returns the position of the object number in pathPosition, which LoadImage fills in
            // page order, or -1 when it is not recorded; a repeated number gives its first index.
            return this.pathPosition.IndexOf(pdfNumber);
        }

        /// <summary>
        /// 在Pages树节点中找到一个页面，并构建包含页面内容和继承资源的PdfCosDictionary对象。
        /// </summary>
        /// <param name="pageNumber">页数</param>
        internal PdfCosDictionary BuildSolution(int pageNumber)
        {
            // Walks from the pages root with a running count of pages passed; the catalog's pages
            // entry must already be a dictionary.
            if (pageNumber < 0 || pageNumber >= this.variableCollection)
            {
                throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(486487));
            }

            var pagesRoot = this.namesCount[PdfNames.Pages] as PdfCosDictionary;
            int index = 0;
            return this.BuildSolution(pagesRoot, pageNumber, ref index);
        }

        private PdfCosDictionary BuildSolution(PdfCosDictionary parent, int pageNumber, ref int tmp)
        {
            // A node whose DetachQueue(24463) value equals DetachQueue(455377), or that has no
            // kids, is a leaf, and it is returned when the running count equals the wanted page.
            if ((parent.AddDomain(FileCollection.DetachQueue(24463), string.Empty) == FileCollection.DetachQueue(455377) || parent[PdfNames.Kids] == null))
            {
                if (pageNumber == tmp)
                {
                    return parent;
                }
            }

            // A node's DetachQueue(14248) value, default 1, is the number of pages below it, so a
            // leaf advances the count by one. A subtree whose range holds the page is entered and
            // any other is skipped by adding its count; for example, seeking page 5 among kids
            // counting 3 and 4, the first is skipped with the count at 3 and the second is
            // entered.
            int localCount = parent.OrderStub(FileCollection.DetachQueue(14248), 1);
            if (pageNumber >= tmp && pageNumber < tmp + localCount)
            {
                PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
                if (kids == null)
                {
                    if (parent[PdfNames.Kids] is PdfCosIndirectReference kidsReference)
                    {
                        kids = this.FormatTeltanex(kidsReference, this.currentCategory) as PdfCosArray;
                    }
                }

                if (kids == null)
                {
                    return null;
                }

                PdfCosDictionary kid = null;
                for (int i = 0; i < kids.Length; i++)
                {
                    kid = kids[i] as PdfCosDictionary;
                    if (kid == null)
                    {
                        if (kids[i] is PdfCosIndirectReference kidReference)
                        {
                            kid = this.FormatTeltanex(kidReference, this.currentCategory) as PdfCosDictionary;
                        }
                    }

                    kid = this.BuildSolution(kid, pageNumber, ref tmp);
                    // The first kid that yields a page ends the search; a kid skipped by range has
                    // already added its pages to tmp.
                    if (kid != null)
                    {
                        return kid;
                    }
                }
            }
            else
            {
                tmp = tmp + localCount;
            }

            return null;
        }

        /// <summary>
        /// 循环查找指定对象所包含的资源对象。
        /// </summary>
        /// <param name="obj">访客</param>
        /// <param name="call">呼叫</param>
        /// <param name="setDict">设置字典</param>
        internal void TestMemory(PdfCosObject obj, bool call, bool setDict)
        {
            // Walks iteratively with an explicit stack, so deep structures do not grow the call
            // stack. Every indirect value in a visited dictionary or array is resolved through
            // FormatTeltanex, with setDict as toDecode, and replaced in place, and the
            // dictionaries and arrays found are walked in turn.
            var toDo = new System.Collections.Generic.Stack<PdfCosObject>();
            toDo.Push(obj);
            bool callStatus = false;
            while (toDo.Count > 0)
            {
                var cosObj = toDo.Pop();
                switch (cosObj.Type)
                {
                    case PdfCosObjectType.Dictionary:
                    case PdfCosObjectType.Cos:
                        // With call true, each container visited gets AddProcess set to 0 and
                        // ShowAspect set to true before its entries are read.
                        if (cosObj.Type == PdfCosObjectType.Cos && call)
                        {
                            (cosObj as PdfCosDictionaryContainer).AddProcess = 0;
                            (cosObj as PdfCosDictionaryContainer).ShowAspect = true;
                        }

                        var dict = cosObj as PdfCosDictionary;
                        string[] keys = dict.Keys;
                        for (int i = 0; i < keys.Length; i++)
                        {
                            cosObj = dict[keys[i]];
                            var tp = cosObj.Type;
                            // ResolveResource, set by UpdateDisk, makes a value be walked even
                            // when its type alone would not be.
                            callStatus = cosObj.ResolveResource;
                            if (tp == PdfCosObjectType.IndirectReference)
                            {
                                cosObj = this.FormatTeltanex(cosObj as PdfCosIndirectReference, this.currentCategory, setDict);
                                if (cosObj != null)
                                {
                                    var backup = dict[keys[i]];
                                    tp = cosObj.Type;
                                    dict[keys[i]] = cosObj;
                                    // A resolved container whose DetachQueue(24463) value is
                                    // DetachQueue(455377) or DetachQueue(455430) is put back as
                                    // the original reference and is not walked unless it carries
                                    // ResolveResource; any other container is walked as a
                                    // dictionary.
                                    if (cosObj.Type == PdfCosObjectType.Cos)
                                    {
                                        cosObj = cosObj as PdfCosDictionaryContainer;
                                        tp = PdfCosObjectType.Dictionary;
                                        string type = (cosObj as PdfCosDictionary).AddDomain(FileCollection.DetachQueue(24463), string.Empty);
                                        if (type == FileCollection.DetachQueue(455377) || type == FileCollection.DetachQueue(455430))
                                        {
                                            tp = PdfCosObjectType.IndirectReference;
                                            dict[keys[i]] = backup;
                                        }
                                    }

                                    callStatus = cosObj.ResolveResource;
                                }
                            }

                            if (tp == PdfCosObjectType.Array || tp == PdfCosObjectType.Dictionary || callStatus)
                            {
                                toDo.Push(cosObj);
                            }
                        }

                        dict.ShowAspect = false;
                        break;
                    case PdfCosObjectType.Array:
                        var array = cosObj as PdfCosArray;
                        for (int i = 0; i < array.Length; i++)
                        {
                            cosObj = array[i];
                            var tp = cosObj.Type;
                            if (tp == PdfCosObjectType.IndirectReference)
                            {
                                cosObj = this.FormatTeltanex(cosObj as PdfCosIndirectReference, this.currentCategory, setDict);
                                if (cosObj != null)
                                {
                                    // In arrays, a resolved container is stored and walked only
                                    // when its DetachQueue(24463) value differs from
                                    // DetachQueue(455377); otherwise the reference stays. Any
                                    // other resolved value is always stored.
                                    if (cosObj.Type == PdfCosObjectType.Cos)
                                    {
                                        var type = (cosObj as PdfCosDictionary).AddDomain(FileCollection.DetachQueue(24463), string.Empty);
                                        if (type != FileCollection.DetachQueue(455377))
                                        {
                                            array[i] = cosObj;
                                            tp = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        tp = cosObj.Type;
                                        array[i] = cosObj;
                                    }
                                }
                            }

                            if (tp == PdfCosObjectType.Array || tp == PdfCosObjectType.Dictionary)
                            {
                                // An array that contains itself is not pushed again.
                                if ((object)cosObj != (object)array)
                                {
                                    toDo.Push(cosObj);
                                }
                            }
                        }

                        array.ShowAspect = false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 执行向后传递列表。
        /// </summary>
        internal bool ClearOutline(long forwardListLocation)
        {
            // Rebuilds activeUrl and queryList by scanning tokens from forwardListLocation to the
            // end, recording every object header and every trailer found, instead of following
            // startxref.
            this.referenceSite.Position = forwardListLocation;
            this.activeUrl.Clear();
            long lastTrailerLocation = this.referenceSite.Position;
            // When the header marker occurs in the 1024 bytes at the start position, scanning
            // begins 8 bytes past its first byte, past the 5-byte marker and the 3 version bytes;
            // otherwise it begins at the start position.
            this.referenceSite.Read(addressInstance, 0, 1024);
            this.referenceSite.Position = lastTrailerLocation;
            byte[] pdfHeaderSearch = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D }; // "%PDF-"
            int headerVersionFirstOffset = ReferenceSite.DetachQueue(addressInstance, 0, pdfHeaderSearch);
            if (headerVersionFirstOffset >= 0)
            {
                this.referenceSite.Position = lastTrailerLocation + headerVersionFirstOffset + 8;
            }

            PdfCosObject encrypt = null;
            PdfCosObject id = null;
            PdfCosObject root = null;
            PdfCosObject info = null;
            PdfCosObject prev = null;
            long currentPosition = 0, objectNumber = 0, maxObjNum = 0;
            long generation = 0, objectOffset = 0, numberPosition = 0;
            var entriesList = new List<long[]>();
            int ch = 0;
            DirectorySite ret;
            long[] currentEntry;
            do
            {
                currentPosition = this.referenceSite.Position;
                // Number tokens slide through a window: each one moves the previous number into
                // objectNumber and the previous number's position into objectOffset. For example,
                // with 12 read at byte 500 and then 0, a following DirectorySite.logHandle token
                // records object 12, generation 0, offset 500, where 500 is the position before
                // that token was read.
                ch = this.resourceLoader.PrintDockingPane.DisconnectCommand(addressInstance, out ret);
                if (ret == DirectorySite.queryList)
                {
                    objectOffset = numberPosition;
                    objectNumber = generation;
                    numberPosition = currentPosition;
                    generation = (int)ResourceTable.ConnectActivity(addressInstance, 0, ch);
                }

                if (ret == DirectorySite.logHandle)
                {
                    // Only object numbers that fit within the file length are recorded; maxObjNum
                    // tracks the largest one for sizing the table.
                    if (this.IsWithinFile(objectNumber, 1))
                    {
                        currentEntry = new long[] { objectNumber, generation, objectOffset };
                        entriesList.Add(currentEntry);
                        if (objectNumber > maxObjNum)
                        {
                            maxObjNum = objectNumber;
                        }
                    }

                    // AttachOptions reads what follows the object header. A dictionary whose Type
                    // is DetachQueue(458139) updates the running encrypt, ID, root, info and prev
                    // values, and a new stream trailer is built from them.
                    var dictss = this.AttachOptions(ref encrypt, ref id);
                    if (dictss != null)
                    {
                        if (dictss.GetKeyValueAsString(PdfNames.Type, string.Empty) == FileCollection.DetachQueue(458139))
                        {
                            if (dictss[PdfNames.Encrypt] != null)
                            {
                                encrypt = dictss[PdfNames.Encrypt];
                            }

                            if (dictss[PdfNames.ID] != null)
                            {
                                id = dictss[PdfNames.ID];
                            }

                            if (dictss[PdfNames.Root] != null)
                            {
                                root = dictss[PdfNames.Root];
                            }

                            if (dictss[PdfNames.Info] != null)
                            {
                                info = dictss[PdfNames.Info];
                            }

                            if (dictss[PdfNames.Prev] != null)
                            {
                                prev = dictss[PdfNames.Prev];
                            }

                            var trailerObj = new PdfCosStream(dictss.DeployConnection);
                            // Size is one more than the largest object number seen so far, not the
                            // file's own value. Running values are only overwritten when present,
                            // so a later trailer without an entry keeps the previous one's value.
                            trailerObj[PdfNames.Size] = new PdfCosNumber(maxObjNum + 1);
                            var streamReferenceObj = dictss as PdfCosStream;
                            if (streamReferenceObj != null)
                            {
                                trailerObj.InternalStream = streamReferenceObj.InternalStream;
                            }

                            trailerObj[PdfNames.Root] = root;
                            trailerObj[PdfNames.Encrypt] = encrypt;
                            trailerObj[PdfNames.Info] = info;
                            trailerObj[PdfNames.Prev] = prev;
                            trailerObj[PdfNames.ID] = id;
                            // Inserting at 0 makes the last trailer met in the scan activeUrl[0],
                            // the one all loaders read.
                            this.activeUrl.Insert(0, trailerObj);
                        }
                    }
                }

                // A token of kind DirectorySite.namesToken begins a dictionary parsed as a table
                // trailer. It updates the same running values and is inserted first as a plain
                // dictionary.
                if (ret == DirectorySite.namesToken)
                {
                    var trailerDict = this.resourceLoader.ConnectActivity(addressInstance, 0, 0);
                    if (trailerDict[PdfNames.Encrypt] != null)
                    {
                        encrypt = trailerDict[PdfNames.Encrypt];
                    }

                    if (trailerDict[PdfNames.ID] != null)
                    {
                        id = trailerDict[PdfNames.ID];
                    }

                    if (trailerDict[PdfNames.Root] != null)
                    {
                        root = trailerDict[PdfNames.Root];
                    }

                    if (trailerDict[PdfNames.Info] != null)
                    {
                        info = trailerDict[PdfNames.Info];
                    }

                    if (trailerDict[PdfNames.Prev] != null)
                    {
                        prev = trailerDict[PdfNames.Prev];
                    }

                    var trailerObj = new PdfCosDictionary();
                    trailerObj[PdfNames.Size] = new PdfCosNumber(maxObjNum + 1);
                    trailerObj[PdfNames.Root] = root;
                    trailerObj[PdfNames.Encrypt] = encrypt;
                    trailerObj[PdfNames.Info] = info;
                    trailerObj[PdfNames.Prev] = prev;
                    trailerObj[PdfNames.ID] = id;
                    this.activeUrl.Insert(0, trailerObj);
                }

                // After a token of kind DirectorySite.variableCollection one byte is skipped
                // before the scan continues.
                if (ret == DirectorySite.variableCollection)
                {
                    this.referenceSite.ReadByte();
                }
            }
            while (ret != DirectorySite.pathPosition);

            // Entries from the scan are written unconditionally, unlike in the section parsers, so
            // a later header for the same object number wins.
            this.PublishPage(maxObjNum + 1);
            for (int i = 0; i < entriesList.Count; i++)
            {
                var entry = entriesList[i];
                objectNumber = entry[0];
                generation = entry[1];
                objectOffset = entry[2];
                this.queryList[objectNumber] = new PdfXrefEntry(objectOffset, (int)generation, 'n');
            }

            // Each stream trailer is then decoded as a cross-reference stream with no header
            // shift; it only fills slots the scan left empty.
            for (int i = 0; i < this.activeUrl.Count; i++)
            {
                if (this.activeUrl[i] is PdfCosStream xrefStmObj)
                {
                    int size = xrefStmObj.OrderStub(FileCollection.DetachQueue(26693), 0);
                    this.IncreaseFile(xrefStmObj, size, 0);
                }
            }

            // Slot 0 is always reset last to a free entry with offset 0 and generation 65536.
            this.queryList[0] = new PdfXrefEntry(0, 65536, 'f');
            return true;
        }

        /// <summary>
        /// 从当前位置开始向后解析查找标签
        /// </summary>
        /// <param name="encrypt">加密</param>
        /// <param name="id">身份证明</param>
        private PdfCosDictionary AttachOptions(ref PdfCosObject encrypt, ref PdfCosObject id)
        {
            // Reads the object body after a header. When it starts with a dictionary, the
            // dictionary is parsed, and for type DetachQueue(458139) its encrypt and ID values are
            // passed out through the ref parameters.
            DirectorySite currentToken;
            long trailerLength = 0, forTrailerOffset = 0;
            PdfCosDictionary streamDictObj = null;
            string type = null;
            this.resourceLoader.PrintDockingPane.DisconnectCommand(addressInstance, out currentToken);
            if (currentToken == DirectorySite.namesToken)
            {
                streamDictObj = this.resourceLoader.ConnectActivity(addressInstance, 0, 0);
                if (streamDictObj == null)
                {
                    throw new PdfInvalidDataException(FileCollection.DetachQueue(486508));
                }

                type = streamDictObj.AddDomain(FileCollection.DetachQueue(24463), string.Empty);
                if (type == FileCollection.DetachQueue(458139))
                {
                    if (streamDictObj[PdfNames.Encrypt] != null)
                    {
                        encrypt = streamDictObj[PdfNames.Encrypt];
                    }

                    if (streamDictObj[PdfNames.ID] != null)
                    {
                        id = streamDictObj[PdfNames.ID];
                    }
                }

                // trailerLength starts as the inline DetachQueue(454410) value. A value of 0
                // becomes 1 when the length is indirect or the filter is DetachQueue(12840), so
                // the data search below still runs.
                string filter = streamDictObj.AddDomain(FileCollection.DetachQueue(439), string.Empty);
                trailerLength = streamDictObj.OrderStub(FileCollection.DetachQueue(454410), 0);
                if (trailerLength == 0)
                {
                    if ((streamDictObj[PdfNames.Length] is PdfCosIndirectReference || filter == FileCollection.DetachQueue(12840)))
                    {
                        trailerLength++;
                    }
                }
            }

            // If the next token is of kind DirectorySite.queryList, the position is restored and
            // the dictionary returned, leaving that token for ClearOutline's scan.
            long storeRetOffset = this.resourceLoader.JoinPlugin.Position;
            int ch = this.resourceLoader.PrintDockingPane.DisconnectCommand(addressInstance, out currentToken);
            if (currentToken == DirectorySite.queryList)
            {
                if (streamDictObj != null)
                {
                    this.resourceLoader.JoinPlugin.Position = storeRetOffset;
                    return streamDictObj;
                }
            }

            // Otherwise tokens are skipped until one of four kinds appears; only
            // DirectorySite.nextWindow leads on to reading data.
            while (currentToken != DirectorySite.nextWindow && (currentToken != DirectorySite.activeUrl && (currentToken != DirectorySite.variableCollection && currentToken != DirectorySite.pathPosition)))
            {
                ch = this.resourceLoader.PrintDockingPane.DisconnectCommand(addressInstance, out currentToken);
            }

            if (currentToken == DirectorySite.nextWindow)
            {
                // One byte after the token is consumed, plus a line feed that follows a carriage
                // return, so the data offset starts after the line break.
                ch = this.referenceSite.ReadByte();
                if (ch == '\r')
                {
                    ch = this.referenceSite.Peek();
                    if (ch == '\n')
                    {
                        this.referenceSite.ReadByte();
                    }
                }

                forTrailerOffset = this.referenceSite.Position;
                if (trailerLength > 0)
                {
                    // The declared length is trusted only when the token right after the data is
                    // of kind DirectorySite.variableCount; otherwise the data is scanned again
                    // from its start.
                    this.referenceSite.Position = forTrailerOffset + trailerLength;
                    ch = this.resourceLoader.PrintDockingPane.DisconnectCommand(addressInstance, out currentToken);
                    if (currentToken != DirectorySite.variableCount)
                    {
                        this.referenceSite.Position = forTrailerOffset;
                        byte[] endStreamSearch = new byte[] { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };
                        byte[] endObjSearch = new byte[] { 0x65, 0x6e, 0x64, 0x6f, 0x62, 0x6a };
                        int endSearchLength = endObjSearch.Length;
                        // A window as long as endObjSearch slides one byte at a time and is
                        // compared with that many leading bytes of each pattern. The length found
                        // is the distance from the data start to the window start, also at end of
                        // file.
                        this.referenceSite.Read(addressInstance, 0, endSearchLength);
                        while (!ReferenceSite.ExtractWindow(addressInstance, 0, endStreamSearch, 0, endSearchLength) && !ReferenceSite.ExtractWindow(addressInstance, 0, endObjSearch, 0, endSearchLength))
                        {
                            ch = this.referenceSite.ReadByte();
                            if (ch == -1)
                            {
                                break;
                            }

                            for (int i = 0; i < endSearchLength - 1; i++)
                            {
                                addressInstance[i] = addressInstance[i + 1];
                            }

                            addressInstance[endSearchLength - 1] = (byte)ch;
                        }

                        trailerLength = this.referenceSite.Position - forTrailerOffset - endSearchLength;
                    }

                    // Only a dictionary of type DetachQueue(458139) gets its data copied:
                    // trailerLength bytes from the data start go into a new PdfBlockStream on a
                    // new stream object, and the position is left right after them.
                    if (type == FileCollection.DetachQueue(458139))
                    {
                        var streamObj = new PdfCosStream(streamDictObj.DeployConnection);
                        byte[] buffer = new byte[trailerLength];
                        this.referenceSite.Position = forTrailerOffset;
                        this.referenceSite.Read(buffer, 0, buffer.Length);
                        var newStream = new PdfBlockStream();
                        newStream.Write(buffer, 0, buffer.Length);
                        streamObj.InternalStream = newStream;
                        streamDictObj = streamObj;
                        this.referenceSite.Position = forTrailerOffset + trailerLength;
                    }
                }
            }

            return streamDictObj;
        }

        /// <summary>
        /// 查找对象引用
        /// </summary>
        internal void InsertDatabase()
        {
            // Rebuilds namesCount from the slot of the first trailer's root reference. The slot
            // must exist and its object must already be loaded, because ReferencedObject is read
            // directly instead of through FormatTeltanex.
            var catalog = this.activeUrl[0][PdfNames.Root] as PdfCosIndirectReference;
            if (catalog != null)
            {
                var cs = this.AttachTreeNode[catalog.ObjectNumber];
                this.namesCount = new ReferenceLoader(cs.ReferencedObject as PdfCosDictionary);
            }
        }
    }
}
