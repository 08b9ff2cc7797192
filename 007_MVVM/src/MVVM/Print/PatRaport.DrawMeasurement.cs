/*
 * Draws one test's measurement table onto a print page: a header row, then one row per measurement
 * across four equal columns, with a rule under each row and vertical rules once the table ends or
 * the page fills. The flat valueDetails array is walked in groups of entries that share a Type.
 * Each row takes its cells from its group and removes the entries it used, so the next row finds
 * the next measurement. The numberOfSkipMeas field carries the resume index between calls: a page
 * break stores it and returns true, and a finished table resets it to zero and returns false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using DataTypes.Enums;
using LangDictionary.Properties;

using Domain.Client;

using MVVM.Dictionary;
using MVVM.Interfaces;

namespace MVVM.Print
{
	public partial class PatRaport : PrintMain, IPrintRaport
	{
		/// <summary>
		/// Draws from index numberOfSkipMeas to the end of valueDetails, or until CheckIfEndOfPage
		/// reports the page full. Each entry is read dynamically through Type, ValueId and
		/// Details.Key/Details.Value. On return, height holds the y where the caller can go on.
		/// test is read only for its Description, which adds a comment row after the last
		/// measurement.
		/// </summary>
		private bool DrawMeasurement(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, dynamic[] valueDetails, Test test)
		{
			// heightMeas goes by ref into every DrawColumnInRow call of a row and becomes the next
			// row's top; defaultH keeps the table's top, so every vertical rule runs from there
			// down to the current bottom.
			float heightMeas = height;
			float enterTmp = margineLeft;
			float defaultH = height;

			// Each column is a quarter of the printable width, found by integer division: with
			// pageWidth 800 and margineLeft 40 the width is 190, so the cells start at x = 40,
			// 230, 420 and 610.
			DrawColumnInRow(ref graphics, Resource.MeasurementType, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
			enterTmp += (pageWidth - margineLeft) / 4;
			DrawColumnInRow(ref graphics, Resource.Score, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
			enterTmp += (pageWidth - margineLeft) / 4;
			DrawColumnInRow(ref graphics, Resource.Limit, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
			enterTmp += (pageWidth - margineLeft) / 4;
			DrawColumnInRow(ref graphics, Resource.Verdict, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
			enterTmp += (pageWidth - margineLeft) / 4;
			height = heightMeas;
			graphics.DrawLine(pen, new PointF(margineLeft, heightMeas), new PointF(pageWidth, heightMeas));

			// Starting at numberOfSkipMeas lets a call made after a page break skip the rows
			// already printed on the previous page.
			for (int i = numberOfSkipMeas; i < valueDetails.Length; i++)
			{
				// The group is every entry from i onward with the same Type as entry i, copied
				// into a list so that rows can remove what they have printed.
				List<dynamic> measurementDetails = valueDetails.Skip(i).Where(a => a.Type == valueDetails[i].Type).ToList();
				// One row is drawn per verdict entry, so a group with three VAL_Verdict entries
				// prints three rows.
				int numOfMeas = measurementDetails.Where(a => a.Details.Key == VALUE_DETAILS_TYPES.VAL_Verdict.ToString()).ToList().Count;
				// Enum.Parse takes the Type integer as text, which turns the number into the
				// matching VALUE_TYPES member before its display name is looked up; that name
				// fills the first cell of each row.
				dynamic valueDetailsType = ValueDictionary.GetValueName(Enum.Parse(typeof(VALUE_TYPES), valueDetails[i].Type.ToString())); // Parse ValueDetailsType
				List<VALUE_DETAILS_TYPES> Uweld0measurements = new List<VALUE_DETAILS_TYPES>();

				string buildKeyOfValue = string.Empty;
				// Picks the Details.Key that holds this type's score. Types not listed use the
				// display name twice, joined by an underscore, so a name N gives the key N_N.
				switch (valueDetails[i].Type)
				{
					case (int)VALUE_TYPES.ValuePower:
						buildKeyOfValue = "VAL_P"; break;
					case (int)VALUE_TYPES.ValueRISO_LNPE:
						buildKeyOfValue = "VAL_RISO_LNPE_Value"; break;
					case (int)VALUE_TYPES.ValueRISO_LNS:
						buildKeyOfValue = "VAL_RISO_LNS_Value"; break;
					case (int)VALUE_TYPES.ValueRISO_PES:
						buildKeyOfValue = "VAL_RISO_PES_Value"; break;
					case (int)VALUE_TYPES.ValueRISOLNS:
					case (int)VALUE_TYPES.ValueRISOPES:
					case (int)VALUE_TYPES.RISO_SPE:
					case (int)VALUE_TYPES.RISO_EPE:
						buildKeyOfValue = "VAL_RISO_RISO_Value"; break;
					case (int)VALUE_TYPES.ValueUR:
						buildKeyOfValue = "VAL_UR_Value"; break;
					case (int)VALUE_TYPES.ValueUP:
						buildKeyOfValue = "VAL_UP_Value"; break;
					case (int)VALUE_TYPES.ValueIL:
						buildKeyOfValue = "VAL_IL_IL"; break;
					case (int)VALUE_TYPES.ValueIP:
						buildKeyOfValue = "VAL_Ip_Ip"; break;
					case (int)VALUE_TYPES.ValueIPE:
						buildKeyOfValue = "VAL_IPE_IPE_Value"; break;
					case (int)VALUE_TYPES.ValueISUB:
						buildKeyOfValue = "VAL_ISUB_ISUB_Value"; break;
					case (int)VALUE_TYPES.ValueIClamp:
						buildKeyOfValue = "VAL_Iclamp_Value"; break;
					case (int)VALUE_TYPES.ValuePelVSelV:
						buildKeyOfValue = "VAL_PELV_U"; break;
					case (int)VALUE_TYPES.ValueRPE:
						buildKeyOfValue = "VAL_RPE_RPE_Value"; break;
					case (int)VALUE_TYPES.ValueRISO:
						buildKeyOfValue = "VAL_RISO_RISO_Value"; break;
					case (int)VALUE_TYPES.ValueIdelta:
						buildKeyOfValue = "VAL_Idelta_Idelta_Value"; break;
					case (int)VALUE_TYPES.ValueUWeld:
						// UWELD always prints two rows, one per listed line pair, so numOfMeas
						// becomes 2 whatever the verdict count was.
						buildKeyOfValue = "VAL_UWELD_U0";
						Uweld0measurements.Add(VALUE_DETAILS_TYPES.L1_L2);
						Uweld0measurements.Add(VALUE_DETAILS_TYPES.L2_L3);
						numOfMeas = Uweld0measurements.Count();
						break;
					case (int)VALUE_TYPES.ValueIt:
						buildKeyOfValue = "VAL_It_It_Value"; break;
					default:
						buildKeyOfValue = valueDetailsType + "_" + valueDetailsType; break;
				}

				for (int iterationNumer = 0; iterationNumer < numOfMeas; iterationNumer++)
				{
					enterTmp = margineLeft;
					// Ordinary types print the type name; UWELD rows print the indexed name of
					// this iteration's line pair instead.
					if (Uweld0measurements.Count == 0)
					{
						DrawColumnInRow(ref graphics, valueDetailsType, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp);
						enterTmp += (pageWidth - margineLeft) / 4;
					}
					else
					{
						valueDetailsType = ValueDetailsDictionary.GetValueDetailsNameWithIndex(Uweld0measurements[iterationNumer]);
						DrawColumnInRow(ref graphics, valueDetailsType, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp);
						enterTmp += (pageWidth - margineLeft) / 4;
					}

					// INFO rows show, in the second column, a name built from the first
					// non-verdict entry and the first verdict entry. That non-verdict entry is
					// then dropped, so the next row pairs the next one.
					if (valueDetails[i].Type == (int)VALUE_TYPES.INFO)
					{
						// Szukanie poprzedniego pomiaru
						dynamic prevMes = measurementDetails.FirstOrDefault(a => a.Details.Key != VALUE_DETAILS_TYPES.VAL_Verdict.ToString());
						// Szukanie obecnego pomiaru
						dynamic currMes = measurementDetails.FirstOrDefault(a => a.Details.Key == VALUE_DETAILS_TYPES.VAL_Verdict.ToString());
						ValueDetails prevMesDetail = new ValueDetails()
						{
							Key = prevMes.Details.Key,
							Value = prevMes.Details.Value,
						};
						ValueDetails currMesDetail = new ValueDetails()
						{
							Value = currMes.Details.Value,
						};

						string skipMesName = ValueDetailsDictionary.ValueDetalisDictionary(prevMesDetail, currMesDetail);
						DrawColumnInRow(ref graphics, skipMesName, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
						measurementDetails.Remove(measurementDetails.FirstOrDefault(a => a.Details.Key != VALUE_DETAILS_TYPES.VAL_Verdict.ToString())); // wyczyszczenie danych pomiarów przeskoczonych z klasy pomiarów
						enterTmp += (pageWidth - margineLeft) / 4;
					}
					else if (valueDetails[i].Type == (int)VALUE_TYPES.ValueVisualInspection || valueDetails[i].Type == (int)VALUE_TYPES.FUNCTIONAL)
					{
						// Visual inspection and functional checks have no score, so the score cell
						// shows a dash.
						DrawColumnInRow(ref graphics, "---", height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
						enterTmp += (pageWidth - margineLeft) / 4;
					}
					else if (valueDetails[i].Type == (int)VALUE_TYPES.ValuePower)
					{
						// Power looks for VAL_P and falls back to VAL_S. After a fallback,
						// buildKeyOfValue stays VAL_S for the remaining rows of this group,
						// because the key is chosen only once per group.
						string value = measurementDetails.Where(a => a.Details.Key == buildKeyOfValue).Select(a => a.Details.Value).FirstOrDefault();
						if (value == null)
						{
							buildKeyOfValue = "VAL_S";
							value = measurementDetails.Where(a => a.Details.Key == buildKeyOfValue).Select(a => a.Details.Value).FirstOrDefault();
						}
						DrawColumnInRow(ref graphics, value, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
						measurementDetails.Remove(measurementDetails.FirstOrDefault(a => a.Details.Key == buildKeyOfValue)); // wyczyszczenie danych pomiarów przeskoczonych z klasy pomiarów
						enterTmp += (pageWidth - margineLeft) / 4;
					}
					else if (buildKeyOfValue == "VAL_UWELD_U0")
					{
						// The key gains the line pair's enum name, for example VAL_UWELD_U0_L1_L2
						// on the first row and VAL_UWELD_U0_L2_L3 on the second.
						string value = measurementDetails.Where(a => a.Details.Key == buildKeyOfValue + "_" + Uweld0measurements[iterationNumer]).Select(a => a.Details.Value).FirstOrDefault();
						DrawColumnInRow(ref graphics, value, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
						measurementDetails.Remove(measurementDetails.FirstOrDefault(a => a.Details.Key == buildKeyOfValue)); // wyczyszczenie danych pomiarów przeskoczonych z klasy pomiarów
						enterTmp += (pageWidth - margineLeft) / 4;
					}
					else
					{
						// The score is the first entry with the chosen key; removing it afterwards
						// moves the group's next row on to the following score. A missing key
						// leaves value null.
						string value = measurementDetails.Where(a => a.Details.Key == buildKeyOfValue).Select(a => a.Details.Value).FirstOrDefault();
						DrawColumnInRow(ref graphics, value, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
						measurementDetails.Remove(measurementDetails.FirstOrDefault(a => a.Details.Key == buildKeyOfValue)); // wyczyszczenie danych pomiarów przeskoczonych z klasy pomiarów
						enterTmp += (pageWidth - margineLeft) / 4;
					}

					if (valueDetails[i].Type == (int)VALUE_TYPES.ValueVisualInspection)
					{
						DrawColumnInRow(ref graphics, "---", height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
						enterTmp += (pageWidth - margineLeft) / 4;
					}
					else if (buildKeyOfValue == "VAL_PELV_U")
					{
						var detailsValues = measurementDetails.Where(a => a.Details.Key == VALUE_VALUES_TYPES.U.ToString());

						dynamic l1Value = detailsValues.FirstOrDefault() != null ? detailsValues.Select(a => a.Details.Value).FirstOrDefault() : "---";
						detailsValues = measurementDetails.Where(a => a.Details.Key == VALUE_VALUES_TYPES.I.ToString());
						dynamic l2Value = detailsValues.FirstOrDefault() != null ? detailsValues.Select(a => a.Details.Value).FirstOrDefault() : "---";
						DrawColumnInRow(ref graphics, l1Value + " | " + l2Value, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp);
						enterTmp += (pageWidth - margineLeft) / 4;
					}
					else if (buildKeyOfValue == "VAL_UWELD_U0")
					{
						string value = string.Empty;
						// Only the L1_L2 row shows the VAL_U0_U0 entry in the third cell; the
						// L2_L3 row shows a dash.
						if ((int)Uweld0measurements[iterationNumer] == (int)VALUE_DETAILS_TYPES.L1_L2)
						{
							value = VALUE_DETAILS_TYPES.VAL_U0_U0.ToString();
							DrawColumnInRow(ref graphics, measurementDetails.FirstOrDefault(a => a.Details.Key == value) != null ? measurementDetails.Where(a => a.Details.Key == value).Select(a => a.Details.Value).FirstOrDefault() : "---", height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp);
						}
						else
							DrawColumnInRow(ref graphics, "---", height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null);
						enterTmp += (pageWidth - margineLeft) / 4;
					}
					else
					{
						// Other types show the first entry keyed Value, or a dash. No branch
						// removes that entry, so every row of a group shows the same one.
						DrawColumnInRow(ref graphics, measurementDetails.FirstOrDefault(a => a.Details.Key == VALUE_DETAILS_TYPES.Value.ToString()) != null ? measurementDetails.Where(a => a.Details.Key == VALUE_DETAILS_TYPES.Value.ToString()).Select(a => a.Details.Value).FirstOrDefault() : "---", height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp);
						enterTmp += (pageWidth - margineLeft) / 4;
					}

					// The verdict text comes from the value: 1 is positive, -1 negative, and
					// anything else, a missing entry included, prints as skipped.
					dynamic verdict = measurementDetails.Where(a => a.Details.Key == VALUE_DETAILS_TYPES.VAL_Verdict.ToString()).Select(a => a.Details.Value).FirstOrDefault();
					DrawColumnInRow(ref graphics, verdict == "1" ? LangDictionary.Properties.Resource.Positive : verdict == "-1" ? LangDictionary.Properties.Resource.Negative : LangDictionary.Properties.Resource.Skip, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterTmp, false, null); // wyznaczanie werdyktu Pozytywny | Negatywny

					// UWELD keeps its verdict entry, so both line-pair rows read the same verdict.
					if (buildKeyOfValue != "VAL_UWELD_U0")
						measurementDetails.Remove(measurementDetails.FirstOrDefault(a => a.Details.Key == VALUE_DETAILS_TYPES.VAL_Verdict.ToString())); // usunięcie danych pomiaru z klasy

					enterTmp += (pageWidth - margineLeft) / 4;
					height = heightMeas;
					graphics.DrawLine(pen, new PointF(margineLeft, heightMeas), new PointF(pageWidth, heightMeas));

					// Sprawdzenie czy pomiary nie wychodzi poza strone jeżeli wychodzą to rozpoczyna nowy rozdział i rozpocznie pomier od nowej strony:
					if (CheckIfEndOfPage(height, pageHeight))
					{
						height = heightMeas;
						graphics.DrawLine(pen, new PointF(margineLeft, heightMeas), new PointF(pageWidth, heightMeas));
						height = heightMeas;
						enterTmp = margineLeft;
						// Before leaving the page, five vertical rules run from the table top to
						// the last row's bottom: at the left margin, after each of the first three
						// columns, and at pageWidth.
						DrawVerticalLine(ref graphics, defaultH, enterTmp, heightMeas, false);
						enterTmp += (pageWidth - margineLeft) / 4;
						DrawVerticalLine(ref graphics, defaultH, enterTmp, heightMeas, false);
						enterTmp += (pageWidth - margineLeft) / 4;
						DrawVerticalLine(ref graphics, defaultH, enterTmp, heightMeas, false);
						enterTmp += (pageWidth - margineLeft) / 4;
						DrawVerticalLine(ref graphics, defaultH, enterTmp, heightMeas, false);
						enterTmp += (pageWidth - margineLeft) / 4;
						DrawVerticalLine(ref graphics, defaultH, pageWidth, heightMeas, false);
						// następna strona zaczyna od pomiaru po ostatnim narysowanym
						var drawnValueIds = valueDetails.Skip(i).Where(a => a.Type == valueDetails[i].Type).Select(a => a.ValueId).Distinct().Take(Uweld0measurements.Count == 0 ? iterationNumer + 1 : (iterationNumer + 1) / Uweld0measurements.Count).ToList();
						// Example: i = 3, the ids of this type from there are 10,10,11,11,12,12,
						// and two printed rows take ids 10 and 11. That is four entries, so the
						// next call starts at 7.
						numberOfSkipMeas = i + valueDetails.Skip(i).Count(a => drawnValueIds.Contains(a.ValueId));
						return true;
					}
				}

				// After a group, the resume index moves past every entry of this type from i on.
				// With numberOfSkipMeas 0 and a four-entry group it becomes 4, and setting i to 3
				// lets the loop's i++ land on 4.
				numberOfSkipMeas += valueDetails.Skip(i).Count(a => a.Type == valueDetails[i].Type);
				i = numberOfSkipMeas - 1;
			}

			// linia pionowa dolna od lewej:
			height = heightMeas;
			float enterMeas = margineLeft;
			DrawVerticalLine(ref graphics, defaultH, enterMeas, heightMeas, false);
			enterMeas += (pageWidth - margineLeft) / 4;
			DrawVerticalLine(ref graphics, defaultH, enterMeas, heightMeas, false);
			enterMeas += (pageWidth - margineLeft) / 4;
			DrawVerticalLine(ref graphics, defaultH, enterMeas, heightMeas, false);
			enterMeas += (pageWidth - margineLeft) / 4;
			DrawVerticalLine(ref graphics, defaultH, enterMeas, heightMeas, false);
			enterMeas += (pageWidth - margineLeft) / 4;
			DrawVerticalLine(ref graphics, defaultH, pageWidth, heightMeas, false);

			// Sprawdzamy czy istnieje pole opisu, jeżeli istnieje to rysuje zawarość
			if (!string.IsNullOrEmpty(test.Description))
			{
				enterMeas = margineLeft;
				DrawColumnInRow(ref graphics, Resource.Comment, height, enter, (pageWidth - margineLeft) / 4, ref heightMeas, enterMeas, false, null); // Wstawianie komentarza do tabeli z pomiarami
				enterMeas += (pageWidth - margineLeft) / 4;
				// The description spans from the second column with width pageWidth -
				// 2·margineLeft - 50, for example 800 - 80 - 50 = 670, and only three vertical
				// rules follow for its two cells.
				DrawColumnInRow(ref graphics, test.Description, height, enter, pageWidth - margineLeft * 2 - 50, ref heightMeas, enterMeas, false, null);
				height = heightMeas;
				enterMeas = margineLeft;
				DrawVerticalLine(ref graphics, defaultH, enterMeas, heightMeas, false);
				enterMeas += (pageWidth - margineLeft) / 4;
				DrawVerticalLine(ref graphics, defaultH, enterMeas, heightMeas, false);
				enterMeas = pageWidth;
				DrawVerticalLine(ref graphics, defaultH, enterMeas, heightMeas, false);
				height = heightMeas;
				graphics.DrawLine(pen, new PointF(margineLeft, heightMeas), new PointF(pageWidth, heightMeas));
			}

			// A finished table leaves a gap of enter below it, sets skipVisualMeas and resets
			// numberOfSkipMeas so the next table starts from its first entry.
			height += enter;
			skipVisualMeas = true;
			numberOfSkipMeas = 0;
			return false;
		}
	}
}
