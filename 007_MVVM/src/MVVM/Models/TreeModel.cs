/*
 * Builds and maintains the in-memory hierarchy of client, type 1 and type 2 elements shown in the
 * object tree, mirroring rows of the TREE table. RefreshTree first repairs stored rows. It then
 * loads one root row, with Type 0 and no ParentId, and attaches the descendants by ParentId.
 * Finally it applies the saved sort order and label mode, and both of these choices are kept in
 * the settings database. Adding, deleting and moving elements write to the database first, then
 * patch the TreeExtended nodes in place instead of reloading. Selection goes out through the
 * shared CurrentTreeSelected observer, and its value comes back through Update into _treeSelected,
 * which the add, move and rename paths read alongside SelectedItem.
 */
using DataTypes;
using DataTypes.Enums;
using DataTypes.EventsArgs;
using Database;
using Domain.Client;
using Domain.Settings;
using Helpers;
using Helpers.ExtensionMethod;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.DataProviders;
using MVVM.DataProviders.TelbetorReader;
using MVVM.Event;
using MVVM.Managers;
using MVVM.Observer;
using MVVM.Validations;
using MVVM.ViewModels;
using MVVM.Views;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

namespace MVVM.Models
{
    /// <summary>
    /// Registers itself with the tree-selected and client-changed observers of the MainWindowModel
    /// it is given, so that model must expose both before construction.
    /// </summary>
    public class TreeModel : ObservableObject, Observer.IObserver<DataTypes.Enums.OBSERVER>
    {
        /// <summary>
        /// Opened and disposed inside GetClientFromTree only; no connection is held between calls.
        /// </summary>
        private SQLiteConnection _sqlitePatDbConnection;
        /// <summary>
        /// Supplies the direct SQLite connection used by GetClientFromTree, which queries the table
        /// itself rather than going through the DatabaseConnection controllers used elsewhere.
        /// </summary>
        DatabaseController databaseController = new DatabaseController();
        public TreeContentViewModel _treeContentViewModel;
        private ObservableCollection<TreeExtended> _treeExtended;
        private TreeExtended _selectedItem;
        public bool selectedItemContinue = true;
        private bool _isEnable;
        private MainWindowModel _mainWindowModel;
        private ObservableCollection<ContextMenuItem> _contextMenuItem;
        private ObservableCollection<ContextMenuItem> _addButtonContextMenuItem;
        /// <summary>
        /// Cached client-changed value from the observer, refreshed in Update.
        /// </summary>
        private bool _clientChanged;
        private CurrentClientChanged _currentClientChanged;
        private ObservableCollection<Detail> _detailsList;
        /// <summary>
        /// Setting row holding the label mode name; loaded in RefreshTree, created by ShowTreeView
        /// when absent, and parsed by the highlight and rename handlers.
        /// </summary>
        public Setting lastSelectedTreeView;
        /// <summary>
        /// Sort mode currently applied to the visible tree; written by SortTreeElementsOptions and
        /// ChangeTreeSortView and read by GetIndexOfSortedByTreeElements so single inserts land
        /// where a full sort would put them.
        /// </summary>
        private SORT_TREE_ELEMENTS_TYPE SortTreeElementsType;
        private string _idAndName;
        /// <summary>
        /// Scratch node for ChangeTreeView; each recursive call overwrites it.
        /// </summary>
        private TreeExtended selectedElement;

        private CurrentTreeSelected _currentTreeSelected;
        /// <summary>
        /// Element last announced by the tree-selected observer, cached by InitObserver and Update;
        /// AddTree, ShowMoveDevice and OnTreeNameChanged use it alongside SelectedItem.
        /// </summary>
        private Tree _treeSelected;
        /// <summary>
        /// Result of the latest TreeExtendedRecurension search; it keeps its previous value when a
        /// search finds no match.
        /// </summary>
        private TreeExtended _treeExtendedDevice;

        public event EventHandler<MenuItemHighlightsEventArgs> SetMenuItemHighlightsChanged;

