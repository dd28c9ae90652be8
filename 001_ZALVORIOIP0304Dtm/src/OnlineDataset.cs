/*
 * Builds the online parameter set for a transmitter that measures temperature, resistance or
 * millivolts, covering identification strings, revisions, status flags, sensor setup, range, loop
 * output and alarm settings. SetupParameters is meant to be called once after construction: it
 * registers every parameter with its default, then adds reference rules that tie the parameters
 * together by name, and ends by applying the defaults. The rule callbacks link probe_type to the
 * unit, the sensor limits and the minimum span, link the unit to the captions of range and limit
 * values, and link the sensor limits to the bounds and values of pv_lrv and pv_urv. Each callback
 * reads the changed source from PropertyChangedInfo and writes one property of the target
 * parameter.
 */
using System;
using System.Collections.Generic;
using MmSoftware.DtmManager.Parameter;
using MmSoftware.DtmManager.Parameter.Rules;
using MmSoftware.DtmManager.Parameter.Types;
using MmSoftware.DtmManager.Globalization;
using MmSoftware.DtmManager.StandardParameters;

namespace ZALVORIO.IP0304.Dtm {
    /// <summary>
    /// Online dataset for ZALVORIO.IP0304.Dtm.Dtm DTM.
    /// </summary>
    internal class OnlineDataset : OnlineParameterModel
    {
        /// <summary>
        /// Sensor codes stored as entry values of probe_type and cast back by the rule callbacks.
        /// Thermocouple and millivolt codes are negative while resistance codes are positive, and
        /// all of them lie between -127 and 105, so the (short) casts in the probe list keep every
        /// value intact.
        /// </summary>
        public enum enumSensorTypes { ohms = 1, RTD_PT_50_385 = 11, RTD_PT_100_385 = 12, RTD_PT_50_392 = 31, RTD_PT_100_392 = 32, RTD_CU_50_426 = 91, RTD_CU_100_426 = 92, RTD_CU_50_428 = 104, RTD_CU_100_428 = 105, MULTIVOLTS = -127, TC_TYPE_B = -125, TC_TYPE_J = -120, TC_TYPE_K = -119, TC_TYPE_N = -118, TC_TYPE_S = -116, TC_TYPE_L = -114 }

        /// <summary>
        /// Device model handed in by the constructor and kept for the lifetime of this dataset.
        /// </summary>
        private readonly DeviceModel _deviceModel;
		
		/// <summary>Creates a new instance of <see cref="OnlineDataset"/>.</summary>
        public OnlineDataset(DeviceModel deviceModel)
		{
            _deviceModel = deviceModel;
		}

