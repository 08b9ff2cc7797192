/*
 * Keeps application settings in a SQLite table of text key/value rows and serves them from an
 * in-memory dictionary. Open resolves the file path, opens the connection, creates the table for a
 * new file, and then loads every row whose key names a settingKey member into bufferList. The
 * typed Get and Set overloads read and write only that dictionary. SaveBuffer writes the whole
 * dictionary back in one transaction, and Dispose saves, runs VACUUM and closes, so Open must run
 * before any Get or Set. Nested parameter classes turn per-test defaults into delimited strings
 * and back, and static helpers map test types and numbers to those classes and to device enums.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SQLite;
using PATConfigurator.Procedures;
using System.IO;
using System.Reflection;
using System.Globalization;

namespace PAT815.ApplicationData {
	public class ApplicationSettingClass : IDisposable {

		/// <summary>
		/// Shared by every instance. SetDataTimeFormat changes it and restores this same pattern
		/// when given null or empty text.
		/// </summary>
		private static string _dataTimeFormat = "yyyy/MM/dd H:mm:ss";

		private static string _dataFormat = "yyyy/MM/dd";

		/// <summary>
		/// Read-only view of the shared pattern; the only way to change it is SetDataTimeFormat.
		/// </summary>
		internal static string dataTimeFormat {
			get {
				return _dataTimeFormat;
			}
		}

		internal static string dataFormat {
			get {
				return _dataFormat;
			}
		}

		/// <summary>
		/// Replaces both shared formats independently, and a null or empty argument restores that
		/// format's built-in pattern. For example, SetDataTimeFormat(null, "dd.MM.yyyy") keeps
		/// "yyyy/MM/dd H:mm:ss" for date-time and switches dates to "dd.MM.yyyy".
		/// </summary>
		internal static void SetDataTimeFormat(string dataTimeFormat, string dataFormat) {
			if (string.IsNullOrEmpty(dataTimeFormat))
				_dataTimeFormat = "yyyy/MM/dd H:mm:ss";
			else
				_dataTimeFormat = dataTimeFormat;

			if (string.IsNullOrEmpty(dataFormat))
				_dataFormat = "yyyy/MM/dd";
			else
				_dataFormat = dataFormat;
		}

		/// <summary>
		/// Holds a key, its value and a mustSave flag, which the constructor copies from its isNew
		/// argument.
		/// </summary>
		private class setingItem {
			public settingKey key;
			public object value;
			public bool mustSave;

			public setingItem(settingKey _key, object _value, bool isNew) {
				key = _key;
				value = _value;
				mustSave = isNew;
			}
		}

		private SQLiteConnection connection;

		/// <summary>
		/// Appended by the FilePath setter and by the default path in BuildConnectionString. A
		/// custom path is used as given, without this name.
		/// </summary>
		private const string filename = "settings.db"; //Typ SQLlite v3

		/// <summary>
		/// Static, so every instance shares one path. BuildConnectionString overwrites it with
		/// customPathToSettingFile when that is set; otherwise it fills it only while it is still
		/// null.
		/// </summary>
		private static string filePath = null;

		/// <summary>
		/// When non-empty, this is taken as the complete file path, with no settings.db appended.
		/// It also replaces the shared static path for later instances.
		/// </summary>
		internal string customPathToSettingFile;

		/// <summary>
		/// Takes a directory and stores it with settings.db appended, adding a backslash first if
		/// needed. For example, "\Storage\Config" becomes "\Storage\Config\settings.db", and
		/// "\Storage\Config\" gets only the file name.
		/// </summary>
		internal static string FilePath {
			set {
				filePath = value;
				if (filePath.EndsWith("\\") == false)
					filePath += "\\";

				filePath += filename;
			}
		}

		/// <summary>
		/// Each of these four setters updates both its cached field and the buffered value. The
		/// change reaches the file only when SaveBuffer runs, whether called directly or from
		/// Dispose.
		/// </summary>
		internal bool KeyboardScreenOn { get => keyboardScreenOn; set { keyboardScreenOn = value; Set(settingKey.main_KeyboardOn, value); } }

		internal bool SounMessage { get => soundMessage; set { soundMessage = value; Set(settingKey.main_SoundMessage, value); } }

		internal bool AutoIncrementON { get => autoIncrementON; set { autoIncrementON = value; Set(settingKey.main_AutoincrementationON, value); } }

		internal bool SuspendMode { get => suspendMode; set { suspendMode = value; Set(settingKey.main_SuspendMode, value); } }

		/// <summary>
		/// Maps keys to values loaded from the table or set since. It stays null until Open reaches
		/// BufforAll, so every Get and Set overload depends on Open having run.
		/// </summary>
		private Dictionary<settingKey, object> bufferList;

		/// <summary>
		/// Cached copies of four boolean settings. These initial values hold only until BufforAll
		/// overwrites them from the buffer.
		/// </summary>
		private bool keyboardScreenOn = true;

		private bool soundMessage = true;

		private bool autoIncrementON = true;

		private bool suspendMode = true;

		#region STRUKTURA_TABELI

		/// <summary>
		/// Written as the FileVersion row when CreateStructure builds a new file.
		/// </summary>
		private const int thisFileVersion = 1;

		/// <summary>
		/// Joined into the text of every SQL statement here instead of being passed as a parameter,
		/// and quoted with backticks.
		/// </summary>
		internal const string tableSettings = "Settings";


		/// <summary>
		/// Does no work; nothing touches the file until Open is called.
		/// </summary>
		internal ApplicationSettingClass() {

		}

		/// <summary>
		/// Members are stored by name, not by number. SaveBuffer writes item.Key.ToString() and
		/// BufforAll parses that text back case-sensitively. Renaming a member therefore leaves its
		/// old row unloaded, while changing a number does not affect stored data.
		/// </summary>
		public enum settingKey {

			MAIN_Lang = 1,
			main_UnNetwork = 2,
			main_ShowVoltageWorning = 3,
			main_ShowTestedDeviceOffWorning = 4,
			main_KeyboardOn = 5,
			main_use106Un = 6,
			main_ContinueAutoTest = 7,
			main_userLogin = 8,
			main_PIN = 9,
			main_MeterSN = 10,
			main_InterfaceVersionSetting = 11,

			main_Printer_Use = 12,
			main_Printer_AutoPrint = 13,
			main_Printer_Logo = 14,
			main_Printer_CustomLogo = 15,
			main_SupplierLogo = 16,
			main_Printer_LabelType = 17,
			main_Printer_AutoDeviceLabel = 18,
			main_Printer_AutoBigRCD = 19,
			main_Printer_AutoIEC = 20,
			main_Printer_LeftLine = 21,
			main_Printer_RightLine = 22,
			main_Printer_LeftRightLine = 23,
			main_Printer_CloseWindowAfterPrinting = 24,
			main_WorningNoSaveTestResults = 25,

			main_AcceptLNSwapOnIEC = 26,
			main_LoggerOn = 27,
			main_SoundMessage = 28,
			main_SuspendMode = 29,
			main_WiFi_ON = 30,
			main_AutoincrementationON = 31,
			main_SaveLead = 32,

			main_FlashAir_ON = 33,
			main_FlashAir_SSID = 34,
			main_FlashAir_Password = 35,
			main_FlashAir_Directory = 36,

			test_VisualInspection_Detail = 37,
			testDefaultSetting_RPE = 38,
			testDefaultSetting_Idelta = 39,
			testDefaultSetting_IEC = 40,
			testDefaultSetting_IEC_Complete = 41,
			testDefaultSetting_IPE = 42,
			testDefaultSetting_Isub = 43,
			testDefaultSetting_It = 44,
			testDefaultSetting_Power = 45,
			testDefaultSetting_IClamp = 46,
			testDefaultSetting_RCD = 47,
			testDefaultSetting_RCDIEC = 48,
			testDefaultSetting_RISO = 49,
			testDefaultSetting_HV = 50,
			testDefaultSetting_VisualTest = 51,

			deviceEdit_defaultRetest = 52,
			adminSetting_NormTag = 53,
			WebSerwis_Enable = 54,
			WebSerwis_Adres = 55,
			WebSerwis_LastURL = 56,
			main_SettingsPassword = 57,
			ChangeableAutoprocedures = 58,
			main_autoRemoteStart = 59,
			EnableBrotherWifi = 60,
			main_shortQrCode = 61,
			main_AllowToDemandTest = 62,
			main_FreqN = 63,
			DelayedTime=64,
			BrotherSerialNumber=65,
            BrotherHeaderText1=66,
			BrotherHeaderText2 =67,

        }

		/// <summary>
		/// Base for per-test default settings that round-trip through a single string. Subclasses
		/// write each field as a name, separatorKey, the value and separatorSekcji, and they parse
		/// by splitting on those two control characters, so names and values must not contain them.
		/// This ToString is internal and hides object.ToString without overriding it. Subclass
		/// versions run through a reference of this type or a subclass type; through an object
		/// reference, object.ToString runs instead.
		/// </summary>
		public class defaultSettinTestParameter {
			/// <summary>
			/// Ends each name/value section. It is declared once here, so every subclass shares the
			/// same delimiter.
			/// </summary>
			protected char separatorSekcji = (char)1;
			protected char separatorKey = (char)2;

			/// <summary>
			/// The base form writes an empty string, which is what a type without an override
			/// serializes to.
			/// </summary>
			internal virtual string ToString() {
				return "";
			}

			/// <summary>
			/// The base form ignores the text, so the object keeps its current values.
			/// </summary>
			internal virtual void Parse(string text) {

			}
		}

		/// <summary>
		/// Holds a plain list of strings instead of named sections, so only separatorKey is used,
		/// as a terminator after each entry.
		/// </summary>
		public class defaultSettinTestParameterVisualityTest : defaultSettinTestParameter {
			public string[] items;

			/// <summary>
			/// Skips null and empty entries and ends each kept entry with separatorKey. For
			/// example, {"A", "", "B"} becomes A, separator, B, separator.
			/// </summary>
			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				if (items != null) {
					for (int i = 0; i < items.Length; i++) {
						if (string.IsNullOrEmpty(items[i]))
							continue;

						output.Append(items[i] + separatorKey.ToString());
					}
				}
				return output.ToString();

			}

			/// <summary>
			/// Null or empty text leaves items unchanged. Otherwise the split keeps a trailing
			/// empty element: the text produced from {"A", "", "B"} parses back to {"A", "B", ""},
			/// and a later ToString drops that last entry again.
			/// </summary>
			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				// Empties the old array in place before the reference is replaced, so any other
				// code still holding that array sees empty entries.
				if (items != null)
					Array.Clear(items, 0, items.Length);

				items = text.Split(separatorKey);
			}
		}

		/// <summary>
		/// CreateSpecyficSetting creates this class for TypPomiaruEnum.RPE.
		/// </summary>
		public class defaultSettinTestParameterRPE : defaultSettinTestParameter {
			public int I = 1; //A
			public float limitR = 1; //Om
			public float time = 5; //0.1s

			public int metodTest = 1;

			/// <summary>
			/// Writes four sections in a fixed order. limitR uses the invariant culture, so 1.5 is
			/// written as "1.5" on every locale. time.ToString("0") rounds to a whole number, so
			/// 12.6 is written as "13".
			/// </summary>
			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("I" + separatorKey.ToString() + I.ToString() + separatorSekcji.ToString());
				output.Append("limitR" + separatorKey.ToString() + limitR.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());

				output.Append("metodTest" + separatorKey.ToString() + metodTest.ToString() + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				// The trailing separatorSekcji leaves an empty last element. Splitting that gives
				// a single empty name, which matches no key, so podParametry[1] is never read for
				// it. A section that is exactly a known name with no separatorKey, such as "time",
				// throws IndexOutOfRangeException. DeserializeDefaultSetting catches it, so fields
				// parsed before that section keep their new values.
				string[] parametry = text.Split(separatorSekcji);

				// Names are compared exactly and may come in any order. Unknown names are ignored,
				// and when a name repeats, the last value wins.
				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "I")
						I = Pomocnicze.tryParse.toInt(podParametry[1], 1);

					if (podParametry[0] == "limitR")
						limitR = Pomocnicze.tryParse.toFloat(podParametry[1], 1);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

					if (podParametry[0] == "metodTest")
						metodTest = Pomocnicze.tryParse.toInt(podParametry[1], 1);
				}

			}
		}

		/// <summary>
		/// CreateSpecyficSetting creates this class for TypPomiaruEnum.IDELTA.
		/// </summary>
		public class defaultSettinTestParameterIdelta : defaultSettinTestParameter {
			public decimal limitI = 0.001M; //mA
			public float time = 5; //0.1s

			public bool clamp = false;
			public bool changePolarity = true;
			public int testMetod = 0;

			/// <summary>
			/// Polarity is written under "ChangePolarity" and testMetod under "metodTest". Parse
			/// matches those written strings, not the field names, so both methods must change
			/// together.
			/// </summary>
			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("limitI" + separatorKey.ToString() + limitI.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());

				output.Append("clamp" + separatorKey.ToString() + clamp.ToString() + separatorSekcji.ToString());
				
				output.Append("ChangePolarity" + separatorKey.ToString() + changePolarity.ToString() + separatorSekcji.ToString());

				output.Append("metodTest" + separatorKey.ToString() + testMetod.ToString() + separatorSekcji.ToString());

				return output.ToString();

			}

			/// <summary>
			/// clamp and changePolarity arrive as the "True" or "False" text that bool.ToString
			/// wrote, and each is handed to Pomocnicze.tryParse.toBool.
			/// </summary>
			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "limitI")
						limitI = Pomocnicze.tryParse.toDecimal(podParametry[1], 0.001M);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

					if (podParametry[0] == "clamp")
						clamp = Pomocnicze.tryParse.toBool(podParametry[1], false);

					if (podParametry[0] == "ChangePolarity")
						changePolarity = Pomocnicze.tryParse.toBool(podParametry[1], true);

					if (podParametry[0] == "metodTest")
						testMetod = Pomocnicze.tryParse.toInt(podParametry[1], 1);
				}

			}

		}

		/// <summary>
		/// Created for TypPomiaruEnum.IEC. It has a single flag, serialized under "IEC_PRCD" as
		/// "True" or "False".
		/// </summary>
		public class defaultSettinTestParameterIEC : defaultSettinTestParameter {
			public bool IEC_PRCD = false;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("IEC_PRCD" + separatorKey.ToString() + IEC_PRCD.ToString() + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "IEC_PRCD")
						IEC_PRCD = Pomocnicze.tryParse.toBool(podParametry[1], false);
				}

			}
		}

		/// <summary>
		/// CreateSpecyficSetting has no case for this class. Uiso and mode are constants, so
		/// ToString skips them and Parse cannot change them. Only the three RPE values and the two
		/// RISO values round-trip.
		/// </summary>
		public class defaultSettinTestParameterIEC_Complete : defaultSettinTestParameter {
			public int RPE_In = 1; //A
			public float RPE_time = 5; //0.1s
			public float RPE_Limit = 1;

			public const int Uiso = 3;
			public const int mode = 1;//MOHM

			public float RISO_time = 5; //0.1s
			public float RISO_Limit = 1000000;

			/// <summary>
			/// RPE_In is an int written as is. Both time fields are rounded to whole numbers by
			/// "0", and both limits use the invariant culture.
			/// </summary>
			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("RPE_In" + separatorKey.ToString() + RPE_In.ToString() + separatorSekcji.ToString());
				output.Append("RPE_time" + separatorKey.ToString() + RPE_time.ToString("0") + separatorSekcji.ToString());
				output.Append("RPE_Limit" + separatorKey.ToString() + RPE_Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				output.Append("RISO_time" + separatorKey.ToString() + RISO_time.ToString("0") + separatorSekcji.ToString());
				output.Append("RISO_Limit" + separatorKey.ToString() + RISO_Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());


				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "RPE_In")
						RPE_In = Pomocnicze.tryParse.toInt(podParametry[1], 1);

					if (podParametry[0] == "RPE_time")
						RPE_time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

					if (podParametry[0] == "RPE_Limit")
						RPE_Limit = Pomocnicze.tryParse.toFloat(podParametry[1], 1);


					if (podParametry[0] == "RISO_time")
						RISO_time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

					if (podParametry[0] == "RISO_Limit")
						RISO_Limit = Pomocnicze.tryParse.toFloat(podParametry[1], 1000000);

				}

			}
		}

		/// <summary>
		/// Created for TypPomiaruEnum.IPE. Here time is an int, unlike most sibling classes, so "0"
		/// writes it unchanged and Parse reads it with toInt.
		/// </summary>
		public class defaultSettinTestParameterIPE : defaultSettinTestParameter {
			public int time = 5; //0.1s
			public decimal Limit = 0.001M; //MOHM
			public bool clamp = false;
			public bool changePolarity = true;
			public int testMetod = 0;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("Limit" + separatorKey.ToString() + Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());

				output.Append("clamp" + separatorKey.ToString() + clamp.ToString() + separatorSekcji.ToString());

				output.Append("ChangePolarity" + separatorKey.ToString() + changePolarity.ToString() + separatorSekcji.ToString());

				output.Append("metodTest" + separatorKey.ToString() + testMetod.ToString() + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Limit")
						Limit = Pomocnicze.tryParse.toDecimal(podParametry[1], 0.001M);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toInt(podParametry[1], 5);

					if (podParametry[0] == "clamp")
						clamp = Pomocnicze.tryParse.toBool(podParametry[1], false);

					if (podParametry[0] == "ChangePolarity")
						changePolarity = Pomocnicze.tryParse.toBool(podParametry[1], true);

					if (podParametry[0] == "metodTest")
						testMetod = Pomocnicze.tryParse.toInt(podParametry[1], 0);
				}

			}
		}

		/// <summary>
		/// Created for TypPomiaruEnum.ISUB. ToString writes time before Limit, but Parse accepts
		/// the sections in either order.
		/// </summary>
		public class defaultSettinTestParameterIsub : defaultSettinTestParameter {
			public float time = 5; //0.1s
			public float Limit = 0.001f; //mA

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());
				output.Append("Limit" + separatorKey.ToString() + Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Limit")
						Limit = Pomocnicze.tryParse.toFloat(podParametry[1], 0.001f);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

				}

			}
		}

		/// <summary>
		/// Created for TypPomiaruEnum.IT. testMetod starts at -1, so an object that was never
		/// parsed serializes it as "-1".
		/// </summary>
		public class defaultSettinTestParameterIt : defaultSettinTestParameter {
			public float time = 5; //0.1s
			public float Limit = 0.001f; //mA
			public bool changePolarity = true;
			public int testMetod = -1;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());
				output.Append("Limit" + separatorKey.ToString() + Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				output.Append("ChangePolarity" + separatorKey.ToString() + changePolarity.ToString() + separatorSekcji.ToString());
				output.Append("metodTest" + separatorKey.ToString() + testMetod.ToString() + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Limit")
						Limit = Pomocnicze.tryParse.toFloat(podParametry[1], 0.001f);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

					if (podParametry[0] == "ChangePolarity")
						changePolarity = Pomocnicze.tryParse.toBool(podParametry[1], true);

					if (podParametry[0] == "metodTest")
						testMetod = Pomocnicze.tryParse.toInt(podParametry[1], 1);
				}

			}
		}

		/// <summary>
		/// Created for TypPomiaruEnum.S. It has two sections: a rounded time and a clamp flag.
		/// </summary>
		public class defaultSettinTestParameterPower : defaultSettinTestParameter {
			public float time = 5; //0.1s
			public bool clamp = false;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());
				output.Append("clamp" + separatorKey.ToString() + clamp.ToString() + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "clamp")
						clamp = Pomocnicze.tryParse.toBool(podParametry[1], false);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);
				}

			}
		}

		/// <summary>
		/// CreateSpecyficSetting maps both TypPomiaruEnum.RCD and RCDIEC to this class. The three
		/// int choices are stored as plain numbers and the five flags as "True" or "False".
		/// </summary>
		public class defaultSettinTestParameterRCD : defaultSettinTestParameter {
			public int Idn = 0;
			public int phase = 0;
			public int fuseTyp = 0;

			public bool Ia = true;
			public bool tax05 = true;
			public bool tax1 = true;
			public bool tax2 = true;
			public bool tax5 = true;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("Idn" + separatorKey.ToString() + Idn.ToString() + separatorSekcji.ToString());
				output.Append("phase" + separatorKey.ToString() + phase.ToString() + separatorSekcji.ToString());
				output.Append("fuseTyp" + separatorKey.ToString() + fuseTyp.ToString() + separatorSekcji.ToString());

				output.Append("Ia" + separatorKey.ToString() + Ia.ToString() + separatorSekcji.ToString());
				output.Append("tax05" + separatorKey.ToString() + tax05.ToString() + separatorSekcji.ToString());
				output.Append("tax1" + separatorKey.ToString() + tax1.ToString() + separatorSekcji.ToString());
				output.Append("tax2" + separatorKey.ToString() + tax2.ToString() + separatorSekcji.ToString());
				output.Append("tax5" + separatorKey.ToString() + tax5.ToString() + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Idn")
						Idn = Pomocnicze.tryParse.toInt(podParametry[1], 0);

					if (podParametry[0] == "phase")
						phase = Pomocnicze.tryParse.toInt(podParametry[1], 0);

					if (podParametry[0] == "fuseTyp")
						fuseTyp = Pomocnicze.tryParse.toInt(podParametry[1], 0);

					if (podParametry[0] == "Ia")
						Ia = Pomocnicze.tryParse.toBool(podParametry[1], true);

					if (podParametry[0] == "tax05")
						tax05 = Pomocnicze.tryParse.toBool(podParametry[1], true);

					if (podParametry[0] == "tax1")
						tax1 = Pomocnicze.tryParse.toBool(podParametry[1], true);

					if (podParametry[0] == "tax2")
						tax2 = Pomocnicze.tryParse.toBool(podParametry[1], true);

					if (podParametry[0] == "tax5")
						tax5 = Pomocnicze.tryParse.toBool(podParametry[1], true);
				}

			}

		}

		/// <summary>
		/// Created for TypPomiaruEnum.RISO. Uiso and mode are stored as plain integers, and this
		/// class does not pass them through ConvertToRISOVoltage.
		/// </summary>
		public class defaultSettinTestParameterRISO : defaultSettinTestParameter {
			public int Uiso = 1;
			public int mode = 4;
			public float time = 5; //0.1s
			public float limit = 1000000; //MOHM

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("Uiso" + separatorKey.ToString() + Uiso.ToString() + separatorSekcji.ToString());
				output.Append("mode" + separatorKey.ToString() + mode.ToString() + separatorSekcji.ToString());
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());
				output.Append("limit" + separatorKey.ToString() + limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Uiso")
						Uiso = Pomocnicze.tryParse.toInt(podParametry[1], 1);

					if (podParametry[0] == "mode")
						mode = Pomocnicze.tryParse.toInt(podParametry[1], 4);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

					if (podParametry[0] == "limit")
						limit = Pomocnicze.tryParse.toFloat(podParametry[1], 1000000);
				}

			}
		}

		/// <summary>
		/// Created for TypPomiaruEnum.HV. U is stored as an integer, and limitI is a decimal
		/// written in the invariant culture, so 0.001 is written as "0.001".
		/// </summary>
		public class defaultSettinTestParameterHV : defaultSettinTestParameter {
			public int U = 1;
			public float time = 5; //0.1s
			public decimal limitI = 0.001M; //mA

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("U" + separatorKey.ToString() + U.ToString() + separatorSekcji.ToString());
				output.Append("limitI" + separatorKey.ToString() + limitI.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "U")
						U = Pomocnicze.tryParse.toInt(podParametry[1], 1);

					if (podParametry[0] == "limitI")
						limitI = Pomocnicze.tryParse.toDecimal(podParametry[1], 0.1M);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);
				}

			}
		}

		/// <summary>
		/// defaultSettinTestParameterIClamp stores this as its integer value, and
		/// ConvertFromIClampRangeToString turns it into display text.
		/// </summary>
		public enum IClampRange {
			Low = 0,
			High = 1
		}

		/// <summary>
		/// CreateSpecyficSetting creates this class for TypPomiaruEnum.ICLAMP.
		/// </summary>
		public class defaultSettinTestParameterIClamp : defaultSettinTestParameter {
			public float time = 5; //0.1s
			public float limit = 0.001f;
			public IClampRange range = IClampRange.Low;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());
				output.Append("limit" + separatorKey.ToString() + limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());
				// range is written as its underlying number, so Low becomes "0" and High becomes
				// "1".
				output.Append("range" + separatorKey.ToString() + ((int)range).ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

					// The parsed int is cast without a range check. A stored "7" therefore gives
					// an IClampRange of 7, which ConvertFromIClampRangeToString turns into an
					// empty string.
					if (podParametry[0] == "range")
						range = (IClampRange)Pomocnicze.tryParse.toInt(podParametry[1], 0);

					if (podParametry[0] == "limit")
						limit = Pomocnicze.tryParse.toFloat(podParametry[1], 0.1f);
				}

			}
		}


		/// <summary>
		/// Created for TypPomiaruEnum.RisoWelderLNW. It has the same sections as the RISO class,
		/// except mode.
		/// </summary>
		public class defaultSettinTestParameterRISOWelderLNW : defaultSettinTestParameter {
			public int Uiso = 1;
			public float time = 5; //0.1s
			public float limit = 1000000; //MOHM

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("Uiso" + separatorKey.ToString() + Uiso.ToString() + separatorSekcji.ToString());
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());
				output.Append("limit" + separatorKey.ToString() + limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Uiso")
						Uiso = Pomocnicze.tryParse.toInt(podParametry[1], 1);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

					if (podParametry[0] == "limit")
						limit = Pomocnicze.tryParse.toFloat(podParametry[1], 1000000);
				}

			}

		}

		/// <summary>
		/// Created for TypPomiaruEnum.RisoWelderPES. Its format matches the LNW class exactly, and
		/// only the initial time of 10 differs.
		/// </summary>
		public class defaultSettinTestParameterRISOWelderPES : defaultSettinTestParameter {
			public int Uiso = 1;
			public float time = 10; //0.1s
			public float limit = 1000000; //MOHM

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("Uiso" + separatorKey.ToString() + Uiso.ToString() + separatorSekcji.ToString());
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());
				output.Append("limit" + separatorKey.ToString() + limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Uiso")
						Uiso = Pomocnicze.tryParse.toInt(podParametry[1], 1);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

					if (podParametry[0] == "limit")
						limit = Pomocnicze.tryParse.toFloat(podParametry[1], 1000000);
				}

			}
		}

		/// <summary>
		/// Created for TypPomiaruEnum.urWeld and serialized as a single Limit section.
		/// </summary>
		public class defaultSettinTestParameterUrWeld : defaultSettinTestParameter {
			public float Limit = 100;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("Limit" + separatorKey.ToString() + Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Limit")
						Limit = Pomocnicze.tryParse.toFloat(podParametry[1], 100);

				}

			}

		}

		/// <summary>
		/// Created for TypPomiaruEnum.upWeld and serialized as a single Limit section.
		/// </summary>
		public class defaultSettinTestParameterUpWeld : defaultSettinTestParameter {
			public float Limit = 100;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("Limit" + separatorKey.ToString() + Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Limit")
						Limit = Pomocnicze.tryParse.toFloat(podParametry[1], 100);

				}

			}

		}

		/// <summary>
		/// Created for TypPomiaruEnum.UPelvSelv. The two limits are separate sections and are never
		/// compared here, so Parse can leave LimitLower above LimitUpper.
		/// </summary>
		public class defaultSettinTestParameterUPelvSelv : defaultSettinTestParameter {
			public float time = 5; //0.1s
			public float LimitLower = 23;
			public float LimitUpper = 25;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());
				output.Append("LimitLower" + separatorKey.ToString() + LimitLower.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());
				output.Append("LimitUpper" + separatorKey.ToString() + LimitUpper.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "LimitLower")
						LimitLower = Pomocnicze.tryParse.toFloat(podParametry[1], 23);

					if (podParametry[0] == "LimitUpper")
						LimitUpper = Pomocnicze.tryParse.toFloat(podParametry[1], 25);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

				}

			}
		}

		/// <summary>
		/// Created for TypPomiaruEnum.IL. It uses the same two-section format as the Isub class.
		/// </summary>
		public class defaultSettinTestParameterIL : defaultSettinTestParameter {
			public float time = 5; //0.1s
			public float Limit = 0.001f; //mA

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());
				output.Append("Limit" + separatorKey.ToString() + Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Limit")
						Limit = Pomocnicze.tryParse.toFloat(podParametry[1], 0.001f);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toFloat(podParametry[1], 5);

				}

			}
		}

		/// <summary>
		/// Created for TypPomiaruEnum.IP. time is an int, and the method field is written under the
		/// name "Method", not the "metodTest" used by sibling classes.
		/// </summary>
		public class defaultSettinTestParameterIP : defaultSettinTestParameter {
			public int time = 10; //0.1s
			public decimal Limit = 0.001M; //mA
			public bool changePolarity = true;
			public int metohod = 0;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("Limit" + separatorKey.ToString() + Limit.ToString(CultureInfo.InvariantCulture) + separatorSekcji.ToString());
				output.Append("time" + separatorKey.ToString() + time.ToString("0") + separatorSekcji.ToString());

				output.Append("ChangePolarity" + separatorKey.ToString() + changePolarity.ToString() + separatorSekcji.ToString());

				output.Append("Method" + separatorKey.ToString() + metohod.ToString() + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "Limit")
						Limit = Pomocnicze.tryParse.toDecimal(podParametry[1], 0.001M);

					if (podParametry[0] == "time")
						time = Pomocnicze.tryParse.toInt(podParametry[1], 5);

					if (podParametry[0] == "ChangePolarity")
						changePolarity = Pomocnicze.tryParse.toBool(podParametry[1], true);

					if (podParametry[0] == "Method")
						metohod = Pomocnicze.tryParse.toInt(podParametry[1], 0);
				}

			}
		}

		/// <summary>
		/// Created for TypPomiaruEnum.U0. All four numbers are ints, and PEAK15 is written as
		/// "True" or "False".
		/// </summary>
		public class defaultSettinTestParameterU0 : defaultSettinTestParameter {
			public int U0 = 20;
			public int UType = 0;

			public int LimitPEAK = 0;
			public int LimitRMS = 0;

			public bool PEAK15 = true;

			internal override string ToString() {
				StringBuilder output = new StringBuilder();
				output.Append("U0" + separatorKey.ToString() + U0.ToString() + separatorSekcji.ToString());
				output.Append("UType" + separatorKey.ToString() + UType.ToString() + separatorSekcji.ToString());

				output.Append("LimitPEAK" + separatorKey.ToString() + LimitPEAK.ToString() + separatorSekcji.ToString());
				output.Append("LimitRMS" + separatorKey.ToString() + LimitRMS.ToString() + separatorSekcji.ToString());


				output.Append("PEAK15" + separatorKey.ToString() + PEAK15.ToString() + separatorSekcji.ToString());

				return output.ToString();

			}

			internal override void Parse(string text) {
				if (string.IsNullOrEmpty(text))
					return;

				string[] parametry = text.Split(separatorSekcji);

				foreach (string item in parametry) {
					string[] podParametry = item.Split(separatorKey);
					if (podParametry[0] == "U0")
						U0 = Pomocnicze.tryParse.toInt(podParametry[1], 20);

					if (podParametry[0] == "UType")
						UType = Pomocnicze.tryParse.toInt(podParametry[1], 0);

					if (podParametry[0] == "LimitPEAK")
						LimitPEAK = Pomocnicze.tryParse.toInt(podParametry[1], 0);

					if (podParametry[0] == "LimitRMS")
						LimitRMS = Pomocnicze.tryParse.toInt(podParametry[1], 0);

					if (podParametry[0] == "PEAK15")
						PEAK15 = Pomocnicze.tryParse.toBool(podParametry[1], true);
				}

			}

		}


		#endregion

		#region Zapis/Odczyt

		/// <summary>
		/// Returns true once the buffer has been loaded. If any step throws, the exception is
		/// logged with Logger.WriteError and not rethrown, and Open returns false.
		/// </summary>
		internal bool Open() {
			try {
				bool nowyPlik = false;

				// This step must come first because BuildConnectionString is what sets filePath,
				// and the checks below use that path.
				connection = new SQLiteConnection(BuildConnectionString());

				// Checked before the connection opens, because opening a SQLite connection creates
				// a missing file, which would then look like an existing one.
				if (File.Exists(filePath) == false)
					nowyPlik = true;

				//Tworzenie ścieżki jak nie istnieje
				if (Directory.Exists(Path.GetDirectoryName(filePath)) == false)
					Directory.CreateDirectory(Path.GetDirectoryName(filePath));

				//Połaczenie z bazą danych   

				try {
					// Makes one retry with a fresh connection object. If that also fails, control
					// goes to the outer catch and Open returns false.
					connection.Open();
				} catch (Exception) {
					connection = new SQLiteConnection(BuildConnectionString());
					connection.Open();
				}

				// A new file gets the table and its two version rows; an existing file goes to
				// UpdateIfNeed instead.
				if (nowyPlik) {
					//STWORZENIE NOWEJ STRUKTURY
					CreateStructure();

				} else {
					UpdateIfNeed();
				}

				//Wczytywanie do bufora
				BufforAll();

				return true;
			} catch (Exception ex) {
				Logger.WriteError(ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Rebuilds bufferList from scratch on every call, which discards any unsaved Set values,
		/// then refreshes the four cached flags. Errors are logged, not thrown, and the reader and
		/// command are released after either outcome.
		/// </summary>
		private void BufforAll() {
			bufferList = new Dictionary<settingKey, object>();
			SQLiteDataReader reader = null;
			SQLiteCommand command = null;

			try {
				//Ustawienia
				command = new SQLiteCommand();
				command.Connection = connection;
				command.CommandText = "SELECT * FROM `" + tableSettings + "`;";

				// SELECT * relies on column order: 0 is the id, 1 is SET_Key and 2 is SET_Value,
				// matching CreateStructure.
				reader = command.ExecuteReader();

				while (reader.Read()) {
					try {
						// Rows whose key is not a settingKey name, such as FileVersion and
						// ApplicationVersion, make Enum.Parse throw, and the empty catch skips
						// them. A duplicate key is also skipped, which keeps the first value. The
						// value is stored as the reader's object, not converted to text.
						bufferList.Add((settingKey)Enum.Parse(typeof(settingKey), reader.GetString(1), false), reader[2]);
					} catch {

					}
				}

				// Seeds a missing sound setting with bool.TrueString, "True". Get(key, bool)
				// treats any text other than "0" as true, so this reads as true even though
				// Set(bool) writes "1".
				if (bufferList.ContainsKey(settingKey.main_SoundMessage) == false)
					bufferList.Add(settingKey.main_SoundMessage, bool.TrueString);

				// Read only after the buffer is filled. Each flag falls back to true when its row
				// is absent.
				keyboardScreenOn = Get(settingKey.main_KeyboardOn, true);
				soundMessage = Get(settingKey.main_SoundMessage, true);
				suspendMode = Get(settingKey.main_SuspendMode, true);
				autoIncrementON = Get(settingKey.main_AutoincrementationON, true);

			} catch (Exception ex) {
				Logger.WriteError("ApplicationSettingClass.Bufffer:" + ex.Message);
			}

			if (reader != null) {
				reader.Close();
				reader.Dispose();
				reader = null;
			}

			if (command != null) {
				command.Dispose();
				command = null;
			}
		}

		/// <summary>
		/// Rewrites every buffered key in one transaction by deleting and re-inserting its row,
		/// which keeps SET_Key unique. Values go through ToString, so bools are saved as "1" or "0"
		/// and the seeded sound value as "True". Rows outside the buffer, such as the version rows,
		/// are left as they are. Any exception rolls back the whole batch and returns silently.
		/// </summary>
		public void SaveBuffer() { //Zapis
			if (bufferList == null)
				return;

			// All rows are committed together at the end, or rolled back together on failure.
			BeginTransaction();
			try {
				foreach (KeyValuePair<settingKey, object> item in bufferList) {
					SQLiteCommand command = new SQLiteCommand();
					command.Connection = connection;
					command.CommandText = "DELETE FROM `" + tableSettings + "` WHERE `SET_Key`=@SET_Key";
					// One command serves both statements. @SET_Key stays set from the DELETE, and
					// @SET_Value is added only before the INSERT.
					command.Parameters.Add("@SET_Key", DbType.String);
					command.Parameters["@SET_Key"].Value = item.Key.ToString();
					command.ExecuteNonQuery();

					command.CommandText = "INSERT INTO `" + tableSettings + "` (`SET_Key`,`SET_Value`) VALUES (@SET_Key,@SET_Value)";
					command.Parameters.Add("@SET_Value", DbType.String);
					command.Parameters["@SET_Value"].Value = item.Value.ToString();
					command.ExecuteNonQuery();

					command.Dispose();

				}
			} catch {
				RollBackTransaction();
				return;
			}


			// Reached only when every key was written; it ends the transaction opened above.
			CommitTransaction();

		}

		/// <summary>
		/// Builds the table with a unique SET_Key, which is why SaveBuffer deletes a row before
		/// inserting it. The two version rows are not settingKey names, so BufforAll never loads
		/// them and SaveBuffer never rewrites them. Failures are logged and return false.
		/// </summary>
		private bool CreateStructure() {
			try {
				//Ustawienia
				string sql = "CREATE TABLE IF NOT EXISTS `" + tableSettings + "` (SETk_1_ID INTEGER PRIMARY KEY,SET_Key TEXT Unique,SET_Value TEXT);";
				SQLiteCommand command = new SQLiteCommand(connection);
				command.CommandText = sql;
				command.ExecuteNonQuery();

				//Wersja aktualnego pliku
				command.CommandText = "INSERT INTO `" + tableSettings + "` (`SET_Key`,`SET_Value`) VALUES ('FileVersion','" + thisFileVersion.ToString() + "')";
				command.ExecuteNonQuery();

				// Stores the executing assembly's version as text.
				command.CommandText = "INSERT INTO `" + tableSettings + "` (`SET_Key`,`SET_Value`) VALUES ('ApplicationVersion','" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "')";
				command.ExecuteNonQuery();

				return true;
			} catch (Exception ex) {
				Logger.WriteError("ApplicationSettingClass.CreateStructure:" + ex.Message);
				return false;
			}
		}

		private bool UpdateIfNeed() {


			return true;
		}

		/// <summary>
		/// Reports whether the column name occurs anywhere in the table's stored CREATE statement,
		/// as a plain substring. For the Settings table, asking for "Key" returns true because
		/// "SET_Key" contains it. An unknown table yields no row, so the result is false.
		/// </summary>
		public bool columnExists(string table, string column) {
			// Holds the connection object's lock for the whole query.
			lock (connection) {
				SQLiteCommand cmd = new SQLiteCommand("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @Table");

				cmd.Parameters.Add("@Table", DbType.String, table.Length).Value = table;
				cmd.Connection = connection;

				SQLiteDataReader rdr = cmd.ExecuteReader();
				if (rdr.Read()) {
					bool found = (rdr.GetString(0).IndexOf(column) > -1);
					rdr.Close();

					return found;
				} else {
					rdr.Close();
					return false;
				}
			}
		}

		/// <summary>
		/// Chooses the path in priority order: a non-empty customPathToSettingFile first, then a
		/// path already in filePath (from the FilePath setter or an earlier call), and finally the
		/// application path plus DATA\settings.db.
		/// </summary>
		private string BuildConnectionString() {
			if (string.IsNullOrEmpty(customPathToSettingFile) == false)
				filePath = customPathToSettingFile;
			else if (filePath == null)
				filePath = Pomocnicze.frameworkWinCE_Extends.GetApplicationPath() + "DATA" + "\\" + filename;

			return "Data Source=" + filePath + ";Version=3;" + "PRAGMA count_changes=OFF;" + "PRAGMA temp_store=MEMORY;" + "PRAGMA synchronous = ON;" + "PRAGMA journal_mode = MEMORY;" + "PRAGMA encoding = \"UTF-8\";" + "PRAGMA locking_mode = EXCLUSIVE;";
		}

		#region Transakcje

		/// <summary>
		/// Records whether this class has opened a transaction. BeginTransaction does nothing while
		/// one is open, and Commit or RollBack do nothing when none is.
		/// </summary>
		private bool transactionIsOn = false;

		private void BeginTransaction() {
			if (transactionIsOn == false) {
				SQLiteCommand command = new SQLiteCommand("BEGIN TRANSACTION", connection);
				command.ExecuteNonQuery();
				command.Dispose();
				transactionIsOn = true;
			}
		}

		private void CommitTransaction() {
			if (transactionIsOn == true) {
				SQLiteCommand command = new SQLiteCommand("COMMIT TRANSACTION", connection);
				command.ExecuteNonQuery();
				command.Dispose();
				transactionIsOn = false;
			}
		}

		private void RollBackTransaction() {
			if (transactionIsOn == true) {
				SQLiteCommand command = new SQLiteCommand("ROLLBACK TRANSACTION", connection);
				command.ExecuteNonQuery();
				command.Dispose();
				transactionIsOn = false;
			}
		}

		/// <summary>
		/// Commits any open transaction first, because SQLite does not allow VACUUM inside a
		/// transaction; VACUUM then rebuilds the file compactly. Does nothing when there is no
		/// connection, and only logs failures.
		/// </summary>
		public void Defragmentacja() {
			try {
				if (connection != null) {
					CommitTransaction();
					SQLiteCommand command = new SQLiteCommand();
					command.CommandText = "VACUUM;";
					command.Connection = connection;
					command.ExecuteNonQuery();
					command.Dispose();
				}
			} catch (Exception ex) {
				Logger.WriteError("bazaDanychClass.Defragmentacja:" + ex.Message);
			}
		}

		#endregion

		/// <summary>
		/// Returns null when the key is absent; the typed overloads below treat that null as a
		/// signal to use their default.
		/// </summary>
		internal string Get(settingKey key) {
			return this.Get(key, null);
		}

		/// <summary>
		/// Returns the stored object's ToString, so a bool saved through Set comes back as "1" or
		/// "0".
		/// </summary>
		internal string Get(settingKey key, string defaultValue) {
			if (bufferList.ContainsKey(key))
				return bufferList[key].ToString();
			else
				return defaultValue;
		}

		/// <summary>
		/// An absent key gives a null string, which float.Parse rejects, so the default is
		/// returned. Present text is parsed with the invariant culture, matching Set(float); for
		/// example, "0.5" gives 0.5f.
		/// </summary>
		internal float Get(settingKey key, float defaultValue) {
			string value = Get(key);
			try {
				return float.Parse(value, CultureInfo.InvariantCulture);
			} catch {
				return defaultValue;
			}
		}

		/// <summary>
		/// int.Parse uses the current culture. Non-numeric text such as "abc" falls back to
		/// defaultValue, and so does an absent key.
		/// </summary>
		internal int Get(settingKey key, int defaultValue) {
			string value = Get(key);
			try {
				if (value == null)
					return defaultValue;
				return int.Parse(value);
			} catch {
				return defaultValue;
			}
		}

		/// <summary>
		/// Only the exact text "0" gives false; "1", "True" and even "False" all give true. An
		/// absent key gives defaultValue.
		/// </summary>
		internal bool Get(settingKey key, bool defaultValue) {
			string value = Get(key);
			try {
				if (value == null)
					return defaultValue;
				return (value != "0");
			} catch {
				return defaultValue;
			}
		}

		/// <summary>
		/// Parses with the invariant culture and does not use the shared dataTimeFormat.
		/// Unparseable text falls back to defaultValue.
		/// </summary>
		internal DateTime Get(settingKey key, DateTime defaultValue) {
			string value = Get(key);
			try {
				if (value == null)
					return defaultValue;

				return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
			} catch {
				return defaultValue;
			}
		}

		/// <summary>
		/// Overwrites or adds the buffered entry, and nothing reaches the file until SaveBuffer.
		/// value must not be null, because ToString is called on it.
		/// </summary>
		internal void Set(settingKey key, string value) {
			if (bufferList.ContainsKey(key))
				bufferList[key] = value.ToString();
			else
				bufferList.Add(key, value.ToString());
		}

		/// <summary>
		/// Writes with the invariant culture so that Get(float) reads the value back on any locale;
		/// for example, 1.5f is stored as "1.5".
		/// </summary>
		internal void Set(settingKey key, float value) {
			if (bufferList.ContainsKey(key))
				bufferList[key] = value.ToString(CultureInfo.InvariantCulture);
			else
				bufferList.Add(key, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Stores the integer in the current culture's form, which Get(key, int) parses back with
		/// int.Parse.
		/// </summary>
		internal void Set(settingKey key, int value) {
			if (bufferList.ContainsKey(key))
				bufferList[key] = value.ToString();
			else
				bufferList.Add(key, value.ToString());
		}

		/// <summary>
		/// Stores "1" or "0", the two forms Get(key, bool) decodes.
		/// </summary>
		internal void Set(settingKey key, bool value) {
			if (bufferList.ContainsKey(key)) {
				if (value == true)
					bufferList[key] = "1";
				else
					bufferList[key] = "0";
			} else {
				if (value == true)
					bufferList.Add(key, "1");
				else
					bufferList.Add(key, "0");
			}

		}

		#endregion

		#region 

		/// <summary>
		/// Returns a fresh parameter object with its initial values for each listed test type, and
		/// null for any other type. RCD and RCDIEC share one class. Callers can pass the result to
		/// DeserializeDefaultSetting to fill it from stored text.
		/// </summary>
		public static defaultSettinTestParameter CreateSpecyficSetting(controlTestBaseConfigurate.TypPomiaruEnum typ) {
			defaultSettinTestParameter output = null;
			switch (typ) {
				case controlTestBaseConfigurate.TypPomiaruEnum.VisualInspection:
					output = new defaultSettinTestParameterVisualityTest();
					break;
				case controlTestBaseConfigurate.TypPomiaruEnum.IDELTA:
					output = new defaultSettinTestParameterIdelta();
					break;
				case controlTestBaseConfigurate.TypPomiaruEnum.IEC:
					output = new defaultSettinTestParameterIEC();
					break;
				case controlTestBaseConfigurate.TypPomiaruEnum.IPE:
					output = new defaultSettinTestParameterIPE();
					break;
				case controlTestBaseConfigurate.TypPomiaruEnum.ISUB:
					output = new defaultSettinTestParameterIsub();
					break;
				case controlTestBaseConfigurate.TypPomiaruEnum.IT:
					output = new defaultSettinTestParameterIt();
					break;
				case controlTestBaseConfigurate.TypPomiaruEnum.RCD:
					output = new defaultSettinTestParameterRCD();
					break;
				case controlTestBaseConfigurate.TypPomiaruEnum.RCDIEC:
					output = new defaultSettinTestParameterRCD();
					break;
				case controlTestBaseConfigurate.TypPomiaruEnum.RISO:
					output = new defaultSettinTestParameterRISO();
					break;
				case controlTestBaseConfigurate.TypPomiaruEnum.RPE:
					output = new defaultSettinTestParameterRPE();
					break;
				case controlTestBaseConfigurate.TypPomiaruEnum.S:
					output = new defaultSettinTestParameterPower();
					break;

				case controlTestBaseConfigurate.TypPomiaruEnum.ICLAMP:
					output = new defaultSettinTestParameterIClamp();
					break;

				case controlTestBaseConfigurate.TypPomiaruEnum.HV:
					output = new defaultSettinTestParameterHV();
					break;

				case controlTestBaseConfigurate.TypPomiaruEnum.RisoWelderLNW:
					output = new defaultSettinTestParameterRISOWelderLNW();
					break;

				case controlTestBaseConfigurate.TypPomiaruEnum.RisoWelderPES:
					output = new defaultSettinTestParameterRISOWelderPES();
					break;

				case controlTestBaseConfigurate.TypPomiaruEnum.upWeld:
					output = new defaultSettinTestParameterUpWeld();
					break;

				case controlTestBaseConfigurate.TypPomiaruEnum.urWeld:
					output = new defaultSettinTestParameterUrWeld();
					break;

				case controlTestBaseConfigurate.TypPomiaruEnum.UPelvSelv:
					output = new defaultSettinTestParameterUPelvSelv();
					break;

				case controlTestBaseConfigurate.TypPomiaruEnum.IL:
					output = new defaultSettinTestParameterIL();
					break;

				case controlTestBaseConfigurate.TypPomiaruEnum.IP:
					output = new defaultSettinTestParameterIP();
					break;

				case controlTestBaseConfigurate.TypPomiaruEnum.U0:
					output = new defaultSettinTestParameterU0();
					break;

				default:
					output = null;
					break;
			}
			return output;
		}

		/// <summary>
		/// Calls the parameter's internal ToString override. A null setting throws inside the try
		/// and gives null, and so does any other exception.
		/// </summary>
		public static string SerializeDefaulSettng(defaultSettinTestParameter setting) {
			try {
				return setting.ToString();
			} catch {

			}
			return null;
		}

		/// <summary>
		/// Fills the given object in place and returns that same object. Parse errors are
		/// swallowed, so fields parsed before a failure keep their new values and the rest keep
		/// their previous ones. A null defaultSetting is returned as null.
		/// </summary>
		public static defaultSettinTestParameter DeserializeDefaultSetting(string settingInXML, defaultSettinTestParameter defaultSetting) {
			try {
				defaultSetting.Parse(settingInXML);
			} catch {

			}
			return defaultSetting;
		}

		/// <summary>
		/// Uses exact float comparison: only 0.2f, 10 and 25 map to their own members. Any other
		/// value, such as the RPE class's initial 1, maps to In0_2A.
		/// </summary>
		public static PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent ConvertToRPECurrent(float RPEIn) {


			if (RPEIn == 0.2f)
				return PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.In0_2A;
			else if (RPEIn == 10)
				return PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.In10A;
			else if (RPEIn == 25)
				return PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.In25A;

			return PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.In0_2A;
		}

		/// <summary>
		/// Only 100, 250 and 500 map to voltages. Anything else, such as 1000, gives _default,
		/// which ConvertFromRISOMode turns into NaN.
		/// </summary>
		public static PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage ConvertToRISOVoltage(float Uiso) {
			if (Uiso == 100)
				return PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage._100V;
			else if (Uiso == 250)
				return PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage._250V;
			else if (Uiso == 500)
				return PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage._500V;

			return PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage._default;
		}

		/// <summary>
		/// Maps the three listed members back to their numbers, and any other member to NaN. NaN
		/// fails every == test, so callers must use float.IsNaN to detect it.
		/// </summary>
		public static float ConvertFromRPECurrent(PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent RPEIn) {
			switch (RPEIn) {
				case PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.In0_2A:
					return 0.2f;

				case PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.In10A:
					return 10;

				case PATDataLink.CommunicationHandlers.ProcedureSettings.RPESettings.RPECurrent.In25A:
					return 25;
			}

			return float.NaN;
		}

		/// <summary>
		/// Maps the three listed voltages back to 100, 250 or 500; _default and any other member
		/// give NaN.
		/// </summary>
		public static float ConvertFromRISOMode(PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage Uiso) {
			switch (Uiso) {
				case PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage._100V:
					return 100;

				case PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage._250V:
					return 250;

				case PATDataLink.CommunicationHandlers.ProcedureSettings.RISOSettings.RISOVoltage._500V:
					return 500;
			}

			return float.NaN;
		}

		/// <summary>
		/// Voltage100, the fallback of ConvertToHVMode, is not listed here, so it maps to NaN.
		/// </summary>
		public static float ConvertFromHVMode(PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode HVUn) {

			switch (HVUn) {
				case PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode.Voltage1500:
					return 1500;

				case PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode.Voltage3000:
					return 3000;
			}

			return float.NaN;
		}

		/// <summary>
		/// Any value other than 1500 or 3000, such as 1000, gives Voltage100.
		/// </summary>
		public static PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode ConvertToHVMode(float HVUn) {

			if (HVUn == 1500)
				return PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode.Voltage1500;

			if (HVUn == 3000)
				return PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode.Voltage3000;

			return PATDataLink.CommunicationHandlers.ProcedureSettings.HVTestSettings.HVMode.Voltage100;
		}

		/// <summary>
		/// Gives display text for the two defined ranges. Any other value, such as one cast from an
		/// unexpected stored number, gives an empty string.
		/// </summary>
		public static string ConvertFromIClampRangeToString(IClampRange range) {
			switch (range) {
				case IClampRange.Low:
					return "0mA ÷ 100mA";
				case IClampRange.High:
					return "0.1A ÷ 24.9A";
			}

			return "";
		}



		#endregion

		/// <summary>
		/// Order matters: the buffer is saved and the file vacuumed while the connection is still
		/// open, because both need it. If Open never ran, bufferList and connection are null, so
		/// nothing is saved and VACUUM is skipped. Ends with a forced garbage collection.
		/// </summary>
		public void Dispose() {
			this.SaveBuffer();
			this.Defragmentacja();

			if (connection != null) {
				connection.Close();
				connection.Dispose();
				connection = null;
			}

			GC.Collect();
		}

	}
}
