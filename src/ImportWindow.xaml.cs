/*
 * Imports people from an Excel sheet into the database. The constructor starts Excel, opens the
 * workbook and lists its sheets. Importer_Click reads the chosen sheet's used range as one array
 * and turns each row that has a Nom into a Citoyen. It adds the quartier, address, building and
 * residence values from the window to every record, then saves them together. The importing flag
 * blocks closing mid-import; on close, the workbook is closed and Excel quits, so the Excel
 * objects live as long as the window.
 */
using System;
using System.Windows;
using System.Text.RegularExpressions;
using Hermes.Model;
using System.ComponentModel;
using System.Windows.Input;

namespace Hermes
{
    /// <summary>
    /// Logique d'interaction pour importwindow.xaml
    /// </summary>
    public partial class ImportWindow : Window
    {
        /// <summary>
        /// The pattern is unanchored: the first run of five digits is the postal code and the rest
        /// is the city. So "12345 Ville" gives "12345" and "Ville", while "123456 Ville" gives
        /// "12345" and "6 Ville".
        /// </summary>
        private static Regex communeRgx = new Regex(@"(\d{5})(.*)");
        /// <summary>
        /// True only while Importer_Click runs, so Window_Closing cancels any close that arrives
        /// meanwhile.
        /// </summary>
        private bool importing = false;

        /// <summary>
        /// Turns a cell object into trimmed text. An empty cell gives null, or "" when notNull is
        /// set, which the commune parse needs because Regex.Match throws on null.
        /// </summary>
        private static String prepareValue(object value, bool notNull = false)
        {
            if (value != null)
            {
                return value.ToString().Trim();
            }
            return notNull ? "" : null;
        }
        Microsoft.Office.Interop.Excel.Application xlApp;
        Microsoft.Office.Interop.Excel.Workbook xlWb;

        public ImportWindow(Window parent, string fileName)
        {
            InitializeComponent();
            Owner = parent;
            xlApp = new Microsoft.Office.Interop.Excel.Application();
            xlWb = xlApp.Workbooks.Open(fileName);
            foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in xlWb.Worksheets)
            {
                sheetComboBox.Items.Add(sheet.Name);
            }
            sheetComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Row 1 of the sheet is a header. Columns: 1 Civilité, 2 Nom, 3 Prénom, 4 Adresse,
        /// 5 Commune as "12345 Ville", 6 Téléphone, 7 Mobile, 8 E-mail; columns 4 and 5 are the
        /// address outside the commune. A row with no Nom is passed over.
        /// </summary>
        private void Importer_Click(object sender, RoutedEventArgs e)
        {
            importing = true;
            Cursor oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // Worksheets are numbered from 1, the combo box from 0.
                Microsoft.Office.Interop.Excel.Worksheet sheet = (Microsoft.Office.Interop.Excel.Worksheet)xlWb.Worksheets[sheetComboBox.SelectedIndex + 1];
                // The array is indexed from 1 and is relative to the used range, so column 1 is
                // the first used column. An empty sheet gives null, and nothing is imported.
                object[,] cells = (object[,])sheet.UsedRange.Value2;
                ModelContext dbContext = ModelContext.Getinstance();
                // Starting at row 2 skips the header.
                for (int row = 2; cells != null && row <= cells.GetUpperBound(0); row++)
                {
                    // The used range ends at the last filled column, so the trailing ones may be
                    // missing.
                    object[] values = new object[9];
                    for (int col = 1; col <= Math.Min(8, cells.GetUpperBound(1)); col++)
                    {
                        values[col] = cells[row, col];
                    }
                    string nom = prepareValue(values[2]);
                    if (string.IsNullOrEmpty(nom))
                    {
                        continue;
                    }
                    Citoyen citoyen = new Citoyen();
                    citoyen.Civilite = prepareValue(values[1]);
                    citoyen.Nom = nom;
                    citoyen.Prenom = prepareValue(values[3]);
                    citoyen.AdresseExt = prepareValue(values[4]);
                    Match commune = communeRgx.Match(prepareValue(values[5], true));
                    if (commune.Success)
                    {
                        citoyen.AdresseExtCP = commune.Groups[1].Value;
                        citoyen.AdresseExtVille = commune.Groups[2].Value.Trim();
                    }
                    else
                    {
                        // Text without five digits is kept whole as the city, and the postal code
                        // stays unset.
                        citoyen.AdresseExtVille = prepareValue(values[5]);
                    }
                    citoyen.Tel = prepareValue(values[6]);
                    citoyen.TelPort = prepareValue(values[7]);
                    citoyen.Mail = prepareValue(values[8]);
                    citoyen.Quartier = quartierTextBox.Text;
                    citoyen.Adresse = adresseTextBox.Text;
                    citoyen.AdresseBatiment = batimentTextBox.Text;
                    citoyen.TypeResidence = residenceCheckBox.IsChecked;
                    citoyen.DateCreation = DateTime.Now;
                    citoyen.DateModification = DateTime.Now;
                    dbContext.CitoyenSet.Add(citoyen);
                }
                // One SaveChanges stores every row after the loop; any exception while reading or
                // saving ends in the error box.
                dbContext.SaveChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erreur lors de l'import des données.", "Importer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                Mouse.OverrideCursor = oldCursor;
                importing = false;
            }
            // Close runs after the finally has reset importing, so Window_Closing lets it through
            // whether or not the import succeeded.
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (importing)
            {
                e.Cancel = true;
                return;
            }
            // The workbook is closed before Excel quits. The COM references are released so the
            // Excel process can end; the stand-in in stubs/ holds none.
            xlWb.Close();
            if (System.Runtime.InteropServices.Marshal.IsComObject(xlWb))
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(xlWb);

            xlApp.Quit();
            if (System.Runtime.InteropServices.Marshal.IsComObject(xlApp))
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(xlApp);
        }
    }
}
