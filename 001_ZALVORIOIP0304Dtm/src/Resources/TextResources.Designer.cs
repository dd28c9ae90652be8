namespace ZALVORIO.IP0304.Dtm.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TextResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZALVORIO.IP0304.Dtm.Resources.TextResources", typeof(TextResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string critical_power_failure {
            get {
                return ResourceManager.GetString("critical_power_failure", resourceCulture);
            }
        }
        
        internal static string date {
            get {
                return ResourceManager.GetString("date", resourceCulture);
            }
        }
        
        internal static string descriptor {
            get {
                return ResourceManager.GetString("descriptor", resourceCulture);
            }
        }
        
        internal static string device_identification {
            get {
                return ResourceManager.GetString("device_identification", resourceCulture);
            }
        }
        
        internal static string device_variable_alert {
            get {
                return ResourceManager.GetString("device_variable_alert", resourceCulture);
            }
        }
        
        internal static string final_assembly_number {
            get {
                return ResourceManager.GetString("final_assembly_number", resourceCulture);
            }
        }
        
        internal static string hardware_revision {
            get {
                return ResourceManager.GetString("hardware_revision", resourceCulture);
            }
        }
        
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        internal static string iout_alarm_high_value {
            get {
                return ResourceManager.GetString("iout_alarm_high_value", resourceCulture);
            }
        }
        
        internal static string iout_alarm_low_value {
            get {
                return ResourceManager.GetString("iout_alarm_low_value", resourceCulture);
            }
        }
        
        internal static string iout_type {
            get {
                return ResourceManager.GetString("iout_type", resourceCulture);
            }
        }
        
        internal static string iout_type_20_4 {
            get {
                return ResourceManager.GetString("iout_type_20_4", resourceCulture);
            }
        }
        
        internal static string iout_type_4_20 {
            get {
                return ResourceManager.GetString("iout_type_4_20", resourceCulture);
            }
        }
        
        internal static string linear {
            get {
                return ResourceManager.GetString("linear", resourceCulture);
            }
        }
        
        internal static string long_tag {
            get {
                return ResourceManager.GetString("long_tag", resourceCulture);
            }
        }
        
        internal static string loop_alarm_code {
            get {
                return ResourceManager.GetString("loop_alarm_code", resourceCulture);
            }
        }
        
        internal static string loop_alarm_code_hi {
            get {
                return ResourceManager.GetString("loop_alarm_code_hi", resourceCulture);
            }
        }
        
        internal static string loop_alarm_code_lo {
            get {
                return ResourceManager.GetString("loop_alarm_code_lo", resourceCulture);
            }
        }
        
        internal static string loop_alarm_code_off {
            get {
                return ResourceManager.GetString("loop_alarm_code_off", resourceCulture);
            }
        }
        
        internal static string loopCurrent {
            get {
                return ResourceManager.GetString("loopCurrent", resourceCulture);
            }
        }
        
        internal static string maintenance_required {
            get {
                return ResourceManager.GetString("maintenance_required", resourceCulture);
            }
        }
        
        internal static string Measure {
            get {
                return ResourceManager.GetString("Measure", resourceCulture);
            }
        }
        
        internal static string message {
            get {
                return ResourceManager.GetString("message", resourceCulture);
            }
        }
        
        internal static string milli_amperes {
            get {
                return ResourceManager.GetString("milli_amperes", resourceCulture);
            }
        }
        
        internal static string milli_volts {
            get {
                return ResourceManager.GetString("milli_volts", resourceCulture);
            }
        }
        
        internal static string ohm {
            get {
                return ResourceManager.GetString("ohm", resourceCulture);
            }
        }
        
        internal static string OutputSignal {
            get {
                return ResourceManager.GetString("OutputSignal", resourceCulture);
            }
        }
        
        internal static string Parametrs {
            get {
                return ResourceManager.GetString("Parametrs", resourceCulture);
            }
        }
        
        internal static string probe_type {
            get {
                return ResourceManager.GetString("probe_type", resourceCulture);
            }
        }
        
        internal static string ptp_MULTIVOLTS {
            get {
                return ResourceManager.GetString("ptp_MULTIVOLTS", resourceCulture);
            }
        }
        
        internal static string ptp_ohms {
            get {
                return ResourceManager.GetString("ptp_ohms", resourceCulture);
            }
        }
        
        internal static string ptp_RTD_CU_100_426 {
            get {
                return ResourceManager.GetString("ptp_RTD_CU_100_426", resourceCulture);
            }
        }
        
        internal static string ptp_RTD_CU_100_428 {
            get {
                return ResourceManager.GetString("ptp_RTD_CU_100_428", resourceCulture);
            }
        }
        
        internal static string ptp_RTD_CU_50_426 {
            get {
                return ResourceManager.GetString("ptp_RTD_CU_50_426", resourceCulture);
            }
        }
        
        internal static string ptp_RTD_CU_50_428 {
            get {
                return ResourceManager.GetString("ptp_RTD_CU_50_428", resourceCulture);
            }
        }
        
        internal static string ptp_RTD_PT_100_385 {
            get {
                return ResourceManager.GetString("ptp_RTD_PT_100_385", resourceCulture);
            }
        }
        
        internal static string ptp_RTD_PT_100_392 {
            get {
                return ResourceManager.GetString("ptp_RTD_PT_100_392", resourceCulture);
            }
        }
        
        internal static string ptp_RTD_PT_50_385 {
            get {
                return ResourceManager.GetString("ptp_RTD_PT_50_385", resourceCulture);
            }
        }
        
        internal static string ptp_RTD_PT_50_392 {
            get {
                return ResourceManager.GetString("ptp_RTD_PT_50_392", resourceCulture);
            }
        }
        
        internal static string ptp_TC_TYPE_B {
            get {
                return ResourceManager.GetString("ptp_TC_TYPE_B", resourceCulture);
            }
        }
        
        internal static string ptp_TC_TYPE_J {
            get {
                return ResourceManager.GetString("ptp_TC_TYPE_J", resourceCulture);
            }
        }
        
        internal static string ptp_TC_TYPE_K {
            get {
                return ResourceManager.GetString("ptp_TC_TYPE_K", resourceCulture);
            }
        }
        
        internal static string ptp_TC_TYPE_L {
            get {
                return ResourceManager.GetString("ptp_TC_TYPE_L", resourceCulture);
            }
        }
        
        internal static string ptp_TC_TYPE_N {
            get {
                return ResourceManager.GetString("ptp_TC_TYPE_N", resourceCulture);
            }
        }
        
        internal static string ptp_TC_TYPE_S {
            get {
                return ResourceManager.GetString("ptp_TC_TYPE_S", resourceCulture);
            }
        }
        
        internal static string pv {
            get {
                return ResourceManager.GetString("pv", resourceCulture);
            }
        }
        
        internal static string pv_damping_value {
            get {
                return ResourceManager.GetString("pv_damping_value", resourceCulture);
            }
        }
        
        internal static string pv_lrv {
            get {
                return ResourceManager.GetString("pv_lrv", resourceCulture);
            }
        }
        
        internal static string pv_lsl {
            get {
                return ResourceManager.GetString("pv_lsl", resourceCulture);
            }
        }
        
        internal static string pv_minimum_span {
            get {
                return ResourceManager.GetString("pv_minimum_span", resourceCulture);
            }
        }
        
        internal static string pv_percent_range {
            get {
                return ResourceManager.GetString("pv_percent_range", resourceCulture);
            }
        }
        
        internal static string pv_units {
            get {
                return ResourceManager.GetString("pv_units", resourceCulture);
            }
        }
        
        internal static string pv_urv {
            get {
                return ResourceManager.GetString("pv_urv", resourceCulture);
            }
        }
        
        internal static string pv_usl {
            get {
                return ResourceManager.GetString("pv_usl", resourceCulture);
            }
        }
        
        internal static string sec {
            get {
                return ResourceManager.GetString("sec", resourceCulture);
            }
        }
        
        internal static string sensor_connection {
            get {
                return ResourceManager.GetString("sensor_connection", resourceCulture);
            }
        }
        
        internal static string sensor_connection_2w {
            get {
                return ResourceManager.GetString("sensor_connection_2w", resourceCulture);
            }
        }
        
        internal static string sensor_connection_3w {
            get {
                return ResourceManager.GetString("sensor_connection_3w", resourceCulture);
            }
        }
        
        internal static string software_revision {
            get {
                return ResourceManager.GetString("software_revision", resourceCulture);
            }
        }
        
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        internal static string status_0_electronic_failure {
            get {
                return ResourceManager.GetString("status_0_electronic_failure", resourceCulture);
            }
        }
        
        internal static string status_0_env_out_of_range {
            get {
                return ResourceManager.GetString("status_0_env_out_of_range", resourceCulture);
            }
        }
        
        internal static string status_0_memory_error {
            get {
                return ResourceManager.GetString("status_0_memory_error", resourceCulture);
            }
        }
        
        internal static string status_0_memory_failure {
            get {
                return ResourceManager.GetString("status_0_memory_failure", resourceCulture);
            }
        }
        
        internal static string status_0_simulation_active {
            get {
                return ResourceManager.GetString("status_0_simulation_active", resourceCulture);
            }
        }
        
        internal static string status_0_voltage_out_of_range {
            get {
                return ResourceManager.GetString("status_0_voltage_out_of_range", resourceCulture);
            }
        }
        
        internal static string status_0_watchdog_reset {
            get {
                return ResourceManager.GetString("status_0_watchdog_reset", resourceCulture);
            }
        }
        
        internal static string status_snr_adc_failure {
            get {
                return ResourceManager.GetString("status_snr_adc_failure", resourceCulture);
            }
        }
        
        internal static string status_snr_button_trim {
            get {
                return ResourceManager.GetString("status_snr_button_trim", resourceCulture);
            }
        }
        
        internal static string status_snr_k1_k2_open {
            get {
                return ResourceManager.GetString("status_snr_k1_k2_open", resourceCulture);
            }
        }
        
        internal static string status_snr_k1_k3_open {
            get {
                return ResourceManager.GetString("status_snr_k1_k3_open", resourceCulture);
            }
        }
        
        internal static string status_snr_k3_k4_open {
            get {
                return ResourceManager.GetString("status_snr_k3_k4_open", resourceCulture);
            }
        }
        
        internal static string status_snr_not_ready {
            get {
                return ResourceManager.GetString("status_snr_not_ready", resourceCulture);
            }
        }
        
        internal static string status_snr_overrange {
            get {
                return ResourceManager.GetString("status_snr_overrange", resourceCulture);
            }
        }
        
        internal static string tag {
            get {
                return ResourceManager.GetString("tag", resourceCulture);
            }
        }
        
        internal static string transfer_function {
            get {
                return ResourceManager.GetString("transfer_function", resourceCulture);
            }
        }
        
        internal static string transmitter_revision {
            get {
                return ResourceManager.GetString("transmitter_revision", resourceCulture);
            }
        }
        
        internal static string two_wire_resistance {
            get {
                return ResourceManager.GetString("two_wire_resistance", resourceCulture);
            }
        }
    }
}
