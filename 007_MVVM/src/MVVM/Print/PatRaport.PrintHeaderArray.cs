/*
 * Prints the selected devices' protocols across pages, resuming each call where the last one
 * stopped. numberOfSkipDevice and numberOfSkipTest pick the device and test, while the skip flags
 * and the measurement and image cursors mark finished parts; ResetDeviceState clears them between
 * devices. Each drawing helper returns true when the page is full, and ContinueOnNextPage turns
 * that into a true result with printTitle off. False means every device is done and the device
 * cursor is back at zero.
 */
using System;
using System.Drawing;
using System.Linq;

using Database;
using Domain.Client;
using LangDictionary.Properties;

namespace MVVM.Print
{
	// PrintHeaderArray, called by PrintInspection, draws the selected devices one after the other,
	// each as its own protocol (device data, visual inspection, measurements and summary of each test, attachments),
	// and carries on over as many pages as needed.
	public partial class PatRaport
	{
		private bool PrintHeaderArray(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, string cultureInfo)
		{
			// The summary is moved to the next page only if something was drawn below this
			// starting height, so a summary taller than a whole page is still drawn.
			float pageTop = height;
			using (DatabaseConnection dbCon = new DatabaseConnection())
			{
				var dbController = dbCon.DbClient.ClientControllerManager;
				Tree[] devices = GetTreeDevice();
				SizePrint = devices.Length;
				// CheckIfNextDeviceHaveTest is called before the bounds test, so it can also
				// receive an index equal to devices.Length.
				if (!CheckIfNextDeviceHaveTest(devices, numberOfSkipDevice, dbCon) || numberOfSkipDevice >= devices.Length)
				{
					ResetDeviceState();
					numberOfSkipDevice = 0;
					return false;
				}

				Tree device = devices[numberOfSkipDevice];
				TreeDetails[] treeDetails = dbController.TreeDetailsControllers.GetTreeDetails().Where(x => x.TreeId == device.Id).ToArray();
				if (!skipHeader)
				{
					DrawTitle(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, Resource.DeviceInformation);
					// Image details are left out of the header rows and printed as attachments at
					// the end.
					if (DrawHeaderRow(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, treeDetails.Where(x => x.Key != "Image").ToArray(), cultureInfo))
						return ContinueOnNextPage();
				}

				Test[] tests = GetTreeElementTest(device, dbCon);
				// The loop resumes at numberOfSkipTest, so tests finished on earlier pages are not
				// printed again.
				for (; numberOfSkipTest < tests.Length; numberOfSkipTest++)
				{
					Test test = tests[numberOfSkipTest];
					var valueDetails = dbController.ValueControllers.GetValues().Where(x => x.TestId == test.Id)
						.Join(dbController.ValueDetailsControllers.GetValueDetails(), value => value.Id, details => details.ValueId,
							(value, details) => new { value.Type, ValueId = value.Id, Details = details })
						.ToArray().OrderBy(x => x.Type).ThenBy(x => x.ValueId).ThenBy(x => x.Details.Id).ToArray();

					var visualTest = valueDetails.FirstOrDefault(x => x.Details.Key == "VIS_Values");
					if (!skipVisualTest && visualTest != null)
					{
						DrawTitle(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, Resource.VisualTest);
						if (DrawVisualTask(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, visualTest))
							return ContinueOnNextPage();
					}

					dynamic[] measurements = valueDetails.Where(x => x.Details.Key != "VIS_Values").Cast<object>().ToArray();
					if (!skipVisualMeas && measurements.Length > 0)
					{
						// The title is drawn only when the measurements begin, not when they
						// continue after a page break.
						if (numberOfSkipMeas == 0)
							DrawTitle(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, Resource.Measurements);
						if (DrawMeasurement(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, measurements, test))
							return ContinueOnNextPage();
					}

					bool stamp = IsSettingChecked("InspectorStampPrintSetting");
					// This is the space the summary needs: with enter 20 and the stamp on, 5 × 22
					// + 150 + 40 = 300.
					float summaryHeight = 5 * (enter + 2) + (stamp ? 150 : 0) + 2 * enter;
					if (height > pageTop && CheckIfEndOfPageOnSummary(height, pageHeight, summaryHeight))
					{
						// Marks the visual test and the measurements as done, so the next call
						// resumes this test at its summary.
						skipVisualTest = skipVisualMeas = true;
						return ContinueOnNextPage();
					}
					float summaryTop = height;
					DrawSummary(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, test, treeDetails.FirstOrDefault(x => x.Key == "DateOfNextTest"), cultureInfo);
					// The summary always takes at least its five rows. For example, enter 20,
					// summary from 100 to 160, stamp on and Approved off give max(210, 310) + 20 =
					// 330.
					height = Math.Max(summaryTop + 5 * (enter + 2), height + (stamp ? 150 : 0) + (IsSettingChecked("Approved") ? enter + 2 : 0)) + enter;
					skipVisualTest = skipVisualMeas = false;
				}

				TreeDetails[] images = treeDetails.Where(x => x.Key == "Image").ToArray();
				if (images.Length > 0 && IsSettingChecked("Attachments"))
				{
					// The attachments title is drawn once per device, even when the images span
					// several pages.
					if (!skipImage)
					{
						DrawTitle(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, Resource.Attachments);
						skipImage = true;
					}
					if (DrawImage(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, device.Id, images))
						return ContinueOnNextPage();
				}

				numberOfSkipDevice++;
				ResetDeviceState();
				// printTitle is set to true here, when a new device follows.
				if (CheckIfNextDeviceHaveTest(devices, numberOfSkipDevice, dbCon) && numberOfSkipDevice < devices.Length)
				{
					printTitle = true;
					return true;
				}
				numberOfSkipDevice = 0;
				return false;
			}
		}

		private bool ContinueOnNextPage()
		{
			printTitle = false;
			return true;
		}

		private void ResetDeviceState()
		{
			skipHeader = skipVisualTest = skipVisualMeas = skipImage = false;
			numberOfSkipTest = numberOfSkipMeas = numberOfSkipImage = 0;
		}

		private bool IsSettingChecked(string key)
		{
			// A key missing from the settings counts as unchecked.
			return printSettingExtension.Settings.FirstOrDefault(x => x.Key == key)?.IsChecked == true;
		}

		// DrawSummary, PrintSummary and PrintStamp call DrawColumnInRow with an out height (and no brush).
		private bool DrawColumnInRow(ref Graphics graphics, string text, float height, float enter, int sizeOfColumn, out float calculatedHeight, float margine, bool inCenter = false, Font fonttitle = null)
		{
			// Starts the out height at the given height and passes it by reference to the other
			// overload.
			calculatedHeight = height;
			return DrawColumnInRow(ref graphics, text, height, enter, sizeOfColumn, ref calculatedHeight, margine, inCenter);
		}
	}
}
