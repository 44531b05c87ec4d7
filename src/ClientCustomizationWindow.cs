/*
 * Shows each PNG in the shadow image folder as a clickable tile and stores the chosen file name
 * under the Shadow key of Config.txt. The constructor opens the settings file before LoadShadows
 * builds the tiles, so every click handler writes through the same IniFile. Each button carries
 * its file name in Tag, and Shadow_Click reads it back and writes it at once, with no separate
 * save step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;

namespace SoldaTec
{
    public partial class ClientCustomizationWindow : Window
    {
        /// <summary>
        /// Anchored to the executable's folder, so it names the same Config.txt that MainWindow
        /// uses whatever the current directory is.
        /// </summary>
        private readonly string ConfigPath =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.txt");

        private IniFile ini;

        public ClientCustomizationWindow()
        {
            InitializeComponent();

            ini = new IniFile(ConfigPath);

            LoadShadows();

            BtnClose.Click += (s, e) => Close();
        }

        private void LoadShadows()
        {
            // This relative path resolves against the process's current directory, not the
            // executable's folder; if the folder is missing, the panel stays empty.
            string shadowPath = @"data\pic\shadow";

            if (!Directory.Exists(shadowPath))
                return;

            // One button per PNG, in whatever order the file system returns them.
            foreach (string file in Directory.GetFiles(shadowPath, "*.png"))
            {
                string fileName = Path.GetFileName(file);

                // STACK PANEL = IMAGE + LABEL

                var stack = new StackPanel();
                stack.Margin = new Thickness(10);

                // IMAGE

                var img = new Image();
                img.Width = 96;
                img.Height = 96;
                img.Stretch = System.Windows.Media.Stretch.Uniform;

                // BitmapImage needs an absolute URI, hence GetFullPath on the relative file path.
                img.Source =
                    new BitmapImage(new Uri(Path.GetFullPath(file)));

                // TEXT

                var txt = new TextBlock();
                txt.Text = fileName;
                txt.Foreground = System.Windows.Media.Brushes.White;
                txt.HorizontalAlignment = HorizontalAlignment.Center;

                // ADD

                stack.Children.Add(img);
                stack.Children.Add(txt);

                // BUTTON

                Button btn = new Button();

                btn.Content = stack;
                btn.Tag = fileName;
                btn.Margin = new Thickness(5);

                btn.Click += Shadow_Click;

                ShadowPanel.Children.Add(btn);
            }
        }

        private void Shadow_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            string selected = btn.Tag.ToString();

            ini.Write("Config", "Shadow", selected);

            MessageBox.Show(
                "Selected:\n\n" + selected,
                "ZendaTec"
            );
        }
    }
}
