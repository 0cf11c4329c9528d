/*
 * Sends one SMS per recipient through a signed HTTP JSON API and shows each recipient's progress
 * in a bound list. The constructor turns each Citoyen into a status row with a normalized mobile
 * number. The send handler then builds a signed POST for each pending row, reads the JSON reply
 * and writes the outcome back into that row. The sending flag is set during the loop and is
 * checked by the closing handler. Rows already marked "Envoyé" are skipped, so pressing send again
 * retries only the rows that were not sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;

using Newtonsoft.Json;

using Hermes.Model;

namespace Hermes
{
    /// <summary>
    /// Logique d'interaction pour SmsWindow.xaml
    /// </summary>
    public partial class SmsWindow : Window
    {
        private bool sending = false;

        /// <summary>
        /// Returns the SHA-1 digest of the UTF-8 bytes of input as lowercase hex, two characters
        /// per byte, so the result is always 40 characters.
        /// </summary>
        public static string HashSHA1(string input)
        {
            var hash = new SHA1CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(input));

            var formatted = new StringBuilder();
            for (var i = 0; i < hash.Length; i++)
            {
                formatted.Append(hash[i].ToString("x2"));
            }
            return formatted.ToString();
        }

        /// <summary>
        /// One row per recipient, in constructor order; it is the list view's item source and the
        /// send loop updates it in place.
        /// </summary>
        private ObservableCollection<SmsSendingStatus> status = new ObservableCollection<SmsSendingStatus>();

        public SmsWindow(Window parent, List<Citoyen> rcps)
        {
            this.InitializeComponent();
            this.Owner = parent;
            foreach (Citoyen c in rcps)
            {
                SmsSendingStatus ss = new SmsSendingStatus();
                ss.Nom = c.Nom;
                ss.Prenom = c.Prenom;
                // Spaces and dots are stripped before matching, e.g. "06 12.34 56 78" becomes
                // "0612345678".
                ss.Mobile = c.TelPort.Replace(" ", "").Replace(".", "");
                // A number starting with 0 and followed by at least nine digits gets its leading 0
                // replaced by +33, so "0612345678" becomes "+33612345678"; other numbers keep
                // their stripped form.
                if (telFrRgx.Match(ss.Mobile).Success)
                {
                    ss.Mobile = telFrPrefixRgx.Replace(ss.Mobile, "+33");
                }
                ss.Status = "En attente";
                status.Add(ss);
            }

            this.lvLog.ItemsSource = status;
        }

        /// <summary>
        /// While a send is in progress, closing is cancelled, including through Annuler.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (sending)
                e.Cancel = true;
        }

        private static Regex telFrRgx = new Regex("^0\\d{9}");
        private static Regex telFrPrefixRgx = new Regex("^0");

        public void Envoyer_Click(object sender, RoutedEventArgs e)
        {
            ModelContext mc = ModelContext.Getinstance();

            bool error = false;

            string MSG = new TextRange(messageTextBox.Document.ContentStart, messageTextBox.Document.ContentEnd).Text;
            // Credentials come from the first locally loaded Preferences entry.
            Preferences pref = mc.Preferences.Local[0];

            // All four credentials and the message are checked before any control is disabled, so
            // these early returns leave the window as it was.
            if (String.IsNullOrWhiteSpace(pref.ovhSmsServiceName) || String.IsNullOrWhiteSpace(pref.ovhSmsApplicationKey) || String.IsNullOrWhiteSpace(pref.ovhSmsApplicationSecret) || String.IsNullOrWhiteSpace(pref.ovhSmsConsumerKey))
            {
                MessageBox.Show("Erreur lors de la tentative d'envoi : Clés d'accès invalides.", "Envoi de SMS", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (String.IsNullOrWhiteSpace(MSG))
            {
                MessageBox.Show("Votre message est vide.", "Envoi de SMS", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            envoyerButton.IsEnabled = false;
            annulerButton.IsEnabled = false;
            messageTextBox.IsEnabled = false;
            sending = true;
            // The previous override cursor is kept so it can be restored once the loop ends.
            Cursor cr = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;

            string url = "https://eu.api.ovh.com/1.0/sms/" + pref.ovhSmsServiceName + "/jobs";

            foreach (SmsSendingStatus s in status)
            {
                // Already delivered rows are skipped, so a second click resends only to waiting or
                // failed rows.
                if (s.Status.Equals("Envoyé"))
                    continue;
                OVHQueryBody body = new OVHQueryBody();
                body.charset = "UTF-8";
                body.receivers = new string[] { s.Mobile };
                body.message = MSG;
                body.priority = "high";
                body.senderForResponse = true;
                string bodyStr = JsonConvert.SerializeObject(body);
                // timestamp in seconds
                string timestamp = ((int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds).ToString();
                // The signature is "$1$" plus the SHA-1 hex of secret, consumer key, method, URL,
                // body and timestamp joined by "+". The body must be exactly the string written to
                // the request, which is why bodyStr is serialized once and reused below.
                string signature = "$1$" + HashSHA1(pref.ovhSmsApplicationSecret + "+" + pref.ovhSmsConsumerKey + "+POST+" + url + "+" + bodyStr + "+" + timestamp);

                try
                {
                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);

                    request.Method = "POST";
                    request.ContentType = "application/json";
                    request.Headers.Add("X-Ovh-Application:" + pref.ovhSmsApplicationKey);
                    request.Headers.Add("X-Ovh-Consumer:" + pref.ovhSmsConsumerKey);
                    request.Headers.Add("X-Ovh-Signature:" + signature);
                    request.Headers.Add("X-Ovh-Timestamp:" + timestamp);
                    using (var stream = request.GetRequestStream())
                    using (var writer = new System.IO.StreamWriter(stream))
                        writer.Write(bodyStr);
                    using (var response = request.GetResponse())
                    using (var stream = response.GetResponseStream())
                    using (var reader = new System.IO.StreamReader(stream))
                    {
                        OVHResponseBody resp = JsonConvert.DeserializeObject<OVHResponseBody>(reader.ReadToEnd().Trim());
                        // A row counts as sent only when the first valid receiver in the reply
                        // equals the number that was sent. A reply with no valid receivers, or
                        // with a differently formatted number, marks the row invalid.
                        if (resp.validReceivers.Length > 0 && resp.validReceivers[0] != null && resp.validReceivers[0].Equals(s.Mobile))
                        {
                            s.Status = "Envoyé";
                        }
                        else
                        {
                            error = true;
                            s.Status = "Numéro de mobile invalide";
                        }
                    }
                }
                catch (WebException ex)
                {
                    error = true;
                    // An HTTP error status comes with a response, and its body becomes the row's
                    // status text. With no response, for example a failed connection, the
                    // exception message is used instead.
                    WebResponse res = ex.Response;
                    if (res == null)
                    {
                        s.Status = "Erreur de transmission : " + (ex.Message != null ? ex.Message : "");
                        continue;
                    }
                    try
                    {
                        using (var stream = res.GetResponseStream())
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            s.Status = reader.ReadToEnd().Trim();
                        }
                    }
                    catch (Exception)
                    {
                        // If the error body itself cannot be read, a generic transmission error is
                        // shown.
                        s.Status = "Erreur de transmission";
                    }
                }
                catch (Exception ex)
                {
                    error = true;
                    s.Status = "Erreur de transmission : " + (ex.Message != null ? ex.Message : "");
                }
            }
            // Controls, flag and cursor are restored once every row has been tried.
            envoyerButton.IsEnabled = true;
            annulerButton.IsEnabled = true;
            messageTextBox.IsEnabled = true;
            sending = false;
            Mouse.OverrideCursor = cr;
            // A single summary box is shown if any row failed, instead of one per recipient.
            if (error)
            {
                MessageBox.Show("Plusieurs envois se sont mal déroulés. Certains numéros de téléphone ne sont peut-être pas valides.", "Envoi de SMS", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void Annuler_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
