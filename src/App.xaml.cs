/*
 * Allows one running copy of the application: it holds a named system mutex and shuts down any
 * later launch after telling the user.
 */
using System.Threading;
using System.Windows;

namespace Hermes
{
    public partial class App : Application
    {
        private Mutex instanceMutex = new Mutex(true, "HERMES_INSTANCE_MUTEX");

        public App()
        {
            // With a zero timeout this returns at once, failing when another process owns the
            // mutex.
            if (!instanceMutex.WaitOne(0))
            {
                MessageBox.Show("Hermes est déjà en cours d'exécution.",
                                "Hermes",
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                Shutdown();
            }
        }
    }
}
