using System.Windows;

namespace GrapeCity.Apps.Tools.SamplesExplorer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static App()
        {
            // EditionMainPage waits on the UI thread for tasks that it queued to the UI thread's
            // scheduler; they run inline there only while every dispatcher operation shares one
            // synchronization context, else the wait never ends.
            BaseCompatibilityPreferences.ReuseDispatcherSynchronizationContextInstance = true;
        }
    }
}
