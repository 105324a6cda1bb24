using System;

namespace MivaFen.Inspector
{
    // Файловый документ.
    //      Classes = Корневой объект, содержащий все остальные объекты.
    //          Classes -> Mode -> Страница -> Класс -> Data Area.    
    internal class DatabaseLayout
    {
        // Объект для нового созданного файлов.
        private AddinHelper lineAvailable;

        // Создает документ.
        // Создает документ Клаccы и все его необходимы внутренности.        
        internal DatabaseLayout()
        {
            // *** Новый документ ***.

            // Создать новый документ.
            AspectStack addin = new AspectStack();
            addin[SelectionLoader.generatorCount] = new SolutionList();

            // Массив с Ключом и целевым объектом для страницы(Класс).
            // Добавляем Класс в доп информацию.           
            OptionsConverter[] keyRange = new OptionsConverter[PaneManagerContextEditor.SaveLine(2628877)];
            keyRange[PaneManagerContextEditor.SaveLine(2628881)] = new BuilderResolver("");
            keyRange[PaneManagerContextEditor.SaveLine(2628885)] = new BuilderResolver("");
            addin[SelectionLoader.uriMap] = new SolutionList(keyRange);
            // Добавить в дополнительную информацию о документе страницу.
            // Если этого не сделать, то страницы не будет в документе.
            SolutionList solutionsRegister = new SolutionList();
            // The child must be listed under the root's currentGenerator, or no search would reach
            // it.
            solutionsRegister.ExtractOutline(addin);

            // *** Инициализация зависимых объектов нового документа ***

            // Инициализировать зависимые объекты документа.
            // Размещаем объект в документе и в классе.
            lineAvailable = new AspectStack();
            // Инициализация объекта Класс, так как mode не задан, 
            // то создам Класс документа.
            lineAvailable[SelectionLoader.currentGenerator] = solutionsRegister;
        }

