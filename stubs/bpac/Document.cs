// Stand-in for the Brother b-PAC SDK (bpac.Document / bpac.DocumentClass, a label-printer device SDK).
// It accepts the document, records the image given to its objects and writes each print job to a file
// in the folder named by the BPAC_OUTPUT environment variable (default: %TEMP%\bpac) instead of a printer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace bpac
{
	[Flags]
	public enum PrintOptionConstants
	{
		bpoDefault = 0,
		bpoAutoCut = 0x1,
		bpoQuality = 0x10000
	}

	/// <summary>
	/// This stub's IObject carries only SetData, whereas the b-PAC IObject also exposes members
	/// such as Text.
	/// </summary>
	public interface IObject
	{
		bool SetData(int nIndex, object data, object option);
	}

	public class Document
	{
		private readonly Dictionary<string, LabelObject> objects = new Dictionary<string, LabelObject>();
		private string templatePath;
		private string jobName;
		private PrintOptionConstants jobOptions;
		private bool printing;

		public static string OutputFolder =>
			Environment.GetEnvironmentVariable("BPAC_OUTPUT") ?? Path.Combine(Path.GetTempPath(), "bpac");

		public bool Open(string filePath)
		{
			if (!File.Exists(filePath))
				return false;
			templatePath = filePath;
			objects.Clear();
			return true;
		}

		public object GetObject(string name)
		{
			if (templatePath == null)
				return null;
			// Any name yields an object here, created on first request and kept until Open or
			// Close. In b-PAC, a name that is not in the opened template gives null.
			if (!objects.TryGetValue(name, out LabelObject labelObject))
			{
				labelObject = new LabelObject(name);
				objects[name] = labelObject;
			}
			return labelObject;
		}

		public bool StartPrint(string docName, PrintOptionConstants option)
		{
			if (templatePath == null)
				return false;
			jobName = docName;
			jobOptions = option;
			printing = true;
			return true;
		}

		public bool PrintOut(int copyCount, PrintOptionConstants option)
		{
			if (!printing)
				return false;
			Directory.CreateDirectory(OutputFolder);
			string job = Path.Combine(OutputFolder, "job_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fffffff"));
			var text = new StringBuilder();
			text.AppendLine("Template: " + templatePath);
			text.AppendLine("Document: " + jobName);
			text.AppendLine("Options: " + (jobOptions | option));
			text.AppendLine("Copies: " + copyCount);
			foreach (LabelObject labelObject in objects.Values)
			{
				if (labelObject.Data == null)
					continue;
				text.AppendLine("Object " + labelObject.Name + " (" + labelObject.Option + "): " + labelObject.Data);
				string imagePath = labelObject.Data as string;
				if (imagePath != null && File.Exists(imagePath))
					File.Copy(imagePath, job + "_" + labelObject.Name + Path.GetExtension(imagePath), true);
			}
			File.WriteAllText(job + ".txt", text.ToString());
			return true;
		}

		public bool EndPrint()
		{
			bool wasPrinting = printing;
			printing = false;
			return wasPrinting;
		}

		public bool Close()
		{
			templatePath = null;
			objects.Clear();
			printing = false;
			return true;
		}

		private class LabelObject : IObject
		{
			public LabelObject(string name)
			{
				Name = name;
			}

			public string Name { get; }
			public object Data { get; private set; }
			public object Option { get; private set; }

			public bool SetData(int nIndex, object data, object option)
			{
				Data = data;
				Option = option;
				return true;
			}
		}
	}

	public class DocumentClass : Document
	{
	}
}
