// Stand-in for the SATO label-printer SDK (SATOEngine.RawDocument, a device SDK).
// Instead of sending raw data to the printer it writes what it is sent, one file per document, into the folder
// named by the SATO_OUTPUT environment variable (default: %TEMP%\SATOEngine).
using System;
using System.IO;
using System.Text;

namespace SATOEngine
{
	public class RawDocument
	{
		private readonly string printerName;
		private MemoryStream document;
		private int sent;

		public RawDocument(string printerName)
		{
			this.printerName = printerName;
		}

		public static string OutputFolder =>
			Environment.GetEnvironmentVariable("SATO_OUTPUT") ?? Path.Combine(Path.GetTempPath(), "SATOEngine");

		public void BeginDocument()
		{
			document = new MemoryStream();
			Write("PRINTER " + printerName + "\n");
		}

		public void SendBitMap(string fileName, int x, int y)
		{
			if (document == null)
				throw new InvalidOperationException("BeginDocument was not called.");
			byte[] bitmap = File.ReadAllBytes(fileName);
			Write("BITMAP " + x + " " + y + " " + bitmap.Length + "\n");
			document.Write(bitmap, 0, bitmap.Length);
			Write("\n");
		}

		public void EndDocument()
		{
			if (document == null)
				return;
			Directory.CreateDirectory(OutputFolder);
			string name = string.Join("_", printerName.Split(Path.GetInvalidFileNameChars()));
			File.WriteAllBytes(Path.Combine(OutputFolder, name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fffffff") + "_" + sent++ + ".prn"), document.ToArray());
			document.Dispose();
			document = null;
		}

		private void Write(string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			document.Write(bytes, 0, bytes.Length);
		}
	}
}
