/*
 * Flat, all-text grid row for one scale, filled by `ScaleMappings.MapScale2BalancaViewModel`.
 */
namespace MonitorBalanca.WinForms.ViewModels;
public class BalancaViewModel
{
    public string Identificador { get; set; } = string.Empty;
    public string Descricao { get; set; } = string.Empty;
    public string Ativo { get; set; } = string.Empty;
    public string CodigoAssociacao { get; set; } = string.Empty;
    public string PortaSerial { get; set; } = string.Empty;
    /// <summary>
    /// Unless a value is set, the creation date shows as "01/01/0001 00:00:00".
    /// </summary>
    public string CriadoEm { get; set; } = DateTime.MinValue.ToString("dd/MM/yyyy HH:mm:ss");
}
