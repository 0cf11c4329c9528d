/*
 * Creates or edits a Citoyen through a form bound to a working copy. The DataContext is always a
 * fresh Citoyen; in edit mode the given record's values are copied into it, and they are copied
 * back only on save, so cancelling leaves the original untouched. Validation error events and
 * binding updates keep a list of controls currently in error. Save re-runs two bindings and
 * persists only when that list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Hermes.Model;

namespace Hermes
{
    /// <summary>
    /// Logique d'interaction pour citoyenWindow.xaml
    /// </summary>
    public partial class CitoyenWindow : Window
    {
        /// <summary>
        /// The record being edited, or null when creating a new one.
        /// </summary>
        private Citoyen editRef = null;
        /// <summary>
        /// Controls currently in validation error; saving is allowed only while this list is empty.
        /// </summary>
        private List<object> _isInvalidElements = new List<object>();

        public CitoyenWindow(Window parent, Citoyen context = null)
        {
            this.InitializeComponent();
            this.DataContext = new Model.Citoyen();
            this.Owner = parent;

            if (context != null)
            {
                editRef = context;
                // Edits go to the copy, so the original changes only when Save copies the values
                // back.
                editRef.Copyto(((Citoyen)this.DataContext));
            }
            else ((Citoyen)this.DataContext).Civilite = "Monsieur";

            List<String> c = new List<String>();
            c.Add("Monsieur");
            c.Add("Madame");
            this.civiliteComboBox.ItemsSource = c;
        }

        private void ValidationError(object sender, ValidationErrorEventArgs e)
        {
            // A replaced error is removed after its successor is added, so HasError tells whether
            // the control is still in error.
            if (e.Action == ValidationErrorEventAction.Removed && !Validation.GetHasError((DependencyObject)sender))
                _isInvalidElements.Remove(sender);
            else if (!_isInvalidElements.Contains(sender))
                _isInvalidElements.Add(sender);
        }

        /// <summary>
        /// A value pushed from source to control clears that control's entry.
        /// </summary>
        private void BindingTargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (_isInvalidElements.Contains(sender))
                _isInvalidElements.Remove(sender);
        }

        /// <summary>
        /// A value successfully written back to the source clears that control's entry.
        /// </summary>
        private void BindingSourceUpdated(object sender, DataTransferEventArgs e)
        {
            if (_isInvalidElements.Contains(sender))
                _isInvalidElements.Remove(sender);
        }

        public void Save_Click(object sender, RoutedEventArgs e)
        {
            // force re-validation...
            nomTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // UpdateSource re-runs validation on both boxes, which raises ValidationError before
            // the count below is read, so fields never edited are still checked.
            ageTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            if (_isInvalidElements.Count == 0)
            {
                Hermes.Model.ModelContext dbContext = Hermes.Model.ModelContext.Getinstance();
                // A new record gets both dates and is added to the set. An existing one receives
                // the copied values and only a new modification date.
                if (editRef == null)
                {
                    ((Citoyen)this.DataContext).DateCreation = System.DateTime.Now;
                    ((Citoyen)this.DataContext).DateModification = System.DateTime.Now;
                    dbContext.CitoyenSet.Add(((Citoyen)this.DataContext));
                } else
                {
                    ((Citoyen)this.DataContext).Copyto(editRef);
                    editRef.DateModification = System.DateTime.Now;
                }
                dbContext.SaveChanges();
                // The window closes only after a successful save; when errors remain, it stays
                // open with no message.
                Close();
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
