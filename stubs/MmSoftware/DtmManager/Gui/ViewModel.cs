// Stand-in for the DTM framework's GUI view models (MmSoftware.DtmManager.Gui.ViewModel): the UI
// function's view model, its page tree, pages and parameter controls, talking to the DTM through the
// UI function's link. Written from the GUI's calls; plain .NET, no WPF.
namespace MmSoftware.DtmManager.Gui.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Fdt;
    using Fdt.Dtm;
    using Fdt.Dtm.CommonComponent;
    using Fdt.Dtm.CommonComponent.Contract;
    using Fdt.Dtm.UserInterface.Message;
    using MmSoftware.DtmManager.Globalization;
    using MmSoftware.DtmManager.ParameterExposure;

    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public enum CancellableUiRequest
    {
        None,
        Cyclic
    }

    public class LanguageSelection
    {
        public LanguageSelection(CultureInfo culture)
        {
            Culture = culture;
        }

        public CultureInfo Culture { get; private set; }
    }

    /// <summary>The view model of a UI function: page tree, texts in the chosen language, link to the DTM.</summary>
    public abstract class DtmUiViewModel : ViewModelBase, IDisposable
    {
        private readonly ResourceProvider _resources = new ResourceProvider();
        private UserInterfaceFunctionComponent _component;

        protected DtmUiViewModel(IUiFunctionState uiFunctionState, OperationMode operationMode)
        {
            UiFunctionState = uiFunctionState;
            OperationMode = operationMode;
            PageSelector = new PageSelectorViewModel();
        }

        public IUiFunctionState UiFunctionState { get; private set; }

        public OperationMode OperationMode { get; private set; }

        public PageSelectorViewModel PageSelector { get; private set; }

        public Fdt.Dtm.Ui.DataSource FdtDataSource { get; private set; }

        public CultureInfo CurrentCulture
        {
            get { return _resources.CurrentCulture; }
        }

        /// <summary>Where pages load their values from when they are shown.</summary>
        internal DataSource DefaultDataSource
        {
            get { return FdtDataSource == Fdt.Dtm.Ui.DataSource.OnlineGui ? DataSource.CacheOrDevice : DataSource.DtmObjectModel; }
        }

        internal IEnumerable<PageViewModel> Pages
        {
            get { return PageSelector.AllNodes.Select(node => node.Page).Where(page => page != null); }
        }

        protected abstract void CreatePageViewModels();

        protected abstract void CreateResourceTranslators();

        protected abstract void InitializeFdtDataSource();

        protected virtual void CustomInitialize()
        {
        }

        public void Initialize(UserInterfaceFunctionComponent component)
        {
            _component = component;
            _component.DtmEventReceived += HandleDtmEvent;
            CreateResourceTranslators();
            InitializeFdtDataSource();
            CreatePageViewModels();
            CustomInitialize();
        }

        /// <summary>A token of the GUI's own texts.</summary>
        public TextToken GuiT(string key)
        {
            return TextToken.T(key);
        }

        public string Translate(TextToken token)
        {
            return _resources.TranslateToken(token);
        }

        protected void AddResourceTranslator(IResourceTranslator translator)
        {
            _resources.AddResourceTranslator(translator);
        }

        protected void SetFdtDataSource(Fdt.Dtm.Ui.DataSource dataSource)
        {
            FdtDataSource = dataSource;
        }

        protected void SetCulture(CultureInfo culture)
        {
            _resources.CurrentCulture = culture;
            OnPropertyChanged("CurrentCulture");
            foreach (PageSelectorItemViewModel node in PageSelector.AllNodes)
            {
                node.OnTextChanged();
            }
        }

        /// <summary>Writes the edited values of every page to the DTM, shows what it answers and reloads the shown pages.</summary>
        public void HandleApply()
        {
            var edited = Pages.SelectMany(page => page.ControlData.OfType<ParameterControlViewModel>()).Where(control => control.IsModified).ToList();
            if (edited.Count == 0)
            {
                return;
            }

            var values = new Dictionary<string, object>();
            edited.ForEach(control => values[control.Id] = control.EditedValue);
            DtmResponseMessage response = Request(new WriteParametersRequest(values, CurrentCulture));
            foreach (PageViewModel page in Pages)
            {
                page.DefaultMessageHandler(new[] { response });
                if (page.IsLoaded)
                {
                    page.Reload();
                }
            }
        }

        public void HandleClose()
        {
        }

        public void HandleHelp()
        {
        }

        public void HandleCustomAction(int actionId)
        {
        }

        /// <summary>Unloads the shown pages, which stops what they do cyclically.</summary>
        public void PerformCloseOperation(ProgressCallback progress)
        {
            foreach (PageViewModel page in Pages.Where(page => page.IsLoaded))
            {
                page.PageControlUnloaded();
            }
        }

        public void Dispose()
        {
            if (_component != null)
            {
                _component.DtmEventReceived -= HandleDtmEvent;
            }
        }

        internal DtmResponseMessage Request(DtmRequestMessage request)
        {
            return _component.SendRequest(request);
        }

        private void HandleDtmEvent(FdtList<DtmEventMessage> eventMessages)
        {
            foreach (PageViewModel page in Pages)
            {
                page.HandleDtmSpecificEvent(eventMessages);
            }
        }
    }

    /// <summary>The page tree.</summary>
    public class PageSelectorViewModel : ViewModelBase
    {
        public PageSelectorViewModel()
        {
            Nodes = new ObservableCollection<PageSelectorItemViewModel>();
        }

        public ObservableCollection<PageSelectorItemViewModel> Nodes { get; private set; }

        public IEnumerable<PageSelectorItemViewModel> AllNodes
        {
            get { return Nodes.SelectMany(node => node.WithDescendants()); }
        }

        public PageSelectorItemViewModel SelectedNode
        {
            get { return AllNodes.FirstOrDefault(node => node.IsSelected); }
        }

        /// <summary>Adds a node at the top (parentId null) or under the node with that id.</summary>
        public void AddNode(PageSelectorItemViewModel node, string parentId)
        {
            (parentId == null ? Nodes : AllNodes.Single(n => n.Id == parentId).Children).Add(node);
        }

        internal void OnSelectionChanged()
        {
            OnPropertyChanged("SelectedNode");
        }
    }

    /// <summary>A node of the page tree: its text, and the page it shows.</summary>
    public class PageSelectorItemViewModel : ViewModelBase
    {
        private readonly TextToken _text;
        private readonly DtmUiViewModel _owner;
        private bool _isSelected;
        private bool _isExpanded;

        public PageSelectorItemViewModel(TextToken text, string id, DtmUiViewModel owner)
        {
            _text = text;
            _owner = owner;
            Id = id;
            Children = new ObservableCollection<PageSelectorItemViewModel>();
        }

        public PageSelectorItemViewModel(TextToken text, string id, Type pageType, PageViewModel page, DtmUiViewModel owner)
            : this(text, id, owner)
        {
            PageType = pageType;
            Page = page;
            page.Attach(owner);
        }

        public string Id { get; private set; }

        public string Text
        {
            get { return _owner.Translate(_text); }
        }

        public Type PageType { get; private set; }

        public PageViewModel Page { get; private set; }

        public ObservableCollection<PageSelectorItemViewModel> Children { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (SetProperty(ref _isSelected, value))
                {
                    _owner.PageSelector.OnSelectionChanged();
                }
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        internal IEnumerable<PageSelectorItemViewModel> WithDescendants()
        {
            return new[] { this }.Concat(Children.SelectMany(child => child.WithDescendants()));
        }

        internal void OnTextChanged()
        {
            OnPropertyChanged("Text");
        }
    }

    /// <summary>A page: its controls, loaded from and written to the DTM through its view model.</summary>
    public abstract class PageViewModel : ViewModelBase
    {
        protected PageViewModel()
        {
            ControlData = new ObservableCollection<ControlViewModel>();
        }

        public ObservableCollection<ControlViewModel> ControlData { get; private set; }

        public bool IsLoaded { get; private set; }

        /// <summary>A control of the page shows an invalid value.</summary>
        public bool HasInvalidValues { get; private set; }

        protected DtmUiViewModel Owner { get; private set; }

        internal void Attach(DtmUiViewModel owner)
        {
            Owner = owner;
            ControlData.Clear();
            CreateControlData();
            CustomInitialize();
        }

        protected abstract void CreateControlData();

        protected virtual void CustomInitialize()
        {
        }

        /// <summary>The page is shown: its controls load from the view model's data source.</summary>
        public virtual void PageControlLoaded()
        {
            IsLoaded = true;
            Reload();
        }

        public virtual void PageControlUnloaded()
        {
            IsLoaded = false;
        }

        internal void Reload()
        {
            RefreshControlData(Owner.DefaultDataSource);
        }

        protected void RefreshPageSummaryState()
        {
            HasInvalidValues = ControlData.OfType<ParameterControlViewModel>().Any(control => !control.IsValid);
            OnPropertyChanged("HasInvalidValues");
        }

        protected void RefreshControlData(DataSource dataSource)
        {
            RefreshControlData(dataSource, CancellableUiRequest.None, control => control is ParameterControlViewModel, DefaultMessageHandler);
        }

        /// <summary>Asks the DTM for the parameters of the controls that pass the filter; the handler gets the answer.</summary>
        protected void RefreshControlData(DataSource dataSource, CancellableUiRequest request, Func<ControlViewModel, bool> filter, Action<IEnumerable<DtmResponseMessage>> handler)
        {
            List<string> ids = ControlData.Where(filter).OfType<ParameterControlViewModel>().Select(control => control.Id).ToList();
            handler(new[] { Owner.Request(new ReadParametersRequest(ids, dataSource, Owner.CurrentCulture)) });
        }

        /// <summary>Shows the answer's parameters in the controls of the same id.</summary>
        protected internal void DefaultMessageHandler(IEnumerable<DtmResponseMessage> responseMessages)
        {
            foreach (var response in responseMessages.OfType<ParametersResponse>())
            {
                foreach (ParameterValueInfo info in response.Parameters)
                {
                    var control = GetControlById<ParameterControlViewModel>(info.Id);
                    if (control != null)
                    {
                        control.Update(info);
                    }
                }
            }

            RefreshPageSummaryState();
        }

        protected T GetControlById<T>(string id)
            where T : ControlViewModel
        {
            return ControlData.OfType<T>().FirstOrDefault(control => control.Id == id);
        }

        protected internal virtual void HandleDtmSpecificEvent(FdtList<DtmEventMessage> eventMessages)
        {
        }
    }

    public abstract class ControlViewModel : ViewModelBase
    {
        protected ControlViewModel(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }

    /// <summary>A control that shows and edits one parameter.</summary>
    public abstract class ParameterControlViewModel : ControlViewModel
    {
        private string _label;
        private string _unit;
        private bool _isValid = true;
        private bool _isReadOnly;
        private bool _isModified;

        protected ParameterControlViewModel(string id) : base(id)
        {
        }

        public string Label
        {
            get { return _label; }
            private set { SetProperty(ref _label, value); }
        }

        public string Unit
        {
            get { return _unit; }
            private set { SetProperty(ref _unit, value); }
        }

        public bool IsValid
        {
            get { return _isValid; }
            private set { SetProperty(ref _isValid, value); }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            private set { SetProperty(ref _isReadOnly, value); }
        }

        /// <summary>The parameter changes by itself; pages read it cyclically.</summary>
        public bool Refreshing { get; private set; }

        /// <summary>The user edited the value; apply writes it.</summary>
        public bool IsModified
        {
            get { return _isModified; }
            protected set { SetProperty(ref _isModified, value); }
        }

        internal abstract object EditedValue { get; }

        internal void Update(ParameterValueInfo info)
        {
            Label = info.Label;
            Unit = info.Unit;
            IsValid = info.IsValid;
            IsReadOnly = !info.IsEditable;
            Refreshing = info.IsRefreshing;
            ShowValue(info);
            IsModified = false;
        }

        protected abstract void ShowValue(ParameterValueInfo info);
    }

    public enum TextBoxType
    {
        Ascii,
        Numeric,
        FloatingPoint,
        Double
    }

    public class TextBoxControlViewModel : ParameterControlViewModel
    {
        private string _text;

        public TextBoxControlViewModel(string id, TextBoxType textBoxType) : base(id)
        {
            TextBoxType = textBoxType;
        }

        public TextBoxType TextBoxType { get; private set; }

        public string Text
        {
            get { return _text; }
            set
            {
                SetProperty(ref _text, value);
                IsModified = true;
            }
        }

        internal override object EditedValue
        {
            get { return Text; }
        }

        protected override void ShowValue(ParameterValueInfo info)
        {
            Text = Convert.ToString(info.Value, CultureInfo.InvariantCulture);
        }
    }

    public class ComboBoxControlViewModel : ParameterControlViewModel
    {
        private IList<KeyValuePair<int, string>> _entries;
        private int _selectedValue;

        public ComboBoxControlViewModel(string id) : base(id)
        {
        }

        /// <summary>Value and caption of each entry.</summary>
        public IList<KeyValuePair<int, string>> Entries
        {
            get { return _entries; }
            private set { SetProperty(ref _entries, value); }
        }

        public int SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                SetProperty(ref _selectedValue, value);
                IsModified = true;
            }
        }

        internal override object EditedValue
        {
            get { return SelectedValue; }
        }

        protected override void ShowValue(ParameterValueInfo info)
        {
            Entries = info.Entries;
            SelectedValue = Convert.ToInt32(info.Value, CultureInfo.InvariantCulture);
        }
    }

    public class CheckBoxControlViewModel : ParameterControlViewModel
    {
        private bool _isChecked;

        public CheckBoxControlViewModel(string id) : base(id)
        {
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                SetProperty(ref _isChecked, value);
                IsModified = true;
            }
        }

        internal override object EditedValue
        {
            get { return IsChecked; }
        }

        protected override void ShowValue(ParameterValueInfo info)
        {
            IsChecked = Convert.ToBoolean(info.Value, CultureInfo.InvariantCulture);
        }
    }
}
