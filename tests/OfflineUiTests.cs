/*
 * Exercises the offline parameter UI function. For each test it builds a frame with one HART
 * device, loads the DTM and opens function 5. It then reaches that function's view model through
 * TestFrame.ViewModel and selects the first language. Tests drive page view models directly,
 * calling PageControlLoaded before reading control values. They check results against the DTM's
 * offline dataset or its function list.
 */
using System;
using System.Linq;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Frame;
using MmSoftware.DtmManager.Gui;
using MmSoftware.DtmManager.Parameter;
using ZALVORIO.IP0304.Dtm.Gui.OfflineUi;
using ZALVORIO.IP0304.Dtm.Gui.OfflineUi.Pages;
using Xunit;

namespace ZALVORIO.IP0304.Dtm.Tests
{
    public class OfflineUiTests
    {
        private readonly FrameApplication _frame;
        private readonly DtmComponent _dtm;
        private readonly UiFunctionBase _function;
        private readonly OfflineParameterUiViewModel _viewModel;

        /// <summary>
        /// xUnit builds a new instance for every test, so this setup runs once per test and no
        /// state carries over; RussianShowsRussianTexts relies on index 1 of LanguageSelections
        /// being Russian, so the list order matters.
        /// </summary>
        public OfflineUiTests()
        {
            _frame = TestFrame.Frame(TestFrame.Device());
            _dtm = _frame.LoadDtm(typeof(DeviceModel).Assembly);
            _function = _frame.OpenUiFunction(_dtm, typeof(OfflineParameterUiFunction).Assembly, 5);
            _viewModel = TestFrame.ViewModel<OfflineParameterUiViewModel>(_function);
            _viewModel.SelectedLanguage = _viewModel.LanguageSelections[0];
        }

        private OfflinePageParametrsViewModel ParametrsPage
        {
            // Single throws if no node or more than one node has this id, and the cast fails if
            // that node's page is another type; the id is spelled "Parametrs" while the node's
            // shown text is "Parameters".
            get { return (OfflinePageParametrsViewModel)_viewModel.PageSelectorViewModel.AllNodes.Single(n => n.Id == "Parametrs").Page; }
        }

        private object Offline(string id)
        {
            // Reads the value property from the offline dataset rather than from the page, so
            // assertions see what Apply committed, not just what a control shows.
            return _dtm.DeviceModel.OfflineDataset.ParameterAccess.GetParameter(id).GetProperty((ushort)ParameterPropertyIds.ValueId);
        }

        [Fact]
        public void OpenOfflineFunctionShowsThePageTreeWhileItIsDisabled()
        {
            var nodes = _viewModel.PageSelectorViewModel.Nodes;
            Assert.Equal(new[] { "Information", "Configuration" }, nodes.Select(n => n.Text));
            Assert.Equal(new[] { "Parameters", "Output signal" }, nodes[1].Children.Select(n => n.Text));
            Assert.Equal(UiOperationMode.OfflineUi, _function.UiOperationMode);
            // Function item 0 (id 5) is disabled while its UI is open and enabled again after
            // CloseUiFunction.
            Assert.False(_dtm.DeviceModel.FunctionInfo.FunctionItems[0].IsEnabled);

            _frame.CloseUiFunction(_dtm, _function);

            Assert.True(_dtm.DeviceModel.FunctionInfo.FunctionItems[0].IsEnabled);
        }

        [Fact]
        public void RussianShowsRussianTexts()
        {
            _viewModel.SelectedLanguage = _viewModel.LanguageSelections[1];
            // The page is loaded after the language change, so its label is expected in Russian.
            ParametrsPage.PageControlLoaded();

            Assert.Equal("Информация", _viewModel.PageSelectorViewModel.Nodes[0].Text);
            Assert.Equal("Нижний предел диапазона", ParametrsPage.pv_lrv.Label);
        }

        [Fact]
        public void PageShowsTheOfflineDatasetAndAppliedEditsRunItsRules()
        {
            ParametrsPage.PageControlLoaded();
            Assert.Equal("-200", ParametrsPage.pv_lrv.Text);
            Assert.Equal(12, ParametrsPage.probe_type.SelectedValue);
            // Key 12 is the selected sensor type by default; -119 is the entry whose text is "TC
            // type K".
            Assert.Equal("TC type K", ParametrsPage.probe_type.Entries.Single(e => e.Key == -119).Value);

            ParametrsPage.probe_type.SelectedValue = -119;
            // Apply commits the edit to the offline dataset, whose rules then set pv_usl to 1300;
            // the page, without being loaded again, shows the new lower range value -50.
            _function.Apply();

            Assert.Equal(-119, Offline("probe_type"));
            Assert.Equal(1300f, Offline("pv_usl"));
            Assert.Equal("-50", ParametrsPage.pv_lrv.Text);
        }

        [Fact]
        public void UploadRefreshesTheShownPage()
        {
            ParametrsPage.PageControlLoaded();
            // Upload needs a connection; afterwards the page that was already loaded shows the
            // uploaded damping value.
            _dtm.DeviceModel.CommunicationProvider.Connect();

            _dtm.DeviceModel.OnlineOperations.Upload();

            Assert.Equal("0", ParametrsPage.pv_damping_value.Text);
        }

        [Fact]
        public void UnknownFunctionHasNoMessageHandler()
        {
            // Id 7 is not among the offered function ids 5 and 6, so opening it throws
            // ApplicationException.
            Assert.Throws<ApplicationException>(() => _dtm.DeviceModel.UserInterfaceAdapter.OpenUiFunction(7, events => { }));
        }
    }
}
