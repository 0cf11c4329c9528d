/*
 * Code-behind for the main window. It loads the citizen and preference sets through one shared
 * context and binds the grid to the context's local citizen collection. It then runs each toolbar
 * action on the rows selected in that grid: group edits, delete, SMS, e-mail through Outlook, mail
 * merge through Word, and CSV import and export. Searching attaches a filter handler that reads
 * the filter controls each time the view refreshes. Closing the window writes the window size back
 * to the single preferences row, disposes the context and shuts the application down.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.IO;
using Hermes.Model;
using Document = Microsoft.Office.Interop.Word.Document;
using MailMerge = Microsoft.Office.Interop.Word.MailMerge;

namespace Hermes
{
	/// <summary>
	/// Logique d'interaction pour MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Single context used for every read and write in this window; it is disposed in OnClosed,
		/// so nothing may touch it after the window has closed.
		/// </summary>
		private ModelContext dbContext;
		/// <summary>
		/// Only assigned in Window_Loaded, so Rechercher_Click and Reinitialiser_Click rely on the
		/// window having loaded first.
		/// </summary>
		private CollectionViewSource citoyenCollectionViewSource;
		/// <summary>
		/// Records whether CitoyenFilter is attached to the view source, so the handler is added at
		/// most once and only removed when it was added.
		/// </summary>
		private bool isEnabledFilter = false;
		/// <summary>
		/// The preferences row in use; the view menu is bound to it, so menu toggles change this
		/// entity and are persisted by the next SaveChanges, at the latest in OnClosed.
		/// </summary>
		private Preferences pref;

		/// <summary>
		/// Order matters here: the database is created if needed, and both sets are loaded into
		/// their Local collections before Preferences.Local is inspected. On first run a default
		/// row is seeded with only the name, first-name and address columns visible and a 1024 x
		/// 640 window. The size is applied after InitializeComponent, so any size set in the markup
		/// is overridden by the stored one.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
		public MainWindow()
		{
			dbContext = ModelContext.Getinstance();
			dbContext.Database.CreateIfNotExists();
			dbContext.CitoyenSet.Load();
			dbContext.Preferences.Load();
			// Local only holds entities already loaded, which is why the Load calls above must
			// come first; without them this count would always be zero and a new row would be
			// added on each start.
			if(dbContext.Preferences.Local.Count == 0)
			{
				pref = new Preferences();
				pref.civiliteViewEnabled = false;
				pref.nomViewEnabled = true;
				pref.nomNaissanceViewEnabled = false;
				pref.prenomViewEnabled = true;
				pref.ageViewEnabled = false;
				pref.professionViewEnabled = false;
				pref.typeResidenceViewEnabled = false;
				pref.mailViewEnabled = false;
				pref.telViewEnabled = false;
				pref.telPortViewEnabled = false;
				pref.quartierViewEnabled = false;
				pref.adresseViewEnabled = true;
				pref.adresseBatimentViewEnabled = false;
				pref.adresseNumeroBatimentViewEnabled = false;
				pref.adresseExtViewEnabled = false;
				pref.adresseExtCPViewEnabled = false;
				pref.adresseExtVilleViewEnabled = false;
				pref.dateCreationViewEnabled = false;
				pref.dateModificationViewEnabled = false;
				pref.windowWidth = 1024;
				pref.windowHeight = 640;
				pref.windowMaximized = false;
				dbContext.Preferences.Add(pref);
				dbContext.SaveChanges();
			}
			// If several preference rows exist, only the first loaded one is used.
			pref = dbContext.Preferences.Local[0];
			InitializeComponent();
			this.Height = pref.windowHeight;
			this.Width = pref.windowWidth;
			if(pref.windowMaximized)
			{
				WindowState = WindowState.Maximized;
			}
			else
			{
				WindowState = WindowState.Normal;
			}
			viewMenu.DataContext = pref;
		}

		/// <summary>
		/// Using the Local observable collection as the source means entities added or removed
		/// through the context (import, delete, the citizen dialog) appear in the grid without
		/// reloading. If the town postcode or name is blank, the preferences dialog opens modally
		/// once the window has loaded.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			citoyenCollectionViewSource = ((CollectionViewSource)(this.FindResource("citoyenCollectionViewSource")));
			citoyenCollectionViewSource.Source = dbContext.CitoyenSet.Local;
			if(string.IsNullOrWhiteSpace(pref.VilleCP) || string.IsNullOrWhiteSpace(pref.Ville))
			{
				MessageBox.Show("Il s'agit du premier lancement de Hermes. Veuillez renseigner les informations sur votre commune.", "Premier lancement", MessageBoxButton.OK);
				PreferencesWindow preferencesWindow = new PreferencesWindow(this);
				preferencesWindow.ShowDialog();
			}
		}

		private void Options_Click(object sender, RoutedEventArgs e)
		{
			PreferencesWindow preferencesWindow = new PreferencesWindow(this);
			preferencesWindow.ShowDialog();
		}

		/// <summary>
		/// A null citizen asks the dialog for a new record, whereas DgCitoyen_DoubleClick passes
		/// the selected one for editing.
		/// </summary>
		private void Ajouter_Click(object sender, RoutedEventArgs e)
		{
			CitoyenWindow window = new CitoyenWindow(this, null);
			window.ShowDialog();
		}

		/// <summary>
		/// Every selected citizen receives the same text and a DateModification of now, followed by
		/// one SaveChanges for the whole batch. Cancelling the input dialog leaves all rows
		/// untouched.
		/// </summary>
		private void GroupEdit_Batiment(object sender, RoutedEventArgs e)
		{
			if(dgCitoyens.SelectedItems.Count == 0)
			{
				MessageBox.Show("Aucun citoyen sélectionné.", "Édition multiple", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			InputWindow window = new InputWindow("Associer un bâtiment :", "Entrez le nom d'un bâtiment :", this);
			if(window.ShowDialog() == true)
			{
				foreach(Citoyen citoyen in dgCitoyens.SelectedItems)
				{
					citoyen.AdresseBatiment = window.InputText;
					citoyen.DateModification = DateTime.Now;
				}
				dbContext.SaveChanges();
			}
		}

		/// <summary>
		/// Same pattern as GroupEdit_Batiment, writing the entered text to Quartier.
		/// </summary>
		private void GroupEdit_Quartier(object sender, RoutedEventArgs e)
		{
			if(dgCitoyens.SelectedItems.Count == 0)
			{
				MessageBox.Show("Aucun citoyen sélectionné.", "Édition multiple", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			InputWindow window = new InputWindow("Associer un quartier :", "Entrez le nom d'un quartier :", this);
			if(window.ShowDialog() == true)
			{
				foreach(Citoyen citoyen in dgCitoyens.SelectedItems)
				{
					citoyen.Quartier = window.InputText;
					citoyen.DateModification = DateTime.Now;
				}
				dbContext.SaveChanges();
			}
		}

		/// <summary>
		/// Same pattern as GroupEdit_Batiment, writing the entered text to Adresse.
		/// </summary>
		private void GroupEdit_Adresse(object sender, RoutedEventArgs e)
		{
			if(dgCitoyens.SelectedItems.Count == 0)
			{
				MessageBox.Show("Aucun citoyen sélectionné.", "Édition multiple", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			InputWindow window = new InputWindow("Associer une adresse :", "Entrez un numéro et un nom de rue :", this);
			if(window.ShowDialog() == true)
			{
				foreach(Citoyen citoyen in dgCitoyens.SelectedItems)
				{
					citoyen.Adresse = window.InputText;
					citoyen.DateModification = DateTime.Now;
				}
				dbContext.SaveChanges();
			}
		}

		private void Supprimer_Click(object sender, RoutedEventArgs e)
		{
			if(dgCitoyens.SelectedItems.Count > 0)
			{
				if(MessageBox.Show("Voulez-vous supprimer ces citoyens ?", "Suppression", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					// The selection is copied first because removing an entity from the set also
					// removes it from Local, which is the grid's source. That would change
					// SelectedItems while it is being enumerated.
					List<Citoyen> toDelete = new List<Citoyen>();
					foreach(Citoyen item in dgCitoyens.SelectedItems)
					{
						toDelete.Add(item);
					}
					foreach(Citoyen item in toDelete)
					{
						dbContext.CitoyenSet.Remove(item);
					}
					dbContext.SaveChanges();
				}
			}
			else
			{
				MessageBox.Show("Aucun citoyen sélectionné.", "Suppression", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// Only citizens with a non-blank mobile number are passed to the SMS window. If none have
		/// one the user is warned and nothing opens; if only some lack one, the user is asked
		/// whether to continue with the rest.
		/// </summary>
		private void Sms_Click(object sender, RoutedEventArgs e)
		{
			if(dgCitoyens.SelectedItems.Count > 0)
			{
				if(MessageBox.Show("Voulez-vous envoyer un SMS à ces citoyens ?", "Envoi de SMS", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					bool missingNumbers = false;
					List<Citoyen> citoyens = new List<Citoyen>();
					foreach(Citoyen citoyen in dgCitoyens.SelectedItems)
					{
						if(!string.IsNullOrWhiteSpace(citoyen.TelPort))
						{
							citoyens.Add(citoyen);
						}
						else
						{
							missingNumbers = true;
						}
					}
					if(citoyens.Count > 0)
					{
						if(missingNumbers)
						{
							if(MessageBox.Show("Certains des citoyens sélectionnés ne disposent pas d'un numéro de mobile. Voulez-vous continuer ?", "Envoi de SMS", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
							{
								return;
							}
						}
						SmsWindow smsWindow = new SmsWindow(this, citoyens);
						smsWindow.ShowDialog();
					}
					else
					{
						MessageBox.Show("Aucun des citoyens sélectionnés ne disposent d'un numéro de mobile.", "Envoi de SMS", MessageBoxButton.OK, MessageBoxImage.Warning);
					}
				}
			}
			else
			{
				MessageBox.Show("Aucun citoyen sélectionné.", "Envoi de SMS", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// Collects the non-blank e-mail addresses of the selection, with the same warn-or-confirm
		/// handling as Sms_Click for missing ones. It then builds a single Outlook message for all
		/// of them.
		/// </summary>
		private void Courriel_Click(object sender, RoutedEventArgs e)
		{
			if(dgCitoyens.SelectedItems.Count > 0)
			{
				if(MessageBox.Show("Voulez-vous envoyer un courriel à ces citoyens ?", "Envoi de courriel", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					bool missingAddresses = false;
					List<string> citoyens = new List<string>();
					foreach(Citoyen citoyen in dgCitoyens.SelectedItems)
					{
						if(!string.IsNullOrWhiteSpace(citoyen.Mail))
						{
							citoyens.Add(citoyen.Mail);
						}
						else
						{
							missingAddresses = true;
						}
					}
					if(citoyens.Count > 0)
					{
						if(missingAddresses)
						{
							if(MessageBox.Show("Certains des citoyens sélectionnés ne disposent pas d'une adresse E-Mail. Voulez-vous continuer ?", "Envoi de courriel", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
							{
								return;
							}
						}

						Microsoft.Office.Interop.Outlook.Application app = new Microsoft.Office.Interop.Outlook.Application();
						Microsoft.Office.Interop.Outlook.MailItem mailItem = app.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);

						foreach(string address in citoyens)
						{
							// Each address is added as a BCC recipient, so recipients do not see
							// one another.
							mailItem.Recipients.Add(address).Type = (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olBCC;
						}
						mailItem.Recipients.ResolveAll();
						MessageBox.Show("Assurez-vous que Microsoft OutLook soit démarré avant de continuer.", "Envoi de courriel", MessageBoxButton.OK);
						// Passing true shows the message modally, so this handler waits until the
						// Outlook window is closed.
						mailItem.Display(true);
					}
					else
					{
						MessageBox.Show("Aucun des citoyens sélectionnés ne disposent d'une adresse E-Mail.", "Envoi de courriel", MessageBoxButton.OK, MessageBoxImage.Warning);
					}
				}
			}
			else
			{
				MessageBox.Show("Aucun citoyen sélectionné.", "Envoi de courriel", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}


		/// <summary>
		/// Writes the selection to a semicolon-separated CSV in the user's application-data folder,
		/// always under the same file name and overwritten each time. It then lets the user choose
		/// a Word document and attaches the file to it as the mail-merge data source. The header
		/// has 21 quoted columns and each row emits the 21 values in the same order, with null
		/// fields written as empty strings. For example, a citizen with only Nom set produces
		/// "";"value";"" and so on, 21 quoted fields in all.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
		private void Publipostage_Click(object sender, RoutedEventArgs e)
		{
			if(dgCitoyens.SelectedItems.Count > 0)
			{
				if(MessageBox.Show("Voulez-vous réaliser une tâche de publipostage pour ces citoyens ?", "Publipostage", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					string temp_csv = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "hermes_tmp_datasource.csv");
					string header = "\"Civilité\";\"Nom\";\"Nom de naissance\";\"Prénom\";\"Profession\";\"Type de résidence\";\"E-Mail\";\"Téléphone\";\"Mobile\";\"Quartier\";\"Bâtiment\";\"Numéro appartement\";\"Adresse locale\";\"Code postal local\";\"Ville locale\";\"Adresse principale\";\"Code postal principal\";\"Ville principale\";\"Adresse secondaire\";\"Code postal secondaire\";\"Ville secondaire\"";
					StringBuilder strbuilder = new StringBuilder();
					strbuilder.AppendLine(header);
					foreach(Citoyen citoyen in dgCitoyens.SelectedItems)
					{
						string civilite = citoyen.Civilite == null ? "" : citoyen.Civilite;
						string nom = citoyen.Nom == null ? "" : citoyen.Nom;
						string nomnaissance = citoyen.NomNaissance == null ? "" : citoyen.NomNaissance;
						string prenom = citoyen.Prenom == null ? "" : citoyen.Prenom;
						string profession = citoyen.Profession == null ? "" : citoyen.Profession;
						string typeresidence = citoyen.TypeResidenceLabel == null ? "" : citoyen.TypeResidenceLabel;
						string mail = citoyen.Mail == null ? "" : citoyen.Mail;
						string tel = citoyen.Tel == null ? "" : citoyen.Tel;
						string telport = citoyen.TelPort == null ? "" : citoyen.TelPort;
						string quartier = citoyen.Quartier == null ? "" : citoyen.Quartier;
						string adressebatiment = citoyen.AdresseBatiment == null ? "" : citoyen.AdresseBatiment;
						string adressenumerobatiment = citoyen.AdresseNumeroBatiment == null ? "" : citoyen.AdresseNumeroBatiment;
						string adresse = citoyen.Adresse == null ? "" : citoyen.Adresse;
						string adressecp = citoyen.AdresseCP == null ? "" : citoyen.AdresseCP;
						string adresseville = citoyen.AdresseVille == null ? "" : citoyen.AdresseVille;
						string adresseext = citoyen.AdressePrincipale == null ? "" : citoyen.AdressePrincipale;
						string adresseextcp = citoyen.AdressePrincipaleCP == null ? "" : citoyen.AdressePrincipaleCP;
						string adresseextville = citoyen.AdressePrincipaleVille == null ? "" : citoyen.AdressePrincipaleVille;
						string adresseext2 = citoyen.AdresseSecondaire == null ? "" : citoyen.AdresseSecondaire;
						string adresseext2cp = citoyen.AdresseSecondaireCP == null ? "" : citoyen.AdresseSecondaireCP;
						string adresseext2ville = citoyen.AdresseSecondaireVille == null ? "" : citoyen.AdresseSecondaireVille;

						strbuilder.AppendLine("\"" + civilite + "\";\"" + nom + "\";\"" + nomnaissance + "\";\"" + prenom + "\";\"" + profession + "\";\"" + typeresidence + "\";\"" + mail + "\";\"" + tel + "\";\"" + telport + "\";\"" + quartier + "\";\"" + adressebatiment + "\";\"" + adressenumerobatiment + "\";\"" + adresse + "\";\"" + adressecp + "\";\"" + adresseville + "\";\"" + adresseext + "\";\"" + adresseextcp + "\";\"" + adresseextville + "\";\"" + adresseext2 + "\";\"" + adresseext2cp + "\";\"" + adresseext2ville + "\"");
					}
					// If the file cannot be written, the handler stops here, before any file
					// dialog or Word instance is opened.
					try
					{
						// The file is written in ISO-8859-1 rather than the default UTF-8.
						System.IO.File.WriteAllText(temp_csv, strbuilder.ToString(), Encoding.GetEncoding("ISO-8859-1"));
					}
					catch (Exception ex)
					{
						MessageBox.Show("Erreur lors de la préparation des données pour le publipostage.", "Publipostage", MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}
					Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
					dialog.Filter = "Document World|*.doc;*.docx;*.dotx|Tous les ficiers|*.*";
					// Cancelling the file dialog leaves the CSV on disk but starts no Word
					// instance.
					if(dialog.ShowDialog() == true)
					{
						Microsoft.Office.Interop.Word.Application wrdApp = new Microsoft.Office.Interop.Word.Application();
						Document oDoc = wrdApp.Documents.Open(dialog.FileName);
						MailMerge mailMerge = oDoc.MailMerge;
						mailMerge.OpenDataSource(temp_csv, false, false, true);
						// Word is made visible only after the data source is attached, leaving the
						// user to finish the merge there.
						wrdApp.Visible = true;
					}
				}
			}
			else
			{
				MessageBox.Show("Aucun citoyen sélectionné.", "Publipostage", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}
		
		/// <summary>
		/// Files whose extension is .csv, compared case-insensitively, are parsed here. Any other
		/// extension is handed to ImportWindow instead.
		/// </summary>
		private void Importer_Click(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
			dialog.Filter = "Fichiers de données|*.csv|Tous les fichiers|*.*";
			if(dialog.ShowDialog() == true)
			{
				if(System.IO.Path.GetExtension(dialog.FileName).ToLower().Equals(".csv"))
				{
					StreamReader reader = null;
					Cursor oldCursor = Mouse.OverrideCursor;
					// The wait cursor is restored in the finally block whichever way the try block
					// exits.
					Mouse.OverrideCursor = Cursors.Wait;
					try
					{
						reader = System.IO.File.OpenText(dialog.FileName);
						// The first line is the header; ParseHeader turns it into the column
						// mapping the serializer uses to read every following line.
						string header = reader.ReadLine();
						if(header == null)
						{
							// Returning from inside try still runs the finally block, so an empty
							// file restores the cursor and closes the reader.
							return;
						}
						CitoyensSerializer serializer = new CitoyensSerializer(CitoyensSerializer.ParseHeader(header));
						while(!reader.EndOfStream)
						{
							string line = reader.ReadLine();
							Citoyen citoyen = serializer.Deserialize(line);
							// Lines the serializer returns null for are skipped rather than
							// aborting the import.
							if(citoyen != null)
							{
								dbContext.CitoyenSet.Add(citoyen);
							}
						}
					}
					catch(System.IO.IOException ex)
					{
						MessageBox.Show("Impossible d'ouvrir le fichier. Il est possible qu'il soit déjà utilisé par un autre programme ou que le chemin d'accès soit incorrect.", "Importer", MessageBoxButton.OK, MessageBoxImage.Error);
					}
					catch(System.UnauthorizedAccessException ex)
					{
						MessageBox.Show("Impossible d'ouvrir le fichier. Il est possible qu'il soit déjà utilisé par un autre programme ou que le chemin d'accès soit incorrect.", "Importer", MessageBoxButton.OK, MessageBoxImage.Error);
					}
					catch(Exception ex)
					{
						MessageBox.Show("Erreur lors de l'import des données.", "Importer", MessageBoxButton.OK, MessageBoxImage.Error);
					}
					finally
					{
						Mouse.OverrideCursor = oldCursor;
						if(reader != null)
						{
							reader.Close();
						}
						// SaveChanges runs in finally, so citizens added before an error in a
						// later line are still saved.
						dbContext.SaveChanges();
					}
				}
				else
				{
					ImportWindow importWindow = new ImportWindow(this, dialog.FileName);
					importWindow.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Only the selected rows are exported. The serializer's header line comes first, then one
		/// serialized line per citizen in selection order.
		/// </summary>
		private void Exporter_Click(object sender, RoutedEventArgs e)
		{
			if(dgCitoyens.SelectedItems.Count == 0)
			{
				MessageBox.Show("Aucun citoyen sélectionné.", "Exporter", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
			dialog.Filter = "Fichier CSV|*.csv";
			dialog.OverwritePrompt = true;
			if(dialog.ShowDialog() == true)
			{
				StreamWriter writer = null;
				Cursor oldCursor = Mouse.OverrideCursor;
				Mouse.OverrideCursor = Cursors.Wait;
				try
				{
					writer = System.IO.File.CreateText(dialog.FileName);
					CitoyensSerializer serializer = new CitoyensSerializer();
					writer.WriteLine(serializer.GetCsvHeader());
					foreach(Citoyen citoyen in dgCitoyens.SelectedItems)
					{
						writer.WriteLine(serializer.Serialize(citoyen));
					}
				}
				catch(System.IO.IOException ex)
				{
					MessageBox.Show("Impossible d'ouvrir ou de créer le fichier. Il est possible qu'il soit déjà utilisé par un autre programme ou que le chemin d'accès soit incorrect.", "Importer", MessageBoxButton.OK, MessageBoxImage.Error);
				}
				catch(System.UnauthorizedAccessException ex)
				{
					MessageBox.Show("Impossible d'ouvrir ou de créer le fichier. Il est possible qu'il soit déjà utilisé par un autre programme ou que le chemin d'accès soit incorrect.", "Importer", MessageBoxButton.OK, MessageBoxImage.Error);
				}
				catch(Exception ex)
				{
					MessageBox.Show("Erreur lors de l'export des données.", "Exporter", MessageBoxButton.OK, MessageBoxImage.Error);
				}
				finally
				{
					// The writer is closed even after an error, so a file created before the
					// failure stays on disk with the lines written so far.
					Mouse.OverrideCursor = oldCursor;
					if(writer != null)
					{
						writer.Close();
					}
				}
			}
		}
		
		/// <summary>
		/// Double-clicking with nothing selected does nothing.
		/// </summary>
		private void DgCitoyen_DoubleClick(object sender, MouseButtonEventArgs e)
		{
			if(dgCitoyens.SelectedItem != null)
			{
				CitoyenWindow window = new CitoyenWindow(this, (Citoyen)dgCitoyens.SelectedItem);
				window.ShowDialog();
			}
		}

		/// <summary>
		/// The first click attaches CitoyenFilter; adding a Filter handler makes the view source
		/// filter again. Later clicks only refresh the view, because the handler reads the filter
		/// controls at filter time and so picks up their current values.
		/// </summary>
		private void Rechercher_Click(object sender, RoutedEventArgs e)
		{
			if(isEnabledFilter)
			{
				citoyenCollectionViewSource.View.Refresh();
				return;
			}
			citoyenCollectionViewSource.Filter += new FilterEventHandler(CitoyenFilter);
			isEnabledFilter = true;
		}

		private void Quitter_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Detaching with a new delegate works because delegates to the same instance method
		/// compare equal. The controls are reset afterwards, so the next search starts from empty
		/// criteria.
		/// </summary>
		private void Reinitialiser_Click(object sender, RoutedEventArgs e)
		{
			if(isEnabledFilter)
			{
				citoyenCollectionViewSource.Filter -= new FilterEventHandler(CitoyenFilter);
				isEnabledFilter = false;
			}
			ageOperationFilterComboBox.SelectedIndex = 0;
			ageFilterTextBox.Text = null;
			professionFilterTextBox.Text = null;
			quartierFilterTextBox.Text = null;
			adresseFilterTextBox.Text = null;
			residenceFilterComboBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Stores the maximized flag and the width and height, truncated to int. SaveChanges also
		/// persists any other pending changes in the context before it is disposed, and Shutdown
		/// ends the whole application, not just this window.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if(WindowState == WindowState.Maximized)
			{
				pref.windowMaximized = true;
			}
			else
			{
				pref.windowMaximized = false;
			}
			pref.windowHeight = (int)Height;
			pref.windowWidth = (int)Width;
			dbContext.SaveChanges();
			dbContext.Dispose();
			base.OnClosed(e);
			System.Windows.Application.Current.Shutdown();
		}

		/// <summary>
		/// A citizen stays visible unless an active criterion rejects it. The criteria combine as
		/// AND, and the method returns at the first failure. Text criteria with an empty box are
		/// ignored, and text matches are case-insensitive substring checks.
		/// </summary>
		private void CitoyenFilter(object sender, FilterEventArgs e)
		{
			Citoyen citoyen = (Citoyen)e.Item;
			e.Accepted = true;
			if(citoyen != null)
			{
				// A citizen with no profession is rejected whenever a profession is typed.
				if(!string.IsNullOrEmpty(professionFilterTextBox.Text))
				{
					if(citoyen.Profession == null || !citoyen.Profession.ToLower().Contains(professionFilterTextBox.Text.ToLower()))
					{
						e.Accepted = false;
						return;
					}
				}
				try
				{
					// An empty or non-numeric age throws here, and the catch below then skips the
					// age criterion entirely.
					int v = int.Parse(ageFilterTextBox.Text);
					// Index 0 keeps an exact age match, index 1 keeps ages above the value and
					// index 2 keeps ages below it. For example, with 30 typed and index 1, age 31
					// is kept while 30 and 29 are dropped. A citizen with no age is dropped
					// whenever a number is typed.
					if(citoyen.AgeInt == null || (ageOperationFilterComboBox.SelectedIndex == 0 && v != citoyen.AgeInt) || (ageOperationFilterComboBox.SelectedIndex == 1 && v >= citoyen.AgeInt) || (ageOperationFilterComboBox.SelectedIndex == 2 && v <= citoyen.AgeInt))
					{
						e.Accepted = false;
						return;
					}
				}
				catch(System.Exception ex)
				{
					//do nothing
				}

				if(!string.IsNullOrEmpty(quartierFilterTextBox.Text))
				{
					if(citoyen.Quartier == null || !citoyen.Quartier.ToLower().Contains(quartierFilterTextBox.Text.ToLower()))
					{
						e.Accepted = false;
						return;
					}
				}

				if(!string.IsNullOrEmpty(adresseFilterTextBox.Text))
				{
					string adressenumero = citoyen.AdresseNumeroBatiment == null ? "" : citoyen.AdresseNumeroBatiment;
					string adressebatiment = citoyen.AdresseBatiment == null ? "" : citoyen.AdresseBatiment;
					string adresse = citoyen.Adresse == null ? "" : citoyen.Adresse;
					// Joining the street, number and building lets one search span several fields.
					// For example, street "3 rue x", number "12" and building "b" give "3 rue x 12
					// b", which matches the search text "x 12".
					string concat = adresse + " " + adressenumero + " " + adressebatiment;
					if(!concat.ToLower().Contains(adresseFilterTextBox.Text.ToLower()))
					{
						e.Accepted = false;
						return;
					}
				}

				// Per the combo labels, index 1 "Secondaire" drops the principal residents
				// (TypeResidence == false) and index 2 "Principale" the secondary ones (true). A null
				// TypeResidence passes both.
				if((residenceFilterComboBox.SelectedIndex == 1 && citoyen.TypeResidence == false) || (residenceFilterComboBox.SelectedIndex == 2 && citoyen.TypeResidence == true))
				{
					e.Accepted = false;
					return;
				}
			}	
		}
	}
}
