/*
 * Builds a printed report by pushing a fixed sequence of sections into the page model PM that this
 * class inherits. PrintRaport loads the current user's print settings and resource texts into
 * PrintSetting and PrintResource, sets up the page, then calls the section methods in a set order.
 * Each section writes a Header and then rows through AddSetting, so the order of sections on paper
 * follows the order of the calls. A change-history table is added only when HistoryLog has
 * entries. Render replays the same sections without loading anything, so PrintSetting and
 * PrintResource must already be filled before it runs.
 */
using Database;
using DataTypes.Enums;
using Domain;
using Domain;
using MVVM.CustomControls;
using Helpers;
using MVVM.Interfaces;
using MVVM;
using MVVM;
using Reader5.BMoa.Models;
using Reader5.Signals.Base;
using Reader5.Signals.BM.Reports;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MVVM.Print
{
    public class PatRaport : PrintMain, IPrintRaport
    {
        /// <summary>
        /// Holds the id passed to the most recent PrintRaport call.
        /// </summary>
        private int testId;

        // Helpers
        private bool LockSettings(CheckBoxExtended x) => x.Key.Contains(ITEM_SETTINGS.Lock.GetEnumMemberValue());

        /// <summary>
        /// These predicates take dynamic arguments, so Details.Key is looked up at runtime; an
        /// argument without that member fails with a binder exception only when the call runs, not
        /// at compile time.
        /// </summary>
        private bool LimitMeasurement(dynamic x) => x.Details.Key.Contains("Limit");

        private bool LimitMeasurements(dynamic x) => x.Details.Key.Contains("Limit");

        /// <summary>
        /// Returns Details.Value as dynamic, so the caller gets whatever runtime type the object
        /// carries.
        /// </summary>
        private dynamic CodeValue(dynamic x) => x.Details.Value;

        /// <summary>
        /// Matches any key that merely contains "Verdict", so longer keys with that fragment also
        /// pass.
        /// </summary>
        private bool Uweld0Measurement(dynamic x) => x.Details.Key.Contains("Verdict");

        private dynamic DetailsValue(dynamic x) => x.Details.Value;

        private bool UweldMeasurements(dynamic x) => x.Details.Key.Contains("Verdict");

        /// <summary>
        /// Unlike the Contains-based helpers above, these compare Key for exact equality, so a key
        /// with any extra suffix does not match.
        /// </summary>
        private bool InspectorPermissionNumberPrintSetting(CheckBoxExtended x) => x.Key == "InspectorPermissionNumberPrintSetting";
        private bool InspectorPermissionsTermOfValidityPrintSetting(CheckBoxExtended x) => x.Key == "InspectorPermissionsTermOfValidityPrintSetting";
        private bool InspectorPhonePrintSetting(CheckBoxExtended x) => x.Key == "InspectorEmailPrintSetting";
        private bool InspectorPhoneNumberPrintSetting(CheckBoxExtended x) => x.Key == "InspectorPhoneNumberPrintSetting";

        /// <summary>
        /// Settings and resources are loaded before any section runs, because every section reads
        /// PrintSetting and PrintResource.
        /// </summary>
        public void PrintRaport(int testId)
        {
            this.testId = testId;
            // The current user id decides whose saved print settings drive every row of the
            // report.
            var userId = ContentWorkerManager.GetCurrentUserId();

            PrintSetting = UserPrintSettingsRepository.GetUserPrintSetting(userId);
            PrintResource = UserPrintSettingsRepository.GetPrintSettingsResource();

            // Default
            PM.PageLayout(new Margin(15, 25, 7, 30), 2, "Ukázková 1 000 00  Vzorov 1  00 00 000 ", 1, 247, 1, Color.FromRgb(198, 89, 17));
            // The footer and page properties are set before the first section so that all later
            // content is laid out with them.
            Footer();
            PM.Orientation = PageOrientationValues.Portrait;
            PM.HeaderHeight = 0;
            // The Verdict font rate is the base rate for the sections; HistorySettingPrint changes
            // it and sets it back to this value at its end.
            PM.FontRate = (int)FontConstSetting.Verdict;
            // The call order here is the section order on paper; moving a call moves the whole
            // section.
            TopHeader();
            Title();
            Safety();
            EntityProtio();
            RentgenExam();
            PottentialDifference();
            VisualControl();
            Uweld0();

            // With an empty HistoryLog no page break is added, so the report ends after the
            // ultrasonic section.
            if (HistoryLog.Count() > 0)
            {
                // The break puts the history table on a fresh page.
                PM.PageBreak();
                Header(PrintResource.SheetHistorySettingParameters.Text, PrintResource.SheetHistorySetting.Text, 15);
                HistorySettingPrint();

                LineSeparator();
            }
        }

        /// <summary>
        /// The three top-header texts come from settings and go into one LineSeparator, so they
        /// share a single header row; the logo is added as a separate header item after it.
        /// </summary>
        private void TopHeader()
        {
            var headerFooter = new LineSeparator();

            headerFooter.AddSeparator(PrintSetting.getByKey(ITEM_SETTINGS.LeftTopHeader.GetEnumMemberValue()).Value, 12, FontEnum.body, true);
            headerFooter.AddSeparator(PrintSetting.getByKey(ITEM_SETTINGS.CenterTopHeader.GetEnumMemberValue()).Value, 12, FontEnum.body, true);
            headerFooter.AddSeparator(PrintSetting.getByKey(ITEM_SETTINGS.RightTopHeader.GetEnumMemberValue()).Value, 12, FontEnum.body, true);
            PM.AddHeaderItem(headerFooter);

            PM.AddHeaderItem(new Item(new Point(0, 10), InspectorService.GetFilenameLogo24(), 250, LogoFlag.FullHeight));
        }

        /// <summary>
        /// Adds a logo on each side of the contact lines, each contact line as its own header item,
        /// then the centred document title and the blocks from HectorWb and PageWb.
        /// </summary>
        private void Title()
        {
            PM.AddHeaderItem(new Item(new Point(30, 6), InspectorService.GetFilenameLogo25(), 30, LogoFlag.FullHeight));

            var headerFooter = new LineSeparator();
            headerFooter.AddSeparator("100 00  Vzorov 1 - Ukázkov, Vzorová Č.P. 1 000", 12, FontEnum.body, true);
            PM.AddHeaderItem(headerFooter);

            // A new LineSeparator is made for each line instead of reusing the previous one, so
            // each text becomes a separate header row rather than another cell in the same row.
            headerFooter = new LineSeparator();
            headerFooter.AddSeparator("Akreditační orgán č. 00 000 ", 10, FontEnum.body, true);
            PM.AddHeaderItem(headerFooter);

            headerFooter = new LineSeparator();
            headerFooter.AddSeparator("Tel.: 000 000 000 ", 10, FontEnum.body, true);
            PM.AddHeaderItem(headerFooter);

            headerFooter = new LineSeparator();
            headerFooter.AddSeparator("Email: info@lab.example ", 10, FontEnum.body, true);
            PM.AddHeaderItem(headerFooter);

            PM.AddHeaderItem(new Item(new Point(170, 13), InspectorService.GetFilenameLogo26(), 25, LogoFlag.FullHeight));

            Center(PrintResource.DocTitle.Text, 20);
            HectorWb();
            PageWb();
        }

        /// <summary>
        /// BEZPEČNOST PRÁCE PLOŠNÉ PROPLAVENÍ
        /// </summary>
        private void Safety()
        {
            // The second header text is built by passing "$" and "@" to FormatString, each
            // followed by a value read from settings: the base material and the type of welding.
            Header(
                PrintResource.SheetSafetyProuding.Text,
                PrintResource.SheetSafety.Text.FormatString(
                "$", PrintSetting.getByKey(ITEM_SETTINGS.BaseMaterial.GetEnumMemberValue()).Value,
                "@", PrintSetting.getByKey(ITEM_SETTINGS.TypeOfWelding.GetEnumMemberValue()).Value
                )
              );

            // This list fixes both which safety rows print and their order; adding an enum member
            // here adds a row in that position.
            var ks = new List<ITEM_SETTINGS>() {
                ITEM_SETTINGS.SafetyNumberDevice,
                ITEM_SETTINGS.SafetyProfBrand,
                ITEM_SETTINGS.SafetyUZIMinVoltage,
                ITEM_SETTINGS.SafetyUZIMaxCurrent,
                ITEM_SETTINGS.SaftyDegaussingStartVoltage,
                ITEM_SETTINGS.SafetyMeasureVoltage,
                ITEM_SETTINGS.SafetyClampMeasuringType,
                ITEM_SETTINGS.SaftyActionRadius,
                ITEM_SETTINGS.DesignedLiftingForce,
                ITEM_SETTINGS.SafetyPermitNumber,
                ITEM_SETTINGS.SafetyPermitEndDate,
            };
            // Bezpečnost práce plošné proplavení

            for (var i = 0; i < ks.Count; i++)
            {
                // Only the key is passed here, while EntityProtio also passes an explicit value
                // for its dynamic rows.
                AddSetting(PrintSetting, ks[i].GetEnumMemberValue());
            }
        }

        /// <summary>
        /// SUBJEKT PROVÁDĚJĚCÍ DOZOR
        /// </summary>
        private void EntityProtio()
        {
            // The header text is built from SheetProtioDoz with the "#" token handed to
            // FormatString together with the AlteRenAb resource text.
            Header(PrintResource.SheetProtioDoz.Text, PrintResource.SheetProtioDoz.Text.FormatString("#", PrintResource.AlteRenAb.Text), 14);
            // Subjekt provádějící dozor RR

            dynamic blockExaminationperformingentity = PrintSetting.getByKey(ITEM_SETTINGS.BlockExaminationperformingentity.GetEnumMemberValue());

            // `as List<dynamic>` yields null when Value is anything else, for example a string or
            // a List<string>, and null selects the fallback branch below.
            var sorted = blockExaminationperformingentity.Value as List<dynamic>;

            if (sorted is null)
            {
                // Fallback branch: takes every setting whose key contains the Lock member string
                // and treats them as CheckBoxExtended.
                List<CheckBoxExtended> valCheckBoxExtended = PrintSetting.where(LockSettings).cast();

                // The keys are joined with ";" and split back apart below, so each entry may hold
                // several keys.
                var innerValue = valCheckBoxExtended.separateWith(";");

                foreach (var inner in innerValue)
                {
                    foreach (string item in inner.Split(';'))
                    {
                        // For each key found, only the companion row named key + PrintLock suffix
                        // is printed, with the value stored under that combined key.
                        AddSetting(PrintSetting, item + ITEM_SETTINGS.PrintLock.GetEnumMemberValue(), PrintSetting.getByKey(item + ITEM_SETTINGS.PrintLock.GetEnumMemberValue()).Value);
                    }
                }
            }
            else
            {
                // List branch: every entry prints its own key and value, followed by its key +
                // PrintLock companion row, so n entries give 2n rows.
                for (var i = 0; i < sorted.Count; i++)
                {
                    var key = sorted[i].Key;
                    AddSetting(PrintSetting, key, sorted[i].Value);
                    AddSetting(PrintSetting, key + ITEM_SETTINGS.PrintLock.GetEnumMemberValue(), PrintSetting.getByKey(key + ITEM_SETTINGS.PrintLock.GetEnumMemberValue()).Value);
                }
            }



            // These fixed rows follow the entity rows whichever branch ran above.
            AddSetting(PrintSetting, ITEM_SETTINGS.SubjectPerformingControlling.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ExaminedProduct.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.TemperatureInExam.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.InspectedDocumentation.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.Rows112.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.RevisionOfFulfillmentOfTechnicalConditions.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ControlledConditions.GetEnumMemberValue());
        }

        /// <summary>
        /// METODIKA RTG
        /// </summary>
        private void RentgenExam()
        {
            // The same resource text serves as both header arguments.
            Header(PrintResource.SheetRentgenExam.Text, PrintResource.SheetRentgenExam.Text);
            // Metodika RTG

            AddSetting(PrintSetting, ITEM_SETTINGS.MethodDescription.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.CableSize.GetEnumMemberValue());
            // ApplicableFrom and ApplicableTill are printed again in PottentialDifference, so the
            // same stored values appear in both sections.
            AddSetting(PrintSetting, ITEM_SETTINGS.ApplicableFrom.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ApplicableTill.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.InvestigationMethod.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.WeldingProcess.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.RetouchingProcessing.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ProductLayout.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.IdentificationofExamination.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ExaminationReport.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ExamsPerformedIn.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.DocumentationReference.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.PermitToPerform.GetEnumMemberValue());
        }

        private void PottentialDifference()
        {
            /// <summary>
            /// METODIKA PROTloučení POIDÍ
            /// </summary>
            Header(PrintResource.SheetPotential.Text, PrintResource.SheetPotential.Text.FormatString("#", PrintSetting.getByKey(ITEM_SETTINGS.MeasurementType.GetEnumMemberValue()).Value));
            // Metodika PRR ppřesné

            AddSetting(PrintSetting, ITEM_SETTINGS.MeasurementSpecification.GetEnumMemberValue());
            // The row key is two enum member strings joined together, so the setting has to be
            // stored under that combined key for this row to find a value.
            AddSetting(PrintSetting, ITEM_SETTINGS.NormativeDocumentsArrived.GetEnumMemberValue() + ITEM_SETTINGS.MeasurementType.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ApplicableFrom.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ApplicableTill.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.InvestigationMethodExtendedDifference.GetEnumMemberValue());

            // A row of 90 dashes divides the method rows from the examination rows that follow.
            Row(new string('-', 90));

            AddSetting(PrintSetting, ITEM_SETTINGS.ProductLayout.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.IdentificationofExamination.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ExaminationReport.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ExamsPerformedIn.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.DocumentationReference.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.PermitToPerformPottential.GetEnumMemberValue());

            // Closes the section, so the next Header starts on a new line.
            PM.EndLine();
        }

        /// <summary>
        /// Reuses several keys from the other methodology sections and adds ExaminationDate.
        /// </summary>
        private void VisualControl()
        {
            /// <summary>
            /// VIZUÁLNÍ KONTROLA
            /// </summary>
            Header(PrintResource.SheetVisualControll.Text, PrintResource.SheetVisualControllSetting.Text);
            // Vizuální kontrola


            AddSetting(PrintSetting, ITEM_SETTINGS.ProductLayout.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.IdentificationofExamination.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ExaminationReport.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ExaminationDate.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ExamsPerformedIn.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.DocumentationReference.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.PermitToPerform.GetEnumMemberValue());

            PM.EndLine();
        }

        private void Uweld0()
        {
            /// <summary>
            /// ULTRAZVUKOVÁ KONTROLA
            /// </summary>
            Header(PrintResource.UZ.Text, PrintResource.UZ.Text);

            AddSetting(PrintSetting, ITEM_SETTINGS.ReportedWorkNumber.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ExaminerName.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.InspectorPermissionNumber.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.CertificateOfLevel.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.CertificateOfLevelIssueDate.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.InspectorPermissionIssueDate.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.InspectorPermissionEndDate.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.RevisionInTheScope.GetEnumMemberValue());
            AddSetting(PrintSetting, ITEM_SETTINGS.ScopeOfPermission.GetEnumMemberValue());

            // The predicate matches any key that contains one of three member strings, so suffixed
            // variants of those keys are matched as well.
            AddSettingCounter(
               9,
               PrintSetting,
               settings =>
               settings.Key.Contains(ITEM_SETTINGS.ReportedWorkNumber.GetEnumMemberValue()) ||
               settings.Key.Contains(ITEM_SETTINGS.InspectorPhoneNumber.GetEnumMemberValue()) ||
               settings.Key.Contains(ITEM_SETTINGS.InspectorEmail.GetEnumMemberValue())
               );

            PM.EndLine();

            // Two EndLine calls leave an extra blank line after this section.
            PM.EndLine();
        }

        /// <summary>
        /// HISTORIE ZMĚN NASTAVENÍ PARAMETRŮ SLEDOVÁNÍ
        /// </summary>
        private void HistorySettingPrint()
        {
            // The table gets rowCount + 1 rows so the header row fits; for example, 3 log entries
            // give a 4-row table.
            var rowCount = HistoryLog.Count();
            PM.StartTable(new int[] { 20, 40, 40, 40 }, rowCount + 1, 40);
            // The header row uses its own font rate, and the body rate is set after the four
            // header cells are filled.
            PM.FontRate = (int)FontConstSetting.HistoryLogHeader;

            PM.FillCell(PrintResource.TableDate.Text, LAYOUT_TABLE.softFrame);
            PM.FillCell(PrintResource.TableItem.Text);
            PM.FillCell(PrintResource.TableOldValue.Text);
            PM.FillCell(PrintResource.TableNewValue.Text);

            PM.FontRate = (int)FontConstSetting.HistoryLog;
            PM.CellAlign(1, Align.center);
            // The loop starts at 1 to match table row numbering after the header, so entries are
            // read at i - 1; cells fill in order Date, Item, OldValue, NewValue, matching the four
            // column widths.
            for (int i = 1; i < rowCount + 1; i++)
            {
                PM.FillCell(HistoryLog[i - 1].Date.ToString());
                PM.FillCell(HistoryLog[i - 1].Item);
                PM.FillCell(HistoryLog[i - 1].OldValue);
                PM.FillCell(HistoryLog[i - 1].NewValue);
            }
            // Restores the base Verdict rate that PrintRaport set, so any content after the table
            // keeps the usual size.
            PM.FontRate = (int)FontConstSetting.Verdict;
            PM.EndLine();
            PM.EndLine();
        }

        /// <summary>
        /// Switches off the default logo and sets the company logo file id before drawing the
        /// sections; unlike PrintRaport it loads no settings and adds no layout, footer or history
        /// table.
        /// </summary>
        public void Render(MVVM.CustomControls.ChangeLogItem item, DataTypes.DataTypes dt, int? fileId = null, int? hallId = null, int? machineId = null)
        {
            PM.UseDefaultLogo = false;
            PM.currentCompanyLogo = new FormData();
            PM.currentCompanyLogo.fileId = PATTERN_IDS.COMPANY;
            TopHeader();
            Title();
            Safety();
            EntityProtio();
            RentgenExam();
            PottentialDifference();
            VisualControl();
            Uweld0();
        }
    }
}
