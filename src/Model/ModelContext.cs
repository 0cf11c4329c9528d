using System.Data.Entity;

namespace Hermes.Model
{
    /// <summary>
    /// The database named by the connection string "Hermes". Every window shares one instance.
    /// </summary>
    public class ModelContext : DbContext
    {
        private static ModelContext instance;

        public ModelContext() : base("Hermes")
        {
        }

        public static ModelContext Getinstance()
        {
            if (instance == null)
            {
                instance = new ModelContext();
            }
            return instance;
        }

        public DbSet<Citoyen> CitoyenSet { get; set; }
        public DbSet<Preferences> Preferences { get; set; }
    }
}
