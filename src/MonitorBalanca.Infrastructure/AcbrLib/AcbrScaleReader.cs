/*
 * Wraps an ACBrLib ACBrBAL scale component behind IScaleReader. SetConfiguration copies the model
 * and serial-port settings onto the component and restarts it. Ativar and Desativar switch the
 * component on and off, guarded by a local flag. ReadWeight asks the component for a reading, and
 * Dispose deactivates and releases it.
 */
using ACBrLib.BAL;
using MonitorBalanca.Core.Entities;
using MonitorBalanca.Core.Interfaces;
using System;

namespace MonitorBalanca.Infrastructure.AcbrLib
{
    public class AcbrScaleReader : IScaleReader, IDisposable
    {
        private readonly ACBrBAL _balanca = null!;

        /// <summary>
        /// Only Ativar and Desativar change this flag, so repeated calls in the same state never
        /// reach the component twice.
        /// </summary>
        private bool _isActive = false;
        private ScaleConfiguration _configuration = new();

        public AcbrScaleReader()
        {
            _balanca = new ACBrBAL("", "");

            Desativar();
        }

        public ScaleConfiguration GetConfiguration()
        {
            return _configuration;
        }

        public void SetConfiguration(ScaleConfiguration value)
        {
            _configuration = value;

            ConfigureScale(value);
        }

        /// <summary>
        /// Deactivates the component before writing settings and activates it afterwards,
        /// regardless of _isActive, which is left unchanged here.
        /// </summary>
        private void ConfigureScale(ScaleConfiguration config)
        {
            _balanca.Desativar();

            _balanca.Config.Modelo = config.Modelo;
            _balanca.Config.Device.Baud = config.TaxaDeTransmissao;
            _balanca.Config.Device.Parity = config.Paridade;
            _balanca.Config.Device.Stop = config.BitsParada;
            _balanca.Config.Device.Data = config.BitsDeDados;
            _balanca.Config.Device.HandShake = config.ControleDeFluxo;
            _balanca.Config.Porta = config.PortaSerial;

            _balanca.Ativar();
        }

        public void Ativar()
        {
            if (_isActive)
                return;

            _isActive = true;
            _balanca.Ativar();
        }

        public void Desativar()
        {
            if (!_isActive)
                return;

            _isActive = false;
            _balanca.Desativar();
        }

        /// <summary>
        /// Returns whatever LePeso yields for the argument 1000; no activation check is made first.
        /// </summary>
        public decimal? ReadWeight()
        {
            return _balanca.LePeso(1000);
        }

        public void Dispose()
        {
            _balanca?.Desativar();
            _balanca?.Dispose();
        }
    }
}
