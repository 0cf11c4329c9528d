namespace Hermes.Migrations
{
    internal sealed class Configuration : System.Data.Entity.Migrations.DbMigrationsConfiguration<Hermes.Model.ModelContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = true;
            // Automatic migrations may drop columns or tables rather than fail.
            AutomaticMigrationDataLossAllowed = true;
            // Keys the migration history rows; changing it orphans the existing history.
            ContextKey = "Hermes";
        }

        protected override void Seed(Hermes.Model.ModelContext context)
        {
            //  This method will be called after migrating to the latest version.

            //  You can use the DbSet<T>.AddOrUpdate() helper extension method 
            //  to avoid creating duplicate seed data.
        }
    }
}
