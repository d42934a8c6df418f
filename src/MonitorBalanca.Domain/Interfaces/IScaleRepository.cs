/*
 * Declares async lookups and writes for Scale records: fetch by one of three keys, list all,
 * create, update, and query by a cutoff time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MonitorBalanca.Domain.Entities;

namespace MonitorBalanca.Domain.Interfaces
{
    public interface IScaleRepository
    {
        Task<Scale?> GetByIdentificador(string identificador);
        /// <summary>
        /// The element type is nullable Scale, so callers iterating the result must handle null
        /// entries.
        /// </summary>
        Task<ICollection<Scale?>> GetAll();
        Task<Scale?> GetByCodigoAssociacao(string code);
        Task<Scale?> GetByCodigo(int codigo);
        Task<bool> Create(Scale scale);
        Task<bool> Update(Scale scale);
        /// <summary>
        /// Unlike GetAll, the collection's elements are declared non-nullable.
        /// </summary>
        Task<ICollection<Scale>> GetUpdatedScales(DateTime lastKnownUpdate);
    }
}
