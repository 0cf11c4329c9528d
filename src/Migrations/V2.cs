/*
 * Entity Framework migration that adds per-field visibility flags and window size and state
 * columns to the Preferences table, and removes them again on rollback. Up adds 22 columns: 19
 * boolean view flags, two integer window dimensions and one boolean maximized flag. Down drops the
 * same 22 columns in reverse order. The migration Id and the stored model snapshot come from the
 * designer half of this partial class.
 */
namespace Hermes.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    public sealed partial class V2 : DbMigration
    {
        /// <summary>
        /// Runs when the database is migrated forward past this migration. The column names must
        /// match the properties the Preferences entity maps, or the database and the model snapshot
        /// drift apart.
        /// </summary>
        public override void Up()
        {
            // Every flag is non-nullable and has no explicit defaultValue, so rows already in
            // Preferences receive whatever default the migration SQL generator supplies for a
            // boolean column.
            AddColumn("dbo.Preferences", "civiliteViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "nomViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "nomNaissanceViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "prenomViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "ageViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "professionViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "typeResidenceViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "mailViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "telViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "telPortViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "quartierViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "adresseViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "adresseBatimentViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "adresseNumeroBatimentViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "adresseExtViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "adresseExtCPViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "adresseExtVilleViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "dateCreationViewEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.Preferences", "dateModificationViewEnabled", c => c.Boolean(nullable: false));
            // Window height and width are plain non-nullable integers with no range constraint, so
            // code that restores the window must handle whatever values existing rows end up
            // holding.
            AddColumn("dbo.Preferences", "windowHeight", c => c.Int(nullable: false));
            AddColumn("dbo.Preferences", "windowWidth", c => c.Int(nullable: false));
            AddColumn("dbo.Preferences", "windowMaximized", c => c.Boolean(nullable: false));
        }
        
        /// <summary>
        /// Undoes Up by dropping each added column, last created first. Any stored visibility or
        /// window preferences are lost, so rolling back and then reapplying this migration resets
        /// them to the generator's defaults.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.Preferences", "windowMaximized");
            DropColumn("dbo.Preferences", "windowWidth");
            DropColumn("dbo.Preferences", "windowHeight");
            DropColumn("dbo.Preferences", "dateModificationViewEnabled");
            DropColumn("dbo.Preferences", "dateCreationViewEnabled");
            DropColumn("dbo.Preferences", "adresseExtVilleViewEnabled");
            DropColumn("dbo.Preferences", "adresseExtCPViewEnabled");
            DropColumn("dbo.Preferences", "adresseExtViewEnabled");
            DropColumn("dbo.Preferences", "adresseNumeroBatimentViewEnabled");
            DropColumn("dbo.Preferences", "adresseBatimentViewEnabled");
            DropColumn("dbo.Preferences", "adresseViewEnabled");
            DropColumn("dbo.Preferences", "quartierViewEnabled");
            DropColumn("dbo.Preferences", "telPortViewEnabled");
            DropColumn("dbo.Preferences", "telViewEnabled");
            DropColumn("dbo.Preferences", "mailViewEnabled");
            DropColumn("dbo.Preferences", "typeResidenceViewEnabled");
            DropColumn("dbo.Preferences", "professionViewEnabled");
            DropColumn("dbo.Preferences", "ageViewEnabled");
            DropColumn("dbo.Preferences", "prenomViewEnabled");
            DropColumn("dbo.Preferences", "nomNaissanceViewEnabled");
            DropColumn("dbo.Preferences", "nomViewEnabled");
            DropColumn("dbo.Preferences", "civiliteViewEnabled");
        }
    }
}
