using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace Hermes.Model
{
    /// <summary>
    /// A resident of the commune. The local address (Adresse) lies in the commune; the outside one
    /// (AdresseExt) is elsewhere. TypeResidence is true when the local address is a secondary
    /// residence, false when it is the principal one and null when it is not known.
    /// </summary>
    public class Citoyen : INotifyPropertyChanged, IDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string civilite, nom, nomNaissance, prenom, profession, mail, tel, telPort, quartier;
        private string adresse, adresseBatiment, adresseNumeroBatiment, adresseExt, adresseExtCP, adresseExtVille;
        private DateTime? dateNaissance;
        private bool? typeResidence;
        private DateTime dateCreation, dateModification;

        /// <summary>
        /// An empty property name tells the bindings that every property may have changed, so the
        /// ones computed from this one are shown again too.
        /// </summary>
        private void Set<T>(ref T field, T value)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(""));
        }

        public int Id { get; set; }

        public string Civilite { get { return civilite; } set { Set(ref civilite, value); } }
        public string Nom { get { return nom; } set { Set(ref nom, value); } }
        public string NomNaissance { get { return nomNaissance; } set { Set(ref nomNaissance, value); } }
        public string Prenom { get { return prenom; } set { Set(ref prenom, value); } }
        public DateTime? DateNaissance { get { return dateNaissance; } set { Set(ref dateNaissance, value); } }
        public string Profession { get { return profession; } set { Set(ref profession, value); } }
        public bool? TypeResidence { get { return typeResidence; } set { Set(ref typeResidence, value); } }
        public string Mail { get { return mail; } set { Set(ref mail, value); } }
        public string Tel { get { return tel; } set { Set(ref tel, value); } }
        public string TelPort { get { return telPort; } set { Set(ref telPort, value); } }
        public string Quartier { get { return quartier; } set { Set(ref quartier, value); } }
        public string Adresse { get { return adresse; } set { Set(ref adresse, value); } }
        public string AdresseBatiment { get { return adresseBatiment; } set { Set(ref adresseBatiment, value); } }
        public string AdresseNumeroBatiment { get { return adresseNumeroBatiment; } set { Set(ref adresseNumeroBatiment, value); } }
        public string AdresseExt { get { return adresseExt; } set { Set(ref adresseExt, value); } }
        public string AdresseExtCP { get { return adresseExtCP; } set { Set(ref adresseExtCP, value); } }
        public string AdresseExtVille { get { return adresseExtVille; } set { Set(ref adresseExtVille, value); } }
        public DateTime DateCreation { get { return dateCreation; } set { Set(ref dateCreation, value); } }
        public DateTime DateModification { get { return dateModification; } set { Set(ref dateModification, value); } }

        /// <summary>
        /// Whole years from DateNaissance to today, or null without a birth date.
        /// </summary>
        public int? AgeInt
        {
            get
            {
                if (DateNaissance == null)
                {
                    return null;
                }
                DateTime today = DateTime.Today;
                int age = today.Year - DateNaissance.Value.Year;
                if (DateNaissance.Value.Date > today.AddYears(-age))
                {
                    age--;
                }
                return age;
            }
        }

        /// <summary>
        /// The age box. An empty text clears the birth date; a new whole number puts the birth
        /// date that many years before today, and the age it already has keeps the birth date. Any
        /// other text throws, which the box's binding shows as a validation error.
        /// </summary>
        [NotMapped]
        public string Age
        {
            get { return AgeInt?.ToString(); }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    DateNaissance = null;
                    return;
                }
                int age = int.Parse(value);
                if (age != AgeInt)
                {
                    DateNaissance = DateTime.Today.AddYears(-age);
                }
            }
        }

        [NotMapped]
        public bool ResidencePrincipale
        {
            get { return TypeResidence == false; }
            set { TypeResidence = !value; }
        }

        public string TypeResidenceLabel
        {
            get { return TypeResidence == null ? null : TypeResidence.Value ? "Secondaire" : "Principale"; }
        }

        /// <summary>
        /// The local address lies in the commune, whose postal code and name are in the first
        /// Preferences row.
        /// </summary>
        public string AdresseCP { get { return ModelContext.Getinstance().Preferences.Local[0].VilleCP; } }
        public string AdresseVille { get { return ModelContext.Getinstance().Preferences.Local[0].Ville; } }

        public string AdressePrincipale { get { return TypeResidence == true ? AdresseExt : Adresse; } }
        public string AdressePrincipaleCP { get { return TypeResidence == true ? AdresseExtCP : AdresseCP; } }
        public string AdressePrincipaleVille { get { return TypeResidence == true ? AdresseExtVille : AdresseVille; } }

        public string AdresseSecondaire { get { return TypeResidence == true ? Adresse : AdresseExt; } }
        public string AdresseSecondaireCP { get { return TypeResidence == true ? AdresseCP : AdresseExtCP; } }
        public string AdresseSecondaireVille { get { return TypeResidence == true ? AdresseVille : AdresseExtVille; } }

        public string Error { get { return null; } }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "Nom" && string.IsNullOrWhiteSpace(Nom))
                {
                    return "Le nom est obligatoire.";
                }
                return null;
            }
        }

        /// <summary>
        /// Copies every stored property but Id.
        /// </summary>
        public void Copyto(Citoyen other)
        {
            other.Civilite = Civilite;
            other.Nom = Nom;
            other.NomNaissance = NomNaissance;
            other.Prenom = Prenom;
            other.DateNaissance = DateNaissance;
            other.Profession = Profession;
            other.TypeResidence = TypeResidence;
            other.Mail = Mail;
            other.Tel = Tel;
            other.TelPort = TelPort;
            other.Quartier = Quartier;
            other.Adresse = Adresse;
            other.AdresseBatiment = AdresseBatiment;
            other.AdresseNumeroBatiment = AdresseNumeroBatiment;
            other.AdresseExt = AdresseExt;
            other.AdresseExtCP = AdresseExtCP;
            other.AdresseExtVille = AdresseExtVille;
            other.DateCreation = DateCreation;
            other.DateModification = DateModification;
        }
    }
}
