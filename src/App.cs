/*
 * Application class for the settings tool; its constructor does nothing.
 */
using System.Windows;

namespace Settings_for_EvroBex
{
    public partial class App : Application
    {
        public App()
        {
            
        }
    }
}
