/*
 * Holds the single settings row: the commune's name and postal code, keys for the SMS service, one
 * flag per resident field, and the window's size and state. Citoyen reads Ville and VilleCP from
 * item 0 of the Preferences set's Local collection to fill the local address. That row must
 * therefore already be loaded into the shared context before any address is shown.
 */
namespace Hermes.Model
{
    /// <summary>
    /// The commune, the SMS keys and the window layout. Only the first row is used.
    /// </summary>
    public class Preferences
    {
        public int Id { get; set; }

        public string Ville { get; set; }
        public string VilleCP { get; set; }
        public string SmsApiKey { get; set; }

        public string ovhSmsServiceName { get; set; }
        public string ovhSmsApplicationKey { get; set; }
        public string ovhSmsApplicationSecret { get; set; }
        public string ovhSmsConsumerKey { get; set; }

        /// <summary>
        /// There is one flag for each stored Citoyen property except Id, with ageViewEnabled
        /// standing for the birth date. The migration test shows that none of these columns is
        /// added by the automatic migration.
        /// </summary>
        public bool civiliteViewEnabled { get; set; }
        public bool nomViewEnabled { get; set; }
        public bool nomNaissanceViewEnabled { get; set; }
        public bool prenomViewEnabled { get; set; }
        public bool ageViewEnabled { get; set; }
        public bool professionViewEnabled { get; set; }
        public bool typeResidenceViewEnabled { get; set; }
        public bool mailViewEnabled { get; set; }
        public bool telViewEnabled { get; set; }
        public bool telPortViewEnabled { get; set; }
        public bool quartierViewEnabled { get; set; }
        public bool adresseViewEnabled { get; set; }
        public bool adresseBatimentViewEnabled { get; set; }
        public bool adresseNumeroBatimentViewEnabled { get; set; }
        public bool adresseExtViewEnabled { get; set; }
        public bool adresseExtCPViewEnabled { get; set; }
        public bool adresseExtVilleViewEnabled { get; set; }
        public bool dateCreationViewEnabled { get; set; }
        public bool dateModificationViewEnabled { get; set; }

        public int windowHeight { get; set; }
        public int windowWidth { get; set; }
        public bool windowMaximized { get; set; }
    }
}