        // Создает документ Class,  используя ранее созданный.        
        internal DatabaseLayout(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        // Объект для открытого файла. 
        internal AddinHelper NavigateXmlFile
        {
            get
            {
                return lineAvailable;
            }
        }

        // Добавляет дополнительный объект в документ.
        // В случае не созданного класса его создает.
        internal void SaveLine(string lineAvailable, OptionsConverter managerInitialized)
        {
            // Once AttachNetwork or ReplaceTextFile has filled generatorCount on the root, pairs
            // live in that flat list. Page descent is used only while it is empty.
            if (this.lineAvailable[SelectionLoader.generatorCount] != null)
            {
                ToggleDatabase(this.lineAvailable[SelectionLoader.generatorCount] as SolutionList, lineAvailable, managerInitialized);
            }
            else
            {
                SolutionList refRegister = this.lineAvailable[SelectionLoader.currentGenerator] as SolutionList;

                // Выбрать все страницы существующие до добавляемой в документ.
                System.Collections.Generic.List<AddinHelper> comparablePages = DisposeMethod(refRegister, lineAvailable);
                // Создать дополнительные страницы, если документ не содержит
                // достаточного количества дополнительных страниц.
                ExitAssistant(comparablePages, lineAvailable);

                // Взять страницу, в которую добавляется новая страница.
                AddinHelper page = comparablePages[comparablePages.Count - PaneManagerContextEditor.SaveLine(2628401)];
                SolutionList pageData = page[SelectionLoader.generatorCount] as SolutionList;
                if (pageData == null)
                {
                    // Создать дополнительную информацию о документе.
                    pageData = new SolutionList();
                    page[SelectionLoader.generatorCount] = pageData;
                }

                // Добавить страницу к дополнительной информации.
                ToggleDatabase(pageData, lineAvailable, managerInitialized);
            }
        }

        // Удаляет дополнительный объект из документа.
        // В случае не созданного класса, удаляется ссылка на класс.
        internal void RebuildAddin(string lineAvailable)
        {
            // Доп информация рабочей страницы.
            if (this.lineAvailable[SelectionLoader.generatorCount] != null)
            {
                EditConfig(this.lineAvailable[SelectionLoader.generatorCount] as SolutionList, lineAvailable);
            }
            // Доп информация класса.
            else
            {
                SolutionList segmentProperty = this.lineAvailable[SelectionLoader.currentGenerator] as SolutionList;

                // Выбрать все страницы начиная от удаляемой.
                System.Collections.Generic.List<AddinHelper> selectedPages = EditSymbol(segmentProperty, lineAvailable);

                // Выбрать страницу, из которой удаляется страница.
                AddinHelper page = selectedPages[selectedPages.Count - PaneManagerContextEditor.SaveLine(2628405)];
                // A null here means the search found no page covering the key, so nothing is
                // removed.
                if (page != null)
                {
                    SolutionList pageData = page[SelectionLoader.generatorCount] as SolutionList;

                    // Удалить страницу из дополнительной информации.
                    EditConfig(pageData, lineAvailable);
                }
            }
        }

        // Возвращает дополнительный объект документа по ключу.
        internal OptionsConverter ReplaceComponent(string lineAvailable)
        {
            OptionsConverter deletedMessage = null;

            // Доп информация рабочей страницы.
            if (this.lineAvailable[SelectionLoader.generatorCount] != null)
            {
                deletedMessage = RemoveProcess(this.lineAvailable[SelectionLoader.generatorCount] as SolutionList, lineAvailable);
            }
            // Доп информация класса.
            else
            {
                SolutionList segmentProperty = this.lineAvailable[SelectionLoader.currentGenerator] as SolutionList;

                // Выбрать все страницы начиная от искомой.
                System.Collections.Generic.List<AddinHelper> selectedPages = EditSymbol(segmentProperty, lineAvailable);

                // Выбрать страницу, в которой находится объект.
                AddinHelper page = selectedPages[selectedPages.Count - PaneManagerContextEditor.SaveLine(2628409)];
                // A null page means the key lies outside every range, and the lookup returns null.
                if (page != null)
                {
                    SolutionList pageData = page[SelectionLoader.generatorCount] as SolutionList;

                    // Взять объект из дополнительной информации.
                    deletedMessage = RemoveProcess(pageData, lineAvailable);
                }
            }

            return deletedMessage;
        }

        /// <summary>
        /// Merges the other index's flat pair list into this one. Pages under currentGenerator are
        /// not merged.
        /// </summary>
        internal void AttachDrive(DatabaseLayout lineAvailable)
        {
            SolutionList toolFilter = this.lineAvailable[SelectionLoader.generatorCount] as SolutionList;
            SolutionList incomingInfo = lineAvailable.NavigateXmlFile[SelectionLoader.generatorCount] as SolutionList;

            if (incomingInfo != null)
            {
                if (toolFilter == null)
                {
                    // When this index has no list yet, it takes the incoming list object itself.
                    // Both layouts then share that list, so later edits through either one show in
                    // both.
                    this.lineAvailable[SelectionLoader.generatorCount] = incomingInfo;
                }
                else
                {
                    // ExitImage combines the incoming pairs into the existing list, which this
                    // method does not re-sort. CopyLine can restore the key order afterwards.
                    toolFilter.ExitImage(incomingInfo);
                }
            }
        }

        // Добавляет ключ и объект в массив.
        // Массив упорядочен по возрастанию ключей.
        private void ToggleDatabase(SolutionList lineAvailable, string managerInitialized, OptionsConverter activeMessage)
        {
            Int32 i = PaneManagerContextEditor.SaveLine(2628413);

            // Найти индекс ключа в массиве.
            for (i = PaneManagerContextEditor.SaveLine(2628417); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628425))
            {
                BuilderResolver lineAvailableRoleProvider = lineAvailable[i] as BuilderResolver;
                // The scan stops at the first key that sorts after the new one. A key equal to an
                // existing one goes after it, so duplicates are kept rather than rejected. With no
                // larger key the pair goes at the end.
                if (string.CompareOrdinal(lineAvailableRoleProvider.AddMethod, managerInitialized) > PaneManagerContextEditor.SaveLine(2628421))
                {
                    break;
                }
            }

            // Добавить ключ в {Array}.
            lineAvailable.AddAspect(i, new BuilderResolver(managerInitialized));
            // Добавить объект в {Array}.
            lineAvailable.AddAspect(i + PaneManagerContextEditor.SaveLine(2628429), activeMessage);

        }

