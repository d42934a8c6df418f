/*
 * View models for editing a scale and its serial settings, each with a static factory. The scale
 * factory fills only identity text. The settings factory copies every field from the core
 * `ScaleConfiguration`, turning enum values into ints.
 */
using MonitorBalanca.Application.DTOs;

namespace MonitorBalanca.WinForms.ViewModels;

public class BalancaConfigViewModel
{
    public int Controle { get; set; }
    public Guid Uuid { get; set; }
    public string Identificador { get; set; } = string.Empty;
    public string Descricao { get; set; } = string.Empty;
    public string CodigoAssociacao { get; set; } = string.Empty;
    public DateTime Created_At { get; set; }
    public DateTime Updated_At { get; set; }
    public ConfigViewModel? ConfigViewModel { get; set; }
    /// <summary>
    /// Only three fields are copied: `Controle` stays 0, `Uuid` stays `Guid.Empty`, both dates stay
    /// `DateTime.MinValue`, and `ConfigViewModel` stays null.
    /// </summary>
    public static BalancaConfigViewModel MapScaleDto2BalancaConfigViewModel(ScaleMessageDTO scale)
    {
        return new BalancaConfigViewModel
        {
            Identificador = scale.Identificador,
            Descricao = scale.Descricao,
            CodigoAssociacao = scale.CodigoAssociacao,
        };
    }
}

/// <summary>
/// Nullable ints let an empty form hold no value; the factory always sets every one of them.
/// </summary>
public class ConfigViewModel
{
    public int? Modelo { get; set; }
    public int? TaxaDeTransmissao { get; set; }
    public int? Paridade { get; set; }
    public int? ControleDeFluxo { get; set; }
    public int? BitsParada { get; set; }
    public int? BitsDeDados { get; set; }
    public string PortaSerial { get; set; } = "";

    public static ConfigViewModel MapScaleConfiguration2ConfigViewModel(Core.Entities.ScaleConfiguration scaleConfiguration)
    {
        // Enum members are stored as their underlying ints, for example `Paridade`, so values must
        // be cast back to the enum types when read.
        return new ConfigViewModel
        {
            Modelo = (int)scaleConfiguration.Modelo,
            TaxaDeTransmissao = scaleConfiguration.TaxaDeTransmissao,
            Paridade = (int)scaleConfiguration.Paridade,
            ControleDeFluxo = (int)scaleConfiguration.ControleDeFluxo,
            BitsParada = (int)scaleConfiguration.BitsParada,
            BitsDeDados = scaleConfiguration.BitsDeDados,
            PortaSerial = scaleConfiguration.PortaSerial
        };
    }
}
