/*
 * Tests Citoyen's computed properties: the age text, the required name, and the swap of local and
 * outside addresses by residence type. No asserted property reaches ModelContext, so a bare
 * Citoyen is enough.
 */
using System;
using Hermes.Model;
using Xunit;

namespace Hermes.Tests
{
    public class CitoyenTests
    {
        [Fact]
        public void TheAgeBoxTakesOnlyAWholeNumberAndKeepsTheBirthDateForTheSameAge()
        {
            // The extra 100 days keep the whole-year age at 40 whatever today's date is, so
            // writing "40" back must leave this exact birth date.
            DateTime birth = DateTime.Today.AddYears(-40).AddDays(-100);
            Citoyen citoyen = new Citoyen { DateNaissance = birth };

            Assert.Throws<FormatException>(() => citoyen.Age = "quarante");
            citoyen.Age = citoyen.Age;
            Assert.Equal(birth, citoyen.DateNaissance);

            // 41 differs from the current age, so DateNaissance becomes exactly 41 years before
            // today, which AgeInt reads back as 41.
            citoyen.Age = "41";
            Assert.Equal(41, citoyen.AgeInt);
            citoyen.Age = "";
            Assert.Null(citoyen.DateNaissance);
        }

        [Fact]
        public void ABlankNomIsAnError()
        {
            Citoyen citoyen = new Citoyen { Nom = " " };

            Assert.NotNull(citoyen["Nom"]);
            Assert.Null(citoyen["Prenom"]);
            citoyen.Nom = "Dupont";
            Assert.Null(citoyen["Nom"]);
        }

        [Fact]
        public void ASecondaryResidenceMakesTheOutsideAddressThePrincipalOne()
        {
            Citoyen citoyen = new Citoyen { Adresse = "12 rue des Lilas", AdresseExt = "3 avenue Foch", AdresseExtCP = "75016" };

            citoyen.ResidencePrincipale = false;

            Assert.True(citoyen.TypeResidence);
            Assert.Equal("Secondaire", citoyen.TypeResidenceLabel);
            Assert.Equal("3 avenue Foch", citoyen.AdressePrincipale);
            Assert.Equal("75016", citoyen.AdressePrincipaleCP);
            Assert.Equal("12 rue des Lilas", citoyen.AdresseSecondaire);
        }
    }
}
