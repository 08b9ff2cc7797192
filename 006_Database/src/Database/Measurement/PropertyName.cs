/*
 * Holds the fixed string keys the code uses to name values. Most are camelCase words, and the
 * constant name prefixes sort them into groups: meter and frame info, MEASURE_ results, INIT_
 * values, CONFIG_ settings, SETTINGS_ counters, SETTINGS_RTC_ clock fields and method names. Each
 * key is compared by exact text, so a change of spelling or case makes data that was written with
 * the old string stop matching. Several constants hold the same string, so the value alone does
 * not say which constant produced it.
 */
namespace Database.Measurement
{
    /// <summary>
    /// Every field is public static but neither const nor readonly, so any code can reassign one at
    /// run time, and the new text is then seen by every reader.
    /// </summary>
    public class PropertyName
    {
        /// <summary>
        /// The constant name and its text differ here (TYPE holds "frameType"), so search for the
        /// string itself when tracing where this key appears in stored or received data.
        /// </summary>
        public static string TYPE = "frameType";

        public static string STATE = "state";

        public static string SERIAL_NUMBER = "serialNumber";

        public static string FIRMWARE = "firmware";

        public static string METER_NAME = "meterName";

        public static string BETA_VERSION = "betaVersion";

        public static string SOFTWARE_VERSION = "softwareVersion";

        public static string PCB_NUMBER = "pcbNumber";

        public static string BATTERY_STATUS = "batteryStatus";

        public static string METER_STATE = "meterState";

        public static string CALIBRATION_DATE = "calibrationDate";

        public static string CHARGING_ERROR = "chargingError";

        public static string DISPLAY_ERROR = "displayError";

        public static string MAIN_ERROR = "mainError";

        public static string MAIN_ERROR_PROGRAM_INDEX = "mainErrorProgramIndex";

        /// <summary>
        /// "flags" is also the value of CONFIG_FLAGS and SETTINGS_FLAGS. The three are
        /// interchangeable as keys, and only the object being read tells them apart.
        /// </summary>
        public static string FLAGS = "flags";

        public static string ULN = "uln";

        public static string ULPE = "ulpe";

        public static string FREQUENCY = "frequency";

        public static string MEASUREMENT = "measurement";

        /// <summary>
        /// These two strings put the qualifier first ("notMeasuredMeasurement",
        /// "skippedMeasurement"), which is the reverse of the constant names.
        /// </summary>
        public static string MEASUREMENT_NOT_MEASURED = "notMeasuredMeasurement";

        public static string MEASUREMENT_SKIPPED = "skippedMeasurement";
        
        public static string MEASURE_TYPE = "measureType";

        public static string MEASURE_STEP = "measureStep";

        public static string MEASURE_FLAGS = "measureFlags";

        public static string MEASURE_GLOBAL_FLAGS = "measureGlobalFlags";

        public static string MEASURE_RESULTS = "measureResults";

        /// <summary>
        /// MEASURE_DATE holds "dateOfMeasurement", not a string built from its name, so the
        /// constant cannot be guessed from the text.
        /// </summary>
        public static string MEASURE_DATE = "dateOfMeasurement";

        public static string MEASURE_TIME = "measureTime";

        public static string MEASURE_TIME_TOTAL = "measureTimeTotal";

        public static string MEASURE_LIMIT_UP = "measureLimitUp";

        public static string MEASURE_LIMIT_DOWN = "measureLimitDown";

        public static string MEASURE_RLN = "rln";

        public static string MEASURE_RISO = "riso";

        public static string MEASURE_VOLTAGE = "voltage";

        public static string MEASURE_CURRENT = "current";

        public static string MEASURE_IDELTA = "idelta";

        public static string MEASURE_IDELTA_INV = "ideltaInv";

        public static string MEASURE_IDELTA_ULN_MAINS = "ideltaUlnMains";

        /// <summary>
        /// Case differs between related keys: "ideltaIn" and "itIn" here against "ipeIN" below. A
        /// case-sensitive comparison treats "ipeIn" as a different key.
        /// </summary>
        public static string MEASURE_IDELTA_In = "ideltaIn";

        public static string MEASURE_IDELTA_S = "ideltaS";

        public static string MEASURE_ISUB = "isub";

        /// <summary>
        /// MEASURE_ISUB_USUB holds only "usub", without the isub prefix its name carries.
        /// </summary>
        public static string MEASURE_ISUB_USUB = "usub";

        public static string MEASURE_IT = "it";

        public static string MEASURE_IT_INV = "itInv";

        public static string MEASURE_IT_ULN_MAINS = "itUlnMains";

        public static string MEASURE_IT_IN = "itIn";

