using System.Windows;

namespace TALTANOR.Viewer.XMLCodesViewer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
