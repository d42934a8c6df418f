namespace MonitorBalanca.Application.DTOs
{
    // Balança como a API a devolve ao associar um código.
    public class ScaleMessageDTO
    {
        public string Uuid { get; set; } = "";
        public string Identificador { get; set; } = "";
        public string CodigoAssociacao { get; set; } = "";
        public string Descricao { get; set; } = "";
        /// <summary>
        /// Timestamps and CodEmpresa stay as the strings received; nothing here parses them.
        /// </summary>
        public string Created_At { get; set; } = "";
        public string Updated_At { get; set; } = "";
        public string CodEmpresa { get; set; } = "";
    }
}
