/*
 * Checks the script that takes an empty database to the current model. The explicit V1 and V2
 * migrations must create the tables and view flags, and the automatic migration after them must
 * only add and drop the remaining columns.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.SqlServer;
using System.Data.SqlClient;
using Xunit;

namespace Hermes.Tests
{
    /// <summary>
    /// Registers the SqlServer provider and answers its manifest token, so migrations are scripted
    /// without a server.
    /// </summary>
    public class TestDbConfiguration : DbConfiguration
    {
        public TestDbConfiguration()
        {
            SetProviderServices("System.Data.SqlClient", SqlProviderServices.Instance);
            SetProviderFactory("System.Data.SqlClient", SqlClientFactory.Instance);
            // The token selects the SQL Server 2012 provider manifest, which decides the SQL types
            // written in the script.
            SetManifestTokenResolver(new ManifestToken2012());
        }

        private class ManifestToken2012 : IManifestTokenResolver
        {
            public string ResolveManifestToken(DbConnection connection)
            {
                return "2012";
            }
        }
    }

    public class MigrationsTests
    {
        [Fact]
        public void CreatingTheDatabaseRunsV1AndV2ThenMigratesToTheCurrentModel()
        {
            Migrations.Configuration configuration = new Migrations.Configuration();
            configuration.TargetDatabase = new DbConnectionInfo(@"Data Source=(LocalDB)\MSSQLLocalDB;Initial Catalog=Hermes;Integrated Security=True", "System.Data.SqlClient");

            // As Database.CreateIfNotExists runs it on a missing database, from nothing to the
            // current model.
            string script = new MigratorScriptingDecorator(new DbMigrator(configuration)).ScriptUpdate("0", null);

            // The automatic migration's history id ends in _AutomaticMigration, so text before its
            // first mention belongs to V1 and V2, and text after it belongs to the automatic step.
            int automatic = script.IndexOf("_AutomaticMigration'");
            Assert.True(automatic > 0);
            string explicitMigrations = script.Substring(0, automatic);
            string automaticMigration = script.Substring(automatic);
            Assert.Contains("'202012281505590_V1'", explicitMigrations);
            Assert.Contains("CREATE TABLE [dbo].[Citoyens]", explicitMigrations);
            Assert.Contains("'202012292127194_V2'", explicitMigrations);
            Assert.Contains("[Preferences] ADD [civiliteViewEnabled]", explicitMigrations);
            // Model columns missing after V2 are added, and columns left by V1 or V2 that the
            // model no longer has are dropped.
            foreach (string change in new[] {
                "[Citoyens] ADD [Civilite]", "[Citoyens] ADD [NomNaissance]", "[Citoyens] ADD [TypeResidence]",
                "[Preferences] ADD [Ville]", "[Preferences] ADD [VilleCP]", "[Preferences] ADD [ovhSmsConsumerKey]",
                "[Citoyens] DROP COLUMN [RealiteVirtuelle]", "[Citoyens] DROP COLUMN [ColorMara]", "[Preferences] DROP COLUMN [FR]" })
            {
                Assert.Contains(change, automaticMigration);
            }
            Assert.DoesNotContain("ViewEnabled]", automaticMigration);
            Assert.DoesNotContain("[window", automaticMigration);
            Assert.DoesNotContain("CREATE TABLE", automaticMigration);
        }
    }
}
