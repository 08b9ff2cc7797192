using System.Windows.Forms;
using System.Xml;

namespace PATConfigurator
{
    /// <summary>
    /// Teksty w jezyku uzytkownika z osadzonego pliku Lang.XX.xml: element glowny, w nim element na sekcje
    /// (nazwa kontrolki lub okna), w nim element na klucz (nazwa kontrolki albo komunikatu) z tekstem.
    /// </summary>
    public class Lang
    {
        private readonly XmlDocument document;

        public Lang(XmlDocument document)
        {
            this.document = document;
        }

        /// <summary>Tekst klucza z sekcji; defaultValue, gdy go nie ma.</summary>
        public string ReadString(string section, string key, string defaultValue)
        {
            // Any missing level (document, root, section or key) gives defaultValue. The indexer
            // takes the first child element with that name.
            XmlElement sectionElement = document?.DocumentElement?[section];
            XmlElement keyElement = sectionElement?[key];
            return keyElement == null ? defaultValue : keyElement.InnerText;
        }

        /// <summary>
        /// Ustawia tekst kazdej kontrolki kontenera (z zagniezdzonymi), ktorej nazwa jest kluczem sekcji;
        /// zmienTytul - takze tytul okna, do ktorego naleza kontrolki (klucz "Text").
        /// </summary>
        public void WczytajAutoDlaKontenera(Control.ControlCollection kontrolki, bool zmienTytul, string sekcja)
        {
            // Only the top call can change the title, because the recursive calls pass false.
            if (zmienTytul && kontrolki.Owner is Form)
                kontrolki.Owner.Text = ReadString(sekcja, "Text", kontrolki.Owner.Text);
            foreach (Control control in kontrolki)
            {
                // Controls without a name keep their text.
                if (!string.IsNullOrEmpty(control.Name))
                    control.Text = ReadString(sekcja, control.Name, control.Text);
                // Nested controls are looked up in the same section, so their names share one key
                // space.
                WczytajAutoDlaKontenera(control.Controls, false, sekcja);
            }
        }
    }
}
