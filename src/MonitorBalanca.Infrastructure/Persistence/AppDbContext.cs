/*
 * Entity Framework context that holds the Scales, keyed by Controle, with the serial configuration
 * mapped as an owned type in the same table.
 */
using Microsoft.EntityFrameworkCore;
using MonitorBalanca.Domain.Entities;

namespace MonitorBalanca.Infrastructure.Persistence
{
    public class AppDbContext : DbContext
    {
        private static readonly object _schemaLock = new object();

        public AppDbContext(DbContextOptions<AppDbContext> options) : base(options)
        {
            // Each new context makes sure the schema exists, and the static lock stops contexts
            // built at the same moment from creating it concurrently.
            lock (_schemaLock)
                Database.EnsureCreated();
        }

        public DbSet<Scale> Scales { get; set; } = null!;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Scale>(scale =>
            {
                scale.HasKey(s => s.Controle);
                scale.OwnsOne(s => s.Configuration);
            });
        }
    }
}