		/// <summary>
		/// Creates the online parameter structure.
		/// </summary>
		public void SetupParameters()
		{
      // The tag is limited to 0 to 8 characters by the two properties set next; the defaults of
      // the other string parameters are sized to fit their own limits.
      StringOnlineParameter tag = AddStringParameter("tag", T("tag"), "*ZALVORIO*", C(string.Empty), true, true, true, true);
      tag.MinimumLength = 0;
      tag.MaximumLength = 8;

      // The maximum length is set on the returned parameter in the same statement, so no local
      // variable is needed; no minimum length is set here, unlike tag and descriptor.
      AddStringParameter("long_tag", T("long_tag"), "ZALVORIO/IP 0304/M1-H", C(string.Empty), true, true, true, true).MaximumLength = 32;
      
      // The default is padded with four trailing spaces to exactly 16 characters, which equals the
      // maximum length set below.
      StringOnlineParameter descriptor = AddStringParameter("descriptor", T("descriptor"), "IP 0304/M1-H    ", C(string.Empty), true, true, true, true);
      descriptor.MinimumLength = 0;
      descriptor.MaximumLength = 16;

      // The default is a fixed calendar date built in code rather than the current time, so every
      // new dataset starts with the same value.
      AddDateTimeParameter("date", T("date"), new DateTime(2016, 8, 31), C(string.Empty), true, true, true, true);      
      // The default message is exactly 32 characters long, so it already fills the maximum length
      // set on it.
      AddStringParameter("message", T("message"), "DESIGNED TO CONTROL THE SYSTEMS!", C(string.Empty), true, true, true, true).MaximumLength = 32;

      
      // Values reported by the device. Their flag pattern (false, true, false, true) differs from
      // the user-settable strings above in the first and third positions, and the status, sensor
      // limit and live output parameters below share it.
      AddByteParameter("transmitter_revision", T("transmitter_revision"), 0, C(string.Empty), false, true, false, true);
      AddByteParameter("hardware_revision", T("hardware_revision"), 0, C(string.Empty), false, true, false, true);
      AddByteParameter("software_revision", T("software_revision"), 0, C(string.Empty), false, true, false, true);
      AddUIntParameter("device_identification", T("device_identification"), 0, C(string.Empty), false, true, false, true);
      // The final assembly number is user-settable like the strings above, but only values from 0
      // to 20 are accepted.
      UIntOnlineParameter finalAssemblyNumber = AddUIntParameter("final_assembly_number", T("final_assembly_number"), 0, C(string.Empty), true, true, true, true);
      finalAssemblyNumber.MaximumValue = 20;
      finalAssemblyNumber.MinimumValue = 0;
      // Boolean parameters take a fifth flag argument, and every call in this method passes true
      // for it, as do the three live output floats further down.
      AddBoolParameter("maintenance_required", T("maintenance_required"), false, C(string.Empty), false, true, false, true, true);
      AddBoolParameter("device_variable_alert", T("device_variable_alert"), false, C(string.Empty), false, true, false, true, true);
      AddBoolParameter("critical_power_failure", T("critical_power_failure"), false, C(string.Empty), false, true, false, true, true);

      // STATUS 0
      AddBoolParameter("status_0_simulation_active", T("status_0_simulation_active"), false, C(string.Empty), false, true, false, true, true);      
      // The status flags all start false. Each one is a separate parameter rather than a bit in a
      // shared status byte.
      AddBoolParameter("status_0_memory_failure", T("status_0_memory_failure"), false, C(string.Empty), false, true, false, true, true);
      AddBoolParameter("status_0_memory_error", T("status_0_memory_error"), false, C(string.Empty), false, true, false, true, true);
      AddBoolParameter("status_0_watchdog_reset", T("status_0_watchdog_reset"), false, C(string.Empty), false, true, false, true, true);
      AddBoolParameter("status_0_voltage_out_of_range", T("status_0_voltage_out_of_range"), false, C(string.Empty), false, true, false, true, true);
      AddBoolParameter("status_0_env_out_of_range", T("status_0_env_out_of_range"), false, C(string.Empty), false, true, false, true, true);
      AddBoolParameter("status_0_electronic_failure", T("status_0_electronic_failure"), false, C(string.Empty), false, true, false, true, true);    

      // SENSOR FAULT      
      AddBoolParameter("status_snr_adc_failure", T("status_snr_adc_failure"), false, C(string.Empty), false, true, false, true, true);
      // Sensor fault flags. Each pair of open-circuit flags names two terminal connections, one
      // parameter per pair.
      AddBoolParameter("status_snr_not_ready", T("status_snr_not_ready"), false, C(string.Empty), false, true, false, true, true);      
      AddBoolParameter("status_snr_k1_k2_open", T("status_snr_k1_k2_open"), false, C(string.Empty), false, true, false, true, true);
      AddBoolParameter("status_snr_k1_k3_open", T("status_snr_k1_k3_open"), false, C(string.Empty), false, true, false, true, true);
      AddBoolParameter("status_snr_k3_k4_open", T("status_snr_k3_k4_open"), false, C(string.Empty), false, true, false, true, true);

      // The overrange and button-trim flags belong to the same sensor-fault group, with the same
      // defaults and flags.
      AddBoolParameter("status_snr_overrange", T("status_snr_overrange"), false, C(string.Empty), false, true, false, true, true);
      AddBoolParameter("status_snr_button_trim", T("status_snr_button_trim"), false, C(string.Empty), false, true, false, true, true);

      // SENSOR LIMITS AND MINIMUM SPAN      
      AddFloatParameter("pv_lsl", T("pv_lsl"), 0.0f, C(string.Empty),false, true, false, true);
      // These limits start at 0 and are meant to be overwritten by
      // ReferenceRuleSensorTypeMinSensor, ReferenceRuleSensorTypeMaxSensor and
      // ReferenceRuleSensorTypeMinDelta when probe_type changes.
      AddFloatParameter("pv_usl", T("pv_usl"), 0.0f, C(string.Empty), false, true, false, true);
      AddFloatParameter("pv_minimum_span", T("pv_minimum_span"), 0.0f, C(string.Empty), false, true, false, true);
      
      //Sensor Setup
      var probe_types = new List<EnumerationEntry>
      {
            new EnumerationEntry((short)enumSensorTypes.RTD_PT_100_385, T("ptp_RTD_PT_100_385")),            
            new EnumerationEntry((short)enumSensorTypes.RTD_PT_50_385, T("ptp_RTD_PT_50_385")),
            new EnumerationEntry((short)enumSensorTypes.RTD_PT_100_392, T("ptp_RTD_PT_100_392")),            
            new EnumerationEntry((short)enumSensorTypes.RTD_PT_50_392, T("ptp_RTD_PT_50_392")),
            new EnumerationEntry((short)enumSensorTypes.RTD_CU_100_428, T("ptp_RTD_CU_100_428")),
            new EnumerationEntry((short)enumSensorTypes.RTD_CU_50_428, T("ptp_RTD_CU_50_428")),
            new EnumerationEntry((short)enumSensorTypes.RTD_CU_100_426, T("ptp_RTD_CU_100_426")),
            new EnumerationEntry((short)enumSensorTypes.RTD_CU_50_426, T("ptp_RTD_CU_50_426")),
            new EnumerationEntry((short)enumSensorTypes.TC_TYPE_K, T("ptp_TC_TYPE_K")),
            new EnumerationEntry((short)enumSensorTypes.TC_TYPE_J, T("ptp_TC_TYPE_J")),
            new EnumerationEntry((short)enumSensorTypes.TC_TYPE_L, T("ptp_TC_TYPE_L")),
            new EnumerationEntry((short)enumSensorTypes.TC_TYPE_S, T("ptp_TC_TYPE_S")),
            new EnumerationEntry((short)enumSensorTypes.TC_TYPE_B, T("ptp_TC_TYPE_B")),
            new EnumerationEntry((short)enumSensorTypes.TC_TYPE_N, T("ptp_TC_TYPE_N")),
            new EnumerationEntry((short)enumSensorTypes.MULTIVOLTS, T("ptp_MULTIVOLTS")),
            new EnumerationEntry((short)enumSensorTypes.ohms, T("ptp_ohms"))
         };

      // The list order differs from the numeric order of the enum, so probe_types[0], the default,
      // is RTD_PT_100_385 (code 12), the same code the rule callbacks map to -200 and 600.
      AddEnumParameter("probe_type", T("probe_type"), probe_types, probe_types[0], C(string.Empty), true, true, true,true);

      //Sensor connection
      var pv_connection = new List<EnumerationEntry> {
         new EnumerationEntry(2, T("sensor_connection_2w")),
         new EnumerationEntry(3, T("sensor_connection_3w"))
      };

      // Entry values are the wire counts 2 and 3, and the default is the 2-wire entry.
      AddEnumParameter("sensor_connection", T("sensor_connection"), pv_connection, pv_connection[0], C(string.Empty), true, true, true, true);
      // The fourth argument uses the same "ohm" key as the Ohm entry in pv_units below.
      AddFloatParameter("two_wire_resistance", T("two_wire_resistance"), 0.0f, T("ohm"), true, true, true, true);
      
      // Entry value 0 with caption "-" is the unit ReferenceRuleSensorTypeUnits falls back to when
      // a probe code matches none of its cases.
      var pv_units = new List<EnumerationEntry> {
                new EnumerationEntry(0, C("-")),				
				new EnumerationEntry((short) UnitCode.DegreesCelsius, C("°C")),
                new EnumerationEntry((short) UnitCode.Millivolt, T("milli_volts")),
                new EnumerationEntry((short) UnitCode.Ohm, T("ohm"))
            };

      // The default pv_units[1] (degrees Celsius) is the unit ReferenceRuleSensorTypeUnits assigns
      // to the default probe RTD_PT_100_385. The unit is read-only in this set and changes only
      // through the probe_type rule.
      AddEnumParameter("pv_units", T("pv_units"), pv_units, pv_units[1], C(string.Empty), false, true, false, true);

    
      // The default range, -200 to 600, equals the sensor limits that the limit rules assign to
      // the default platinum probe.
      AddFloatParameter("pv_lrv", T("pv_lrv"), -200.0f, C(string.Empty), true, true, true, true);
      AddFloatParameter("pv_urv", T("pv_urv"), 600.0f, C(string.Empty), true, true, true, true);
      // The damping time defaults to 3.0 and is labelled with the "sec" key.
      AddFloatParameter("pv_damping_value", T("pv_damping_value"), 3.0f, T("sec"), true, true, true, true);

      var transfer_function = new List<EnumerationEntry> {
         new EnumerationEntry(0, T("linear") )         
      };

      // There is only one choice, linear with value 0, so this enumeration holds a single fixed
      // value.
      AddEnumParameter("transfer_function", T("transfer_function"), transfer_function, transfer_function[0], C(string.Empty), false, true, false, true);


      // OUTPUT PARAMETERS
      AddFloatParameter("loopCurrent", T("loopCurrent"), 0.0f, T("milli_amperes"), false, true, false, true, true);
      // Live readings. pv is in the unit chosen by pv_units, and its caption is replaced through
      // ReferenceRuleMainVariableUnits.
      AddFloatParameter("pv", T("pv"), 0.0f, C(string.Empty), false, true, false, true, true);
      AddFloatParameter("pv_percent_range", T("pv_percent_range"), 0.0f, C("%"), false, true, false, true, true);


      // Entry values 1 and 3 select the normal and the reversed current direction, and the default
      // is ldir[0], the 4-20 direction.
      var ldir = new List<EnumerationEntry> {
         new EnumerationEntry(1 , T("iout_type_4_20") ),
         new EnumerationEntry(3 , T("iout_type_20_4") )
      };

      AddEnumParameter("iout_type", T("iout_type"), ldir, ldir[0], C(string.Empty), true, true, true, true);

      // Alarm code
      var alarms = new List<EnumerationEntry> {
         new EnumerationEntry(0 , T("loop_alarm_code_hi") ),
         new EnumerationEntry(1 , T("loop_alarm_code_lo") ),
         new EnumerationEntry(-16 , T("loop_alarm_code_off") )
      };

      // The default is alarms[1], the low alarm with value 1. The "off" entry uses value -16,
      // which fits the short entry value.
      AddEnumParameter("loop_alarm_code", T("loop_alarm_code"), alarms, alarms[1], C(string.Empty), true, true, true, true);

      // The low alarm current defaults to 3.70, the bottom of its allowed 3.7 to 3.8 window.
      FloatOnlineParameter loopCurrentAlarmLow = AddFloatParameter("iout_alarm_low_value", T("iout_alarm_low_value"), 3.70f, T("milli_amperes"), true, true, true, true);
      loopCurrentAlarmLow.MinimumValue = 3.7f;
      loopCurrentAlarmLow.MaximumValue = 3.8f;

      // The high alarm current defaults to 22.50 within an allowed window of 20.0 to 23.0.
      FloatOnlineParameter loopCurrentAlarmHigh = AddFloatParameter("iout_alarm_high_value", T("iout_alarm_high_value"), 22.50f, T("milli_amperes"), true, true, true, true);
      loopCurrentAlarmHigh.MinimumValue = 20.0f;
      loopCurrentAlarmHigh.MaximumValue = 23.0f;



      // Reference rules
      // When the probe type is changed, we need to set the correct main sensor units
      AddReferenceRule("probe_type", (ushort)ParameterPropertyIds.ValueId, "pv_units", (ushort)ParameterPropertyIds.ValueId, ReferenceRuleSensorTypeUnits, "");

      // When the main sensor unit is changed, the captions of the range values and sensor limits need to be changed too
      AddReferenceRule("pv_units", (ushort)ParameterPropertyIds.ValueId, "pv_lrv", (ushort)ParameterPropertyIds.CaptionId, ReferenceRuleMainVariableUnits, "");
      // Every rule in this group runs the same callback, which copies the selected unit's caption
      // into the target's caption; one rule is registered for each target parameter.
      AddReferenceRule("pv_units", (ushort)ParameterPropertyIds.ValueId, "pv_urv", (ushort)ParameterPropertyIds.CaptionId, ReferenceRuleMainVariableUnits, "");
      AddReferenceRule("pv_units", (ushort)ParameterPropertyIds.ValueId, "pv", (ushort)ParameterPropertyIds.CaptionId, ReferenceRuleMainVariableUnits, "");
      AddReferenceRule("pv_units", (ushort)ParameterPropertyIds.ValueId, "pv_lsl", (ushort)ParameterPropertyIds.CaptionId, ReferenceRuleMainVariableUnits, "");
      AddReferenceRule("pv_units", (ushort)ParameterPropertyIds.ValueId, "pv_usl", (ushort)ParameterPropertyIds.CaptionId, ReferenceRuleMainVariableUnits, "");
      AddReferenceRule("pv_units", (ushort)ParameterPropertyIds.ValueId, "pv_minimum_span", (ushort)ParameterPropertyIds.CaptionId, ReferenceRuleMainVariableUnits, "");

      // When the probe type is changed, we need to set the correct main LSL
      AddReferenceRule("probe_type", (ushort)ParameterPropertyIds.ValueId, "pv_lsl", (ushort)ParameterPropertyIds.ValueId, ReferenceRuleSensorTypeMinSensor, "");
                             
      // When the probe type is changed, we need to set the correct main USL
      AddReferenceRule("probe_type", (ushort)ParameterPropertyIds.ValueId, "pv_usl", (ushort)ParameterPropertyIds.ValueId, ReferenceRuleSensorTypeMaxSensor, "");
      // The minimum span follows probe_type through its own lookup, separate from the two limit
      // lookups.
      AddReferenceRule("probe_type", (ushort)ParameterPropertyIds.ValueId, "pv_minimum_span", (ushort)ParameterPropertyIds.ValueId, ReferenceRuleSensorTypeMinDelta, "");

      // When the LSL is changed, we need to set the correct min value for LRV              
      AddReferenceRule("pv_lsl", (ushort)ParameterPropertyIds.ValueId, "pv_lrv", (ushort)ParameterPropertyIds.MinimumValueId, ReferenceRuleSensorLoChanged, "");
      // Both range values get the lower sensor limit as their minimum, so neither can be set below
      // the limit; for example, a K thermocouple gives a minimum of -50.
      AddReferenceRule("pv_lsl", (ushort)ParameterPropertyIds.ValueId, "pv_urv", (ushort)ParameterPropertyIds.MinimumValueId, ReferenceRuleSensorLoChanged, "");

      // When the USL is changed, we need to set the correct max value for URV   
      AddReferenceRule("pv_usl", (ushort)ParameterPropertyIds.ValueId, "pv_lrv", (ushort)ParameterPropertyIds.MaximumValueId, ReferenceRuleSensorHiChanged, "");
      // Both range values get the upper sensor limit as their maximum; for a K thermocouple that
      // maximum is 1300.
      AddReferenceRule("pv_usl", (ushort)ParameterPropertyIds.ValueId, "pv_urv", (ushort)ParameterPropertyIds.MaximumValueId, ReferenceRuleSensorHiChanged, "");

      // When the sensor limits are changed, LRV and URV are set to the new limits
      AddReferenceRule("pv_lsl", (ushort)ParameterPropertyIds.ValueId, "pv_lrv", (ushort)ParameterPropertyIds.ValueId, ReferenceRuleSetFloatValue, "");
      // These two rules also move the range itself onto the sensor limits, so a probe change to
      // TC_TYPE_K leaves pv_lrv at -50 and pv_urv at 1300 rather than at the old values.
      AddReferenceRule("pv_usl", (ushort)ParameterPropertyIds.ValueId, "pv_urv", (ushort)ParameterPropertyIds.ValueId, ReferenceRuleSetFloatValue, "");

      // The label is set after every parameter has been added to the default group.
      DefaultParameterGroup.Label = C("Online Parameter");
      // Sets each online parameter to its default value.
      ApplyDefaultValues();
		}

