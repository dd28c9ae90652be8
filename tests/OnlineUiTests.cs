/*
 * Exercises the online parameter UI function (id 6) on a connected test HART device, reaching its
 * view model by reflection. The Status page test changes device values and polls the page until it
 * follows them. After the page is unloaded, it checks that a device change no longer reaches the
 * page within a timeout. The Parametrs page test applies an edit and checks the bytes written to
 * the device.
 */
using System;
using System.Linq;
using System.Threading;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Frame;
using MmSoftware.DtmManager.Gui;
using ZALVORIO.IP0304.Dtm.Gui.OnlineUi;
using ZALVORIO.IP0304.Dtm.Gui.OnlineUi.Pages;
using Xunit;

namespace ZALVORIO.IP0304.Dtm.Tests
{
    public class OnlineUiTests
    {
        private readonly HartDevice _device = TestFrame.Device();
        private readonly UiFunctionBase _function;
        private readonly OnlineParameterUiViewModel _viewModel;

        public OnlineUiTests()
        {
            var frame = TestFrame.Frame(_device);
            DtmComponent dtm = frame.LoadDtm(typeof(DeviceModel).Assembly);
            // Connect is called before opening function 6, which StartTests shows disabled on a
            // fresh load.
            dtm.DeviceModel.CommunicationProvider.Connect();
            _function = frame.OpenUiFunction(dtm, typeof(OnlineParameterUiFunction).Assembly, 6);
            _viewModel = TestFrame.ViewModel<OnlineParameterUiViewModel>(_function);
            _viewModel.SelectedLanguage = _viewModel.LanguageSelections[0];
        }

        private T Page<T>(string id)
        {
            // Casting through object lets any T compile; a wrong T fails only at run time with
            // InvalidCastException.
            return (T)(object)_viewModel.PageSelectorViewModel.AllNodes.Single(n => n.Id == id).Page;
        }

        /// <summary>
        /// Polls every 50 ms until the condition holds or the time is used up, then checks once
        /// more; with 3000 ms that is at most 60 sleeps, and the result is the last check's.
        /// </summary>
        private static bool Eventually(Func<bool> condition, int milliseconds)
        {
            for (var waited = 0; waited < milliseconds && !condition(); waited += 50)
            {
                Thread.Sleep(50);
            }

            return condition();
        }

        [Fact]
        public void OpenOnlineFunctionShowsItsPageTree()
        {
            Assert.Equal(new[] { "Status", "Parameters", "Output signal" }, _viewModel.PageSelectorViewModel.Nodes.Select(n => n.Text));
            Assert.Equal(UiOperationMode.OnlineUi, _function.UiOperationMode);
        }

        [Fact]
        public void StatusPageReadsTheDeviceFlagsCyclicallyWhileShown()
        {
            _device.Data[48][8] = 0x02; // standardized status 0, bit 1: memory failure
            var status = Page<OnlinePageStatusViewModel>("Status");

            status.PageControlLoaded();
            Assert.True(status.status_0_memory_failure.IsChecked);
            Assert.False(status.status_0_simulation_active.IsChecked);
            Assert.False(status.maintenance_required.IsChecked);

            // The device changes after the page is loaded, so the flag can only follow through a
            // later cyclic read, for which 3 seconds are allowed.
            _device.Data[48][6] = 0x01;
            Assert.True(Eventually(() => status.maintenance_required.IsChecked, 3000));

            status.PageControlUnloaded();
            // The 3 second wait lets any read cycle still running end, so a device change
            // afterwards must not reach the unloaded page within 2500 ms and Eventually should
            // return false.
            Thread.Sleep(3000);
            _device.Data[48][6] = 0x00;
            Assert.False(Eventually(() => !status.maintenance_required.IsChecked, 2500));
        }

        [Fact]
        public void AppliedEditIsWrittenToTheDevice()
        {
            var parametrs = Page<OnlinePageParametrsViewModel>("Parametrs");
            parametrs.PageControlLoaded();

            // The edit goes in as text and reaches the device bytes at offset 11 of block 15 only
            // after Apply.
            parametrs.pv_damping_value.Text = "2.5";
            _function.Apply();

            Assert.Equal(new byte[] { 0x40, 0x20, 0, 0 }, _device.Data[15].Skip(11).Take(4));
            Assert.Equal("2.5", parametrs.pv_damping_value.Text);
        }
    }
}
