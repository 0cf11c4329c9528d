namespace Hermes.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class V1 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(V1));

        string IMigrationMetadata.Id
        {
            get { return "202012281505590_V1"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.Citoyens",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RealiteVirtuelle = c.String(maxLength: 4000),
                        Description = c.String(maxLength: 4000),
                        Tailles = c.String(maxLength: 4000),
                        Couleurs = c.String(maxLength: 4000),
                        VueLe = c.DateTime(),
                        Gender = c.String(maxLength: 4000),
                        RendezVous = c.Boolean(nullable: false),
                        Nom = c.String(maxLength: 4000),
                        Prenom = c.String(maxLength: 4000),
                        ColorMara = c.String(maxLength: 4000),
                        ColorSehf = c.String(maxLength: 4000),
                        ColorTimmy = c.String(maxLength: 4000),
                        ColorShawn = c.String(maxLength: 4000),
                        ColorQuinton = c.String(maxLength: 4000),
                        ColorKatya = c.String(maxLength: 4000),
                        ColorAnneka = c.String(maxLength: 4000),
                        ColorKeano = c.String(maxLength: 4000),
                        firstloadtime = c.DateTime(nullable: false),
                        lastloadtime = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Preferences",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        FR = c.String(maxLength: 4000),
                        EN = c.String(maxLength: 4000),
                        Etudiant = c.String(maxLength: 4000),
                        Visiteur = c.String(maxLength: 4000),
                        Fauteuil = c.String(maxLength: 4000),
                        Casque = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.Preferences");
            DropTable("dbo.Citoyens");
        }
    }
}
