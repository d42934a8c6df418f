/*
 * Plain data record for a scale. The strings default to empty and Configuration to a new
 * ScaleConfiguration, so a new instance carries no nulls in those members.
 */
using MonitorBalanca.Core.Entities;
using System;

namespace MonitorBalanca.Domain.Entities
{
    public class Scale
    {
        public int Controle { get; set; }
        public Guid UuId { get; set; }
        public string Identificador { get; set; } = "";
        public string Descricao { get; set; } = "";
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public string CodigoAssociacao { get; set; } = "";
        public bool PesagemAutomatica { get; set; }
        public ScaleConfiguration Configuration { get; set; } = new ScaleConfiguration();
        public int CodEmpresa { get; set; }
        public bool Ativo { get; set; } = true;
        /// <summary>
        /// Set to the UTC time at construction, unlike CreatedAt and UpdatedAt, which default to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime LastModified { get; set; } = DateTime.UtcNow;
    }
}
