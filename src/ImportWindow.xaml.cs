using System;
using System.Windows;
using System.Text.RegularExpressions;
using Hermes.Model;
using System.ComponentModel;

namespace Hermes
{
    /// <summary>
    /// Logique d'interaction pour importwindow.xaml
    /// </summary>
    public partial class ImportWindow : Window
    {
        /// <summary>
        /// Splits a five-digit postal code from the rest. For "12345 Ville", group 1 is "12345" and
        /// group 2 is " Ville", with the space still in front.
        /// </summary>
        private static Regex communeRgx = new Regex(@"(\d{5})(.*)");
        private bool importing = false;

        /// <summary>
        /// Returns the trimmed text of a cell. A null value stays null unless notNull asks for "".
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
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is refused while an import runs, so the workbook is not released while it is
            // still in use.
            if (importing)
            {
                e.Cancel = true;
                return;
            }
            // The workbook is closed before Excel quits. The COM references are released so the
            // Excel process can end.
            xlWb.Close();
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(xlWb);

            xlApp.Quit();
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(xlApp);
        }
    }
}
