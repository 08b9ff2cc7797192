using System.Windows.Forms;

namespace PATConfigurator
{
    /// <summary>Podstawa kontrolek wyswietlanych na stronach konfiguratora.</summary>
    public class mainFormChildrenControl : UserControl
    {
    }
}
