/*
 * Converts Citoyen records to and from lines of semicolon-separated, double-quoted values. The
 * ordered column names in fields decide which properties appear and where. GetCsvHeader writes
 * those names as a header line, and Serialize writes one record in the same order, so the two
 * outputs line up column for column. ParseHeader turns a header line back into names that can
 * build a serializer through the array constructor, and Deserialize then uses them to map each
 * position of a data line to a property. Dates travel as Unix seconds, and Deserialize rejects a
 * line whose field count differs from the column list.
 */
using Hermes.Model;
using Microsoft.VisualBasic.FileIO;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Hermes
{
    class CitoyensSerializer
    {
        /// <summary>
        /// Each name is both the header text and a case label in Serialize and Deserialize, which
        /// is why they are constants. Renaming one changes the header written and the header text
        /// ParseHeader must find to map that column.
        /// </summary>
        public const String CIVILITE_FIELD =            "Civilité";
        public const String NOM_FIELD =                 "Nom";
        public const String NOM_NAISSANCE_FIELD =       "Nom de naissance";
        public const String PRENOM_FIELD =              "Prénom";

        public const String DATE_NAISSANCE_FIELD =      "Date de naissance";
        public const String PROFESSION_FIELD =          "Profession";

        /// <summary>
        /// This column holds TypeResidence as the text ToString gives, such as "True", not an
        /// address.
        /// </summary>
        public const String TYPE_RESIDENCE_FIELD =      "Résidence secondaire";
        public const String MAIL_FIELD =                "E-Mail";
        public const String TEL_FIELD =                 "Téléphone";
        public const String TEL_PORT_FIELD =            "Mobile";
        public const String QUARTIER_FIELD =            "Quartier";

        public const String ADRESSE_FIELD =             "Adresse locale";
        public const String ADRESSE_BATIMENT_FIELD =    "Bâtiment";
        public const String ADRESSE_NUMERO_BATIMENT_FIELD = "Numéro d'appartement";
        public const String ADRESSE_EXT_FIELD =         "Adresse";
        public const String ADRESSE_EXT_CP_FIELD =      "Code postal";
        public const String ADRESSE_EXT_VILLE_FIELD =   "Ville";

        /// <summary>
        /// These are the only columns Deserialize never leaves unset when present: a blank or
        /// unreadable value becomes the current time.
        /// </summary>
        public const String DATE_CREATION_FIELD =       "Date de création";
        public const String DATE_MODIFICATION_FIELD = "Date de modification";

        /// <summary>
        /// Neither Serialize nor Deserialize has a case for this name or for UNKNOWN_FIELD, so such
        /// a column is written as an empty quoted value and ignored on reading.
        /// </summary>
        public const String TYPE_RESIDENCE_LABEL_FIELD = "Résidence";
        /// <summary>
        /// Age and the local, main and secondary address columns below are handled only by
        /// Serialize, so they can be exported but Deserialize skips them.
        /// </summary>
        public const String AGE_FIELD =                 "Age";

        public const String ADRESSE_CP_FIELD =          "Code postal local";
        public const String ADRESSE_VILLE_FIELD =       "Ville locale";

        public const String ADRESSE_PRINCIPALE_FIELD =      "Adresse principale";
        public const String ADRESSE_PRINCIPALE_CP_FIELD =   "Code postal principal";
        public const String ADRESSE_PRINCIPALE_VILLE_FIELD = "Ville principale";

        public const String ADRESSE_SECONDAIRE_FIELD =      "Adresse secondaire";
        public const String ADRESSE_SECONDAIRE_CP_FIELD =   "Code postal secondaire";
        public const String ADRESSE_SECONDAIRE_VILLE_FIELD = "Ville secondaire";

        public const String UNKNOWN_FIELD =             "unknown";

        /// <summary>
        /// Ordered column names shared by the three instance methods; a name that is not one of the
        /// constants is allowed and simply matches no case.
        /// </summary>
        private String[] fields;

        /// <summary>
        /// The array is stored as given, so names from ParseHeader make Deserialize follow that
        /// file's column order; a null array makes GetCsvHeader and Serialize return an empty
        /// string.
        /// </summary>
        public CitoyensSerializer(string[] pField){
            fields = pField;
        }

        /// <summary>
        /// Default layout of 19 columns, leaving out Age and the local, main and secondary address
        /// columns, so every column it writes can be read back with the same layout.
        /// </summary>
        public CitoyensSerializer()
        {
            fields = new String[] {
                    CIVILITE_FIELD, NOM_FIELD, NOM_NAISSANCE_FIELD, PRENOM_FIELD,
                    DATE_NAISSANCE_FIELD, PROFESSION_FIELD, TYPE_RESIDENCE_FIELD,
                    MAIL_FIELD, TEL_FIELD, TEL_PORT_FIELD, QUARTIER_FIELD,
                    ADRESSE_FIELD, ADRESSE_BATIMENT_FIELD, ADRESSE_NUMERO_BATIMENT_FIELD, ADRESSE_EXT_FIELD, ADRESSE_EXT_CP_FIELD, ADRESSE_EXT_VILLE_FIELD,DATE_CREATION_FIELD, DATE_MODIFICATION_FIELD };
        }

        /// <summary>
        /// Wraps each name in quotes and puts a semicolon between names but not after the last. For
        /// the columns Nom and Prénom the result is "Nom";"Prénom" with the quotes included, and an
        /// empty array gives an empty string.
        /// </summary>
        public string GetCsvHeader()
        {
            StringBuilder sb = new StringBuilder();

            if (fields != null)
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    sb.Append("\"" + fields[i] + "\"");

                    // On ajoute le séparateur, sauf pour le dernier
                    if (i < fields.Length - 1)
                    {
                        sb.Append(";");
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds one line in the same order as GetCsvHeader. String values have their double
        /// quotes removed so a value cannot end its field early, and null strings become empty; a
        /// semicolon inside a value stays because it sits within quotes. For a Nom of Le "Grand"
        /// the column reads "Le Grand".
        /// </summary>
        public string Serialize(Citoyen citoyen)
        {
            StringBuilder sb = new StringBuilder();

            if (fields != null)
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    // The opening quote is written before the switch and the closing one after it,
                    // so even a name with no case yields an empty quoted column and the field
                    // count matches the header.
                    sb.Append("\"");
                    switch (fields[i])
                    {
                        case CIVILITE_FIELD:
                            sb.Append(citoyen.Civilite == null ? "" : citoyen.Civilite.Replace("\"", "")); break;
                        case NOM_FIELD:
                            sb.Append(citoyen.Nom == null ? "" : citoyen.Nom.Replace("\"", "")); break;
                        case NOM_NAISSANCE_FIELD:
                            sb.Append(citoyen.NomNaissance == null ? "" : citoyen.NomNaissance.Replace("\"", "")); break;
                        case PRENOM_FIELD:
                            sb.Append(citoyen.Prenom == null ? "" : citoyen.Prenom.Replace("\"", "")); break;

                        case DATE_NAISSANCE_FIELD:
                            // new DateTimeOffset takes its offset from the DateTime's Kind, using
                            // the local time zone for Local or Unspecified, and ToUnixTimeSeconds
                            // drops fractions of a second. A null birth date gives an empty
                            // column.
                            sb.Append(citoyen.DateNaissance == null ? "" : new DateTimeOffset(citoyen.DateNaissance.Value).ToUnixTimeSeconds().ToString()); break;
                        case PROFESSION_FIELD:
                            sb.Append(citoyen.Profession == null ? "" : citoyen.Profession.Replace("\"", "")); break;

                        case TYPE_RESIDENCE_FIELD:
                            sb.Append(citoyen.TypeResidence.ToString()); break;
                        case MAIL_FIELD:
                            sb.Append(citoyen.Mail == null ? "" : citoyen.Mail.Replace("\"", "")); break;
                        case TEL_FIELD:
                            sb.Append(citoyen.Tel == null ? "" : citoyen.Tel.Replace("\"", "")); break;
                        case TEL_PORT_FIELD:
                            sb.Append(citoyen.TelPort == null ? "" : citoyen.TelPort.Replace("\"", "")); break;
                        case QUARTIER_FIELD:
                            sb.Append(citoyen.Quartier == null ? "" : citoyen.Quartier.Replace("\"", "")); break;

                        case ADRESSE_FIELD:
                            sb.Append(citoyen.Adresse == null ? "" : citoyen.Adresse.Replace("\"", "")); break;
                        case ADRESSE_BATIMENT_FIELD:
                            sb.Append(citoyen.AdresseBatiment == null ? "" : citoyen.AdresseBatiment.Replace("\"", "")); break;
                        case ADRESSE_NUMERO_BATIMENT_FIELD:
                            sb.Append(citoyen.AdresseNumeroBatiment == null ? "" : citoyen.AdresseNumeroBatiment.Replace("\"", "")); break;
                        case ADRESSE_EXT_FIELD:
                            sb.Append(citoyen.AdresseExt == null ? "" : citoyen.AdresseExt.Replace("\"", "")); break;
                        case ADRESSE_EXT_CP_FIELD:
                            sb.Append(citoyen.AdresseExtCP == null ? "" : citoyen.AdresseExtCP.Replace("\"", "")); break;
                        case ADRESSE_EXT_VILLE_FIELD:
                            sb.Append(citoyen.AdresseExtVille == null ? "" : citoyen.AdresseExtVille.Replace("\"", "")); break;

                        case DATE_CREATION_FIELD:
                            sb.Append(new DateTimeOffset(citoyen.DateCreation).ToUnixTimeSeconds().ToString()); break;
                        case DATE_MODIFICATION_FIELD:
                            sb.Append(new DateTimeOffset(citoyen.DateModification).ToUnixTimeSeconds().ToString()); break;
                        case AGE_FIELD:
                            // Age is appended as it is, without the quote removal used for
                            // strings.
                            sb.Append(citoyen.Age); break;
                        case ADRESSE_CP_FIELD:
                            sb.Append(citoyen.AdresseCP == null ? "" : citoyen.AdresseCP.Replace("\"", "")); break;
                        case ADRESSE_VILLE_FIELD:
                            sb.Append(citoyen.AdresseVille == null ? "" : citoyen.AdresseVille.Replace("\"", "")); break;
                        case ADRESSE_PRINCIPALE_FIELD:
                            sb.Append(citoyen.AdressePrincipale == null ? "" : citoyen.AdressePrincipale.Replace("\"", "")); break;
                        case ADRESSE_PRINCIPALE_CP_FIELD:
                            sb.Append(citoyen.AdressePrincipaleCP == null ? "" : citoyen.AdressePrincipaleCP.Replace("\"", "")); break;
                        case ADRESSE_PRINCIPALE_VILLE_FIELD:
                            sb.Append(citoyen.AdressePrincipaleVille == null ? "" : citoyen.AdressePrincipaleVille.Replace("\"", "")); break;
                        case ADRESSE_SECONDAIRE_FIELD:
                            sb.Append(citoyen.AdresseSecondaire == null ? "" : citoyen.AdresseSecondaire.Replace("\"", "")); break;
                        case ADRESSE_SECONDAIRE_CP_FIELD:
                            sb.Append(citoyen.AdresseSecondaireCP == null ? "" : citoyen.AdresseSecondaireCP.Replace("\"", "")); break;
                        case ADRESSE_SECONDAIRE_VILLE_FIELD:
                            sb.Append(citoyen.AdresseSecondaireVille == null ? "" : citoyen.AdresseSecondaireVille.Replace("\"", "")); break;
                    }
                    sb.Append("\"");

                    // On ajoute le séparateur, sauf pour le dernier
                    if (i < fields.Length - 1)
                    {
                        sb.Append(";");
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reads the first record of the line with quotes removed and semicolons as separators, so
        /// a name maps to a column only if it is spelled exactly like a constant, accents included.
        /// A name that matches none ends up in fields, and Deserialize skips that column.
        /// </summary>
        public static string[] ParseHeader(string line)
        {
            TextFieldParser parser = new TextFieldParser(new StringReader(line));
            parser.HasFieldsEnclosedInQuotes = true;
            parser.SetDelimiters(";");
            return parser.ReadFields();
        }

        /// <summary>
        /// Splits the line with the same parser settings as ParseHeader, then assigns each field to
        /// the property named at the same position in fields. String columns are taken as read, so
        /// an empty column gives an empty string, not null.
        /// </summary>
        public Hermes.Model.Citoyen Deserialize(string line)
        {
            TextFieldParser parser = new TextFieldParser(new StringReader(line));
            parser.HasFieldsEnclosedInQuotes = true;
            parser.SetDelimiters(";");
            string [] parsed_fields = parser.ReadFields();
            // With the default 19 columns, a line of 18 or 20 fields returns null rather than a
            // partial record.
            if (parsed_fields == null || parsed_fields.Length != fields.Length)
            {
                return null;
            }
            Hermes.Model.Citoyen citoyen = new Hermes.Model.Citoyen();
            for (int i = 0; i < fields.Length; i++)
            {
                switch (fields[i])
                {
                    case CIVILITE_FIELD:
                        citoyen.Civilite = parsed_fields[i]; break;
                    case NOM_FIELD:
                        citoyen.Nom = parsed_fields[i]; break;
                    case NOM_NAISSANCE_FIELD:
                        citoyen.NomNaissance = parsed_fields[i]; break;
                    case PRENOM_FIELD:
                        citoyen.Prenom = parsed_fields[i]; break;

                    case DATE_NAISSANCE_FIELD:
                        // A blank birth date leaves DateNaissance unset, and so does a value that
                        // long.Parse or FromUnixTimeSeconds rejects, since the exception is
                        // swallowed. LocalDateTime turns the seconds into this machine's local
                        // time.
                        if(!String.IsNullOrWhiteSpace(parsed_fields[i]))
                        {
                            try
                            {
                                citoyen.DateNaissance = DateTimeOffset.FromUnixTimeSeconds(long.Parse(parsed_fields[i])).LocalDateTime;
                            }
                            catch(Exception e) { }
                        }
                        break;
                    case PROFESSION_FIELD:
                        citoyen.Profession = parsed_fields[i]; break;

                    case TYPE_RESIDENCE_FIELD:
                        // Boolean.Parse accepts "True" or "False" in any letter case. Anything
                        // else, including an empty column, is swallowed and leaves TypeResidence
                        // as the new Citoyen had it.
                        try
                        {
                            citoyen.TypeResidence = Boolean.Parse(parsed_fields[i]);
                        }catch(Exception e) { }
                        break;
                    case MAIL_FIELD:
                        citoyen.Mail = parsed_fields[i]; break;
                    case TEL_FIELD:
                        citoyen.Tel = parsed_fields[i]; break;
                    case TEL_PORT_FIELD:
                        citoyen.TelPort = parsed_fields[i]; break;
                    case QUARTIER_FIELD:
                        citoyen.Quartier = parsed_fields[i]; break;

                    case ADRESSE_FIELD:
                        citoyen.Adresse = parsed_fields[i]; break;
                    case ADRESSE_BATIMENT_FIELD:
                        citoyen.AdresseBatiment = parsed_fields[i]; break;
                    case ADRESSE_NUMERO_BATIMENT_FIELD:
                        citoyen.AdresseNumeroBatiment = parsed_fields[i]; break;
                    case ADRESSE_EXT_FIELD:
                        citoyen.AdresseExt = parsed_fields[i]; break;
                    case ADRESSE_EXT_CP_FIELD:
                        citoyen.AdresseExtCP = parsed_fields[i]; break;
                    case ADRESSE_EXT_VILLE_FIELD:
                        citoyen.AdresseExtVille = parsed_fields[i]; break;

                    case DATE_CREATION_FIELD:
                        // Unlike the birth date, a blank or bad value falls back to DateTime.Now.
                        // For example, "abc" makes long.Parse throw, and the record gets the
                        // current time.
                        try
                        {
                            citoyen.DateCreation = DateTimeOffset.FromUnixTimeSeconds(long.Parse(parsed_fields[i])).LocalDateTime;
                        }
                        catch(Exception e)
                        {
                            citoyen.DateCreation = DateTime.Now;
                        }
                        break;
                    case DATE_MODIFICATION_FIELD:
                        try
                        {
                            citoyen.DateModification = DateTimeOffset.FromUnixTimeSeconds(long.Parse(parsed_fields[i])).LocalDateTime;
                        }
                        catch (Exception e)
                        {
                            citoyen.DateModification = DateTime.Now;
                        }
                        break;
                }
            }
            // Properties whose columns are absent from fields, or have no case here, keep the
            // values the new Citoyen started with.
            return citoyen;
        }
    }
}
