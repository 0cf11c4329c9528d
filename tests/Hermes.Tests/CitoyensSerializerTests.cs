/*
 * Tests CitoyensSerializer by writing a header and one line per resident, then parsing the header
 * back and reading each line into a new Citoyen. Comparing the serialized text of the original and
 * the copy checks every exported field at once.
 */
using System;
using System.IO;
using Hermes.Model;
using Xunit;

namespace Hermes.Tests
{
    public class CitoyensSerializerTests
    {
        [Fact]
        public void ExportThenImportGivesTheSameResidents()
        {
            // This resident fills every field. Its name contains a semicolon, the same separator
            // the two-column header below uses, and its timestamps carry a time of day. The second
            // resident leaves the birth date and most fields empty.
            Citoyen dupont = new Citoyen
            {
                Civilite = "Monsieur", Nom = "Dupont; fils", NomNaissance = "Martin", Prenom = "Jean",
                DateNaissance = new DateTime(1980, 5, 17), Profession = "Boulanger", TypeResidence = true,
                Mail = "jean@example.org", Tel = "0123456789", TelPort = "0612345678", Quartier = "Centre",
                Adresse = "12 rue des Lilas", AdresseBatiment = "A", AdresseNumeroBatiment = "4",
                AdresseExt = "3 avenue Foch", AdresseExtCP = "75016", AdresseExtVille = "Paris",
                DateCreation = new DateTime(2020, 1, 2, 3, 4, 5), DateModification = new DateTime(2021, 6, 7, 8, 9, 10)
            };
            Citoyen durand = new Citoyen
            {
                Civilite = "Madame", Nom = "Durand", Prenom = "Anne", TypeResidence = false,
                DateCreation = new DateTime(2022, 3, 4), DateModification = new DateTime(2022, 3, 5)
            };

            // Written and read back as MainWindow's Exporter_Click and Importer_Click do.
            StringWriter file = new StringWriter();
            CitoyensSerializer exporter = new CitoyensSerializer();
            file.WriteLine(exporter.GetCsvHeader());
            file.WriteLine(exporter.Serialize(dupont));
            file.WriteLine(exporter.Serialize(durand));

            StringReader reader = new StringReader(file.ToString());
            // The importer is built from the parsed header rather than with the default
            // constructor the exporter uses, as an import of a file is.
            CitoyensSerializer importer = new CitoyensSerializer(CitoyensSerializer.ParseHeader(reader.ReadLine()));
            Citoyen dupont2 = importer.Deserialize(reader.ReadLine());
            Citoyen durand2 = importer.Deserialize(reader.ReadLine());

            Assert.Equal("Dupont; fils", dupont2.Nom);
            Assert.Equal(new DateTime(1980, 5, 17), dupont2.DateNaissance);
            Assert.True(dupont2.TypeResidence);
            Assert.Null(durand2.DateNaissance);
            Assert.Equal(exporter.Serialize(dupont), exporter.Serialize(dupont2));
            Assert.Equal(exporter.Serialize(durand), exporter.Serialize(durand2));
        }

        [Fact]
        public void ALineWhoseColumnsDifferFromTheHeaderIsRefused()
        {
            CitoyensSerializer serializer = new CitoyensSerializer(CitoyensSerializer.ParseHeader("\"Nom\";\"Prénom\""));

            // A line with three values against a two-column header gives null rather than an
            // exception. The matching line fills Prenom from the second column.
            Assert.Null(serializer.Deserialize("\"Dupont\";\"Jean\";\"Boulanger\""));
            Assert.Equal("Jean", serializer.Deserialize("\"Dupont\";\"Jean\"").Prenom);
        }
    }
}
