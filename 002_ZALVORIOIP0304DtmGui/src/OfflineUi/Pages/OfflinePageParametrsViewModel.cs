/*
 * Builds the measuring-range page: floating-point text boxes for the lower and upper range values,
 * the damping value and the two-wire resistance, plus combo boxes for probe type and sensor
 * connection. CustomInitialize only updates the page summary state. Control values are read from
 * DataSource.DtmObjectModel when the page control loads and whenever an event batch carries an
 * OfflineDataUpdateMessage. Each public property retrieves its control by the same id string used
 * at creation.
 */
using MmSoftware.DtmManager.Gui.ViewModel;
using System.Windows.Controls;
using System.Windows;
using MmSoftware.DtmManager.DtmUiMessages;
using Fdt;
using Fdt.Dtm;
using MmSoftware.DtmManager.ParameterExposure;

namespace ZALVORIO.IP0304.Dtm.Gui.OfflineUi.Pages
{
    public class OfflinePageParametrsViewModel : PageViewModel
    {

        protected override void CustomInitialize()
        {
            this.RefreshPageSummaryState();
        }

        public override void PageControlLoaded()
        {
            base.PageControlLoaded();
            this.RefreshControlData(DataSource.DtmObjectModel);
        }

        protected override void CreateControlData()
        {
            // Every id passed here reappears in a GetControlById call below. A property whose
            // string differs from the one registered here would not look up the control created
            // here.
            this.ControlData.Add(new TextBoxControlViewModel("pv_lrv", TextBoxType.FloatingPoint));
            this.ControlData.Add(new TextBoxControlViewModel("pv_urv", TextBoxType.FloatingPoint));
            this.ControlData.Add(new TextBoxControlViewModel("pv_damping_value", TextBoxType.FloatingPoint));
            this.ControlData.Add(new ComboBoxControlViewModel("probe_type"));
            this.ControlData.Add(new ComboBoxControlViewModel("sensor_connection"));
            this.ControlData.Add(new TextBoxControlViewModel("two_wire_resistance", TextBoxType.FloatingPoint));
        }

        public TextBoxControlViewModel pv_lrv
        {
            get { return GetControlById<TextBoxControlViewModel>("pv_lrv"); }
        }
        public TextBoxControlViewModel pv_urv
        {
            get { return GetControlById<TextBoxControlViewModel>("pv_urv"); }
        }
        public TextBoxControlViewModel pv_damping_value
        {
            get { return GetControlById<TextBoxControlViewModel>("pv_damping_value"); }
        }
        public ComboBoxControlViewModel probe_type
        {
            get { return GetControlById<ComboBoxControlViewModel>("probe_type"); }
        }
        public ComboBoxControlViewModel sensor_connection
        {
            get { return GetControlById<ComboBoxControlViewModel>("sensor_connection"); }
        }
        public TextBoxControlViewModel two_wire_resistance
        {
            get { return GetControlById<TextBoxControlViewModel>("two_wire_resistance"); }
        }
        protected override void HandleDtmSpecificEvent(FdtList<DtmEventMessage> eventMessages)
        {
            // Base event handling runs before the page-specific check, so the base class sees
            // every message in the batch first.
            base.HandleDtmSpecificEvent(eventMessages);

            foreach (var customMessage in eventMessages)
            {
                // Any other message type is ignored. A batch holding several update messages
                // refreshes once per message.
                if (customMessage is OfflineDataUpdateMessage)
                {
                    RefreshControlData(DataSource.DtmObjectModel);
                }
            }
        }
    }
}
