/*
 * Reads and writes Scale rows through AppDbContext. Every query is untracked, so the objects
 * returned are detached; writes go through Create or Update, which stamp LastModified in UTC
 * before saving.
 */
using Microsoft.EntityFrameworkCore;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.Domain.Interfaces;
using MonitorBalanca.Infrastructure.Persistence;

namespace MonitorBalanca.Infrastructure.Repositories
{
    // Leituras sem tracking: SaveScaleAsync lê uma balança e atualiza outra instância com a mesma chave.
    public class ScaleRepository : IScaleRepository
    {
        private readonly AppDbContext _context;

        public ScaleRepository(AppDbContext context)
        {
            _context = context;
        }

        public async Task<Scale?> GetByIdentificador(string identificador)
        {
            // Returns null when no scale has this identifier; if several share it, the row
            // returned is unordered.
            return await _context.Scales.AsNoTracking().FirstOrDefaultAsync(s => s.Identificador == identificador);
        }

        public async Task<ICollection<Scale?>> GetAll()
        {
            // Elements are typed as nullable, but the query itself yields no null entries.
            return await _context.Scales.AsNoTracking().ToListAsync<Scale?>();
        }

        public async Task<Scale?> GetByCodigoAssociacao(string code)
        {
            return await _context.Scales.AsNoTracking().FirstOrDefaultAsync(s => s.CodigoAssociacao == code);
        }

        public async Task<Scale?> GetByCodigo(int codigo)
        {
            return await _context.Scales.AsNoTracking().FirstOrDefaultAsync(s => s.Controle == codigo);
        }

        public async Task<bool> Create(Scale scale)
        {
            // The UTC stamp set here lets GetUpdatedScales pick up the new row.
            scale.LastModified = DateTime.UtcNow;
            _context.Scales.Add(scale);
            // True when at least one row was written.
            return await _context.SaveChangesAsync() > 0;
        }

        public async Task<bool> Update(Scale scale)
        {
            scale.LastModified = DateTime.UtcNow;
            // Update attaches the detached object and marks all of its properties as modified,
            // including the owned configuration.
            _context.Scales.Update(scale);
            return await _context.SaveChangesAsync() > 0;
        }

        public async Task<ICollection<Scale>> GetUpdatedScales(DateTime lastKnownUpdate)
        {
            // The comparison is strictly later, so a caller that passes the newest LastModified it
            // has seen will not get that row again.
            return await _context.Scales.AsNoTracking().Where(s => s.LastModified > lastKnownUpdate).ToListAsync();
        }
    }
}