    /// <summary>
    /// Maps the selected probe code to a unit code and writes it as the target's value. It always
    /// writes ValueId, whatever targetPropertyId says.
    /// </summary>
    private void ReferenceRuleSensorTypeUnits(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
    {
        
        // If the source is not an enumeration parameter, the callback does nothing and the target
        // keeps its unit.
        var sourceQualifier = propertyChangedInfo.Parameter as EnumerationOnlineParameter;
        if (sourceQualifier != null)
        {
            // Starts at 0, so a code with no case below sets the "-" entry of pv_units.
            int newUnits = 0;
            // All resistance thermometer and thermocouple codes give degrees Celsius; MULTIVOLTS
            // gives millivolts and ohms gives ohms. For example, TC_TYPE_J (-120) gives
            // DegreesCelsius.
            switch ((enumSensorTypes)sourceQualifier.Value)
            {
                case enumSensorTypes.RTD_PT_50_385:
                case enumSensorTypes.RTD_PT_100_385:                    
                case enumSensorTypes.RTD_PT_50_392:
                case enumSensorTypes.RTD_PT_100_392:
                case enumSensorTypes.RTD_CU_50_426:
                case enumSensorTypes.RTD_CU_100_426:
                case enumSensorTypes.RTD_CU_50_428:
                case enumSensorTypes.RTD_CU_100_428:
                    newUnits = (int)UnitCode.DegreesCelsius; break;
                case enumSensorTypes.MULTIVOLTS:
                    newUnits = (int)UnitCode.Millivolt; break;
                case enumSensorTypes.TC_TYPE_B:
                case enumSensorTypes.TC_TYPE_J:
                case enumSensorTypes.TC_TYPE_K:
                case enumSensorTypes.TC_TYPE_N:
                case enumSensorTypes.TC_TYPE_S:
                case enumSensorTypes.TC_TYPE_L:
                    newUnits = (int)UnitCode.DegreesCelsius; break;
                case enumSensorTypes.ohms:
                    newUnits = (int)UnitCode.Ohm; break;
               }

            
            // The unit code is written as an int, while the pv_units entries were built from short
            // values.
            targetParameter.SetProperty((ushort)ParameterPropertyIds.ValueId, newUnits);
        }
    }

    /// <summary>
    /// Copies the caption of the newly selected unit entry into the target's caption, so after a
    /// change to millivolts the captions of pv_lrv, pv_urv, pv and the limits all show that unit's
    /// caption.
    /// </summary>
    private void ReferenceRuleMainVariableUnits(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
    {
        var sourceQualifier = propertyChangedInfo.Parameter as EnumerationOnlineParameter;
        // SelectedEntry is checked as well, so a unit value with no matching entry leaves the
        // target captions unchanged.
        if (sourceQualifier != null && sourceQualifier.SelectedEntry != null)
        {
            targetParameter.SetProperty((ushort)ParameterPropertyIds.CaptionId, sourceQualifier.SelectedEntry.Caption);
        }
    }

    /// <summary>
    /// Looks up the lower sensor limit for the selected probe and writes it as the target's value.
    /// </summary>
    private void ReferenceRuleSensorTypeMinSensor(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
    {

        var sourceQualifier = propertyChangedInfo.Parameter as EnumerationOnlineParameter;
        if (sourceQualifier != null)
        {
            // A code with no case leaves the limit at 0.0, the same as MULTIVOLTS and ohms.
            float newLSL = 0.0f;
            switch ((enumSensorTypes)sourceQualifier.Value)
            {
                case enumSensorTypes.RTD_PT_50_385:
                case enumSensorTypes.RTD_PT_100_385:
                case enumSensorTypes.RTD_PT_50_392:
                case enumSensorTypes.RTD_PT_100_392:
                    newLSL = -200; break;
                case enumSensorTypes.RTD_CU_50_426:
                case enumSensorTypes.RTD_CU_100_426:
                case enumSensorTypes.RTD_CU_50_428:
                case enumSensorTypes.RTD_CU_100_428:
                    newLSL = -50; break;
                    

                // Thermocouple limits differ by type: B starts at 300, S at 100, and J, K, N and L
                // at -50.
                case enumSensorTypes.TC_TYPE_B:
                    newLSL = 300; break;
                case enumSensorTypes.TC_TYPE_J:
                    newLSL = -50; break;
                case enumSensorTypes.TC_TYPE_K:
                    newLSL = -50; break;
                case enumSensorTypes.TC_TYPE_N:
                    newLSL = -50; break;
                case enumSensorTypes.TC_TYPE_S:
                    newLSL = 100; break;
                case enumSensorTypes.TC_TYPE_L:
                    newLSL = -50; break;
                case enumSensorTypes.MULTIVOLTS:
                    newLSL = 0; break;
                case enumSensorTypes.ohms:
                    newLSL = 0; break;
            }

            // The float is written as the value of pv_lsl, which the later pv_lsl rules in
            // SetupParameters react to.
            targetParameter.SetProperty((ushort)ParameterPropertyIds.ValueId, newLSL);
        }
    }

    /// <summary>
    /// Mirror of ReferenceRuleSensorTypeMinSensor for the upper sensor limit. With the lower-limit
    /// lookup, every listed probe gets a lower limit below its upper limit, for example -200 and
    /// 600 for platinum types.
    /// </summary>
    private void ReferenceRuleSensorTypeMaxSensor(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
    {
        var sourceQualifier = propertyChangedInfo.Parameter as EnumerationOnlineParameter;
        if (sourceQualifier != null)
        {
            float newUSL = 0.0f;
            switch ((enumSensorTypes)sourceQualifier.Value)
            {
                case enumSensorTypes.RTD_PT_50_385:
                case enumSensorTypes.RTD_PT_100_385:
                case enumSensorTypes.RTD_PT_50_392:
                case enumSensorTypes.RTD_PT_100_392:
                    // Copper types stop at 200 and ohms at 320. Any code with no case leaves 0.0,
                    // which would equal a 0.0 lower limit.
                    newUSL = 600; break;                
                case enumSensorTypes.RTD_CU_50_426:
                case enumSensorTypes.RTD_CU_100_426:
                case enumSensorTypes.RTD_CU_50_428:
                case enumSensorTypes.RTD_CU_100_428:
                    newUSL = 200; break;
                    

                case enumSensorTypes.TC_TYPE_B:
                    newUSL = 1800; break;
                case enumSensorTypes.TC_TYPE_J:
                    newUSL = 1100; break;
                case enumSensorTypes.TC_TYPE_K:
                    newUSL = 1300; break;
                case enumSensorTypes.TC_TYPE_N:
                    newUSL = 1300; break;
                case enumSensorTypes.TC_TYPE_S:
                    newUSL = 1700; break;
                case enumSensorTypes.TC_TYPE_L:
                    newUSL = 600; break;
                case enumSensorTypes.MULTIVOLTS:
                    newUSL = 100; break;
                case enumSensorTypes.ohms:
                    newUSL = 320; break;
            }
            
            targetParameter.SetProperty((ushort)ParameterPropertyIds.ValueId, newUSL);
        }
    }

    /// <summary>
    /// Looks up the minimum span for the selected probe: 10 for every resistance thermometer, for
    /// millivolts and for ohms; 100 for B and S thermocouples; 50 for J, K, N and L.
    /// </summary>
    private void ReferenceRuleSensorTypeMinDelta(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
    {
        
        var sourceQualifier = propertyChangedInfo.Parameter as EnumerationOnlineParameter;
        if (sourceQualifier != null)
        {
            // An unlisted code leaves the span at 0.0.
            float newDelta = 0.0f;
            switch ((enumSensorTypes)sourceQualifier.Value)
            {                
            case enumSensorTypes.RTD_PT_50_385:
                case enumSensorTypes.RTD_PT_100_385:
                case enumSensorTypes.RTD_PT_50_392:
                case enumSensorTypes.RTD_PT_100_392:
                case enumSensorTypes.RTD_CU_50_426:
                case enumSensorTypes.RTD_CU_100_426:
                case enumSensorTypes.RTD_CU_50_428:
                case enumSensorTypes.RTD_CU_100_428:
                    newDelta = 10; break;                    
                    
                // For TC_TYPE_B the span of 100 fits well inside its 300 to 1800 limits.
                case enumSensorTypes.TC_TYPE_B:
                    newDelta = 100; break;
                case enumSensorTypes.TC_TYPE_J:
                    newDelta = 50; break;
                case enumSensorTypes.TC_TYPE_K:
                    newDelta = 50; break;
                case enumSensorTypes.TC_TYPE_N:
                    newDelta = 50; break;
                case enumSensorTypes.TC_TYPE_S:
                    newDelta = 100; break;
                case enumSensorTypes.TC_TYPE_L:
                    newDelta = 50; break;
                case enumSensorTypes.MULTIVOLTS:
                    newDelta = 10; break;
                case enumSensorTypes.ohms:
                    newDelta = 10; break;
            }

            targetParameter.SetProperty((ushort)ParameterPropertyIds.ValueId, newDelta);
        }
    }

    /// <summary>
    /// Copies the upper sensor limit into the target's maximum. The source must be a float
    /// parameter, or nothing changes.
    /// </summary>
    private void ReferenceRuleSensorHiChanged(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
    {
      // Only the changed parameter is read; the referencingParameters and state arguments are not
      // used.
      var sourceQualifier = propertyChangedInfo.Parameter as FloatOnlineParameter;
      if (sourceQualifier != null)
        targetParameter.SetProperty((ushort)ParameterPropertyIds.MaximumValueId, sourceQualifier.Value);
    }

    /// <summary>
    /// Counterpart of ReferenceRuleSensorHiChanged that writes the minimum instead of the maximum,
    /// fed by changes to pv_lsl.
    /// </summary>
    private void ReferenceRuleSensorLoChanged(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
    {
      var sourceQualifier = propertyChangedInfo.Parameter as FloatOnlineParameter;
      if (sourceQualifier != null)
        targetParameter.SetProperty((ushort)ParameterPropertyIds.MinimumValueId, sourceQualifier.Value);
    }

    /// <summary>
    /// Copies a float source value unchanged into the target's value. It is used to move pv_lrv
    /// onto pv_lsl and pv_urv onto pv_usl.
    /// </summary>
    private void ReferenceRuleSetFloatValue(PropertyChangedInfo propertyChangedInfo, IEnumerable<IParameter> referencingParameters, IParameter targetParameter, ushort targetPropertyId, object state)
    {
      var sourceQualifier = propertyChangedInfo.Parameter as FloatOnlineParameter;
      if (sourceQualifier != null)
        targetParameter.SetProperty((ushort)ParameterPropertyIds.ValueId, sourceQualifier.Value);
    }

	}
}