        public static string MEASURE_IT_S = "itS";

        public static string MEASURE_RPE = "rpe";

        public static string MEASURE_RPE_UR = "rpeUR";

        /// <summary>
        /// "rpeCurrent" is also the value of INIT_RPE_I, so a lookup by either constant reads the
        /// same entry.
        /// </summary>
        public static string MEASURE_RPE_CURRENT = "rpeCurrent";

        public static string MEASURE_RPE_UI = "rpeUI";

        public static string MEASURE_RPE_PWM = "rpePWM";

        /// <summary>
        /// The power keys are short strings whose case matters: "S", "P", "Q" and "PF" are upper
        /// case, "ThdU" and "ThdI" are mixed, and "cosfi" is lower case.
        /// </summary>
        public static string MEASURE_POWER_S = "S";

        public static string MEASURE_POWER_P = "P";

        public static string MEASURE_POWER_Q = "Q";

        public static string MEASURE_POWER_PF = "PF";

        public static string MEASURE_POWER_THDU = "ThdU";

        public static string MEASURE_POWER_THDI = "ThdI";

        public static string MEASURE_POWER_COSFI = "cosfi";

        public static string MEASURE_RPE_AUTOZERO_200mA = "rpe200mAAutoZero";

        public static string MEASURE_RPE_AUTOZERO_25A = "rpe25AAutoZero";

        public static string MEASURE_RCD_TIME = "rcdTime";

        public static string MEASURE_RCD_IA = "rcdIa";

        public static string MEASURE_IPE = "ipe";

        public static string MEASURE_IPE_INV = "ipeInv";

        public static string MEASURE_IPE_ULN_MAINS = "ipeUlnMains";

        public static string MEASURE_IPE_IN = "ipeIN";

        public static string MEASURE_IPE_S = "ipeS";

        public static string MEASURE_UR = "ur";

        public static string MEASURE_UP = "up";

        public static string MEASURE_U = "u";

        public static string MEASURE_URMS = "Urms";

        public static string MEASURE_UPEAK_FAST = "UPeakFast";

        public static string MEASURE_UPEAK_NORM = "UPeakNorm";

        public static string MEASURE_U0_CURRENT = "U0Current";

        /// <summary>
        /// MEASURE_U0_PWM holds just "PWM", and rpePWM above is a separate key, so the two never
        /// match each other.
        /// </summary>
        public static string MEASURE_U0_PWM = "PWM";

        /// <summary>
        /// The INIT_ group starts here. The text of INIT_ISUB_INTERNAL is "isub47k" and does not
        /// follow from the constant name.
        /// </summary>
        public static string INIT_ISUB_INTERNAL = "isub47k";

        public static string INIT_ISUB_DISCONNECTED1 = "isubDisconnected1";

        public static string INIT_ISUB_DISCONNECTED2 = "isubDisconnected2";

        public static string INIT_RISO_I = "risoCurrent";

        public static string INIT_RISO_U = "risoVoltage";

        public static string INIT_RPE_U = "rpeVoltage";

        public static string INIT_RPE_I = "rpeCurrent";

        public static string INIT_IL = "il";
        
        public static string CONFIG_COUNT = "configurationCount";

        public static string CONFIG_FLAGS = "flags";    

        public static string CONFIG_GLOBAL_FLAGS = "globalFlags";

        public static string CONFIG_TIME_MAX = "timeMax";

        /// <summary>
        /// CONFIG_TIME_MIN is spelled "timeMIN" with upper-case MIN, while CONFIG_TIME_MAX is
        /// "timeMax". Each must be matched exactly as written.
        /// </summary>
        public static string CONFIG_TIME_MIN = "timeMIN";

        public static string CONFIG_TIME = "time";

        public static string CONFIG_LIMIT_MAX = "limitRangeMax";

        public static string CONFIG_LIMIT_MIN = "limitRangeMin";

        public static string CONFIG_LIMIT_UPPER = "upperLimit";

        public static string CONFIG_LIMIT_LOWER = "lowerLimit";

        public static string EXECUTE = "execute";

        public static string CONFIG_METHOD = "method";

        public static string CONFIG_LIMIT = "limit";

        /// <summary>
        /// "clamp" is also the value of CLAMP_METHOD near the end of this class, so the two
        /// constants are indistinguishable once written out.
        /// </summary>
        public static string MEASURE_CLAMP = "clamp";

        public static string MEASURE_LN_INVERT = "invertLN";

        public static string STATUS_MACHINE = "status";

        public static string MEASUREMENT_MACHINE_STATE = "machineResult";

        public static string MEASUREMENT_CONFIGURATION = "measurementConfiguration";

