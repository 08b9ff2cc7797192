/*
 * Turns one test's JSON record into a TestPoint. getDetails reads three arrays (measured, not
 * measured, skipped) and hands each to its own generator. Each generator walks its array, parses
 * the measureType string into EPAT8xMasureType, builds the matching result object and appends it
 * to one shared list, so entries end up grouped in that order. Measured entries take values,
 * limits and flags from measurement keys. Not-measured and skipped entries fill value fields with
 * "---" and take limits and flags from configuration keys. Small helpers map flag strings to
 * display text or enum values, and two shared builders assemble RCD and PRCD results for both
 * paths.
 */
using DataTypes.Enums;
using Database;
using Database.Measurement;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MVVM.DataProviders
{
    /// <summary>
    /// Every member is static and keeps no state, so each call works only on the JObject and list
    /// it is given.
    /// </summary>
    public class MeasureGenerator
    {
        /// <summary>
        /// Precondition: test must hold all three arrays and an "evaluate" string. A missing array
        /// gives null, and the generator's foreach over it throws. A missing "evaluate" makes the
        /// Equals call below throw. Entries are appended measured first, then not measured, then
        /// skipped, so list order follows that grouping, not the order in which the device ran the
        /// tests.
        /// </summary>
        public static void getDetails(JObject test, ref TestPoint testPoint)
        {
            // Each cast throws InvalidCastException if its key holds something other than a JSON
            // array.
            JArray measuredTestsArray = (JArray)test.GetValue("measurement");
            JArray notMeasuredTestsArray = (JArray)test.GetValue("notMeasuredMeasurement");
            JArray skippedMeasrureTestsArray = (JArray)test.GetValue("skippedMeasurement");
            // One list is passed through all three generators by reference; each generator only
            // appends, so entries added by an earlier pass are kept.
            List<TestResult> list = new List<TestResult>();
            generateMeasuredTests(measuredTestsArray, ref list);
            generateNotMeasuredTests(notMeasuredTestsArray, ref list);
            generateSkippedMeasuredTests(skippedMeasrureTestsArray, ref list);
            // This runs only after all three passes have appended their entries.
            testPoint.setTestsList(list);
            // The overall verdict needs the exact, case-sensitive string "Pass"; any other value,
            // such as "pass" or "Fail", becomes EVALUATION.Fail.
            testPoint.setEvaluate(((((string)test.GetValue("evaluate")).Equals("Pass")) ? EVALUATION.Pass : EVALUATION.Fail));
        }

        /// <summary>
        /// Returns the measurement time as whole seconds counted from 1970-01-01 00:00, or the
        /// current local time when the presence key is missing. Example: a value of "90" gives
        /// 1970-01-01 00:01:30.
        /// </summary>
        private static DateTime getDateTime(JObject test)
        {
            if (test.ContainsKey(PropertyName.MEASURE_DATE))
            {
                // Built without a DateTimeKind, so the result has Kind Unspecified rather than
                // Utc.
                DateTime dt = new DateTime(1970, 1, 1);
                // long.Parse throws on a null, empty or non-numeric string. AddSeconds throws
                // ArgumentOutOfRangeException if the sum passes DateTime.MaxValue. Neither
                // exception is caught here.
                dt = dt.AddSeconds(long.Parse((string)test.GetValue("dateOfMeasurement")));
                return dt;
            }
            // The fallback stamps the entry with the time of the import, so two calls for the same
            // entry can return different values.
            return DateTime.Now;
        }

        /// <summary>
        /// Maps an insulation-voltage flag to display text. isNotMeasured picks the array: FLAGS
        /// for not-measured and skipped entries, MEASURE_GLOBAL_FLAGS for measured ones. Checks run
        /// from 100 V upward and the first hit wins, so flags ["Riso500V", "Riso100V"] give "100
        /// V". No match gives an empty string.
        /// </summary>
        private static string getRisoVoltage(JObject test, bool isNotMeasured)
        {
            // A missing key leaves meta null, and the first Any call below then throws.
            JArray meta = (JArray)test.GetValue(isNotMeasured ? PropertyName.FLAGS : PropertyName.MEASURE_GLOBAL_FLAGS);

            // Each flag is compared exactly and case-sensitively, so "riso100v" would not match.
            if (meta.Any(t => t.Value<string>().Equals("Riso100V")))
            {
                return "100 V";
            }

            if (meta.Any(t => t.Value<string>().Equals("Riso250V")))
            {
                return "250 V";
            }

            if (meta.Any(t => t.Value<string>().Equals("Riso500V")))
            {
                return "500 V";
            }

            if (meta.Any(t => t.Value<string>().Equals("Riso1000V")))
            {
                return "1000 V";
            }

            // When no voltage flag matches, the caller stores a blank voltage instead of failing.
            return "";
        }

        /// <summary>
        /// Derives the IEC status from the results array, which can hold both the verdict and
        /// detail flags. "Pass" anywhere wins before any detail flag is read, so ["Pass",
        /// "IecContL"] gives L_N_OK. On "Fail", the detail flags are tried in the order IecLNInv,
        /// IecContLton, IecContL, IecContN, and the first hit decides. For example, ["Fail",
        /// "IecContL", "IecContN"] gives L_OPEN. Neither verdict, or "Fail" without a known detail
        /// flag, falls through to NON.
        /// </summary>
        private static IEC_STATUS_TYPES getIECStatus(JObject iecResult)
        {
            // Unlike the flag helpers, this reads MEASURE_RESULTS, the same array getEvaluate uses
            // for the verdict.
            JArray meta = (JArray)iecResult.GetValue(PropertyName.MEASURE_RESULTS);
            if (meta.Any(t => t.Value<string>().Equals("Pass")))
            {
                return IEC_STATUS_TYPES.L_N_OK;
            }
            else if (meta.Any(t => t.Value<string>().Equals("Fail")))
            {
                if (meta.Any(t => t.Value<string>().Equals("IecLNInv")))
                {
                    return IEC_STATUS_TYPES.L_N_SWAP;
                }
                else if (meta.Any(t => t.Value<string>().Equals("IecContLton")))
                {
                    return IEC_STATUS_TYPES.L_N_SHORT;
                }
                else if (meta.Any(t => t.Value<string>().Equals("IecContL")))
                {
                    return IEC_STATUS_TYPES.L_OPEN;
                }
                else if (meta.Any(t => t.Value<string>().Equals("IecContN")))
                {
                    return IEC_STATUS_TYPES.N_OPEN;
                }
            }
            // NON is also the fixed status that the not-measured and skipped paths store.
            return IEC_STATUS_TYPES.NON;
        }

        /// <summary>
        /// Returns true only if the flag array holds exactly "Power_CLAMPS". The array key follows
        /// the same isNotMeasured rule as getRisoVoltage.
        /// </summary>
        private static bool getClampUsage(JObject clamp, bool isNotMeasured)
        {
            JArray meta = (JArray)clamp.GetValue(isNotMeasured ? PropertyName.FLAGS : PropertyName.MEASURE_GLOBAL_FLAGS);

            // An empty flag array gives false; a missing one makes Any throw.
            return meta.Any(t => t.Value<string>().Equals("Power_CLAMPS"));
        }

        /// <summary>
        /// Builds one result per measured entry. Values and limits come from measurement keys, the
        /// verdict from getEvaluate and the time from getDateTime. Each case creates a fresh
        /// object, so no two list entries share an instance.
        /// </summary>
        private static void generateMeasuredTests(JArray testArray, ref List<TestResult> list)
        {
            foreach (JObject item in testArray)
            {
                // Enum.Parse is case-sensitive here. A measureType that names no member throws
                // ArgumentException, and a missing key passes null and throws
                // ArgumentNullException; nothing in this class catches either. A numeric string is
                // also accepted and converted to the matching enum value.
                EPAT8xMasureType item_type = (EPAT8xMasureType)Enum.Parse(typeof(EPAT8xMasureType), (string)(item.GetValue("measureType")));

                switch (item_type)
                {
                    // rpe stores the value, the MEASURE_LIMIT_UP limit and a test-current label
                    // taken from the global flags.
                    case EPAT8xMasureType.rpe:
                        {
                            RpeTestResult rpe = new RpeTestResult();
                            rpe.setVAL_Verdict(getEvaluate(item));
                            rpe.setVAL_RPE_RPE((string)item.GetValue(PropertyName.MEASURE_RPE));
                            rpe.setVAL_RPE_RPE_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            // false selects MEASURE_GLOBAL_FLAGS, the flag array of a measured
                            // entry.
                            rpe.setVAL_RPE_In(getRpeCurrent(item, false));
                            rpe.setDateTime(getDateTime(item));
                            list.Add(rpe);
                            break;
                        }
                    // The three riso kinds fill the same four fields from the same keys and differ
                    // only in the result class created.
                    case EPAT8xMasureType.riso:
                        {
                            RisoTestResult riso = new RisoTestResult();
                            riso.setVAL_Verdict(getEvaluate(item));
                            riso.setVAL_RISO_RISO((string)item.GetValue(PropertyName.MEASURE_RISO));
                            // The riso kinds take MEASURE_LIMIT_DOWN, while most other kinds here
                            // take MEASURE_LIMIT_UP.
                            riso.setVAL_RISO_RISO_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_DOWN));
                            // The voltage label is empty if no Riso flag is present.
                            riso.setVAL_RISO_Un(getRisoVoltage(item, false));
                            riso.setDateTime(getDateTime(item));
                            list.Add(riso);
                            break;
                        }
                    case EPAT8xMasureType.RisoWelderLNW:
                        {
                            RisoLNW riso = new RisoLNW();
                            riso.setVAL_Verdict(getEvaluate(item));
                            riso.setVAL_RISO_RISO((string)item.GetValue(PropertyName.MEASURE_RISO));
                            riso.setVAL_RISO_RISO_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_DOWN));
                            riso.setVAL_RISO_Un(getRisoVoltage(item, false));
                            riso.setDateTime(getDateTime(item));
                            list.Add(riso);
                            break;
                        }
                    case EPAT8xMasureType.RisoWelderPEW:
                        {
                            RisoPEW riso = new RisoPEW();
                            riso.setVAL_Verdict(getEvaluate(item));
                            riso.setVAL_RISO_RISO((string)item.GetValue(PropertyName.MEASURE_RISO));
                            riso.setVAL_RISO_RISO_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_DOWN));
                            riso.setVAL_RISO_Un(getRisoVoltage(item, false));
                            riso.setDateTime(getDateTime(item));
                            list.Add(riso);
                            break;
                        }
                    // RCD and PRCD data come from getRCDResult, which reads the step array. The as
                    // cast matches the class that builder creates for isPrcd false. The date is
                    // set here because the builder does not set it.
                    case EPAT8xMasureType.rcd:
                        {
                            RCDTestResult rcd = getRCDResult(item, false) as RCDTestResult;
                            rcd.setDateTime(getDateTime(item));
                            list.Add(rcd);
                            break;
                        }
                    case EPAT8xMasureType.prcd:
                        {
                            // With isPrcd true, the builder returns a PRCDTestResult, so this as
                            // cast gets the object it created.
                            PRCDTestResult prcd = getRCDResult(item, true) as PRCDTestResult;
                            prcd.setDateTime(getDateTime(item));
                            list.Add(prcd);
                            break;
                        }
                    // idelta stores the value, the upper limit, the MEASURE_IDELTA_S reading and
                    // the frequency, all read as strings.
                    case EPAT8xMasureType.idelta:
                        {
                            IdeltaTestResult idelta = new IdeltaTestResult();
                            idelta.setVAL_Verdict(getEvaluate(item));
                            idelta.setVAL_Idelta_Idelta((string)item.GetValue(PropertyName.MEASURE_IDELTA));
                            idelta.setVAL_Idelta_Idelta_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            idelta.setVAL_Idelta_Idelta_S((string)item.GetValue(PropertyName.MEASURE_IDELTA_S));
                            idelta.setVAL_Idelta_Idelta_Freq((string)item.GetValue(PropertyName.FREQUENCY));
                            idelta.setDateTime(getDateTime(item));
                            list.Add(idelta);
                            break;
                        }
                    case EPAT8xMasureType.isub:
                        {
                            IsubTestResult isub = new IsubTestResult();
                            isub.setVAL_Verdict(getEvaluate(item));
                            isub.setVAL_ISUB_ISUB((string)item.GetValue(PropertyName.MEASURE_ISUB));
                            isub.setVAL_ISUB_ISUB_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            isub.setDateTime(getDateTime(item));
                            list.Add(isub);
                            break;
                        }
                    // ip always stores an empty method string; no key supplies it.
                    case EPAT8xMasureType.ip:
                        {
                            IpTestResult ip = new IpTestResult();
                            ip.setVAL_Verdict(getEvaluate(item));
                            ip.setVAL_Ip_Ip((string)item.GetValue(PropertyName.MEASURE_IPE));
                            ip.setVAL_Ip_Ip_Method("");
                            ip.setVAL_Ip_Ip_S((string)item.GetValue(PropertyName.MEASURE_IPE_S));
                            ip.setVAL_Ip_Ip_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            ip.setVAL_Ip_Ip_Frequency((string)item.GetValue(PropertyName.FREQUENCY));
                            ip.setDateTime(getDateTime(item));
                            list.Add(ip);
                            break;
                        }
                    // ipe stores the value, the upper limit, the frequency and the MEASURE_IPE_S
                    // reading.
                    case EPAT8xMasureType.ipe:
                        {
                            IpeTestResult ipe = new IpeTestResult();
                            ipe.setVAL_Verdict(getEvaluate(item));
                            ipe.setVAL_IPE_IPE((string)item.GetValue(PropertyName.MEASURE_IPE));
                            ipe.setVAL_IPE_IPE_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            ipe.setVAL_IPE_IPE_Freq((string)item.GetValue(PropertyName.FREQUENCY));
                            ipe.setVAL_IPE_IPE_S((string)item.GetValue(PropertyName.MEASURE_IPE_S));
                            ipe.setDateTime(getDateTime(item));
                            list.Add(ipe);
                            break;
                        }
                    // IEC entries carry no numeric value. Their status comes from getIECStatus,
                    // which reads the same results array as getEvaluate.
                    case EPAT8xMasureType.iec:
                        {
                            IECTestResult iec = new IECTestResult();
                            iec.setVAL_Verdict(getEvaluate(item));
                            iec.setVAL_Status(getIECStatus(item));
                            iec.setDateTime(getDateTime(item));
                            list.Add(iec);
                            break;
                        }
                    case EPAT8xMasureType.il:
                        {
                            ILTestResult il = new ILTestResult();
                            il.setVAL_Verdict(getEvaluate(item));
                            il.setVAL_IL_IL((string)item.GetValue(PropertyName.MEASURE_IT));
                            il.setVAL_IL_IL_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            il.setDateTime(getDateTime(item));
                            list.Add(il);
                            break;
                        }
                    // Visual-test items are packed into one string. For each item, the code
                    // appends the testName, then \x0001, then "1" when evaluate equals "positive"
                    // and "-1" otherwise, then \x0002. Example: items A positive and B negative
                    // give "A\x011\x02B\x01-1\x02". This path reads testName and a string
                    // evaluate. The unmeasured paths read value and a boolean evaluate instead.
                    case EPAT8xMasureType.VisualTest:
                        {
                            VisualTestResult vis = new VisualTestResult();
                            String val = "";
                            JArray texts = (JArray)item.GetValue(PropertyName.CONFIG_VISUALTEXTS);

                            // An empty array leaves val as an empty string; a missing key leaves
                            // texts null, and Count then throws.
                            for (int i = 0; i < texts.Count; i++)
                            {
                                JObject textItem = (JObject)texts.ElementAt(i);

                                val += ((string)textItem.GetValue("testName")) + "\x0001";
                                // The comparison is case-sensitive, so "Positive" becomes -1. A
                                // missing evaluate makes the string cast yield null, and Equals
                                // then throws.
                                val += (((string)textItem.GetValue("evaluate")).Equals("positive") ? "1" : "-1") + "\x0002";
                            }
                            // The packed string is stored whole; splitting it on the two
                            // separators is up to the reader.
                            vis.setVisualText(val);
                            vis.setDateTime(getDateTime(item));
                            vis.setVAL_Verdict(getEvaluate(item));
                            list.Add(vis);
                            break;
                        }
                    // Power always stores an empty E. S, P, PF, I, U, Q, THDu, THDi and CosPhi
                    // come straight from measurement keys.
                    case EPAT8xMasureType.power:
                        {
                            PowerTestResult power = new PowerTestResult();
                            power.setVAL_Verdict(getEvaluate(item));
                            power.setVAL_E("");
                            power.setVAL_S((string)item.GetValue(PropertyName.MEASURE_POWER_S));
                            power.setVAL_P((string)item.GetValue(PropertyName.MEASURE_POWER_P));
                            power.setVAL_PF((string)item.GetValue(PropertyName.MEASURE_POWER_PF));
                            power.setVAL_I((string)item.GetValue(PropertyName.MEASURE_CURRENT));
                            power.setVAL_U((string)item.GetValue(PropertyName.MEASURE_VOLTAGE));
                            // The clamp flag is looked up in MEASURE_GLOBAL_FLAGS because false is
                            // passed.
                            power.setVAL_Clamp(getClampUsage(item, false));
                            power.setVAL_Q((string)item.GetValue(PropertyName.MEASURE_POWER_Q));
                            power.setVAL_THDu((string)item.GetValue(PropertyName.MEASURE_POWER_THDU));
                            power.setVAL_THDi((string)item.GetValue(PropertyName.MEASURE_POWER_THDI));
                            power.setVAL_CosPhi((string)item.GetValue(PropertyName.MEASURE_POWER_COSFI));
                            power.setDateTime(getDateTime(item));
                            list.Add(power);
                            break;
                        }
                    // PelvSelv stores the voltage together with both an upper and a lower limit,
                    // the only measured kind here that keeps both.
                    case EPAT8xMasureType.PelvSelv:
                        {
                            SELVPELVTestResult res = new SELVPELVTestResult();
                            res.setVAL_Verdict(getEvaluate(item));
                            res.setVAL_U_PELV((string)item.GetValue(PropertyName.MEASURE_U));
                            res.setVAL_U_PELV_Limit_UP((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            res.setVAL_U_PELV_Limit_DOWN((string)item.GetValue(PropertyName.MEASURE_LIMIT_DOWN));
                            res.setDateTime(getDateTime(item));
                            list.Add(res);
                            break;
                        }
                    // it stores the value, the upper limit, the MEASURE_IT_S reading and the
                    // frequency.
                    case EPAT8xMasureType.it:
                        {
                            ItTestResult it = new ItTestResult();
                            it.setVAL_Verdict(getEvaluate(item));
                            it.setVAL_It_It((string)item.GetValue(PropertyName.MEASURE_IT));
                            it.setVAL_It_It_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            it.setVAL_It_It_S((string)item.GetValue(PropertyName.MEASURE_IT_S));
                            it.setVAL_It_It_Freq((string)item.GetValue(PropertyName.FREQUENCY));
                            it.setDateTime(getDateTime(item));
                            list.Add(it);
                            break;
                        }
                    // upWeld becomes an UpPEAK whose U0 fields take MEASURE_UP and the upper
                    // limit.
                    case EPAT8xMasureType.upWeld:
                        {
                            UpPEAK up = new UpPEAK();
                            up.setVAL_Verdict(getEvaluate(item));
                            up.setVAL_U0_U0((string)item.GetValue(PropertyName.MEASURE_UP));
                            up.setVAL_U0_U0_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            up.setDateTime(getDateTime(item));
                            list.Add(up);
                            break;
                        }
                    // urWeld becomes an UpRMS whose UR fields take MEASURE_UR and the upper limit.
                    case EPAT8xMasureType.urWeld:
                        {
                            UpRMS up = new UpRMS();
                            up.setVAL_Verdict(getEvaluate(item));
                            up.setVAL_UR_UR((string)item.GetValue(PropertyName.MEASURE_UR));
                            up.setVAL_UR_UR_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            up.setDateTime(getDateTime(item));
                            list.Add(up);
                            break;
                        }
                    // IClamp reads MEASURE_CURRENT, the key the power case reads for its current.
                    case EPAT8xMasureType.IClamp:
                        {
                            IclampTestResult iclamp = new IclampTestResult();
                            iclamp.setVAL_Verdict(getEvaluate(item));
                            iclamp.setVAL_Iclamp((string)item.GetValue(PropertyName.MEASURE_CURRENT));
                            iclamp.setVAL_Iclamp_Limit((string)item.GetValue(PropertyName.MEASURE_LIMIT_UP));
                            iclamp.setDateTime(getDateTime(item));
                            list.Add(iclamp);
                            break;
                        }
                    // A kind that parses but has no case here is skipped silently: no entry is
                    // added, and no error is raised.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns Pass if any element of MEASURE_RESULTS is exactly "Pass", otherwise Fail. An
        /// array holding both "Pass" and "Fail" therefore gives Pass. A missing array casts to
        /// null, and Any throws.
        /// </summary>
        private static EVALUATION getEvaluate(JObject test)
        {
            return (((JArray)test.GetValue(PropertyName.MEASURE_RESULTS)).Any(t => t.Value<string>().Equals("Pass"))) ? EVALUATION.Pass : EVALUATION.Fail;
        }

        /// <summary>
        /// Builds an RCD or PRCD result for an entry with no readings. All eight trip-time fields
        /// become "---", and Idn and method come from configuration keys. isSkipped picks Other;
        /// otherwise the verdict is Skip. These match the verdicts the skipped and not-measured
        /// generators give every other kind.
        /// </summary>
        private static TestResult getNotMeasuredRCDResult(JObject test, bool isPrcd, bool isSkipped)
        {
            if (isPrcd)
            {
                PRCDTestResult prcd = new PRCDTestResult();
                prcd.setVAL_RCD_taSinNegative05x("---");
                prcd.setVAL_RCD_taSinPositive05x("---");
                prcd.setVAL_RCD_taSinNegative1x("---");
                prcd.setVAL_RCD_taSinPositive1x("---");
                prcd.setVAL_RCD_taSinNegative2x("---");
                prcd.setVAL_RCD_taSinPositive2x("---");
                prcd.setVAL_RCD_taSinNegative5x("---");
                prcd.setVAL_RCD_taSinPositive5x("---");
                // The generators call this with isSkipped false from the not-measured pass and
                // true from the skipped pass.
                prcd.setVAL_Verdict(isSkipped ? EVALUATION.Other : EVALUATION.Skip);
                // Idn is the CONFIG_RCD_IDN string without its first four characters, the length
                // of "Prcd". A value "PrcdX" gives "X". A value shorter than four characters makes
                // Substring throw ArgumentOutOfRangeException, and a missing key throws on
                // ToString.
                prcd.setVAL_RCD_Idn(((string)test.GetValue(PropertyName.CONFIG_RCD_IDN)).ToString().Substring("Prcd".Length));
                // Method is "Short" only for the exact fuse type "PrcdAC_Hi"; any other string
                // gives "Normal".
                prcd.setVAL_RCD_Metod(((string)test.GetValue(PropertyName.CONFIG_RCD_FUSETYPE)).ToString().Equals("PrcdAC_Hi") ? "Short" : "Normal");
                return prcd;
            }
            else
            {
                if (!isPrcd)
                {
                    // Fills the same fields as the PRCD branch, but on an RCDTestResult; Idn is
                    // cut by the same four-character prefix length.
                    RCDTestResult rcd = new RCDTestResult();
                    rcd.setVAL_RCD_taSinNegative05x("---");
                    rcd.setVAL_RCD_taSinPositive05x("---");
                    rcd.setVAL_RCD_taSinNegative1x("---");
                    rcd.setVAL_RCD_taSinPositive1x("---");
                    rcd.setVAL_RCD_taSinNegative2x("---");
                    rcd.setVAL_RCD_taSinPositive2x("---");
                    rcd.setVAL_RCD_taSinNegative5x("---");
                    rcd.setVAL_RCD_taSinPositive5x("---");
                    // The same verdict rule as the PRCD branch: Other for skipped, Skip for not
                    // measured.
                    rcd.setVAL_Verdict(isSkipped ? EVALUATION.Other : EVALUATION.Skip);
                    rcd.setVAL_RCD_Idn(((string)test.GetValue(PropertyName.CONFIG_RCD_IDN)).ToString().Substring("Prcd".Length));
                    rcd.setVAL_RCD_Metod(((string)test.GetValue(PropertyName.CONFIG_RCD_FUSETYPE)).ToString().Equals("PrcdAC_Hi") ? "Short" : "Normal");
                    return rcd;
                }
            }

            return null;
        }

        /// <summary>
        /// Public helper using the same flag lookup as getRisoVoltage. Checks run in the order 10
        /// A, 25 A, 200 mA, and the first hit wins, so ["Rpe25A", "Rpe10A"] gives "10 A". No match
        /// gives an empty string.
        /// </summary>
        public static string getRpeCurrent(JObject test, bool isNotMeasured)
        {
            // isNotMeasured true reads FLAGS; false reads MEASURE_GLOBAL_FLAGS. A missing array
            // makes Any throw.
            JArray meta = (JArray)test.GetValue(isNotMeasured ? PropertyName.FLAGS : PropertyName.MEASURE_GLOBAL_FLAGS);

            if (meta.Any(t => t.Value<string>().Equals("Rpe10A")))
            {
                return "10 A";
            }

            if (meta.Any(t => t.Value<string>().Equals("Rpe25A")))
            {
                return "25 A";
            }

            if (meta.Any(t => t.Value<string>().Equals("Rpe200mA")))
            {
                return "200 mA";
            }

            return "";
        }

        /// <summary>
        /// Builds one placeholder per configured but unmeasured entry. Every verdict is Skip and
        /// value fields are "---". Limits come from CONFIG_LIMIT_UPPER or CONFIG_LIMIT_LOWER, and
        /// flags from FLAGS. Dispatch and parsing match generateMeasuredTests, including the silent
        /// skip of kinds without a case.
        /// </summary>
        private static void generateNotMeasuredTests(JArray testArray, ref List<TestResult> list)
        {
            foreach (JObject item in testArray)
            {
                // Parsed with the same case-sensitive Enum.Parse rules as the measured path, and
                // with the same uncaught exceptions.
                EPAT8xMasureType item_type = (EPAT8xMasureType)Enum.Parse(typeof(EPAT8xMasureType), (string)(item.GetValue("measureType")));

                switch (item_type)
                {
                    case EPAT8xMasureType.rpe:
                        {
                            RpeTestResult rpe = new RpeTestResult();
                            rpe.setVAL_Verdict(EVALUATION.Skip);
                            rpe.setVAL_RPE_RPE("---");
                            // The configured upper limit takes the place of MEASURE_LIMIT_UP used
                            // for measured rpe entries.
                            rpe.setVAL_RPE_RPE_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            // true selects FLAGS, the configuration flag array, for the current
                            // label.
                            rpe.setVAL_RPE_In(getRpeCurrent(item, true));
                            rpe.setDateTime(getDateTime(item));
                            list.Add(rpe);
                            break;
                        }
                    case EPAT8xMasureType.riso:
                        {
                            RisoTestResult riso = new RisoTestResult();
                            riso.setVAL_Verdict(EVALUATION.Skip);
                            riso.setVAL_RISO_RISO("---");
                            // The riso kinds again take the lower limit, here from
                            // CONFIG_LIMIT_LOWER.
                            riso.setVAL_RISO_RISO_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_LOWER));
                            riso.setVAL_RISO_Un(getRisoVoltage(item, true));
                            riso.setDateTime(getDateTime(item));
                            list.Add(riso);
                            break;
                        }
                    case EPAT8xMasureType.RisoWelderLNW:
                        {
                            RisoLNW riso = new RisoLNW();
                            riso.setVAL_Verdict(EVALUATION.Skip);
                            riso.setVAL_RISO_RISO("---");
                            riso.setVAL_RISO_RISO_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_LOWER));
                            riso.setVAL_RISO_Un(getRisoVoltage(item, true));
                            riso.setDateTime(getDateTime(item));
                            list.Add(riso);
                            break;
                        }
                    case EPAT8xMasureType.RisoWelderPEW:
                        {
                            RisoPEW riso = new RisoPEW();
                            riso.setVAL_Verdict(EVALUATION.Skip);
                            riso.setVAL_RISO_RISO("---");
                            riso.setVAL_RISO_RISO_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_LOWER));
                            riso.setVAL_RISO_Un(getRisoVoltage(item, true));
                            riso.setDateTime(getDateTime(item));
                            list.Add(riso);
                            break;
                        }
                    case EPAT8xMasureType.rcd:
                        {
                            // Passing false for both flags yields an RCDTestResult with verdict
                            // Skip; the date is added here.
                            RCDTestResult rcd = getNotMeasuredRCDResult(item, false, false) as RCDTestResult;
                            rcd.setDateTime(getDateTime(item));
                            list.Add(rcd);
                            break;
                        }
                    case EPAT8xMasureType.prcd:
                        {
                            // isPrcd true yields a PRCDTestResult, matching the as cast.
                            PRCDTestResult prcd = getNotMeasuredRCDResult(item, true, false) as PRCDTestResult;
                            prcd.setDateTime(getDateTime(item));
                            list.Add(prcd);
                            break;
                        }
                    case EPAT8xMasureType.idelta:
                        {
                            IdeltaTestResult idelta = new IdeltaTestResult();
                            // Skip marks the entry as not measured; the skipped pass uses Other
                            // for the same kinds.
                            idelta.setVAL_Verdict(EVALUATION.Skip);
                            idelta.setVAL_Idelta_Idelta("---");
                            idelta.setVAL_Idelta_Idelta_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            idelta.setVAL_Idelta_Idelta_S("---");
                            idelta.setVAL_Idelta_Idelta_Freq("---");
                            idelta.setDateTime(getDateTime(item));
                            list.Add(idelta);
                            break;
                        }
                    case EPAT8xMasureType.isub:
                        {
                            IsubTestResult isub = new IsubTestResult();
                            isub.setVAL_Verdict(EVALUATION.Skip);
                            isub.setVAL_ISUB_ISUB("---");
                            isub.setVAL_ISUB_ISUB_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            isub.setDateTime(getDateTime(item));
                            list.Add(isub);
                            break;
                        }
                    case EPAT8xMasureType.ip:
                        {
                            IpTestResult ip = new IpTestResult();
                            ip.setVAL_Verdict(EVALUATION.Skip);
                            ip.setVAL_Ip_Ip("---");
                            ip.setVAL_Ip_Ip_Method("");
                            ip.setVAL_Ip_Ip_S("---");
                            ip.setVAL_Ip_Ip_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            ip.setVAL_Ip_Ip_Frequency("---");
                            ip.setDateTime(getDateTime(item));
                            list.Add(ip);
                            break;
                        }
                    case EPAT8xMasureType.ipe:
                        {
                            IpeTestResult ipe = new IpeTestResult();
                            ipe.setVAL_Verdict(EVALUATION.Skip);
                            ipe.setVAL_IPE_IPE("---");
                            ipe.setVAL_IPE_IPE_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            ipe.setVAL_IPE_IPE_Freq("---");
                            ipe.setVAL_IPE_IPE_S("---");
                            ipe.setDateTime(getDateTime(item));
                            list.Add(ipe);
                            break;
                        }
                    case EPAT8xMasureType.iec:
                        {
                            IECTestResult iec = new IECTestResult();
                            iec.setVAL_Verdict(EVALUATION.Skip);
                            // NON is fixed because no results array is read for an unmeasured
                            // entry.
                            iec.setVAL_Status(IEC_STATUS_TYPES.NON);
                            iec.setDateTime(getDateTime(item));
                            list.Add(iec);
                            break;
                        }
                    case EPAT8xMasureType.il:
                        {
                            ILTestResult il = new ILTestResult();
                            il.setVAL_Verdict(EVALUATION.Skip);
                            il.setVAL_IL_IL((string)item.GetValue(PropertyName.MEASURE_IT));
                            il.setVAL_IL_IL_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            il.setDateTime(getDateTime(item));
                            list.Add(il);
                            break;
                        }
                    // The visual-test items here use "value" for the name and a JSON boolean for
                    // evaluate: true gives 1 and false gives -1. The separators are the same as in
                    // the measured path.
                    case EPAT8xMasureType.VisualTest:
                        {
                            VisualTestResult vis = new VisualTestResult();
                            String val = "";
                            JArray texts = (JArray)item.GetValue(PropertyName.CONFIG_VISUALTEXTS);

                            for (int i = 0; i < texts.Count; i++)
                            {
                                JObject textItem = (JObject)texts.ElementAt(i);

                                // The (bool) cast throws if evaluate is missing or not a boolean.
                                // Example: {"value":"A","evaluate":true} appends "A\x011\x02".
                                val += ((string)textItem.GetValue("value")) + "\x0001" + (((bool)textItem.GetValue("evaluate")) ? 1 : -1).ToString() + "\x0002";
                            }
                            vis.setVisualText(val);
                            vis.setDateTime(getDateTime(item));
                            // The verdict is Skip whatever the item evaluations say.
                            vis.setVAL_Verdict(EVALUATION.Skip);
                            list.Add(vis);
                            break;
                        }
                    case EPAT8xMasureType.power:
                        {
                            PowerTestResult power = new PowerTestResult();
                            power.setVAL_Verdict(EVALUATION.Skip);
                            // E stays empty, and every numeric power field is "---"; only the
                            // clamp flag is read.
                            power.setVAL_E("");
                            power.setVAL_S("---");
                            power.setVAL_P("---");
                            power.setVAL_PF("---");
                            power.setVAL_I("---");
                            power.setVAL_U("---");
                            // The clamp flag is read from FLAGS, since true is passed.
                            power.setVAL_Clamp(getClampUsage(item, true));
                            power.setVAL_Q("---");
                            power.setVAL_THDu("---");
                            power.setVAL_THDi("---");
                            power.setVAL_CosPhi("---");
                            power.setDateTime(getDateTime(item));
                            list.Add(power);
                            break;
                        }
                    case EPAT8xMasureType.PelvSelv:
                        {
                            SELVPELVTestResult res = new SELVPELVTestResult();
                            res.setVAL_Verdict(EVALUATION.Skip);
                            res.setVAL_U_PELV("---");
                            // Both configured limits are kept, as in the measured PelvSelv case.
                            res.setVAL_U_PELV_Limit_UP((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            res.setVAL_U_PELV_Limit_DOWN((string)item.GetValue(PropertyName.CONFIG_LIMIT_LOWER));
                            res.setDateTime(getDateTime(item));
                            list.Add(res);
                            break;
                        }
                    case EPAT8xMasureType.it:
                        {
                            ItTestResult it = new ItTestResult();
                            it.setVAL_Verdict(EVALUATION.Skip);
                            it.setVAL_It_It("---");
                            it.setVAL_It_It_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            it.setVAL_It_It_S("---");
                            it.setVAL_It_It_Freq("---");
                            it.setDateTime(getDateTime(item));
                            list.Add(it);
                            break;
                        }
                    case EPAT8xMasureType.upWeld:
                        {
                            UpPEAK up = new UpPEAK();
                            up.setVAL_Verdict(EVALUATION.Skip);
                            up.setVAL_U0_U0("---");
                            up.setVAL_U0_U0_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            up.setDateTime(getDateTime(item));
                            list.Add(up);
                            break;
                        }
                    case EPAT8xMasureType.urWeld:
                        {
                            UpRMS up = new UpRMS();
                            up.setVAL_Verdict(EVALUATION.Skip);
                            up.setVAL_UR_UR("---");
                            up.setVAL_UR_UR_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            up.setDateTime(getDateTime(item));
                            list.Add(up);
                            break;
                        }
                    case EPAT8xMasureType.IClamp:
                        {
                            IclampTestResult iclamp = new IclampTestResult();
                            iclamp.setVAL_Verdict(EVALUATION.Skip);
                            iclamp.setVAL_Iclamp("---");
                            iclamp.setVAL_Iclamp_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            iclamp.setDateTime(getDateTime(item));
                            list.Add(iclamp);
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors generateNotMeasuredTests field for field, but gives every entry EVALUATION.Other
        /// instead of Skip. This keeps skipped and not-measured entries apart in the shared list.
        /// </summary>
        private static void generateSkippedMeasuredTests(JArray testArray, ref List<TestResult> list)
        {
            foreach (JObject item in testArray)
            {
                // The same parse rules as the other two passes; an unknown kind name throws here
                // as well.
                EPAT8xMasureType item_type = (EPAT8xMasureType)Enum.Parse(typeof(EPAT8xMasureType), (string)(item.GetValue("measureType")));

                switch (item_type)
                {
                    case EPAT8xMasureType.rpe:
                        {
                            RpeTestResult rpe = new RpeTestResult();
                            // Other is the verdict this pass uses for every kind.
                            rpe.setVAL_Verdict(EVALUATION.Other);
                            rpe.setVAL_RPE_RPE("---");
                            rpe.setVAL_RPE_RPE_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            rpe.setVAL_RPE_In(getRpeCurrent(item, true));
                            rpe.setDateTime(getDateTime(item));
                            list.Add(rpe);
                            break;
                        }
                    case EPAT8xMasureType.riso:
                        {
                            RisoTestResult riso = new RisoTestResult();
                            riso.setVAL_Verdict(EVALUATION.Other);
                            riso.setVAL_RISO_RISO("---");
                            // The lower configured limit, as in the other riso cases.
                            riso.setVAL_RISO_RISO_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_LOWER));
                            riso.setVAL_RISO_Un(getRisoVoltage(item, true));
                            riso.setDateTime(getDateTime(item));
                            list.Add(riso);
                            break;
                        }
                    case EPAT8xMasureType.RisoWelderLNW:
                        {
                            RisoLNW riso = new RisoLNW();
                            riso.setVAL_Verdict(EVALUATION.Other);
                            riso.setVAL_RISO_RISO("---");
                            riso.setVAL_RISO_RISO_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_LOWER));
                            riso.setVAL_RISO_Un(getRisoVoltage(item, true));
                            riso.setDateTime(getDateTime(item));
                            list.Add(riso);
                            break;
                        }
                    case EPAT8xMasureType.RisoWelderPEW:
                        {
                            RisoPEW riso = new RisoPEW();
                            riso.setVAL_Verdict(EVALUATION.Other);
                            riso.setVAL_RISO_RISO("---");
                            riso.setVAL_RISO_RISO_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_LOWER));
                            riso.setVAL_RISO_Un(getRisoVoltage(item, true));
                            riso.setDateTime(getDateTime(item));
                            list.Add(riso);
                            break;
                        }
                    case EPAT8xMasureType.rcd:
                        {
                            // isSkipped true makes the RCD builder return verdict Other,
                            // consistent with the rest of this pass.
                            RCDTestResult rcd = getNotMeasuredRCDResult(item, false, true) as RCDTestResult;
                            rcd.setDateTime(getDateTime(item));
                            list.Add(rcd);
                            break;
                        }
                    case EPAT8xMasureType.prcd:
                        {
                            // Yields a PRCDTestResult with verdict Other and all trip times "---".
                            PRCDTestResult prcd = getNotMeasuredRCDResult(item, true, true) as PRCDTestResult;
                            prcd.setDateTime(getDateTime(item));
                            list.Add(prcd);
                            break;
                        }
                    case EPAT8xMasureType.idelta:
                        {
                            IdeltaTestResult idelta = new IdeltaTestResult();
                            idelta.setVAL_Verdict(EVALUATION.Other);
                            idelta.setVAL_Idelta_Idelta("---");
                            idelta.setVAL_Idelta_Idelta_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            idelta.setVAL_Idelta_Idelta_S("---");
                            idelta.setVAL_Idelta_Idelta_Freq("---");
                            idelta.setDateTime(getDateTime(item));
                            list.Add(idelta);
                            break;
                        }
                    case EPAT8xMasureType.isub:
                        {
                            IsubTestResult isub = new IsubTestResult();
                            isub.setVAL_Verdict(EVALUATION.Other);
                            isub.setVAL_ISUB_ISUB("---");
                            isub.setVAL_ISUB_ISUB_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            isub.setDateTime(getDateTime(item));
                            list.Add(isub);
                            break;
                        }
                    case EPAT8xMasureType.ip:
                        {
                            IpTestResult ip = new IpTestResult();
                            ip.setVAL_Verdict(EVALUATION.Other);
                            ip.setVAL_Ip_Ip("---");
                            ip.setVAL_Ip_Ip_Method("");
                            ip.setVAL_Ip_Ip_S("---");
                            ip.setVAL_Ip_Ip_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            ip.setVAL_Ip_Ip_Frequency("---");
                            ip.setDateTime(getDateTime(item));
                            list.Add(ip);
                            break;
                        }
                    case EPAT8xMasureType.ipe:
                        {
                            IpeTestResult ipe = new IpeTestResult();
                            ipe.setVAL_Verdict(EVALUATION.Other);
                            ipe.setVAL_IPE_IPE("---");
                            ipe.setVAL_IPE_IPE_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            ipe.setVAL_IPE_IPE_Freq("---");
                            ipe.setVAL_IPE_IPE_S("---");
                            ipe.setDateTime(getDateTime(item));
                            list.Add(ipe);
                            break;
                        }
                    case EPAT8xMasureType.iec:
                        {
                            IECTestResult iec = new IECTestResult();
                            iec.setVAL_Verdict(EVALUATION.Other);
                            // NON, as no results are read.
                            iec.setVAL_Status(IEC_STATUS_TYPES.NON);
                            iec.setDateTime(getDateTime(item));
                            list.Add(iec);
                            break;
                        }
                    case EPAT8xMasureType.il:
                        {
                            ILTestResult il = new ILTestResult();
                            il.setVAL_Verdict(EVALUATION.Other);
                            il.setVAL_IL_IL((string)item.GetValue(PropertyName.MEASURE_IT));
                            il.setVAL_IL_IL_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            il.setDateTime(getDateTime(item));
                            list.Add(il);
                            break;
                        }
                    case EPAT8xMasureType.VisualTest:
                        {
                            VisualTestResult vis = new VisualTestResult();
                            String val = "";
                            JArray texts = (JArray)item.GetValue(PropertyName.CONFIG_VISUALTEXTS);

                            for (int i = 0; i < texts.Count; i++)
                            {
                                JObject textItem = (JObject)texts.ElementAt(i);

                                // The same packing and the same boolean evaluate as the
                                // not-measured path: the name, \x0001, 1 or -1, then \x0002.
                                val += ((string)textItem.GetValue("value")) + "\x0001" + (((bool)textItem.GetValue("evaluate")) ? 1 : -1).ToString() + "\x0002";
                            }
                            vis.setVisualText(val);
                            vis.setDateTime(getDateTime(item));
                            vis.setVAL_Verdict(EVALUATION.Other);
                            list.Add(vis);
                            break;
                        }
                    case EPAT8xMasureType.power:
                        {
                            PowerTestResult power = new PowerTestResult();
                            power.setVAL_Verdict(EVALUATION.Other);
                            power.setVAL_E("");
                            power.setVAL_S("---");
                            power.setVAL_P("---");
                            power.setVAL_PF("---");
                            power.setVAL_I("---");
                            power.setVAL_U("---");
                            // The clamp flag is still read from FLAGS even though the entry was
                            // skipped.
                            power.setVAL_Clamp(getClampUsage(item, true));
                            power.setVAL_Q("---");
                            power.setVAL_THDu("---");
                            power.setVAL_THDi("---");
                            power.setVAL_CosPhi("---");
                            power.setDateTime(getDateTime(item));
                            list.Add(power);
                            break;
                        }
                    case EPAT8xMasureType.PelvSelv:
                        {
                            SELVPELVTestResult res = new SELVPELVTestResult();
                            res.setVAL_Verdict(EVALUATION.Other);
                            res.setVAL_U_PELV("---");
                            res.setVAL_U_PELV_Limit_UP((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            res.setVAL_U_PELV_Limit_DOWN((string)item.GetValue(PropertyName.CONFIG_LIMIT_LOWER));
                            res.setDateTime(getDateTime(item));
                            list.Add(res);
                            break;
                        }
                    case EPAT8xMasureType.it:
                        {
                            ItTestResult it = new ItTestResult();
                            it.setVAL_Verdict(EVALUATION.Other);
                            it.setVAL_It_It("---");
                            it.setVAL_It_It_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            it.setVAL_It_It_S("---");
                            it.setVAL_It_It_Freq("---");
                            it.setDateTime(getDateTime(item));
                            list.Add(it);
                            break;
                        }
                    case EPAT8xMasureType.upWeld:
                        {
                            UpPEAK up = new UpPEAK();
                            up.setVAL_Verdict(EVALUATION.Other);
                            up.setVAL_U0_U0("---");
                            up.setVAL_U0_U0_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            up.setDateTime(getDateTime(item));
                            list.Add(up);
                            break;
                        }
                    case EPAT8xMasureType.urWeld:
                        {
                            UpRMS up = new UpRMS();
                            up.setVAL_Verdict(EVALUATION.Other);
                            up.setVAL_UR_UR("---");
                            up.setVAL_UR_UR_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            up.setDateTime(getDateTime(item));
                            list.Add(up);
                            break;
                        }
                    case EPAT8xMasureType.IClamp:
                        {
                            IclampTestResult iclamp = new IclampTestResult();
                            iclamp.setVAL_Verdict(EVALUATION.Other);
                            iclamp.setVAL_Iclamp("---");
                            iclamp.setVAL_Iclamp_Limit((string)item.GetValue(PropertyName.CONFIG_LIMIT_UPPER));
                            iclamp.setDateTime(getDateTime(item));
                            list.Add(iclamp);
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a full RCD or PRCD result from a measured entry. Exactly one of rcd and prcd is
        /// created, chosen by isPrcd, and every setter below branches on the same flag. Each step's
        /// flags choose the field. PrcdM05, PrcdM1, PrcdM2 or PrcdM5 picks the trip-time pair.
        /// PrcdPhase180 present picks Positive, and its absence picks Negative. PrcdIA stores the
        /// trip current in the matching Ia field. Idn, method and verdict follow; the date is left
        /// to the caller.
        /// </summary>
        private static TestResult getRCDResult(JObject test, bool isPrcd)
        {
            // Starting from an empty array keeps steps non-null when the step key is missing.
            JArray steps = new JArray();
            RCDTestResult rcd = null;
            PRCDTestResult prcd = null;

            if (isPrcd)
            {
                prcd = new PRCDTestResult();
            }
            else
            {
                rcd = new RCDTestResult();
            }

            try
            {
                // GetValue returns null for a missing key, so ?? keeps the empty array. A value
                // that is not an array makes the cast throw; that exception is logged, and steps
                // stays empty.
                steps = (JArray)test.GetValue(PropertyName.MEASURE_STEP) ?? steps;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "getRCDResult Error", false);
            }

            // A test without steps is handled as a single step, so the loop reads the test's own
            // flags and values.
            if (!steps.Any())
            {
                steps.Add(test);
            }

            // idnVal works as a once-only latch: the Idn block runs for the first step and is
            // skipped for later ones.
            string idnVal = "";
            // Steps are handled in array order; when two steps fill the same field, the later
            // step's value remains.
            for (int i = 0; i < steps.Count(); i++)
            {
                JObject step = null;
                try
                {
                    step = (JObject)steps.ElementAt(i);
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "getRCDResult Error", false);
                }

                JArray step_meta = null;
                try
                {
                    // Each step must carry its own MEASURE_GLOBAL_FLAGS array, since the checks
                    // below call Any on it.
                    step_meta = (JArray)step.GetValue(PropertyName.MEASURE_GLOBAL_FLAGS);
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "getRCDResult Error", false);
                }

                // rcdTime is shared by the eight trip-time setters below. If the time key is
                // missing, the logged exception leaves it null, and null is stored in whichever
                // field the flags select.
                string rcdTime = null;
                try
                {
                    rcdTime = step.GetValue(PropertyName.MEASURE_RCD_TIME).ToString();
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "getRCDResult Error", false);
                }

                // Trip current with PrcdPhase180 goes to IaSinPositive; the next block handles
                // PrcdIA without that flag. Both are wrapped because reading MEASURE_RCD_IA throws
                // when the key is missing.
                if (step_meta.Any(t => t.Value<string>().Equals("PrcdIA")))
                {
                    if (step_meta.Any(t => t.Value<string>().Equals("PrcdPhase180")))
                    {
                        try
                        {
                            if (isPrcd)
                            {
                                prcd.setVAL_RCD_IaSinPositive(step.GetValue(PropertyName.MEASURE_RCD_IA).ToString());
                            }
                            else
                            {
                                rcd.setVAL_RCD_IaSinPositive(step.GetValue(PropertyName.MEASURE_RCD_IA).ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteError(ex, "getRCDResult Error", false);
                        }
                    }
                }

                // Same PrcdIA test, but this branch covers the case where PrcdPhase180 is absent,
                // storing IaSinNegative.
                if (step_meta.Any(t => t.Value<string>().Equals("PrcdIA")))
                {
                    if (!step_meta.Any(t => t.Value<string>().Equals("PrcdPhase180")))
                    {
                        try
                        {
                            if (isPrcd)
                            {
                                prcd.setVAL_RCD_IaSinNegative(step.GetValue(PropertyName.MEASURE_RCD_IA).ToString());
                            }
                            else
                            {
                                rcd.setVAL_RCD_IaSinNegative(step.GetValue(PropertyName.MEASURE_RCD_IA).ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteError(ex, "getRCDResult Error", false);
                        }
                    }
                }

                // Example: flags ["PrcdM05", "PrcdPhase180"] store rcdTime in taSinPositive05x,
                // and ["PrcdM05"] alone stores it in taSinNegative05x. A step with none of the
                // four multiplier flags leaves all eight fields untouched.
                if (step_meta.Any(t => t.Value<string>().Equals("PrcdM05")))
                {
                    if (step_meta.Any(t => t.Value<string>().Equals("PrcdPhase180")))
                    {
                        if (isPrcd)
                        {
                            prcd.setVAL_RCD_taSinPositive05x(rcdTime);
                        }
                        else
                        {
                            rcd.setVAL_RCD_taSinPositive05x(rcdTime);
                        }
                    }
                }

                if (step_meta.Any(t => t.Value<string>().Equals("PrcdM05")))
                {
                    if (!step_meta.Any(t => t.Value<string>().Equals("PrcdPhase180")))
                    {
                        if (isPrcd)
                        {
                            prcd.setVAL_RCD_taSinNegative05x(rcdTime);
                        }
                        else
                        {
                            rcd.setVAL_RCD_taSinNegative05x(rcdTime);
                        }
                    }
                }

                // PrcdM1 with the phase flag fills taSinPositive1x.
                if (step_meta.Any(t => t.Value<string>().Equals("PrcdM1")))
                {
                    if (step_meta.Any(t => t.Value<string>().Equals("PrcdPhase180")))
                    {
                        if (isPrcd)
                        {
                            prcd.setVAL_RCD_taSinPositive1x(rcdTime);
                        }
                        else
                        {
                            rcd.setVAL_RCD_taSinPositive1x(rcdTime);
                        }
                    }
                }

                // PrcdM1 without the phase flag fills taSinNegative1x.
                if (step_meta.Any(t => t.Value<string>().Equals("PrcdM1")))
                {
                    if (!step_meta.Any(t => t.Value<string>().Equals("PrcdPhase180")))
                    {
                        if (isPrcd)
                        {
                            prcd.setVAL_RCD_taSinNegative1x(rcdTime);
                        }
                        else
                        {
                            rcd.setVAL_RCD_taSinNegative1x(rcdTime);
                        }
                    }
                }

                // PrcdM2 with the phase flag fills taSinPositive2x.
                if (step_meta.Any(t => t.Value<string>().Equals("PrcdM2")))
                {
                    if (step_meta.Any(t => t.Value<string>().Equals("PrcdPhase180")))
                    {
                        if (isPrcd)
                        {
                            prcd.setVAL_RCD_taSinPositive2x(rcdTime);
                        }
                        else
                        {
                            rcd.setVAL_RCD_taSinPositive2x(rcdTime);
                        }
                    }
                }

                // PrcdM2 without the phase flag fills taSinNegative2x.
                if (step_meta.Any(t => t.Value<string>().Equals("PrcdM2")))
                {
                    if (!step_meta.Any(t => t.Value<string>().Equals("PrcdPhase180")))
                    {
                        if (isPrcd)
                        {
                            prcd.setVAL_RCD_taSinNegative2x(rcdTime);
                        }
                        else
                        {
                            rcd.setVAL_RCD_taSinNegative2x(rcdTime);
                        }
                    }
                }

                // PrcdM5 with the phase flag fills taSinPositive5x.
                if (step_meta.Any(t => t.Value<string>().Equals("PrcdM5")))
                {
                    if (step_meta.Any(t => t.Value<string>().Equals("PrcdPhase180")))
                    {
                        if (isPrcd)
                        {
                            prcd.setVAL_RCD_taSinPositive5x(rcdTime);
                        }
                        else
                        {
                            rcd.setVAL_RCD_taSinPositive5x(rcdTime);
                        }
                    }
                }

                // PrcdM5 without the phase flag fills taSinNegative5x.
                if (step_meta.Any(t => t.Value<string>().Equals("PrcdM5")))
                {
                    if (!step_meta.Any(t => t.Value<string>().Equals("PrcdPhase180")))
                    {
                        if (isPrcd)
                        {
                            prcd.setVAL_RCD_taSinNegative5x(rcdTime);
                        }
                        else
                        {
                            rcd.setVAL_RCD_taSinNegative5x(rcdTime);
                        }
                    }
                }

                // Idn is taken from the last element of the first step's flag array. Example:
                // flags ending in "PrcdX" give Idn "X". An empty flag array makes idn_index -1;
                // ElementAt then throws, the exception is logged and idn stays null.
                if (string.IsNullOrEmpty(idnVal))
                {
                    int idn_index = step_meta.Count() - 1;
                    string idn = null;
                    try
                    {
                        // The string cast also applies to a non-string last flag, which only works
                        // if that token converts to a string.
                        idn = ((string)step_meta.ElementAt(idn_index));
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteError(ex, "getRCDResult Error", false);
                    }

                    // Not wrapped: a null idn, or one shorter than four characters, throws here
                    // and ends the method.
                    idnVal = idn.Substring("Prcd".Length);
                    if (isPrcd)
                    {
                        prcd.setVAL_RCD_Idn(idnVal);
                    }
                    else
                    {
                        rcd.setVAL_RCD_Idn(idnVal);
                    }
                }
            }

            // steps always holds at least one element here, because of the fallback that adds the
            // test itself.
            if (steps.Any())
            {
                JArray mainMeta = null;
                try
                {
                    // The method is read from the raw step key, not the local steps array. For a
                    // test without steps, mainMeta is null, ElementAt below throws, the error is
                    // logged and no method is set.
                    mainMeta = (JArray)test.GetValue(PropertyName.MEASURE_STEP);
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "getRCDResult Error", false);
                }

                JArray mmm = null;
                try
                {
                    // Only the first step's flags decide the method: "Short" if they contain
                    // "PrcdAC_Hi", otherwise "Normal".
                    mmm = (JArray)((JObject)mainMeta.ElementAt(0)).GetValue(PropertyName.MEASURE_GLOBAL_FLAGS);

                    if (isPrcd)
                    {
                        prcd.setVAL_RCD_Metod((mmm.Any(t => t.Value<string>().Equals("PrcdAC_Hi"))) ? "Short" : "Normal");
                    }
                    else
                    {
                        rcd.setVAL_RCD_Metod((mmm.Any(t => t.Value<string>().Equals("PrcdAC_Hi"))) ? "Short" : "Normal");
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "getRCDResult Error", false);
                }
            }

            // The verdict uses the same rule as getEvaluate, applied to the test itself, not to
            // any step. A missing results array makes Any throw; the exception is logged, and no
            // verdict is set.
            try
            {
                if (isPrcd)
                {
                    prcd.setVAL_Verdict(((JArray)test.GetValue(PropertyName.MEASURE_RESULTS)).Any(t => t.Value<string>().Equals("Pass")) ? EVALUATION.Pass : EVALUATION.Fail);
                }
                else
                {
                    rcd.setVAL_Verdict(((JArray)test.GetValue(PropertyName.MEASURE_RESULTS)).Any(t => t.Value<string>().Equals("Pass")) ? EVALUATION.Pass : EVALUATION.Fail);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "getRCDResult Error", false);
            }
            // Returns the object created for isPrcd, so callers can cast with as to the matching
            // class.
            if (isPrcd)
            {
                return prcd;
            }

            return rcd;
        }
    }
}
