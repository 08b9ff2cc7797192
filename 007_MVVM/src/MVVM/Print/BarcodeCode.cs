/*
 * Builds the text and images for a device's code label. QRText puts a device's tree node, its
 * details and its location path into one '#'-separated string. GetLocationOfDevice builds that
 * path by walking up the parent chain through the tree controller. QRImage and Code128 turn any
 * string into a bitmap and keep no state.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Database.Controllers;

using Domain.Client;

using Helpers;

using QRCoder;

using Spire.Barcode;

namespace MVVM.Print
{
	// The code parts of Barcode.Generate (QR payload and image, Code128 image, location path), moved out of Barcode
	// unchanged so that they hold no WPF type and also run where WPF does not (tests under Mono).
	public static class BarcodeCode
	{
		public static string QRText(Tree treeById, List<TreeDetails> list2, ClientControllerManager dbController)
		{
			// These are the defaults when a detail is missing: with none of the three keys, the
			// serial field is "---" and the class field is "000".
			string serialNumber = "---";
			string deviceClass = "00";
			string subClass = "0";
			TreeDetails treeDetails = list2.FirstOrDefault((TreeDetails x) => x.Key == "AutoTestMethod");
			TreeDetails treeDetails2 = list2.FirstOrDefault((TreeDetails x) => x.Key == "TestInterval");
			TreeDetails treeDetails3 = list2.FirstOrDefault((TreeDetails x) => x.Key == "DeviceClass");
			string locationOfDevice = GetLocationOfDevice(treeById.Id, dbController);
			if (treeDetails != null)
			{
				serialNumber = treeDetails.Value;
			}

			if (treeDetails2 != null)
			{
				deviceClass = treeDetails2.Value;
			}

			if (treeDetails3 != null)
			{
				// A value containing "I" is read as a Roman numeral and written as its number, so
				// "II" becomes "2"; any other value is used as it is.
				if (treeDetails3.Value.Contains("I"))
				{
					subClass = RomanNumerals.RomanToInteger(treeDetails3.Value).ToString();
				}
				else
				{
					subClass = treeDetails3.Value;
				}
			}

			// Keeps every path segment except the last, each followed by a backslash: "A/B/D"
			// becomes "A\B\", and a path ending in "/" loses only its empty last segment.
			string text = locationOfDevice.Replace('/', '\\');
			string text2 = string.Empty;
			string[] array2 = text.Split('\\');
			for (int j = 0; j < array2.Length - 1; j++)
			{
				string text3 = array2[j];
				text2 = text2 + text3 + "\\";
			}

			// For example, TestInterval "12" and DeviceClass "II" give the class field "122".
			return "1#" + serialNumber + "#" + treeById.ShortName + "#" + text2 + "#" + treeById.Name + "#"
			       + deviceClass + subClass + "# #";
		}

		public static Bitmap QRImage(string barCodeText)
		{
			using (QRCodeGenerator qRCodeGenerator = new QRCodeGenerator())
			{
				using (QRCodeData data = qRCodeGenerator.CreateQrCode(barCodeText, QRCodeGenerator.ECCLevel.L))
				{
					using (QRCode qRCode = new QRCode(data))
					{
						// GetGraphic(20) draws each QR module 20 pixels wide, at error-correction
						// level L.
						return qRCode.GetGraphic(20);
					}
				}
			}
		}

		public static Bitmap Code128(string barCodeText, float size)
		{
			BarcodeSettings settings = new BarcodeSettings();
			settings.Type = BarCodeType.Code128;
			settings.Data = barCodeText;
			settings.X = size;
			settings.Y = size;
			settings.ShowTextOnBottom = false;
			settings.ShowText = false;
			Image image = new BarCodeGenerator(settings).GenerateImage();
			Bitmap image2 = new Bitmap(image);
			// The generated image is redrawn 12 pixels higher into a bitmap of its own size, so
			// its top 12 rows are cut off and its bottom 12 rows stay empty.
			Rectangle rectangle = new Rectangle(0, 12, image.Width, image.Height);
			Bitmap bitmap = new Bitmap(rectangle.Width, rectangle.Height);
			Graphics.FromImage(bitmap)
				.DrawImage(image2, -rectangle.X, -rectangle.Y);
			return bitmap;
		}

		public static string GetLocationOfDevice(int? id, ClientControllerManager dbController)
		{
			string result = null;
			Tree treeById = dbController.TreeControllers.GetTreeById(id);
			// The recursion ends at a node without a parent, which starts the path as
			// "ShortName/". Nodes of Type 2 add their short name with no slash after it.
			if (!treeById.ParentId.HasValue)
			{
				result = treeById.ShortName + "/";
			}
			else
			{
				result = GetLocationOfDevice(treeById.ParentId, dbController);
				if (treeById.Type == 2)
				{
					result += treeById.ShortName;
				}
				else
				{
					result = result + treeById.ShortName + "/";
				}
			}

			return result;
		}
	}
}