        public static string MEASUREMENT_PROCEDURE_INDEX = "procedureIndex";

        public static string MEASUREMENT_PROCEDURE_COUNT = "procedureCount";

        /// <summary>
        /// The key text is "posibleResponse" with a single s, and it must be kept that way to match
        /// existing data.
        /// </summary>
        public static string MEASUREMENT_POSIBLE_RESPONSE = "posibleResponse";

        public static string MEASUREMENT_STEP_MEASURED = "measuredMeasurementStep";

        public static string METER_INFO = "meterInfo";

        public static string CONFIG_RANGE = "range";

        public static string CONFIG_LIMIT_I = "limitI";

        public static string CONFIG_VISUALTEXTS = "visualTexts";

        public static string TIME_TO_START_MEASUREMENT = "timeToStartMeasurement";

        public static string CONFIG_RCD_IDN = "rcdIDN";

        public static string CONFIG_RCD_PHASE = "rcdPhase";

        public static string CONFIG_RCD_FUSETYPE = "rcdFuseType";

        public static string CONFIG_RCD_SHAPE = "rcdShape";

        public static string CONFIG_EVALUATE = "evaluate";

        public static string MEASUREMENT_USER_EVALUATE = "userEvaluate";

        /// <summary>
        /// The _VALUE_ in these names marks "positive" and "negative" as values to store under a
        /// key rather than keys themselves. Nothing here ties them to CONFIG_RCD_PHASE beyond the
        /// name.
        /// </summary>
        public static string CONFIG_RCD_PHASE_VALUE_POSITIVE = "positive";

        public static string CONFIG_RCD_PHASE_VALUE_NEGATIVE = "negative";

        public static string SETTINGS_COUNTER = "counter";

        public static string SETTINGS_TIME_LAST_CHARGING = "timeLastCharging";

        public static string SETTINGS_FLAGS = "flags";

        public static string SETTINGS_TIME_METER_TO_FAST_CHARGE = "timeMeterWorkToFastCharge";

        public static string SETTINGS_TIME_TO_NEXT_CALIBRATION = "timeOfNextCalibration";

        public static string SETTINGS_AUTOZERO_200mA = "autozero200mA";

        public static string SETTINGS_AUTOZERO_25A = "autozero25A";

        public static string SETTINGS_NUMBER_OF_POWERS_UP = "numberOfPowersUp";

        public static string SETTINGS_NUMBER_OF_CHARGING_START = "numberOfChargingStart";

        public static string SETTINGS_NUMBER_OF_CHARGING_FULL = "numberOfChargingFull";

        public static string SETTINGS_NUMBER_OF_CHARGING_ERRORS = "numberOfChargingErrors";

        public static string SETTINGS_NUMBER_OF_MEASURE_RLN = "numberOfMeasureRLN";

        public static string SETTINGS_NUMBER_OF_MEASURE_RPE = "numberOfMeasureRPE";

        public static string SETTINGS_NUMBER_OF_MEASURE_RISO = "numberOfMeasureRISO";

        public static string SETTINGS_NUMBER_OF_MEASURE_ISUB = "numberOfMeasureISUB";

        public static string SETTINGS_NUMBER_OF_MEASURE_ILEAK = "numberOfMeasureILEAK";

        public static string SETTINGS_NUMBER_OF_MEASURE_POWER = "numberOfMeasurePOWER";

        public static string SETTINGS_NUMBER_OF_MEASURE_RCD = "numberOfMeasureRCD";

        public static string SETTINGS_NUMBER_OF_MEASURE_WELDER = "numberOfMeasureWelder";

        /// <summary>
        /// The clock is named both as separate parts (second through year) and as one combined
        /// "dateTime" key.
        /// </summary>
        public static string SETTINGS_RTC_SECOND = "second";

        public static string SETTINGS_RTC_MINUTES = "minutes";

        public static string SETTINGS_RTC_HOURS = "hours";

        public static string SETTINGS_RTC_DAYOFWEEK = "dayOfWeek";

        public static string SETTINGS_RTC_DAY = "day";

        public static string SETTINGS_RTC_MONTH = "month";

        public static string SETTINGS_RTC_YEAR = "year";

        public static string SETTINGS_RTC_DATE = "dateTime";

        /// <summary>
        /// These four hold method names. PRCD_METHOD is "PrcdS" with a capital P, unlike the other
        /// three.
        /// </summary>
        public static string PROBE_METHOD = "probe";

        public static string SOCKET_METHOD = "socket";

        public static string CLAMP_METHOD = "clamp";

        public static string PRCD_METHOD = "PrcdS";
    }
}
