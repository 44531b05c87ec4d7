/*
 * Main settings window that edits the game's display options, saves them to Config.txt beside the
 * executable, and launches or repairs the game. On load, LoadConfig either fills the controls from
 * the file or, when the file is absent, applies the reset defaults and writes them out. SaveConfig
 * runs before every game launch, so the file reflects the controls at that moment, and it seeds
 * three extra keys only when they are empty. The customization dialog writes to the same file
 * through its own IniFile, and the repair button extracts an archive over the application folder.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;

namespace SoldaTec
{
    public partial class MainWindow : Window
    {
        // =====================================================
        // CONFIG
        // =====================================================

        private readonly string ConfigPath =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.txt");

        /// <summary>
        /// Shared by LoadConfig and SaveConfig; every key they touch lives in the Config section.
        /// </summary>
        private IniFile ini;

        // =====================================================
        // INITIALIZE
        // =====================================================

        public MainWindow()
        {
            InitializeComponent();

            ini = new IniFile(ConfigPath);

            Loaded += MainWindow_Loaded;

            BtnClose.Click += BtnClose_Click;
            BtnStart.Click += BtnStart_Click;
            BtnReset.Click += BtnReset_Click;

            SliderFPS.ValueChanged += SliderFPS_ValueChanged;
            SliderScale.ValueChanged += SliderScale_ValueChanged;
            BtnSupport.Click += BtnSupport_Click;
            BtnAbout.Click += BtnAbout_Click;
            BtnCustomization.Click += BtnCustomization_Click;
            BtnMinimize.Click += BtnMinimize_Click;
            BtnFix.Click += BtnFix_Click;
            // These handlers also fire when LoadConfig or the reset button changes IsChecked in
            // code, not only on a click.
            ChkFullscreen.Checked +=ChkFullscreen_Checked;
            ChkFullscreen.Unchecked +=ChkFullscreen_Unchecked;

            MouseLeftButtonDown += MainWindow_MouseLeftButtonDown;
        }

        // =====================================================
        // UI Checkboxes

        private void ChkFullscreen_Checked(object sender, RoutedEventArgs e)
        {
            // Get monitor resolution
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            // Both values are in device-independent units and can be fractional, e.g. a
            // 1920-pixel-wide screen at 125% scaling reports 1536; rounding gives whole numbers
            // for the text boxes.
            double screenHeight = SystemParameters.PrimaryScreenHeight;

            // Set values into textboxes ROUNDED
            TxtWidth.Text = ((int)Math.Round(screenWidth)).ToString();
            TxtHeight.Text = ((int)Math.Round(screenHeight)).ToString();

            // Lock manual editing
            TxtWidth.IsEnabled = false;
            TxtHeight.IsEnabled = false;
        }

        private void ChkFullscreen_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unlock resolution editing
            TxtWidth.IsEnabled = true;
            TxtHeight.IsEnabled = true;
        }
        
/// <summary>
/// Runs the archiver at a fixed install path with its extract command and overwrite switch, quoting
/// both paths so spaces survive. WaitForExit blocks the UI thread until extraction ends, and a
/// nonzero exit code becomes an exception that BtnFix_Click reports. If the executable is missing,
/// Process.Start throws instead, and the caller catches that the same way.
/// </summary>
private void ExtractRar(string rarFile, string destination)
{
    System.Diagnostics.Process process = new System.Diagnostics.Process();

    process.StartInfo.FileName =
        @"C:\Program Files\WinRAR\WinRAR.exe";

    process.StartInfo.Arguments =
        "x -o+ \"" + rarFile + "\" \"" + destination + "\"";

    process.StartInfo.WindowStyle =
        System.Diagnostics.ProcessWindowStyle.Hidden;

    process.Start();
    process.WaitForExit();

    if (process.ExitCode != 0)
    {
        throw new Exception("Failed to extract Fix.rar");
    }
}
        private void BtnFix_Click(object sender, RoutedEventArgs e)
        {
            try
{
    // GetProcessesByName takes the name without the .exe extension; any running instance stops the
    // repair before files are overwritten.
    System.Diagnostics.Process[] processes =
        System.Diagnostics.Process.GetProcessesByName("Conquer");

    if (processes.Length > 0)
    {
        MessageBox.Show(
            "Please close Conquer Online before applying the fix.",
            "ZendaTec",
            MessageBoxButton.OK,
            MessageBoxImage.Warning
        );

        return;
    }

    string rarPath =
        Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory,
            "Fix.rar"
        );

    if (!File.Exists(rarPath))
    {
        MessageBox.Show(
            "Fix.rar was not found!",
            "ZendaTec",
            MessageBoxButton.OK,
            MessageBoxImage.Error
        );

        return;
    }

    // Extracts into the executable's folder, replacing existing files with the archive's contents.
    ExtractRar(
        rarPath,
        AppDomain.CurrentDomain.BaseDirectory
    );

    MessageBox.Show(
        "Game files repaired successfully!",
        "ZendaTec",
        MessageBoxButton.OK,
        MessageBoxImage.Information
    );
}
catch (Exception ex)
{
    // The process check, the archiver start and a nonzero exit all land here, and only the
    // exception text is shown.
    MessageBox.Show(
        ex.Message,
        "Fix Failed",
        MessageBoxButton.OK,
        MessageBoxImage.Error
    );
}
        }

        private void BtnCustomization_Click(object sender, RoutedEventArgs e)
        {
            ClientCustomizationWindow win =
                new ClientCustomizationWindow();

            // Setting Owner keeps the dialog above this window; ShowDialog blocks until it closes,
            // and any Shadow choice made there is already written to Config.txt.
            win.Owner = this;

            win.ShowDialog();
        }

        private void BtnAbout_Click(object sender, RoutedEventArgs e)
        {
            string msg =
                "ZendaTec AntiCheat v1.0\n\n" +
                "Advanced protection system designed for\n" +
                "Conquer Online private servers.\n\n" +
                "Developed by:\n" +
                "Launcher Team \n\n" +
                " https://social.example/launcher.official \n\n" +
                "© 2026 ZendaTec. All rights reserved.";

            MessageBox.Show(
                msg,
                "About ZendaTec",
                MessageBoxButton.OK,
                MessageBoxImage.Information
            );
        }
        
        private void BtnSupport_Click(object sender, RoutedEventArgs e)
        {
        System.Diagnostics.Process.Start(
            "https://discord.gg/INVITE_CODE"
        );
        }

        private void BtnMinimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void SliderScale_ValueChanged(object sender,
            RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged can fire while InitializeComponent is still building the tree, before
            // the label exists, hence the null check; the cast truncates, so 79.6 shows as 79%.
            if (LblScale != null)
                LblScale.Text = ((int)SliderScale.Value) + "%";
        }

        private void SliderFPS_ValueChanged(object sender,
            RoutedPropertyChangedEventArgs<double> e)
        {
            if (LblFPS != null)
                LblFPS.Text = ((int)SliderFPS.Value) + " FPS";
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadConfig();
        }

        private void MainWindow_MouseLeftButtonDown(object sender,
            MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, which this handler guarantees; presses
            // that a button handles itself do not reach it.
            DragMove();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        // =====================================================
        // RESET DEFAULT
        // =====================================================

        private void BtnReset_Click(object sender, RoutedEventArgs e)
        {
            // Setting a slider value fires its ValueChanged handler, and the explicit label writes
            // keep the text right even when the value was already the same.
            TxtWidth.Text = "1024";
            TxtHeight.Text = "768";

            SliderFPS.Value = 300;
            LblFPS.Text = "300 FPS";

            SliderScale.Value = 80;
            LblScale.Text = "80%";

            // Clearing fullscreen fires Unchecked only if it was checked, which re-enables the
            // size boxes.
            ChkFullscreen.IsChecked = false;
            ChkMouseFix.IsChecked = true;
            ChkDarkMode.IsChecked = false;
            ChkRemoveEffects.IsChecked = false;
        }

        // =====================================================
        // START GAME
        // =====================================================

        private void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            // Saving first means Config.txt holds the current control values before the game
            // process starts.
            SaveConfig();

            try
            {
                var psi = new System.Diagnostics.ProcessStartInfo();

                // A relative name with no working directory set, launched with a fixed argument.
                psi.FileName = "Conquer.exe";
                psi.Arguments = "9648790";

                System.Diagnostics.Process.Start(psi);
            }
            catch
            {
                // Any launch failure, not only a missing file, ends up in this message.
                MessageBox.Show(
                    "Cannot find Conquer.exe",
                    "ZendaTec",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
                );
            }
        }

        // =====================================================
        // READ CONFIG
        // =====================================================

        private void LoadConfig()
        {
            if (!File.Exists(ConfigPath))
            {
                // First run: reset the UI to defaults and write them to Config.txt
                BtnReset_Click(null, null);
                // SaveConfig also seeds Ping, market and Shadow, so the new file gets every key.
                SaveConfig();
                return;
            }

            TxtWidth.Text = ini.Read("Config", "W", "1024");
            TxtHeight.Text = ini.Read("Config", "H", "768");

            // Convert.ToInt32 parses the stored text, the slider coerces it into its own range,
            // and the assignment fires ValueChanged, which already updates the label.
            SliderFPS.Value = Convert.ToInt32(
                ini.Read("Config", "FPS", "300")
            );

            LblFPS.Text = (int)SliderFPS.Value + " FPS";

            SliderScale.Value = Convert.ToInt32(
                ini.Read("Config", "GameScale", "80")
            );

            LblScale.Text = (int)SliderScale.Value + "%";

            // Only the exact text "1" counts as checked; any other stored value leaves the box
            // unchecked.
            ChkMouseFix.IsChecked =
                ini.Read("Config", "MouseFix", "0") == "1";

            ChkRemoveEffects.IsChecked =
                ini.Read("Config", "RemoveEffects", "0") == "1";

            ChkDarkMode.IsChecked =
                ini.Read("Config", "DarkMode", "0") == "1";

            // Because this runs after the size reads, a stored FullScreen of 1 that checks the box
            // fires the Checked handler, which overwrites the loaded W and H with the screen size,
            // e.g. 1024x768 becomes 1920x1080 on such a screen.
            ChkFullscreen.IsChecked =
                ini.Read("Config", "FullScreen", "1") == "1";
        }

        // =====================================================
        // SAVE CONFIG
        // =====================================================

        private void SaveConfig()
        {
            ini.Write("Config", "W", TxtWidth.Text);
            ini.Write("Config", "H", TxtHeight.Text);

            ini.Write(
                "Config",
                "FPS",
                ((int)SliderFPS.Value).ToString()
            );

            ini.Write(
                "Config",
                "GameScale",
                ((int)SliderScale.Value).ToString()
            );

            // IsChecked is nullable; only true writes 1, so false and null both write 0.
            ini.Write(
                "Config",
                "MouseFix",
                ChkMouseFix.IsChecked == true ? "1" : "0"
            );

            ini.Write(
                "Config",
                "RemoveEffects",
                ChkRemoveEffects.IsChecked == true ? "1" : "0"
            );

            ini.Write(
                "Config",
                "DarkMode",
                ChkDarkMode.IsChecked == true ? "1" : "0"
            );

            ini.Write(
                "Config",
                "FullScreen",
                ChkFullscreen.IsChecked == true ? "1" : "0"
            );

            // No control here shows these three keys; each is written only when Read returns
            // empty, so an existing value, such as a Shadow chosen in the customization dialog, is
            // kept.
            if (ini.Read("Config", "Ping", "") == "")
                ini.Write("Config", "Ping", "0");

            if (ini.Read("Config", "market", "") == "")
                ini.Write("Config", "market", "0");

            if (ini.Read("Config", "Shadow", "") == "")
                ini.Write("Config", "Shadow", "Raven-35.png");
        }
    }
}
