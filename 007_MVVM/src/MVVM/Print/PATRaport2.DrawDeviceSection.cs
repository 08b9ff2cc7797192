/*
 * Prints one test protocol per call and keeps its place between calls in fields.
 * numberOfSkipDevice and numberOfSkipTest point at the current device and test, and the skip flags
 * mark the sections already drawn. A true result means more is left to print. False means every
 * device is done and both cursors are back at zero.
 */
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;

using Database;
using Domain.Client;
using LangDictionary.Properties;

// The print tests drive this report through its print-page handler.
[assembly: InternalsVisibleTo("MVVM.Tests")]

namespace MVVM.Print
{
	// DrawDeviceSection, called by Pdoc_PrintPage: one protocol per test of each selected device, below the
	// header panel and title rows: device data, visual test, tests table with the overall result, and the footer
	// (danger information, test cycle, testers and signatures); what does not fit goes on the next page.
	internal partial class PATRaport2
	{
		private bool DrawDeviceSection(ref Graphics graphics, ref float height, int pageWidth, float enter, int margineLeft, int pdfWidth, float pageHeight)
		{
			// A section is moved to the next page only if something was already drawn on this
			// page, so a section taller than a page cannot keep returning true.
			float pageTop = height;
			using (DatabaseConnection db = new DatabaseConnection())
			{
				var dbController = db.DbClient.ClientControllerManager;
				Tree[] devices = GetTreeDevice();
				Test[] tests = SkipDevicesWithoutTests(devices, db);
				// Null means no device from the cursor onward has a test left.
				if (tests == null)
				{
					numberOfSkipDevice = 0;
					return false;
				}

				TreeDetails[] deviceDetails = GetDeviceDetails();
				testInfo = tests[numberOfSkipTest];
				int testId = testInfo.Id;
				// The test's values are joined with their details and sorted by type, value id and
				// detail id, so every call sees the rows in the same order.
				var valueDetails = dbController.ValueControllers.GetValues().Where(x => x.TestId == testId)
					.Join(dbController.ValueDetailsControllers.GetValueDetails(), value => value.Id, details => details.ValueId,
						(value, details) => new { value.Type, ValueId = value.Id, Details = details })
					.ToArray().OrderBy(x => x.Type).ThenBy(x => x.ValueId).ThenBy(x => x.Details.Id).ToArray();

				if (!skipHeader)
				{
					DrawTitle(ref graphics, ref height, pdfWidth, margineLeft, enter, pageHeight, Resource.PATRaport2DeviceHeaderTitle);
					DrawLeftInfoDevice(ref graphics, ref height, pdfWidth - margineLeft, enter, margineLeft, deviceDetails, testInfo);
					DrawDeviceInfoTable(ref graphics, ref height, pageWidth, margineLeft, enter, deviceDetails);
					height += enter;
					skipHeader = true;
				}

				var visualTest = valueDetails.FirstOrDefault(x => x.Details.Key == "VIS_Values");
				if (!skipVisualTest && visualTest != null)
				{
					if (height > pageTop && CheckIfEndOfPage(height + 4 * enter, pageHeight))
						return true;
					DrawVisualTestTable(ref graphics, ref height, pdfWidth, margineLeft, enter, pageHeight, visualTest);
					height += enter;
				}
				// This is set even when there is no visual test, so later calls for the same test
				// skip that check.
				skipVisualTest = true;

				dynamic[] measurements = valueDetails.Where(x => x.Details.Key != "VIS_Values").Cast<object>().ToArray();
				if (!skipVisualMeas)
				{
					if (measurements.Length > 0)
					{
						if (height > pageTop && CheckIfEndOfPage(height + 4 * enter, pageHeight))
							return true;
						DrawTestsTable(ref graphics, ref height, pdfWidth, margineLeft, enter, pageHeight, measurements, testInfo);
					}
					// An Evaluation of 1 prints the positive overall result; any other value
					// prints the negative one.
					DrawStringInRectangle(ref graphics, testInfo.Evaluation == 1 ? Resource.PATRaport2PositiveMainResult : Resource.PATRaport2NegativeMainResult,
						margineLeft, ref height, pdfWidth - margineLeft, enter, false, true);
					height += enter;
					skipVisualMeas = true;
				}

				if (!skipFooter)
				{
					// The footer needs 9 rows of enter + 2 plus 60; with enter 20 that is 258
					// below the current height.
					if (height > pageTop && height + 9 * (enter + 2) + 60 >= pageHeight)
						return true;
					DrawFooter(ref graphics, height, pageWidth, margineLeft, pdfWidth, enter, deviceDetails, testInfo);
				}

				// The test is finished: the flags and the measurement cursor are reset, and the
				// next test starts on its own call.
				skipHeader = skipVisualTest = skipVisualMeas = skipFooter = false;
				numberOfSkipMeas = 0;
				numberOfSkipTest++;
				if (numberOfSkipTest < tests.Length)
					return true;
				numberOfSkipTest = 0;
				numberOfSkipDevice++;
				// Besides checking for more devices, this call moves numberOfSkipDevice on to the
				// next device that has tests.
				if (SkipDevicesWithoutTests(devices, db) != null)
					return true;
				numberOfSkipDevice = 0;
				return false;
			}
		}

		private Test[] SkipDevicesWithoutTests(Tree[] devices, DatabaseConnection db)
		{
			// Starts at the current device. When a device has no more tests than numberOfSkipTest,
			// the test cursor goes back to 0 for the next device. For example, test counts of 0
			// and 2 return the second device's tests and leave numberOfSkipDevice at 1.
			for (; numberOfSkipDevice < devices.Length; numberOfSkipDevice++)
			{
				Test[] tests = GetTreeElementTest(devices[numberOfSkipDevice], db);
				if (tests.Length > numberOfSkipTest)
					return tests;
				numberOfSkipTest = 0;
			}
			return null;
		}
	}
}