        // Удаляет ключ и объект по ключу.
        private void EditConfig(SolutionList lineAvailable, string managerInitialized)
        {
            Int32 i = PaneManagerContextEditor.SaveLine(2628433);

            // Найти индекс ключа в массиве.
            for (i = PaneManagerContextEditor.SaveLine(2628437); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628449))
            {
                BuilderResolver lineAvailableRoleProvider = lineAvailable[i] as BuilderResolver;
                // Only the first matching key is removed. An absent key leaves the list unchanged
                // and raises nothing.
                if (string.CompareOrdinal(lineAvailableRoleProvider.AddMethod, managerInitialized) == PaneManagerContextEditor.SaveLine(2628441))
                {

                    // Удалить старый ключ и объект.
                    lineAvailable.TestSelection(i + PaneManagerContextEditor.SaveLine(2628445));
                    lineAvailable.TestSelection(i);
                    return;
                }
            }
        }

        // Возвращает объект из массива по ключу.
        private OptionsConverter RemoveProcess(SolutionList lineAvailable, string managerInitialized)
        {
            OptionsConverter lineSpring = null;

            // This is a linear scan over the key slots. It returns null when the key is absent,
            // and for duplicate keys it returns the object of the first one.
            for (Int32 i = PaneManagerContextEditor.SaveLine(2628453); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628465))
            {
                BuilderResolver lineAvailableRoleProvider = lineAvailable[i] as BuilderResolver;
                // Значения объекта по ключу.
                if (string.CompareOrdinal(lineAvailableRoleProvider.AddMethod, managerInitialized) == PaneManagerContextEditor.SaveLine(2628457))
                {
                    lineSpring = lineAvailable[i + PaneManagerContextEditor.SaveLine(2628461)];
                    break;
                }
            }

