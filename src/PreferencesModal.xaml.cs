/*
 * Lets the user enter the commune name, postal code and SMS API key, kept in a single Preferences
 * entity from the context's local set. LoadPreferences fills the boxes from the first local entry.
 * Enregistrer_Click requires the commune fields, then updates that entry or adds one.
 * Annuler_Click refuses to close while no entry exists, and closing only hides the window.
 */
using Hermes.Model;
using System.Windows;
using System.Windows.Controls;

namespace Hermes
{
	/// <summary>
	/// Logique d'interaction pour PreferencesModal.xaml
	/// </summary>
	public partial class PreferencesModal : Window
	{
		private ModelContext dbContext;

		public PreferencesModal()
		{
			dbContext = ModelContext.Getinstance();
			InitializeComponent();
		}

		void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
		}

		public void LoadPreferences()
		{
			// When no entry is held locally, the boxes keep whatever text they already had.
			if (dbContext.Preferences.Local.Count > 0)
			{
				Preferences pref = dbContext.Preferences.Local[0];
				villeTextBox.Text = pref.Ville;
				villeCPTextBox.Text = pref.VilleCP;
                cleApiISendProTextBox.Text = pref.SmsApiKey;
		}
		}

		public void Enregistrer_Click(object sender, RoutedEventArgs e)
		{
            if (string.IsNullOrWhiteSpace(villeCPTextBox.Text) || string.IsNullOrWhiteSpace(villeTextBox.Text))
            {
                MessageBox.Show("La saisie d'information sur la commune est obligatoire.", "Saisie obligatoire", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

			// Only the first local entry is ever used, so a new one is added only when none
			// exists.
			if (dbContext.Preferences.Local.Count == 0)
			{
				Preferences pref = new Preferences();
				pref.Ville = villeTextBox.Text;
				pref.VilleCP = villeCPTextBox.Text;
                pref.SmsApiKey = cleApiISendProTextBox.Text;
				dbContext.Preferences.Add(pref);
			}
			else
            {
                Preferences pref = dbContext.Preferences.Local[0];
                pref.Ville = villeTextBox.Text;
                pref.VilleCP = villeCPTextBox.Text;
                pref.SmsApiKey = cleApiISendProTextBox.Text;
            }

			dbContext.SaveChanges();

			this.Close();
		}

		public void Annuler_Click(object sender, RoutedEventArgs e)
		{
            if (dbContext.Preferences.Local.Count == 0)
            {
                MessageBox.Show("La saisie d'information sur la commune est obligatoire.", "Saisie obligatoire", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            this.Close();
		}

	}
}
