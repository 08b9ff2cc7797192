/*
 * Reads a language XML document embedded in the running assembly, falling back to the English
 * resource when the requested one is absent. The assembly is captured once by the static
 * constructor. Callers get null when neither resource exists or loading fails.
 */
using System;
using System.Reflection;
using System.Xml;
using System.IO;

namespace PATConfigurator
{
    public class Zasoby
    {
        private static Assembly assembly;
        static Zasoby()
        {
            assembly = System.Reflection.Assembly.GetExecutingAssembly();
        }

        public static XmlDocument LoadLang(string langName)
        {
            try
            {
                // For example, "PL" gives "PATConfigurator.Lang.PL.xml".
                String name = "PATConfigurator.Lang." + langName + ".xml";
                System.IO.Stream sr = null;
                sr = assembly.GetManifestResourceStream(name);
                if (sr == null)
                {
                    name = "PATConfigurator.Lang." + "EN" + ".xml";
                    sr = assembly.GetManifestResourceStream(name);
                }
                if (sr != null)
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.Load(sr);
                    sr.Close();
                    sr = null;
                    return xmldoc;
                }
            }
            catch (Exception)
            {
                // Malformed XML or a read error returns null, the same as a missing resource.
                return null;
            }
            return null;
        }
    }
}
