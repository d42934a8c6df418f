/*
 * Pairs one scale entity with its reader, keeping the reader switched on or off to match the
 * scale's Ativo flag and filtering out repeated weights. The constructor, UpdateConfig and
 * SetNewReader each end in ToggleActive, so after any of them the reader state matches
 * Scale.Ativo. ReadWeight returns null when the scale is inactive, when the reading equals the
 * last one returned, or when the reader throws. HasConfigChanged lets a caller check a new
 * configuration before calling UpdateConfig.
 */
using MonitorBalanca.Core.Entities;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.Infrastructure.AcbrLib;
using System;

namespace MonitorBalanca.Application.Entities
{
    internal class ScaleMonitor
    {
        private readonly bool _keepReading;

        public Scale Scale { get; private set; }
        public AcbrScaleReader Reader { get; private set; }
        public double LastWeight { get; private set; }

        public ScaleMonitor(Scale scale, AcbrScaleReader reader)
        {
            Scale = scale;
            Reader = reader;
            ToggleActive();
        }

        public void UpdateConfig(ScaleConfiguration newConfig, bool newState)
        {
            Scale.Configuration = newConfig;
            Scale.Ativo = newState;
            ToggleActive();
        }

        public void SetNewReader(AcbrScaleReader newReader)
        {
            // The monitor owns its reader: the old one is disposed before being replaced, so
            // callers must not keep using it.
            Reader.Dispose();
            Reader = newReader;
            ToggleActive();
        }

        public decimal? ReadWeight()
        {
            if (!Scale.Ativo)
                return null;

            try
            {
                var peso = Reader.ReadWeight();
                if (peso != null)
                {
                    // Example: with LastWeight at 1.25, a new reading of 1.25 gives null, while
                    // 1.30 is stored and returned. LastWeight starts at 0, so a first reading of 0
                    // is also dropped.
                    if (LastWeight != (double)peso.Value || _keepReading)
                    {
                        LastWeight = (double)peso.Value;
                        return peso.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so the caller sees the same null as for an inactive
                // scale or an unchanged weight.
                Console.WriteLine("Error reading weight: " + ex.Message);
            }

            return null;
        }

        private void ToggleActive()
        {
            if (Scale.Ativo)
                Reader.Ativar();
            else
                Reader.Desativar();
        }

        public bool HasConfigChanged(ScaleConfiguration newConfig, bool newState)
        {
            var current = Scale.Configuration;
            var active = Scale.Ativo;

            // Only these seven serial and model fields and the active flag are compared.
            return current.Modelo != newConfig.Modelo
                || current.TaxaDeTransmissao != newConfig.TaxaDeTransmissao
                || current.Paridade != newConfig.Paridade
                || current.BitsParada != newConfig.BitsParada
                || current.BitsDeDados != newConfig.BitsDeDados
                || current.ControleDeFluxo != newConfig.ControleDeFluxo
                || current.PortaSerial != newConfig.PortaSerial
                || active != newState;
        }
    }
}
