using System.Windows;

namespace Schedule_Agent
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {

    }
}
