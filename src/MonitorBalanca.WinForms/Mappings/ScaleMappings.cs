/*
 * Converts scales between the domain entity, the API DTO and the grid view model. Reading a DTO
 * never throws on bad text fields but falls back to defaults. `EnumBindingItem` pairs a display
 * value with a bound value for list controls.
 */
using MonitorBalanca.Application.DTOs;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.WinForms.ViewModels;

namespace MonitorBalanca.WinForms.Mappings;

using System;

internal class EnumBindingItem<TDisplay, TValue>
{
    public TDisplay Display { get; set; }
    public TValue Value { get; set; }

    /// <summary>
    /// List controls show items through `ToString`, so a null display appears as an empty entry.
    /// </summary>
    public override string ToString() => Display?.ToString() ?? string.Empty;
}

internal static class ScaleMappings
{
    public static BalancaViewModel MapScale2BalancaViewModel(Scale scale)
    {
       // `Ativo` becomes "Sim"/"Não" and the date uses day-first text; `scale.Configuration` must
       // be non-null.
       return new BalancaViewModel
       {
           Identificador = scale.Identificador,
           Descricao = scale.Descricao,
           Ativo = scale.Ativo ? "Sim" : "Não",
           CodigoAssociacao = scale.CodigoAssociacao,
           PortaSerial = scale.Configuration.PortaSerial,
           CriadoEm = scale.CreatedAt.ToString("dd/MM/yyyy HH:mm:ss"),
       };
    }

    public static Scale MapScaleDto2Scale(ScaleMessageDTO dto)
    {
        // Parsing fallbacks: an invalid Uuid gives `Guid.Empty`, an invalid date gives the current
        // local time, and `CodEmpresa` "abc" gives 0. Dates parse with the current culture.
        return new Scale
        {
            UuId = Guid.TryParse(dto.Uuid, out var guid) ? guid : Guid.Empty,
            Identificador = dto.Identificador,
            CodigoAssociacao = dto.CodigoAssociacao,
            Descricao = dto.Descricao,
            CreatedAt = DateTime.TryParse(dto.Created_At, out var createdAt) ? createdAt : DateTime.Now,
            UpdatedAt = DateTime.TryParse(dto.Updated_At, out var updatedAt) ? updatedAt : DateTime.Now,          
            CodEmpresa = int.TryParse(dto.CodEmpresa, out var codEmpresa) ? codEmpresa : 0,       
        };
    }

    /// <summary>
    /// Dates are written as "yyyy-MM-dd HH:mm:ss"; `CodEmpresa` is not carried into the DTO.
    /// </summary>
    public static ScaleMessageDTO MapScaleToDto(Scale scale)
        => new ScaleMessageDTO
        {
            Uuid = scale.UuId.ToString(),
            Identificador = scale.Identificador,
            Descricao = scale.Descricao,
            CodigoAssociacao = scale.CodigoAssociacao,
            Created_At = scale.CreatedAt.ToString("yyyy-MM-dd HH:mm:ss"),
            Updated_At = scale.UpdatedAt.ToString("yyyy-MM-dd HH:mm:ss"),
        };
}
