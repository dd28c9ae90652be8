/*
 * Defines the printable parameter reports. InitializeReportInfo registers two executable reports,
 * one over the offline dataset and one over the online dataset, through CreateExecuteReport. That
 * method titles each report by its linked UI function id, attaches a working copy of the parameter
 * model, adds the page layout from CreateUiLayout and three columns. CreateUiLayout keys on the
 * report id, so ids 1 and 2 must stay tied to offline and online. Report generation goes to the
 * base class, and property mapping uses a default mapper.
 */
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Reporting;
using System;
using System.Collections.Generic;

using MmSoftware.DtmManager;
using MmSoftware.DtmManager.FdtIntegration;
using MmSoftware.DtmManager.Parameter;
using MmSoftware.DtmManager.ParameterExposure.Reporting;

namespace ZALVORIO.IP0304.Dtm.ParameterExposure
{
    public class Reporting : ReportingBase
    {
        /// <summary>
        /// The execution type passed to ReportingBase makes report operations run synchronously.
        /// </summary>
        public Reporting(DeviceModelBase deviceModel) : 
            base(deviceModel, DtmOperationExecutionType.Synchronous)
        {
        }

        /// <summary>
        /// Report ids are assigned in order starting at 1, so the offline report gets 1 and the
        /// online report gets 2, the exact values CreateUiLayout tests. Adding a report before
        /// these, or reordering them, would give the wrong layout or none.
        /// </summary>
        protected override void InitializeReportInfo()
        {
            int reportId;
            int linkedFunctionId;

            // Offline parameters
            reportId = 1;
            linkedFunctionId = Shared.Constants.OfflineParameterUiFunctionId;
            // The offline report is flagged as holding no online data.
            CreateExecuteReport(DeviceModel.OfflineDataset, linkedFunctionId, false, reportId);

            // Online parameters
            reportId++;
            linkedFunctionId = Shared.Constants.OnlineParameterUiFunctionId;
            // The same function id sets both the report link and, inside CreateExecuteReport, the
            // title. The online report is flagged as holding online data.
            CreateExecuteReport(DeviceModel.OnlineDataset, linkedFunctionId, true, reportId);
        }

        /// <summary>
        /// Builds one executable report and registers it. The title and description depend only on
        /// whether linkedFunctionId equals the online UI function id. The online id gives "Online
        /// parameters"; any other id, including the offline one, gives "Offline parameters".
        /// </summary>
        private void CreateExecuteReport(ParameterModelCore parameterModel, int linkedFunctionId, bool containsOnlineData, int reportId)
        {
            // Create a standard report for specific parameterModel
            string title = (linkedFunctionId == Shared.Constants.OnlineParameterUiFunctionId) ? "Online parameters" : "Offline parameters";
            string description = (linkedFunctionId == Shared.Constants.OnlineParameterUiFunctionId) ? "Online parameters report" : "Offline parameters report";

            // The report gets the object returned by CreateWorkingCopy on the parameter model, not
            // the model itself.
            ExecutableReportInfo standardReport = new ExecutableReportInfo(reportId, C(title), containsOnlineData, parameterModel.CreateWorkingCopy());
            standardReport.LinkedFunctionId = linkedFunctionId;
            standardReport.DescriptionToken = C(description);

            // Create the UI layout for the report
            IEnumerable<PageParametersGroupInfo> layouts = CreateUiLayout(reportId);
            // CreateUiLayout returns null for any report id other than 1 or 2. Such a report gets
            // no page groups but is still given its columns and registered.
            if (layouts != null)
            {
                foreach (PageParametersGroupInfo layout in layouts)
                {
                    standardReport.AddPageParametersGroupInfo(layout);
                }
            }

            // Create columns
            standardReport.AddColumn((ushort)ParameterPropertyIds.LabelId, T("Parameter"));
            standardReport.AddColumn((ushort)ParameterPropertyIds.ValueId, T("Value"));
            // The Unit heading is paired with the caption property; there is no separate unit
            // property column.
            standardReport.AddColumn((ushort)ParameterPropertyIds.CaptionId, T("Unit"));

            // Registration happens only after the layout and columns are attached.
            AddExecutableReport(null, standardReport);
        }

