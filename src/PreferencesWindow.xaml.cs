/*
 * Edits the first preferences record loaded in the context. The constructor copies the commune
 * name, postal code and four SMS service settings into text boxes, and Enregistrer writes them
 * back and saves. Closing is blocked until the stored record has both commune values.
 */
using Hermes.Model;
using System.Windows;
using System.Windows.Controls;

namespace Hermes
{
    /// <summary>
    /// PreferencesWindow.xaml
    /// </summary>
    public partial class PreferencesWindow : Window
    {
        private ModelContext dbContext;

        public PreferencesWindow(Window parent)
        {
            InitializeComponent();
            Owner = parent;
            dbContext = ModelContext.Getinstance();
            // Local[0] is the first preferences entity already tracked by the context, so an empty
            // Local list throws here.
            var prefs = dbContext.Preferences.Local[0];
            villeTextBox.Text = prefs.Ville;
            villeCPTextBox.Text = prefs.VilleCP;
            ovhSmsServiceNameTextBox.Text = prefs.ovhSmsServiceName;
            ovhSmsApplicationKeyTextBox.Text = prefs.ovhSmsApplicationKey;
            ovhSmsApplicationSecretTextBox.Text = prefs.ovhSmsApplicationSecret;
            ovhSmsConsumerKeyTextBox.Text = prefs.ovhSmsConsumerKey;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var prefs = dbContext.Preferences.Local[0];
            // The check reads the stored entity, not the boxes, so typed but unsaved text doesn't
            // count, and Annuler cannot close the window while either stored commune value is
            // blank.
            if (string.IsNullOrWhiteSpace(prefs.VilleCP) || string.IsNullOrWhiteSpace(prefs.Ville))
            {
                MessageBox.Show("La saisie d'information sur la commune est obligatoire.","Saisie obligatoire", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Cancel = true;
                return;
            }
        }

        public void Enregistrer_Click(object sender, RoutedEventArgs e)
        {
            // Blank or whitespace-only boxes stop the save before the entity is touched.
            if (string.IsNullOrWhiteSpace(villeCPTextBox.Text) || string.IsNullOrWhiteSpace(villeTextBox.Text))
            {
                MessageBox.Show("La saisie d'information sur la commune est obligatoire.", "Saisie obligatoire", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var prefs = dbContext.Preferences.Local[0];
            prefs.Ville = villeTextBox.Text;
            prefs.VilleCP = villeCPTextBox.Text;
            
            prefs.ovhSmsServiceName = ovhSmsServiceNameTextBox.Text;
            prefs.ovhSmsApplicationKey = ovhSmsApplicationKeyTextBox.Text;
            prefs.ovhSmsApplicationSecret = ovhSmsApplicationSecretTextBox.Text;
            prefs.ovhSmsConsumerKey = ovhSmsConsumerKeyTextBox.Text;

            dbContext.SaveChanges();
            // The entity now holds both commune values, so Window_Closing lets this close through.
            this.Close();
        }

        public void Annuler_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
