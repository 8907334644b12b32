using System.Windows;

namespace bugspots.net
{
    public partial class App : Application
    {
    }
}
