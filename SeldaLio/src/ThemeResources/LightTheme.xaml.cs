/*
 * Resource dictionary whose entries come from its paired, compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.ThemeResources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        public LightTheme()
        {
            // Fills the dictionary from the markup; until then it holds no entries.
            InitializeComponent();
        }
    }
}
