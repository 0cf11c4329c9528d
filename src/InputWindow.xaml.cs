/*
 * Prompt that shows a message and a text box. Valider stores the typed text in InputText and sets
 * DialogResult to true, so the window must be shown with ShowDialog. Annuler closes without doing
 * either, so InputText stays null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Hermes
{
    /// <summary>
    /// InputWindow.xaml
    /// </summary>
    public partial class InputWindow : Window
    {
        private string inputText;

        public InputWindow(string title, string message, Window parent)
        {
            InitializeComponent();

            msgTextBlock.Text = message;
            this.Title = title;
            this.Owner = parent;
        }

        private void Valider_Click(object sender, RoutedEventArgs e)
        {
            inputText = inputTextBox.Text;
            this.DialogResult = true;
            this.Close();
        }

        private void Annuler_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public String InputText {
            get
            {
                return inputText;
            }
        }
    }
}