            return lineSpring;
        }

        // Возвращает объекты из {Array} по ключу.
        private System.Collections.Generic.List<AddinHelper> DisposeMethod(SolutionList lineAvailable, string managerInitialized)
        {
            System.Collections.Generic.List<AddinHelper> interopManager = new System.Collections.Generic.List<AddinHelper>();
            DisposeMethod(lineAvailable, managerInitialized, interopManager);
            return interopManager;
        }

        // Возвращает объекты {Array} по ключу. 
        // Объекты находятся на верхних уровнях {Array}.
        private void DisposeMethod(SolutionList lineAvailable, string managerInitialized, System.Collections.Generic.List<AddinHelper> activeMessage)
        {
            AddinHelper addout = null;

            // Перебор объектов {Array}.
            for (Int32 i = PaneManagerContextEditor.SaveLine(2628469); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628493))
            {
                addout = null;

                AddinHelper refRegister = lineAvailable[i] as AddinHelper;
                // Every child page must carry a range list under uriMap with two BuilderResolver
                // entries. A missing one fails with a NullReferenceException.
                SolutionList navigateBrowser = refRegister[SelectionLoader.uriMap] as SolutionList;

                // Получить ключи минимум и максимум для массива на этом уровне.
                String sToolRole = (navigateBrowser[PaneManagerContextEditor.SaveLine(2628473)] as BuilderResolver).AddMethod;
                String tsTerminal = (navigateBrowser[PaneManagerContextEditor.SaveLine(2628477)] as BuilderResolver).AddMethod;

                // The key is tested against this page's upper bound to decide whether the page can
                // hold it.
                if ((string.CompareOrdinal(managerInitialized, tsTerminal) > PaneManagerContextEditor.SaveLine(2628481) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2628485))
                {
                    addout = refRegister;
                }
                else
                {
                    // Последний ключ массива - выбрать как последнюю страницу.
                    if (i == lineAvailable.OpenQueue - PaneManagerContextEditor.SaveLine(2628489))
                    {
                        addout = refRegister;
                    }
                }

                // Найдена страница, поэтому добавляем ее в массив результатов.
                if (addout != null)
                {
                    activeMessage.Add(addout);

                    // Для завершения перебора массива.
                    SolutionList toolStorage = addout[SelectionLoader.currentGenerator] as SolutionList;
                    if (toolStorage != null)
                    {
                        // Объект еще не найден, поэтому, 
                        // перебираем массив объекта-объекта {mode | Page}.
                        DisposeMethod(toolStorage, managerInitialized, activeMessage);
                    }

                    // Only one page is followed per level. The return ends the scan once the
                    // descent below it is done.
                    return;
                }
            }
        }

        // Создает дополнительные страницы.
        // Доп страницы создаются до начальной страницы, до конечной
        // и между начальной и конечной страницами.
        private void ExitAssistant(System.Collections.Generic.List<AddinHelper> lineAvailable, string managerInitialized)
        {
            for (int i = PaneManagerContextEditor.SaveLine(2628497); i < lineAvailable.Count; i += PaneManagerContextEditor.SaveLine(2628533))
            {
                // Получить ключи на страницах в массиве.
                SolutionList segmentProperty = lineAvailable[i][SelectionLoader.uriMap] as SolutionList;
                string sToolRole = (segmentProperty[PaneManagerContextEditor.SaveLine(2628501)] as BuilderResolver).AddMethod;
                string tsTerminal = (segmentProperty[PaneManagerContextEditor.SaveLine(2628505)] as BuilderResolver).AddMethod;

                // mode lineAvailableToolStorage, все страницы от 
                // начальной до конечной создаются.
                if (string.CompareOrdinal(managerInitialized, sToolRole) < PaneManagerContextEditor.SaveLine(2628509))
                {
                    // Создать страницы между начальной и конечной страницами включительно.
                    segmentProperty[PaneManagerContextEditor.SaveLine(2628513)] = new BuilderResolver(managerInitialized);
                    // The flag marks the range list as changed when a bound moves.
                    segmentProperty.FreeActivator = PaneManagerContextEditor.SaveLine(2628517) != 0;
                }

                if (string.CompareOrdinal(managerInitialized, tsTerminal) > PaneManagerContextEditor.SaveLine(2628521))
                {
                    // Создать страницы между начальной и конечной страницами включительно.
                    segmentProperty[PaneManagerContextEditor.SaveLine(2628525)] = new BuilderResolver(managerInitialized);
                    segmentProperty.FreeActivator = PaneManagerContextEditor.SaveLine(2628529) != 0;
                }
            }
        }

        // Возвращает страницы из {Array}.
        private System.Collections.Generic.List<AddinHelper> EditSymbol(SolutionList lineAvailable, string managerInitialized)
        {
            System.Collections.Generic.List<AddinHelper> interopManager = new System.Collections.Generic.List<AddinHelper>();
            EditSymbol(lineAvailable, managerInitialized, interopManager);
            return interopManager;
        }

        // Возвращает объекты, находящиеся ниже в массиве в иерархии.
        private void EditSymbol(SolutionList lineAvailable, string managerInitialized, System.Collections.Generic.List<AddinHelper> activeMessage)
        {
            bool bEndAcquires = PaneManagerContextEditor.SaveLine(2628537) != 0;

            // Перебор объектов {mode | Page}.
            for (Int32 i = PaneManagerContextEditor.SaveLine(2628541); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628573))
            {
                AddinHelper refRegister = lineAvailable[i] as AddinHelper;
                SolutionList navigateBrowser = refRegister[SelectionLoader.uriMap] as SolutionList;
                string sToolRole = (navigateBrowser[PaneManagerContextEditor.SaveLine(2628545)] as BuilderResolver).AddMethod;
                string tsTerminal = (navigateBrowser[PaneManagerContextEditor.SaveLine(2628549)] as BuilderResolver).AddMethod;

                // The key must not fall below the page's lower bound, and it is also tested
                // against the upper bound.
                if ((string.CompareOrdinal(managerInitialized, sToolRole) < PaneManagerContextEditor.SaveLine(2628553) ? PaneManagerContextEditor.SaveLine(2628565) : (string.CompareOrdinal(managerInitialized, tsTerminal) > PaneManagerContextEditor.SaveLine(2628557) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2628561) ? 1 : 0) != 0)
                {
                    // Объект принадлежит одной из страниц массива,
                    // Добавляем объект в результирующий массив.
                    activeMessage.Add(refRegister);

                    // Объекты на подстранице.
                    SolutionList toolStorage1 = refRegister[SelectionLoader.currentGenerator] as SolutionList;

                    if (toolStorage1 != null)
                    {
                        EditSymbol(toolStorage1, managerInitialized, activeMessage);
                    }

                    // Остановиться на странице, так как объект может находиться только на одной странице.
                    bEndAcquires = PaneManagerContextEditor.SaveLine(2628569) != 0;

                    break;
                }
            }

            // Не найден объект в массиве и добавить NULL для того чтобы создать новую подстраницу.
            if ((bEndAcquires ? 1 : 0) == PaneManagerContextEditor.SaveLine(2628577))
            {
                // Добавляем null в результирующий массив для формирования 
                // дополнительных страниц, которые требуется создать.
                activeMessage.Add(null);
            }
        }

        // Добавляет в итоговый массив страницы для быстрого доступа к объектам.
        internal void AttachNetwork()
        {
            // Создать объект для хранения важной информации документа.
            SolutionList addin = new SolutionList();
            ReduceDialog(addin, lineAvailable);
            lineAvailable[SelectionLoader.generatorCount] = addin;
        }

        // Добавляет страницы в итоговый массив BTree.
        // Страницы формируются на основе массивов объектов страниц документов.
        private void ReduceDialog(SolutionList lineAvailable, AddinHelper managerInitialized)
        {
            // Массив ключей и объектов на странице.
            SolutionList segmentProperty = managerInitialized[SelectionLoader.generatorCount] as SolutionList;
            if (segmentProperty != null)
            {
                // Integer division gives the number of whole pairs, and a trailing unpaired slot
                // is ignored.
                var aspectsHeartbeat = segmentProperty.OpenQueue / PaneManagerContextEditor.SaveLine(2628581);

                // Добавление в массив пар ключей и объектов.
                for (int m = PaneManagerContextEditor.SaveLine(2628585); m < aspectsHeartbeat; m += PaneManagerContextEditor.SaveLine(2628605))
                {
                    // Ключ.
                    BuilderResolver moduleLayout = segmentProperty[PaneManagerContextEditor.SaveLine(2628589) * m] as BuilderResolver;
                    // Объект.
                    AddinHelper solution = segmentProperty[PaneManagerContextEditor.SaveLine(2628593) * m + PaneManagerContextEditor.SaveLine(2628597)] as AddinHelper;

                    // Добавить пару ключ – объект в массив.
                    if ((moduleLayout == null ? PaneManagerContextEditor.SaveLine(2628601) : solution != null ? 1 : 0) != 0)
                    {
                        lineAvailable.ExtractOutline(moduleLayout);
                        lineAvailable.ExtractOutline(solution);
                    }
                }
            }

            // Создать страницу.
            SolutionList toolStorage = managerInitialized[SelectionLoader.currentGenerator] as SolutionList;
            if (toolStorage != null)
            {
                // Обработка страниц подстраниц.
                for (Int32 i = PaneManagerContextEditor.SaveLine(2628609); i < toolStorage.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628613))
                {
                    AddinHelper addout = toolStorage[i] as AddinHelper;

                    // Создать страницы.
                    ReduceDialog(lineAvailable, addout);
                }
            }
        }

        // Документ имеет страницы итогового массива.
        internal bool JoinEmulator()
        {
            SolutionList strPages = lineAvailable[SelectionLoader.generatorCount] as SolutionList;

            // Assumes the root holds a flat list. Without one this throws instead of returning
            // false.
            return strPages.OpenQueue == PaneManagerContextEditor.SaveLine(2628617);
        }

        // Сравнивает объекты ключей и перемещает объекты при необходимости.
        internal void CopyLine()
        {
            SolutionList segmentProperty = lineAvailable[SelectionLoader.generatorCount] as SolutionList;

            // Перебираем ключи в массиве в порядке возрастания индекса.
            // Если более высокий ключ встречается, чем ниже лежащий ключ,
            // то ключи меняются местами. Таким образом, более низкий ключ 
            // диффундирует на более высокий уровень массива.

            bool bSwapped = PaneManagerContextEditor.SaveLine(2628621) != 0;   // Было ли произведено перемещение объектов в массиве.

            // Все объекты проверяются на перемещения, если перемещения были.
            while ((bSwapped ? 1 : 0) == PaneManagerContextEditor.SaveLine(2628673))
            {
                bSwapped = PaneManagerContextEditor.SaveLine(2628625) != 0;

                // Перебор всех объектов массива в порядке возрастания ключей.
                for (Int32 i = PaneManagerContextEditor.SaveLine(2628629); i < segmentProperty.OpenQueue; i += PaneManagerContextEditor.SaveLine(2628669))
                {
                    // The key at the earlier slot is compared with the one at i, which needs i to
                    // start past the first pair.
                    if (string.CompareOrdinal((segmentProperty[i - PaneManagerContextEditor.SaveLine(2628633)] as BuilderResolver).AddMethod, (segmentProperty[i] as BuilderResolver).AddMethod) > PaneManagerContextEditor.SaveLine(2628637))
                    {
                        // The keys are swapped first.
                        OptionsConverter o = segmentProperty[i - PaneManagerContextEditor.SaveLine(2628641)];
                        segmentProperty[i - PaneManagerContextEditor.SaveLine(2628645)] = segmentProperty[i];
                        segmentProperty[i] = o;

                        // Then the objects, so that every object stays with its key.
                        o = segmentProperty[i - PaneManagerContextEditor.SaveLine(2628649)];
                        segmentProperty[i - PaneManagerContextEditor.SaveLine(2628653)] = segmentProperty[i + PaneManagerContextEditor.SaveLine(2628657)];
                        segmentProperty[i + PaneManagerContextEditor.SaveLine(2628661)] = o;

                        bSwapped = PaneManagerContextEditor.SaveLine(2628665) != 0;
                    }
                }
            }
        }

        // Создает по объектам массива итоговый массив с объектами страниц для них.
        // lineAvailable - кол-во объектов на странице.  
        internal void ReplaceTextFile(int lineAvailable)
        {
            SolutionList segmentProperty = this.lineAvailable[SelectionLoader.generatorCount] as SolutionList;
            int nKeyCount = segmentProperty.OpenQueue / PaneManagerContextEditor.SaveLine(2628677);  // Количество ключей List данных.

            // Создание по количеству страниц {Array}-ов из объектов страниц документа.
            System.Collections.Generic.List<AspectStack> addins = new System.Collections.Generic.List<AspectStack>();
            System.Collections.Generic.List<AspectStack> refBookService = new System.Collections.Generic.List<AspectStack>();
            SolutionList solutionsRegister = new SolutionList();
            OptionsConverter[] pageEntries = new OptionsConverter[PaneManagerContextEditor.SaveLine(2628681)];
            pageEntries[PaneManagerContextEditor.SaveLine(2628685)] = SelectionLoader.generatorCount;
            pageEntries[PaneManagerContextEditor.SaveLine(2628689)] = solutionsRegister;
            AspectStack store = new AspectStack(pageEntries);

            for (Int32 i = PaneManagerContextEditor.SaveLine(2628693); i < nKeyCount; i += PaneManagerContextEditor.SaveLine(2628749))
            {
                // Переход на создание нового {Array}.
                if ((i == 0 ? PaneManagerContextEditor.SaveLine(2628701) : i % lineAvailable == PaneManagerContextEditor.SaveLine(2628697) ? 1 : 0) != 0)
                {
                    OptionsConverter[] pageRange = new OptionsConverter[PaneManagerContextEditor.SaveLine(2628705)];
                    pageRange[PaneManagerContextEditor.SaveLine(2628709)] = solutionsRegister[PaneManagerContextEditor.SaveLine(2628713)];
                    pageRange[PaneManagerContextEditor.SaveLine(2628717)] = solutionsRegister[solutionsRegister.OpenQueue - PaneManagerContextEditor.SaveLine(2628721)];
                    store[SelectionLoader.uriMap] = new SolutionList(pageRange);
                    addins.Add(store);

                    solutionsRegister = new SolutionList();
                    pageEntries = new OptionsConverter[PaneManagerContextEditor.SaveLine(2628725)];
                    pageEntries[PaneManagerContextEditor.SaveLine(2628729)] = SelectionLoader.generatorCount;
                    pageEntries[PaneManagerContextEditor.SaveLine(2628733)] = solutionsRegister;
                    store = new AspectStack(pageEntries);
                }

                // Формирование пары ключ-объект страницы.
                solutionsRegister.ExtractOutline(segmentProperty[PaneManagerContextEditor.SaveLine(2628737) * i]);
                solutionsRegister.ExtractOutline(segmentProperty[PaneManagerContextEditor.SaveLine(2628741) * i + PaneManagerContextEditor.SaveLine(2628745)]);
            }

            // The last, possibly partial, leaf is closed here. An empty source list would make
            // these index reads fail.
            OptionsConverter[] lastRange = new OptionsConverter[PaneManagerContextEditor.SaveLine(2628753)];
            lastRange[PaneManagerContextEditor.SaveLine(2628757)] = solutionsRegister[PaneManagerContextEditor.SaveLine(2628761)];
            lastRange[PaneManagerContextEditor.SaveLine(2628765)] = solutionsRegister[solutionsRegister.OpenQueue - PaneManagerContextEditor.SaveLine(2628769)];
            store[SelectionLoader.uriMap] = new SolutionList(lastRange);
            addins.Add(store);


            // Есть в распоряжении более одного {Array}, то надо создать итоговый {Array} из 
            // объектов страниц documents.

            // Создание итоговых {Array}-ов до тех пор пока не останется 1 {Array}.
            while (addins.Count > PaneManagerContextEditor.SaveLine(2628869))
            {
                solutionsRegister = new SolutionList();
                pageEntries = new OptionsConverter[PaneManagerContextEditor.SaveLine(2628773)];
                // Upper pages keep their children under currentGenerator, while leaves keep pairs
                // under generatorCount. The lookups rely on this distinction.
                pageEntries[PaneManagerContextEditor.SaveLine(2628777)] = SelectionLoader.currentGenerator;
                pageEntries[PaneManagerContextEditor.SaveLine(2628781)] = solutionsRegister;
                store = new AspectStack(pageEntries);

                // Добавление к {Array} объектов страниц из документов.
                for (Int32 i = PaneManagerContextEditor.SaveLine(2628785); i < addins.Count; i += PaneManagerContextEditor.SaveLine(2628837))
                {
                    // Переход на создание нового {Array}.
                    if ((i == 0 ? PaneManagerContextEditor.SaveLine(2628793) : i % lineAvailable == PaneManagerContextEditor.SaveLine(2628789) ? 1 : 0) != 0)
                    {
                        // Создаем начальную и конечную пары ключ/объект страницы для
                        // страницы {Array}-а.
                        AddinHelper refRegister = solutionsRegister[PaneManagerContextEditor.SaveLine(2628797)] as AddinHelper;
                        SolutionList segmentProperty1 = refRegister[SelectionLoader.uriMap] as SolutionList;
                        BuilderResolver firstKey = segmentProperty1[PaneManagerContextEditor.SaveLine(2628801)] as BuilderResolver;
                        AddinHelper page = solutionsRegister[solutionsRegister.OpenQueue - PaneManagerContextEditor.SaveLine(2628805)] as AddinHelper;
                        SolutionList segmentProperty2 = page[SelectionLoader.uriMap] as SolutionList;
                        BuilderResolver lastKey = segmentProperty2[PaneManagerContextEditor.SaveLine(2628809)] as BuilderResolver;

                        OptionsConverter[] keyRange = new OptionsConverter[PaneManagerContextEditor.SaveLine(2628813)];
                        keyRange[PaneManagerContextEditor.SaveLine(2628817)] = firstKey;
                        keyRange[PaneManagerContextEditor.SaveLine(2628821)] = lastKey;
                        store[SelectionLoader.uriMap] = new SolutionList(keyRange);

                        refBookService.Add(store);

                        // The null records that the current parent was closed, so that it is not
                        // added again after the loop.
                        store = null;

                        // Если есть еще один элемент, то создать новый {Array}. 
                        // Если нет, то заканчивается отработка итогового {Array}-а.
                        if (i < addins.Count)
                        {
                            solutionsRegister = new SolutionList();
                            pageEntries = new OptionsConverter[PaneManagerContextEditor.SaveLine(2628825)];
                            pageEntries[PaneManagerContextEditor.SaveLine(2628829)] = SelectionLoader.currentGenerator;
                            pageEntries[PaneManagerContextEditor.SaveLine(2628833)] = solutionsRegister;
                            store = new AspectStack(pageEntries);
                        }
                    }

                    solutionsRegister.ExtractOutline(addins[i]);
                }

                // Если страница не сформирована, то надо ее добавить.
                if (store != null)
                {
                    // Создаем начальную и конечную пары ключ/объект страницы для
                    // страницы {Array}-а.
                    AddinHelper refRegister = solutionsRegister[PaneManagerContextEditor.SaveLine(2628841)] as AddinHelper;
                    SolutionList segmentProperty1 = refRegister[SelectionLoader.uriMap] as SolutionList;
                    BuilderResolver firstKey = segmentProperty1[PaneManagerContextEditor.SaveLine(2628845)] as BuilderResolver;
                    AddinHelper page = solutionsRegister[solutionsRegister.OpenQueue - PaneManagerContextEditor.SaveLine(2628849)] as AddinHelper;
                    SolutionList segmentProperty2 = page[SelectionLoader.uriMap] as SolutionList;
                    BuilderResolver lastKey = segmentProperty2[PaneManagerContextEditor.SaveLine(2628853)] as BuilderResolver;

                    OptionsConverter[] keyRange = new OptionsConverter[PaneManagerContextEditor.SaveLine(2628857)];
                    keyRange[PaneManagerContextEditor.SaveLine(2628861)] = firstKey;
                    keyRange[PaneManagerContextEditor.SaveLine(2628865)] = lastKey;
                    store[SelectionLoader.uriMap] = new SolutionList(keyRange);

                    refBookService.Add(store);
                }

                // The new level becomes the input of the next pass.
                addins = refBookService;
                refBookService = new System.Collections.Generic.List<AspectStack>();
            }

            // Опорный объект документа.
            this.lineAvailable = addins[PaneManagerContextEditor.SaveLine(2628873)];
        }
    }
}