        /// <summary>
        /// Order matters here: InitObserver runs before RefreshTree because GetFirstTree assigns
        /// SelectedItem, whose setter calls _currentTreeSelected.Send(). The rename handler is
        /// hooked only after TreeContentViewModel exists. Any exception is logged and leaves the
        /// model partly built.
        /// </summary>
        public TreeModel(MainWindowModel mainWindowModel)
        {
            try
            {
                IsEnable = true;
                TreeElementsExtended = new ObservableCollection<TreeExtended>();
                _mainWindowModel = mainWindowModel;
                InitObserver(mainWindowModel);
                InitContextMenuItems();
                IdAndName = Resource.ID + "/" + Resource.Name;
                RefreshTree();
                TreeContentViewModel = new TreeContentViewModel(mainWindowModel);
                ((TreeContentViewModel.TestViewModel.AddEditTreeElementViewModel.model as EditTreeElementModel)).TreeNameChanged += OnTreeNameChanged;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Raises the highlight event only when a handler is attached, the view setting is loaded
        /// and its value parses as a TREE_VIEW_TYPES name, and passes the current sort mode along
        /// with it.
        /// </summary>
        internal void InvokeMenuItemHighlightEvent()
        {
            if (SetMenuItemHighlightsChanged != null && lastSelectedTreeView != null && Enum.TryParse(lastSelectedTreeView.Value, out TREE_VIEW_TYPES type))
            {
                SetMenuItemHighlightsChanged(this, new MenuItemHighlightsEventArgs { TreeViewType = type, SortTreeElementsType = SortTreeElementsType });
            }
        }

        public string IdAndName
        {
            get => _idAndName;
            set => SetProperty(ref _idAndName, value);
        }
        public TreeContentViewModel TreeContentViewModel
        {
            get => _treeContentViewModel;
            set => SetProperty(ref _treeContentViewModel, value);
        }

        public ObservableCollection<TreeExtended> TreeElementsExtended
        {
            get => _treeExtended;
            set => SetProperty(ref _treeExtended, value);
        }
        public TreeExtended SelectedItem
        {
            get => _selectedItem;
            // Assigning a non-null node clears its RefreshTreeFlag and publishes its Tree element
            // through the shared selection observer; assigning null stores null without notifying
            // anyone.
            set
            {
                SetProperty(ref _selectedItem, value);
                if (_selectedItem != null)
                {
                    SelectedItem.RefreshTreeFlag = false;
                    _currentTreeSelected.GetTreeSelected = _selectedItem.Element;
                    _currentTreeSelected.Send();
                }
            }
        }
        public ObservableCollection<ContextMenuItem> ContextMenuItem
        {
            get => _contextMenuItem;
            set => SetProperty(ref _contextMenuItem, value);
        }
        public bool IsEnable
        {
            get => _isEnable;
            set => SetProperty(ref _isEnable, value);
        }

        /// <summary>
        /// Runs after an element is renamed in the edit view. It points the selected node at the
        /// observer's current Tree and re-renders only that node's label, using the stored view
        /// mode.
        /// </summary>
        public void OnTreeNameChanged(object o, EventArgs e)
        {
            SelectedItem.Element = _treeSelected;
            ChangeTreeDisplay(EnumTools.TryParseEnum<TREE_VIEW_TYPES>(lastSelectedTreeView.Value), SelectedItem);
        }

        #region Methods

        /// <summary>
        /// Drzewo obiektow
        /// </summary>
        public void RefreshTree()
        {
            // Rebuilds the tree from scratch. Rows are repaired before being read, so the root and
            // orphaned rows carry usable names and parents. GetFirstTree then adds and selects the
            // root, and only after that are all rows loaded once and attached beneath it. The
            // saved label mode is applied last because it walks the finished hierarchy. Errors are
            // logged, not rethrown.
            try
            {
                TreeElementsExtended.Clear();
                CheckClientAndRepair();
                GetFirstTree();
                CheckParenIdInTreeAndRepair();

                // SelectedItem is non-null here only when GetFirstTree has added the root, so
                // index 0 is that root.
                if (SelectedItem != null)
                {
                    // All rows are fetched in one call and handed down, so the recursive fill
                    // filters in memory instead of querying once per node.
                    List<Tree> trees = PopulateTreeView(TreeElementsExtended[0]);
                    FillTreeStructureWithChilds(TreeElementsExtended[0].Element, TreeElementsExtended[0], trees);
                }
                //wybór opcji drzewa
                lastSelectedTreeView = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.LastSelectedTreeView);
                ShowTreeView(CheckTreeView(lastSelectedTreeView.Value));
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        public void CheckParenIdInTreeAndRepair()
        {
            // Reattaches non-client rows that have no parent: each one gets ParentId 1, and an
            // empty ShortName is replaced by a GUID prefix cut to the client ID length limit. Id,
            // Name and Type are written back unchanged.
            string rnd = string.Empty;
            using (var db = new DatabaseConnection())
            {
                var treeList = db.DbClient.ClientControllerManager.TreeControllers
                                                            .GetTrees()
                                                            .AsEnumerable()
                                                            .Where(x => x.ParentId == null && x.Type != 0).ToList();
                foreach (var item in treeList)
                {
                    // A fresh GUID per row keeps the generated short names distinct; it is only
                    // used when the row's ShortName is empty.
                    rnd = Guid.NewGuid().ToString().Substring(0, FieldValidationConstants.MaxClientIdCharactersLenght);
                    Tree tree = new Tree()
                    {
                        Id = item.Id,
                        ShortName = string.IsNullOrEmpty(item.ShortName) ? rnd : item.ShortName,
                        Name = item.Name,
                        ParentId = item.ParentId ?? 1,
                        Type = item.Type,
                    };
                    db.DbClient.ClientControllerManager.TreeControllers.UpdateTreeAnotherWay(tree);
                }
            }


        }
        public void CheckClientAndRepair()
        {
            // Normalises root rows (Type 0, no parent) through CheckClientRequiredValueAndRepair,
            // so ShortName and Name become non-empty and no longer than their limits; ParentId
            // stays null.
            using (var db = new DatabaseConnection())
            {
                var treeList = db.DbClient.ClientControllerManager.TreeControllers
                                                            .GetTrees()
                                                            .AsEnumerable()
                                                            .Where(x => x.ParentId == null && x.Type == 0).ToList();
                foreach (var item in treeList)
                {
                    Tree tree = new Tree()
                    {
                        Id = item.Id,
                        ShortName = CheckClientRequiredValueAndRepair(item.ShortName, FieldValidationConstants.MaxClientIdCharactersLenght),
                        Name = CheckClientRequiredValueAndRepair(item.Name, FieldValidationConstants.MaxClientNameCharactersLength),
                        ParentId = item.ParentId,
                        Type = item.Type,
                    };
                    db.DbClient.ClientControllerManager.TreeControllers.UpdateTreeAnotherWay(tree);
                }
            }

        }
        public void AddTree(TREE_TYPES type, string name)
        {
            // Creates a row of the given type, copies the selected element's detail keys to it and
            // inserts a matching node into the visible tree without a reload. A type 2 selection
            // makes the new element its sibling, and any other selection makes it a child. A
            // selected element is required, since _treeSelected.Id is read unconditionally.
            // Failures are logged, and the wait cursor is reset afterwards either way.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            try
            {
                _detailsList = TreeDetailsProvider.InitAttributes(type);

                using (DatabaseConnection db = new DatabaseConnection())
                {
                    int? parentId = null;
                    if (_treeSelected != null)
                        parentId = SelectedItem.Element.Type != 2 ? (int?)_treeSelected.Id : _treeSelected.ParentId;

                    // The count of existing rows of this type seeds the short-name number, which
                    // CreateTreeShortName then advances past any name already taken.
                    int number = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.Type == (int)type).Count();
                    Tree treeAdded = new Tree()
                    {
                        ShortName = type == TREE_TYPES.Localization ? CreateTreeShortName(number, Resource.Object.Substring(0, 3)) : CreateTreeShortName(number, Resource.Device.Substring(0, 3)),
                        Name = name,
                        ParentId = parentId,
                        Type = (int)type,
                    };

                    db.DbClient.ClientControllerManager.TreeControllers.AddTree(treeAdded);
                    TreeDetails[] selectedTreeDetails = db.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == _treeSelected.Id).ToArray();
                    Tree clientTree = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().FirstOrDefault(x => x.TreeIndex == null);
                    TreeDetails[] clientTreeDetails = db.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == clientTree.Id).ToArray();
                    DeviceFieldValidation deviceFieldValidation = new DeviceFieldValidation();
                    for (int i = 0; i < selectedTreeDetails.Length; i++)
                    {
                        // Each detail key of the selected element is copied with an empty value.
                        // The only value kept is an AutoTestMethod value for which
                        // ExamineAutoTestMethod returns false.
                        TreeDetails item = new TreeDetails()
                        {
                            TreeId = treeAdded.Id,
                            Key = selectedTreeDetails[i].Key,
                            Value = selectedTreeDetails[i].Key == "AutoTestMethod" && !deviceFieldValidation.ExamineAutoTestMethod(selectedTreeDetails[i].Value) ? selectedTreeDetails[i].Value : string.Empty,
                        };
                        db.DbClient.ClientControllerManager.TreeDetailsControllers.AddTreeDetails(item);
                    }

                    TreeExtended treeExtendedAdded = new TreeExtended()
                    {
                        Element = treeAdded,
                        ViewedName = treeAdded.Name,
                        IsExpanded = true,
                        IsSelected = true,
                        Parent = SelectedItem,
                        RefreshTreeFlag = true,
                        GeometryIcon = TreeDatabaseManager.SelectTreeIcon(type),
                    };
                    // Adding under a Localization element switches that element to the ObjectFull
                    // icon, the same icon FillTreeStructureWithChilds gives to nodes that have
                    // children.
                    if (_treeSelected.Type == (int)TREE_TYPES.Localization)
                    {
                        SelectedItem.GeometryIcon = StyleResourceDictionary._styles["ObjectFull"] as Geometry;
                    }

                    // Sibling insert: the node goes into the parent's children at the position the
                    // current sort mode dictates, and its Parent is corrected from SelectedItem to
                    // that parent.
                    if (SelectedItem.Element.Type == 2)
                    {
                        if (SelectedItem.Parent.Children == null)
                        {
                            SelectedItem.Parent.Children = new ObservableCollection<TreeExtended>();
                        }
                        var indexOfSortedElements = GetIndexOfSortedByTreeElements(SelectedItem.Parent, treeExtendedAdded.Element);
                        treeExtendedAdded.Parent = SelectedItem.Parent;
                        SelectedItem.Parent.Children.Insert(indexOfSortedElements, treeExtendedAdded);
                        // Selecting the new node publishes it through the observer, so it becomes
                        // the current element for the next action.
                        SelectedItem = treeExtendedAdded;
                    }
                    else
                    {
                        if (SelectedItem.Children == null)
                        {
                            SelectedItem.Children = new ObservableCollection<TreeExtended>();
                        }
                        var indexOfSortedElements = GetIndexOfSortedByTreeElements(SelectedItem, treeExtendedAdded.Element);
                        SelectedItem.Children.Insert(indexOfSortedElements, treeExtendedAdded);
                        SelectedItem = treeExtendedAdded;
                    }
                }

                // Labels are re-rendered from the root so the new node shows text matching the
                // saved view mode.
                ShowTreeView(CheckTreeView(lastSelectedTreeView.Value));
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Wyznacza pozycje dodawanego elementu wsrod posortowanych dzieci
        /// </summary>
        private int GetIndexOfSortedByTreeElements(TreeExtended tree, Tree addedTree)
        {
            // The position is computed among the existing names plus the new one, using the
            // default string ordering. FindIndex returns the first equal entry, so a duplicate
            // name lands before its twin. Example: children named B and D, adding C sorts to B, C,
            // D and yields 1. Types other than 1 and 2 fall through and return 0.
            List<string> sortedElements = new List<string>();
            int index = 0;

            switch (addedTree.Type)
            {
                case 2:
                    switch (SortTreeElementsType)
                    {
                        case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByType:
                            // When sorted by type, type 2 entries follow type 1 entries, so a new
                            // type 2 element goes at the end.
                            return tree.Children.Count;
                        case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByName:
                            {
                                sortedElements = tree.Children.Select(x => x.Element.Name).ToList();
                                sortedElements.Add(addedTree.Name);
                                index = sortedElements.OrderBy(x => x).ToList().FindIndex(x => x == addedTree.Name);
                                break;
                            }
                        case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByShortName:
                            {
                                sortedElements = tree.Children.Select(x => x.Element.ShortName).ToList();
                                sortedElements.Add(addedTree.ShortName);
                                index = sortedElements.OrderBy(x => x).ToList().FindIndex(x => x == addedTree.ShortName);
                                break;
                            }
                    }
                    break;
                case 1:
                    switch (SortTreeElementsType)
                    {
                        case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByType:
                            // Type 1 entries come first, so the count of existing type 1 children
                            // is the slot just after them; for example, three type 1 and two type
                            // 2 children give index 3.
                            return tree.Children.Where(x => x.Element.Type == 1).ToList().Count;
                        case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByShortName:
                            {
                                // Only type 1 siblings are ranked, so the index stays inside the
                                // leading type 1 block.
                                sortedElements = tree.Children.Where(x => x.Element.Type == 1).Select(x => x.Element.ShortName).ToList();
                                sortedElements.Add(addedTree.ShortName);
                                index = sortedElements.OrderBy(x => x).ToList().FindIndex(x => x == addedTree.ShortName);
                                break;
                            }
                        case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByName:
                            {
                                // Type 1 elements are ordered by ShortName in every sort mode, as
                                // in ChangeTreeSortView, so this branch also ranks by ShortName.
                                sortedElements = tree.Children.Where(x => x.Element.Type == 1).Select(x => x.Element.ShortName).ToList();
                                sortedElements.Add(addedTree.ShortName);
                                index = sortedElements.OrderBy(x => x).ToList().FindIndex(x => x == addedTree.ShortName);
                                break;
                            }
                    }
                    break;
            }

            return index;
        }

        /// <summary>
        /// Sprawdza opcje dodawnia zgodnie z instrukcja
        /// </summary>
        internal bool CanAddTree(Tree treeSelected)
        {
            // Walks up the ParentId chain with one query per step and returns false once the
            // element already has five ancestors. Trace: with four ancestors, i reaches 4 at the
            // top one, whose ParentId is null, so the loop ends with true. A fifth ancestor is
            // found while i is 4, which gives false. A null selection, or a ParentId that matches
            // no row, also yields true.
            bool result = true;
            int i = 0;

            if (treeSelected != null)
            {
                Tree tempTree = treeSelected;
                using (DatabaseConnection db = new DatabaseConnection())
                {

                    while (tempTree.ParentId != null)
                    {
                        Tree parent = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().FirstOrDefault(x => x.Id == tempTree.ParentId);
                        if (parent != null)
                        {
                            if (i == 4)
                            {
                                result = false;
                                break;
                            }
                            else
                            {
                                tempTree = parent;
                                i++;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }
        private string CreateTreeShortName(int number, string text)
        {
            // Builds the first three characters of text, zeros that pad the number to five digits,
            // then the number itself; for example, text Abc and number 42 give Abc00042. If any
            // row already has that short name, it retries with number + 1 until a free one is
            // found, running one query per attempt. A number with more than five digits makes the
            // padding count negative, which StringBuilder.Append rejects with an exception.
            StringBuilder result = new StringBuilder(text.Length * 4);
            result.Append(text, 0, 3);
            result.Append('0', 5 - number.ToString().Length);
            result.Append(number);

            bool isShortNameRepeated = false;
            using (DatabaseConnection db = new DatabaseConnection())
            {
                string shortName = result.ToString();
                var shortNameRepeated = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(x => x.ShortName == shortName).FirstOrDefault();
                if (shortNameRepeated != null)
                {
                    isShortNameRepeated = true;
                }
            }
            if (!isShortNameRepeated)
            {
                return result.ToString();
            }
            else
            {
                number++;
                return CreateTreeShortName(number, text);
            }
        }

        /// <summary>
        /// Wyswietla okno za pomoca ktorego mozna przeniesc urzadzenie
        /// </summary>
        public void ShowMoveDevice()
        {
            // Opens the move dialog for the element taken from the observer. The dialog's close
            // event shuts the modal, and a completed move arrives in
            // MergeDeviceModel_MoveDeviceChangedEvent, which relinks the node in the visible tree.
            var modal = new ModalWindow();
            var editTreeElementViewModel = new AddEditTreeElementViewModel(new MoveDeviceToOtherLocalizationModel(_treeSelected), _mainWindowModel);
            editTreeElementViewModel.GenerateButtonsForWindow();
            var viewModel = editTreeElementViewModel.model as MoveDeviceToOtherLocalizationModel;
            viewModel.ClosedWindow += modal.OnWindowClosed;
            viewModel.MoveDeviceChangedEvent += MergeDeviceModel_MoveDeviceChangedEvent;
            modal.ShowWindow(editTreeElementViewModel, Resource.Move, true, false, true);
        }

        /// <summary>
        /// Ta funkcja wywoluje stworzenie okna wiadomosci
        /// </summary>
        public async Task DeleteTree()
        {
            // Type 0 elements (the root client) cannot be removed, and the user only sees an Ok
            // warning. Any other element is deleted from the database together with all its
            // descendants after a Yes answer, then dropped from the visible tree.
            if (SelectedItem.Element.Type == 0)
            {
                var popup = new MessagePopupWindow(Resource.Warning, Resource.DeleteFail, MESSAGE_POPUP_TYPES.Ok);
                popup.ShowDialog();
            }
            else
            {
                var popup = new MessagePopupWindow(Resource.Warning, Resource.DeleteElementWarning, MESSAGE_POPUP_TYPES.Yes_No);
                if (popup.ShowDialog())
                {
                    await DeleteTreeFromDataBase(SelectedItem.Element.Id);
                    DeleteTreeFromObservableCollection();
                }
            }
        }
        public async Task DeleteTreeFromMergeDevice()
        {
            // Same deletion as DeleteTree, but without the type check or the confirmation prompt.
            await DeleteTreeFromDataBase(SelectedItem.Element.Id);
            DeleteTreeFromObservableCollection();
        }
        /// <summary>
        /// Zmienia wyswietlanie drzewa obiektow
        /// </summary>
        /// <param name="type"></param>
        public void ShowTreeView(TREE_VIEW_TYPES type)
        {
            // Applies the label mode to the whole tree starting at the root, then persists it. The
            // LastSelectedTreeView setting is created on first use so that RefreshTree finds it
            // next time.
            ChangeTreeView(type, TreeElementsExtended[0]);
            if (lastSelectedTreeView != null)
            {
                lastSelectedTreeView.Value = type.ToString();
                DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(lastSelectedTreeView);
            }
            else
            {
                lastSelectedTreeView = new Setting
                {
                    Key = "LastSelectedTreeView",
                    Value = type.ToString()
                };
                DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.AddSetting(lastSelectedTreeView);
            }
        }

        /// <summary>
        /// Zmienia wyswietlanie drzewa obiektow
        /// </summary>
        /// <param name="type"></param>
        /// <param name="selectedTree"></param>
        public void ChangeTreeView(TREE_VIEW_TYPES type, TreeExtended selectedTree)
        {
            // Depth-first walk that relabels a node before descending into each child; nodes
            // without a child collection are relabelled in the else branch.
            selectedElement = selectedTree;
            if (selectedElement.Children != null)
            {
                foreach (var item in selectedElement.Children)
                {
                    ChangeTreeDisplay(type, selectedElement);
                    ChangeTreeView(type, item);
                }
            }
            else
            {
                ChangeTreeDisplay(type, selectedElement);
            }
        }

        private void ChangeTreeDisplay(TREE_VIEW_TYPES type, TreeExtended treeExtended)
        {
            // Types 0 and 2 follow the chosen mode; for example, NameAndShortName with ShortName
            // X1 and Name Pump gives X1 / Pump. All other types always show ShortName.
            switch (treeExtended.Element.Type)
            {
                case 0:
                case 2:
                    switch (type)
                    {
                        case TREE_VIEW_TYPES.ShortName:
                            treeExtended.ViewedName = treeExtended.Element.ShortName;
                            break;
                        case TREE_VIEW_TYPES.Name:
                            treeExtended.ViewedName = treeExtended.Element.Name;
                            break;
                        case TREE_VIEW_TYPES.NameAndShortName:
                            treeExtended.ViewedName = treeExtended.Element.ShortName + " / " + treeExtended.Element.Name;
                            break;
                    }
                    break;
                default:
                    treeExtended.ViewedName = treeExtended.Element.ShortName;
                    break;
            }
        }

        /// <summary>
        /// Odnajduje element drzewa po identyfikatorze
        /// </summary>
        /// <param name="element"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public TreeExtended FindElementInTreeById(ObservableCollection<TreeExtended> element, int id)
        {
            // Depth-first search that returns the first node with the given Id. Nodes with a null
            // Element are skipped together with their children, and a null collection or no match
            // returns null.
            if (element == null)
            {
                return null;
            }
            foreach (var item in element)
            {
                if (item.Element != null)
                {
                    if (item.Element.Id == id)
                    {
                        return item;
                    }
                    var result = FindElementInTreeById(item.Children, id);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Usuwa element z drzewa obiektow
        /// </summary>
        public void DeleteTreeFromObservableCollection()
        {
            // Removes the selected node from the in-memory tree only. For a child node, the
            // selection moves to the parent first, then the child with the same Id is removed from
            // it. A non-root parent left with no children gets the plain Localization icon back. A
            // node with no parent is removed from the top-level collection instead.
            if (SelectedItem.Parent != null)
            {
                int id = SelectedItem.Element.Id;
                TreeExtended treeExtended = null;
                // Selecting the parent first publishes it through the observer before its child
                // disappears, and makes the loop below search the parent's children.
                SelectedItem = SelectedItem.Parent;
                foreach (var item in SelectedItem.Children)
                {
                    if (item.Element.Id == id)
                    {
                        treeExtended = item;
                    }
                }

                if (treeExtended != null)
                {
                    SelectedItem.Children.Remove(treeExtended);
                }
                if ((SelectedItem.Children == null || !SelectedItem.Children.Any()) && SelectedItem.Parent != null)
                {
                    SelectedItem.GeometryIcon = TreeDatabaseManager.SelectTreeIcon(TREE_TYPES.Localization);
                }
            }
            else
            if (SelectedItem.Parent == null)
            {
                TreeElementsExtended.Remove(SelectedItem);
            }
        }

        /// <summary>
        /// Usuwa wszystkie obiekty z bazy danych
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private async Task<bool> DeleteTreeFromDataBase(int id)
        {
            // Deletes descendants before the row itself by recursing on each child Id, with a
            // separate connection at each level, so no child row is left pointing at a removed
            // parent. The details panel is cleared after each removal. A failure inside a
            // recursive call is logged there and returns false, and the caller goes on with its
            // remaining rows.
            try
            {
                using (var db = new DatabaseConnection())
                {
                    List<Tree> treeList = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().Where(c => c.ParentId == id).ToList();
                    foreach (var item in treeList)
                    {
                        await DeleteTreeFromDataBase(item.Id);
                    }
                    Tree tree = db.DbClient.ClientControllerManager.TreeControllers.GetTreeById(id);
                    db.DbClient.ClientControllerManager.TreeControllers.RemoveTree(tree);
                    TreeContentViewModel.TestInformationViewModel.DetailsList.Clear();

                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Pobiera glowna galaz drzewa obiektow
        /// </summary>
        private void GetFirstTree()
        {
            // Wraps the root row in a node that starts selected and expanded, and adds it as the
            // top-level entry; setting SelectedItem also announces it through the observer.
            Tree tree = GetClientFromTree();
            if (tree != null)
            {
                TreeExtended treeExtended = new TreeExtended()
                {
                    Element = tree,
                    ViewedName = tree.Name,
                    IsSelected = true,
                    IsExpanded = true,
                    RefreshTreeFlag = true,
                    GeometryIcon = StyleResourceDictionary._styles["Client"] as Geometry,
                };
                TreeElementsExtended.Add(treeExtended);
                SelectedItem = TreeElementsExtended[0];
            }
        }
        /// <summary>
        /// Pobiera z bazy danych obiekt drzewa z kolumny Type = treeTypes.Client
        /// </summary>
        public Tree GetClientFromTree()
        {
            // Starts from a blank Tree, so when no row matches, that blank object is returned
            // instead of null.
            Tree item = new Tree();

            using (_sqlitePatDbConnection = databaseController.EstablishConnectionWithPATDBFile())
            {
                using (var cmd = _sqlitePatDbConnection.CreateCommand())
                {
                    // Queries the root directly through SQLite; if several rows match, the loop
                    // keeps the last one read. Name and ShortName are normalised as they are read.
                    cmd.CommandText = "SELECT Id, ParentId, Type, Name, ShortName, TreeIndex, State FROM TREE WHERE ParentId IS NULL AND Type = 0";
                    var reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        item = new Tree
                        {
                            Id = Convert.ToInt32(reader["Id"]),
                            ParentId = reader["ParentId"].ToString().GetValueOrNull<int>(),
                            Type = Convert.ToInt32(reader["Type"]),
                            Name = CheckClientRequiredValueAndRepair(reader["Name"].ToString(), FieldValidationConstants.MaxClientNameCharactersLength),
                            ShortName = CheckClientRequiredValueAndRepair(reader["ShortName"].ToString(), FieldValidationConstants.MaxClientIdCharactersLenght),
                            TreeIndex = reader["TreeIndex"].ToString().GetValueOrNull<int>(),
                            State = Convert.ToInt32(reader["State"]),
                        };
                    }
                }

                return item;
            }
        }

        public string CheckClientRequiredValueAndRepair(string value, int number)
        {
            // Fills an empty value with a GUID prefix of length number, and cuts longer values to
            // number characters; for example, with number 8, a 12-character name keeps its first
            // 8. Shorter values are returned unchanged. number must not exceed 36, the length of a
            // GUID string, or Substring throws.
            if (string.IsNullOrEmpty(value))
            {
                value = Guid.NewGuid().ToString().Substring(0, number);
            }
            if (value.Length >= number)
            {
                value = value.Substring(0, number);
            }
            return value;
        }

        /// <summary>
        /// Ustawienie galezi z danymi galeziami wybranych
        /// </summary>
        /// <param name="parentTree"></param>
        /// <param name="parentTreeExtended"></param>
        /// <param name="Trees"></param>
        private void FillTreeStructureWithChilds(Tree parentTree, TreeExtended parentTreeExtended, List<Tree> Trees)
        {
            // Attaches the children of parentTree from the preloaded list, ordered by Type, and
            // replaces any child collection the node already had. It recurses into each child that
            // has children of its own, and such children get the ObjectFull icon instead of their
            // type icon.
            var treeChilds = Trees.Where(x => x.ParentId == parentTree.Id).OrderBy(x => x.Type).ToList();
            parentTreeExtended.Children = new ObservableCollection<TreeExtended>();
            foreach (var item in treeChilds)
            {
                Tree parentCheck = Trees.FirstOrDefault(x => x.ParentId == item.Id);
                Geometry icon = TreeDatabaseManager.SelectTreeIcon((TREE_TYPES)item.Type);
                if (parentCheck != null)
                {
                    icon = StyleResourceDictionary._styles["ObjectFull"] as Geometry;
                }

                TreeExtended subTree = new TreeExtended()
                {
                    ViewedName = item.Name,
                    Element = item,
                    Parent = parentTreeExtended,
                    IsSelected = false,
                    GeometryIcon = icon,
                };
                parentTreeExtended.Children.Add(subTree);
                if (parentCheck != null)
                {
                    FillTreeStructureWithChilds(item, subTree, Trees);
                }
            }
            // Runs once per filled level, after that level's children are added; each run
            // reapplies the stored sort mode to the whole tree from the root.
            SortTreeElementsOptions(treeChilds);
        }
        /// <summary>
        /// Pobiera wszystkie elementy drzewa obiektow z bazy danych
        /// </summary>
        /// <param name="parentTreeExtended"></param>
        /// <returns></returns>
        private List<Tree> PopulateTreeView(TreeExtended parentTreeExtended)
        {
            // Loads every TREE row in one call, so the recursive fill works from memory.
            var trees = new List<Tree>();
            using (var db = new DatabaseConnection())
            {
                trees = db.DbClient.ClientControllerManager.TreeControllers.GetTrees().ToList();
            }
            return trees;
        }

        /// <summary>
        /// Sortuje dzieci obiektu wedlug ustawien z ich bazy danych
        /// </summary>
        /// <param name="treeChilds"></param>
        private void SortTreeElementsOptions(List<Tree> treeChilds)
        {
            // Reads the stored sort mode and records it in SortTreeElementsType. It then writes
            // the same value back through UpdateSortTreeElementByTypeSetting, which re-sorts the
            // visible nodes from the root.
            Setting setting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.SortTreeElementsType);
            SORT_TREE_ELEMENTS_TYPE sortType = EnumTools.ParseEnum<SORT_TREE_ELEMENTS_TYPE>(setting.Value);
            switch (sortType)
            {
                case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByType:
                    SortTreeElementsType = SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByType;
                    break;
                case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByShortName:
                    SortTreeElementsType = SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByShortName;
                    var treeChildsLocal = treeChilds.Where(x => x.Type == 1).OrderBy(x => x.ShortName, StringComparer.CurrentCultureIgnoreCase).ToList();
                    var treeChildsDevice = treeChilds.Where(x => x.Type == 2).OrderBy(x => x.ShortName, StringComparer.CurrentCultureIgnoreCase).ToList();
                    treeChildsLocal.AddRange(treeChildsDevice);
                    treeChilds = treeChildsLocal;
                    break;
                case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByName:
                    SortTreeElementsType = SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByName;
                    var treeChildsLocal2 = treeChilds.Where(x => x.Type == 1).OrderBy(x => x.ShortName, StringComparer.CurrentCultureIgnoreCase).ToList();
                    var treeChildsDevice2 = treeChilds.Where(x => x.Type == 2).OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
                    treeChildsLocal2.AddRange(treeChildsDevice2);
                    treeChilds = treeChildsLocal2;
                    break;
            }

            UpdateSortTreeElementByTypeSetting(EnumTools.ParseEnum<SORT_TREE_ELEMENTS_TYPE>(setting.Value));
        }
        /// <summary>
        /// Pobiera opcje wyswietlania drzewa
        /// </summary>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public TREE_VIEW_TYPES CheckTreeView(string viewType)
        {
            // Maps a stored view name to its enum value; null, unknown or differently cased text
            // falls back to ShortName.
            TREE_VIEW_TYPES value = TREE_VIEW_TYPES.ShortName;
            switch (viewType)
            {
                case "ShortName":
                    value = TREE_VIEW_TYPES.ShortName;
                    break;
                case "Name":
                    value = TREE_VIEW_TYPES.Name;
                    break;
                case "NameAndShortName":
                    value = TREE_VIEW_TYPES.NameAndShortName;
                    break;
                default:
                    break;
            }
            return value;
        }


        #region ContextMenu
        /// <summary>
        /// Tworzy opcje w menu kontektowym drzewa obiektow
        /// </summary>
        private void InitContextMenuItems()
        {
            // Three entries: add a Localization element, add a Device element (each given the
            // localized default name), and delete the selected element. Each command acts on the
            // selection current when it is invoked.
            ContextMenuItem = new ObservableCollection<ContextMenuItem>();
            ContextMenuItem.Add(new ContextMenuItem { Header = Resource.AddLocalization, Command = new RelayCommand<object>((x) => AddTree(TREE_TYPES.Localization, Resource.Localization)), Visibility = true });
            ContextMenuItem.Add(new ContextMenuItem { Header = Resource.AddDevice, Command = new RelayCommand<object>((x) => AddTree(TREE_TYPES.Device, Resource.Device)), Visibility = true });
            ContextMenuItem.Add(new ContextMenuItem { Header = Resource.Delete, Command = new RelayCommand<object>(async (x) => await DeleteTree()), Visibility = true });
        }
        #endregion

        public void UpdateSortTreeElementByTypeSetting(SORT_TREE_ELEMENTS_TYPE value)
        {
            // Persists the sort mode, then re-sorts the whole tree from the root recursively; the
            // wait cursor covers both steps.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            Setting setting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.SortTreeElementsType);
            setting.Value = value.ToString();
            DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.UpdateSetting(setting);
            ChangeTreeSortView(value, TreeElementsExtended[0], true);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        /// <summary>
        /// Sortuje dzieci elementu drzewa obiektow
        /// </summary>
        /// <param name="type"></param>
        /// <param name="selectedTree"></param>
        /// <param name="sortRecursively"></param>
        public void ChangeTreeSortView(SORT_TREE_ELEMENTS_TYPE type, TreeExtended selectedTree, bool sortRecursively)
        {
            // Rebuilds each child collection in the chosen order and, when sortRecursively is set,
            // repeats this for every descendant; nodes without a child collection are left alone.
            // It also records the mode in SortTreeElementsType so that later single inserts follow
            // it.
            if (selectedTree.Children != null)
            {
                switch (type)
                {
                    case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByType:
                        SortTreeElementsType = SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByType;
                        // OrderBy is stable, so sorting by Id and then by Type leaves children
                        // grouped by Type, with Id order inside each group; for example, Ids 7 and
                        // 3 of type 2 and Id 5 of type 1 become 5, 3, 7.
                        selectedTree.Children = new ObservableCollection<TreeExtended>(selectedTree.Children.OrderBy(x => x.Element.Id).OrderBy(x => x.Element.Type).ToList());
                        break;
                    case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByShortName:
                        SortTreeElementsType = SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByShortName;
                        // Type 1 children come first, then type 2, each ranked case-insensitively
                        // under the current culture; children of any other type are not carried
                        // into the rebuilt collection.
                        var treeChildsLocal = selectedTree.Children.Where(x => x.Element.Type == 1).OrderBy(x => x.Element.ShortName, StringComparer.CurrentCultureIgnoreCase).ToList();
                        var treeChildsDevice = selectedTree.Children.Where(x => x.Element.Type == 2).OrderBy(x => x.Element.ShortName, StringComparer.CurrentCultureIgnoreCase).ToList();
                        treeChildsLocal.AddRange(treeChildsDevice);
                        selectedTree.Children = new ObservableCollection<TreeExtended>(treeChildsLocal);
                        break;
                    case SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByName:
                        SortTreeElementsType = SORT_TREE_ELEMENTS_TYPE.SortTreeElementsByName;
                        // In name mode, only type 2 children are ranked by Name; type 1 children
                        // still rank by ShortName.
                        var treeChildsLocal2 = selectedTree.Children.Where(x => x.Element.Type == 1).OrderBy(x => x.Element.ShortName, StringComparer.CurrentCultureIgnoreCase).ToList();
                        var treeChildsDevice2 = selectedTree.Children.Where(x => x.Element.Type == 2).OrderBy(x => x.Element.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
                        treeChildsLocal2.AddRange(treeChildsDevice2);
                        selectedTree.Children = new ObservableCollection<TreeExtended>(treeChildsLocal2);
                        break;
                }

                if (sortRecursively)
                {
                    foreach (var item in selectedTree.Children)
                    {
                        ChangeTreeSortView(type, item, sortRecursively);
                    }
                }
            }
        }
        #endregion

        #region MVVM_OBSERVER

        public void InitObserver(MainWindowModel mainWindowModel)
        {
            // Registers this model with both shared observers and caches their present values, so
            // _treeSelected and _clientChanged are set before the first Update.
            _currentTreeSelected = mainWindowModel.GetObserverTreeSelected;
            _currentTreeSelected.Add(this);
            _treeSelected = _currentTreeSelected.GetTreeSelected;

            _currentClientChanged = mainWindowModel.GetObserverClientChanged;
            _currentClientChanged.Add(this);
            _clientChanged = _currentClientChanged.GetClientChanged;
        }
        public void Update(DataTypes.Enums.OBSERVER flag)
        {
            // Called with a flag naming the value that changed; the matching cached field is
            // re-read, and any other flag is ignored.
            switch (flag)
            {
                case DataTypes.Enums.OBSERVER.TreeSelected:
                    _treeSelected = _currentTreeSelected.GetTreeSelected;
                    break;
                case DataTypes.Enums.OBSERVER.ClientChanged:
                    _clientChanged = _currentClientChanged.GetClientChanged;
                    break;
            }
        }

        private void MergeDeviceModel_MoveDeviceChangedEvent(object sender, TreeElementArgs e)
        {
            // Handles a completed move. A new node for the moved element is attached under the
            // node whose Id equals its new ParentId, and labels are refreshed. The old node is
            // then removed, and only after that is the new node selected.
            // DeleteTreeFromObservableCollection acts on SelectedItem, so it must run while
            // SelectedItem is still the old node.
            TreeExtended treeExtendedAdded = new TreeExtended()
            {
                Element = e.Element,
                ViewedName = e.Element.Name,
                IsExpanded = true,
                IsSelected = true,
                Parent = SelectedItem,
                RefreshTreeFlag = true,
                GeometryIcon = TreeDatabaseManager.SelectTreeIcon(TREE_TYPES.Device),
            };

            // Parent was set to SelectedItem above, and AddElementToTree replaces it with the node
            // the element is attached to.
            AddElementToTree(_treeExtended, treeExtendedAdded);
            TreeElementsExtended = _treeExtended;

            ShowTreeView(CheckTreeView(lastSelectedTreeView.Value));
            DeleteTreeFromObservableCollection();
            SelectedItem = treeExtendedAdded;
        }

        public void FocusOnProperDevice(string deviceShortName)
        {
            // Expands the path to the node whose ShortName matches, selects it and restores the
            // default cursor. If nothing matches, the node from a previous search is used, or null
            // on first use, which makes the property access throw.
            TreeExtendedRecurension(TreeElementsExtended.FirstOrDefault(), deviceShortName);
            _treeExtendedDevice.IsExpanded = true;
            _treeExtendedDevice.IsSelected = true;
            SelectedItem = _treeExtendedDevice;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        public void TreeExtendedRecurension(TreeExtended treeExtended, string shortName)
        {
            // Post-order search: children are checked before their parent, and every match
            // overwrites _treeExtendedDevice, so with duplicate short names the last match visited
            // wins. Each match also expands its ancestor path.
            if (treeExtended.Children != null)
            {
                foreach (var item in treeExtended.Children)
                {
                    TreeExtendedRecurension(item, shortName);
                }
            }
            if (treeExtended.Element != null && treeExtended.Element.ShortName != null && treeExtended.Element.ShortName == shortName)
            {
                _treeExtendedDevice = treeExtended;
                ResolveTreePath(treeExtended);
            }
        }
        private void ResolveTreePath(TreeExtended treeExtended)
        {
            // Expands the given node and each ancestor up to, but not including, the node that has
            // no parent.
            if (treeExtended.Parent != null)
            {
                treeExtended.IsExpanded = true;
                ResolveTreePath(treeExtended.Parent);
            }
        }
        private void AddElementToTree(ObservableCollection<TreeExtended> element, TreeExtended tree)
        {
            // Searches recursively for every node whose Id equals the new node's ParentId and
            // appends the node there. A target that has no child collection gets one, along with
            // the ObjectFull icon and expansion. The search does not descend below a node that
            // matched.
            foreach (var item in element)
            {
                if (item.Element.Id == tree.Element.ParentId)
                {
                    if (item.Children == null)
                    {
                        item.Children = new ObservableCollection<TreeExtended>();
                        item.GeometryIcon = StyleResourceDictionary._styles["ObjectFull"] as Geometry;
                        item.IsExpanded = true;
                    }
                    tree.Parent = item;
                    item.Children.Add(tree);
                }
                else
                if (item.Children != null)
                {
                    AddElementToTree(item.Children, tree);
                }
            }
        }
        #endregion
    }
}