        /// <summary>
        /// For report id 1 or 2, returns a one-element list holding a top-level page group whose
        /// child groups list parameter ids in display order; any other id gives null. The ids are
        /// plain strings, so a renamed parameter is not caught at compile time.
        /// </summary>
        private IEnumerable<PageParametersGroupInfo> CreateUiLayout(int reportId)
        {
            List<PageParametersGroupInfo> result = new List<PageParametersGroupInfo>();

            // Offline parameters page layouts
            if (reportId == 1)
            {
                // Offline group
                PageParametersGroupInfo groupOffline = new PageParametersGroupInfo(T("Offline"));

                // Info group
                PageParametersGroupInfo groupInfo = new PageParametersGroupInfo(T("Information"));
                // Six information ids. Unlike the online page, there is no device_identification
                // or revision entry.
                groupInfo.AddParameterId("tag");
                groupInfo.AddParameterId("descriptor");
                groupInfo.AddParameterId("date");
                groupInfo.AddParameterId("message");
                groupInfo.AddParameterId("long_tag");
                groupInfo.AddParameterId("final_assembly_number");

                // Parametrs group
                PageParametersGroupInfo groupParametrs = new PageParametersGroupInfo(T("Parametrs"));
                // Six ids. The online page adds pv_units, transfer_function, pv_lsl, pv_usl and
                // pv_minimum_span to these.
                groupParametrs.AddParameterId("pv_lrv");
                groupParametrs.AddParameterId("pv_urv");
                groupParametrs.AddParameterId("pv_damping_value");
                groupParametrs.AddParameterId("probe_type");
                groupParametrs.AddParameterId("sensor_connection");
                groupParametrs.AddParameterId("two_wire_resistance");

                // OutputSignal group
                PageParametersGroupInfo groupOutput = new PageParametersGroupInfo(T("OutputSignal"));
                // The same four output ids as the online page.
                groupOutput.AddParameterId("iout_type");
                groupOutput.AddParameterId("loop_alarm_code");
                groupOutput.AddParameterId("iout_alarm_low_value");
                groupOutput.AddParameterId("iout_alarm_high_value");

                // Append groups
                groupOffline.AddChildPageParametersGroupInfo(groupInfo);
                groupOffline.AddChildPageParametersGroupInfo(groupParametrs);
                groupOffline.AddChildPageParametersGroupInfo(groupOutput);

                result.Add(groupOffline);

                return result;
            }

            // Online parameters UI layout
            if (reportId == 2)
            {
                // Online group
                PageParametersGroupInfo groupOnline = new PageParametersGroupInfo(T("Online"));

                // Info group
                PageParametersGroupInfo groupInfo = new PageParametersGroupInfo(T("Information"));
                // Ten information ids: the six offline ones plus device_identification and three
                // revision ids.
                groupInfo.AddParameterId("tag");
                groupInfo.AddParameterId("descriptor");
                groupInfo.AddParameterId("device_identification");
                groupInfo.AddParameterId("date");
                groupInfo.AddParameterId("message");
                groupInfo.AddParameterId("long_tag");
                groupInfo.AddParameterId("transmitter_revision");
                groupInfo.AddParameterId("hardware_revision");
                groupInfo.AddParameterId("software_revision");
                groupInfo.AddParameterId("final_assembly_number");

                // Status group
                PageParametersGroupInfo groupStatus = new PageParametersGroupInfo(T("Status"));
                // Seventeen status ids; they appear only in the online report.
                groupStatus.AddParameterId("maintenance_required");
                groupStatus.AddParameterId("device_variable_alert");
                groupStatus.AddParameterId("critical_power_failure");
                groupStatus.AddParameterId("status_0_simulation_active");
                groupStatus.AddParameterId("status_0_memory_failure");
                groupStatus.AddParameterId("status_0_memory_error");
                groupStatus.AddParameterId("status_0_watchdog_reset");
                groupStatus.AddParameterId("status_0_voltage_out_of_range");
                groupStatus.AddParameterId("status_0_env_out_of_range");
                groupStatus.AddParameterId("status_0_electronic_failure");
                groupStatus.AddParameterId("status_snr_adc_failure");
                groupStatus.AddParameterId("status_snr_not_ready");
                groupStatus.AddParameterId("status_snr_k1_k2_open");
                groupStatus.AddParameterId("status_snr_k1_k3_open");
                groupStatus.AddParameterId("status_snr_k3_k4_open");
                groupStatus.AddParameterId("status_snr_overrange");
                groupStatus.AddParameterId("status_snr_button_trim");

                // Measure group
                PageParametersGroupInfo groupMeasure = new PageParametersGroupInfo(T("Measure"));
                // The measured values appear only in the online report.
                groupMeasure.AddParameterId("loopCurrent");
                groupMeasure.AddParameterId("pv");
                groupMeasure.AddParameterId("pv_percent_range");

                // Parametrs group
                PageParametersGroupInfo groupParametrs = new PageParametersGroupInfo(T("Parametrs"));
                groupParametrs.AddParameterId("pv_units");
                groupParametrs.AddParameterId("pv_lrv");
                groupParametrs.AddParameterId("pv_urv");
                groupParametrs.AddParameterId("pv_damping_value");
                groupParametrs.AddParameterId("transfer_function");
                groupParametrs.AddParameterId("pv_lsl");
                groupParametrs.AddParameterId("pv_usl");
                groupParametrs.AddParameterId("pv_minimum_span");
                groupParametrs.AddParameterId("probe_type");
                groupParametrs.AddParameterId("sensor_connection");
                groupParametrs.AddParameterId("two_wire_resistance");

                // OutputSignal group
                PageParametersGroupInfo groupOutput = new PageParametersGroupInfo(T("OutputSignal"));
                groupOutput.AddParameterId("iout_type");
                groupOutput.AddParameterId("loop_alarm_code");
                groupOutput.AddParameterId("iout_alarm_low_value");
                groupOutput.AddParameterId("iout_alarm_high_value");

                // Append groups
                groupOnline.AddChildPageParametersGroupInfo(groupInfo);
                groupOnline.AddChildPageParametersGroupInfo(groupStatus);
                groupOnline.AddChildPageParametersGroupInfo(groupMeasure);
                groupOnline.AddChildPageParametersGroupInfo(groupParametrs);
                groupOnline.AddChildPageParametersGroupInfo(groupOutput);

                result.Add(groupOnline);

                return result;
            }

            // Standard parameters groups cannot be printed or layout is not specified.
            return null;
        }

        /// <summary>
        /// The mapper is built from the device model's resource provider and its current culture at
        /// the time this method is called.
        /// </summary>
        protected override IParameterPropertyMapper CreateParameterPropertyMapper()
        {
            return new DefaultParameterPropertyMapper(DeviceModel.ResourceProvider, DeviceModel.CurrentCulture);
        }

        /// <summary>
        /// Generation is left to ReportingBase; reportId selects one of the reports registered in
        /// InitializeReportInfo.
        /// </summary>
        protected override void GenerateReport(ManualDtmOperation<string> operation, int reportId, Uri directoryPath, DtmOperationCancellationToken cancel, Fdt.ProgressCallback progress, object asyncState)
        {
            base.GenerateReport(operation, reportId, directoryPath, cancel, progress, asyncState);
        }
    }
}
