/*
 * Edits a Citoyen in a reusable dialog. The caller picks create or edit mode, the user's edits go
 * to a bound Citoyen held as DataContext, and Save_Click persists it through the shared
 * ModelContext. Validation errors raised by bound controls are collected in _isInvalidElements,
 * and saving goes ahead only while that list is empty. Closing is turned into hiding, and a save
 * clears DataContext, so a mode method must be called before showing the window again.
 */
using Hermes.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace Hermes
{
	/// <summary>
	/// Logique d'interaction pour CitoyenModal.xaml
	/// </summary>
	public partial class CitoyenModal : Window
	{
		private ModelContext dbContext;

		private Citoyen citoyen;

		private List<object> _isInvalidElements = new List<object>();

		public List<string> Civilites = new List<string>();

		/// <summary>
		/// Decides whether Save_Click adds the bound Citoyen as a new entity or copies it back into
		/// citoyen.
		/// </summary>
		private Boolean _modeCreate = true;

		public CitoyenModal()
		{
			dbContext = ModelContext.Getinstance();
			this.DataContext = new Citoyen();
			Civilites.Add("M");
			Civilites.Add("Mme");

			InitializeComponent();
		}

		void Window_Loaded(object sender, RoutedEventArgs e)
		{
			civiliteComboBox.ItemsSource = Civilites;
		}

		void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling the close and hiding keeps this instance alive, so the Close calls in
			// Save_Click and Cancel_Click only hide it.
			e.Cancel = true;
			this.Hide();
		}

		/// <summary>
		/// Tracks bound controls currently in error; the list stays without duplicates, and any
		/// later transfer in either direction, or the removal of the control's last error, clears
		/// the entry.
		/// </summary>
		void ValidationError(object sender, ValidationErrorEventArgs e)
		{
			// A replaced error is removed after its successor is added, so HasError tells whether
			// the control is still in error.
			if (e.Action == ValidationErrorEventAction.Removed && !Validation.GetHasError((DependencyObject)sender))
			{
				_isInvalidElements.Remove(sender);
			}
			else if (!_isInvalidElements.Contains(sender))
			{
				_isInvalidElements.Add(sender);
			}
		}

		void BindingTargetUpdated(object sender, DataTransferEventArgs e)
		{
			if (_isInvalidElements.Contains(sender))
			{
				_isInvalidElements.Remove(sender);
			}
		}

		void BindingSourceUpdated(object sender, DataTransferEventArgs e)
		{
			if (_isInvalidElements.Contains(sender))
			{
				_isInvalidElements.Remove(sender);
			}
		}

		public void EnableCreateMode()
		{
			this.DataContext = new Citoyen();
			this.civiliteComboBox.SelectedIndex = 0;
			_modeCreate = true;
		}

		public void EnableEditMode(Citoyen citoyen)
		{
			this.citoyen = citoyen;

			// Edits go to a copy, so Cancel_Click leaves the original untouched until Save_Click
			// copies the clone back into it.
			Citoyen clone = new Citoyen();
			this.citoyen.Copyto(clone);
			this.DataContext = clone;
			_modeCreate = false;
		}

		public void Save_Click(object sender, RoutedEventArgs e)
		{
			// Pushing each text box to its source runs its validation even for fields the user
			// never touched, filling _isInvalidElements before the check below.
			nomTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			nomNaissanceTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			prenomTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			ageTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			adresseTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();

			if (_isInvalidElements.Count == 0)
			{
				if (_modeCreate)
				{
					((Citoyen)this.DataContext).DateCreation = DateTime.Now;
					((Citoyen)this.DataContext).DateModification = DateTime.Now;

					dbContext.CitoyenSet.Add((Citoyen)this.DataContext);
				}
				else
				{
					((Citoyen)this.DataContext).Copyto(citoyen);
					citoyen.DateModification = DateTime.Now;

					citoyen = null;
				}

				this.DataContext = null;

				// One SaveChanges stores either the added entity or the changes copied into the
				// original.
				dbContext.SaveChanges();

				this.Close();

			}
		}

		public void Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.DataContext = null;
			citoyen = null;

			this.Close();
		}

	}

}
