/*
 * Application use cases for scales, delegating storage to IScaleRepository and association to the
 * remote API through IApiBalanca. It saves scales as an upsert keyed by CodigoAssociacao and
 * switches their active flag. It also fills in a default configuration from the file loader and
 * takes a test reading with a reader built from a scale's configuration.
 */
using MonitorBalanca.Application.UseCases;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MonitorBalanca.Core.Interfaces;
using MonitorBalanca.Application.DTOs;
using MonitorBalanca.Infrastructure.AcbrLib;
using MonitorBalanca.Core.Utils;
using Microsoft.Extensions.DependencyInjection;


namespace MonitorBalanca.Application.UseCases
{
    public class GerenciarBalancaUseCase : IGerenciarBalancaUseCase
    {
        private readonly IScaleRepository _scaleRepository;
        private readonly IApiBalanca _apiBalanca;
        private readonly IServiceProvider _serviceProvider;

        public GerenciarBalancaUseCase(IScaleRepository scaleRepository, IApiBalanca apiBalanca, IServiceProvider serviceProvider)
        {
            _scaleRepository = scaleRepository;
            _apiBalanca = apiBalanca;
            _serviceProvider = serviceProvider;
        }

        public async Task<ICollection<string>> ListarIdentificadores()
        {
            ICollection<Scale> lstScale = await _scaleRepository.GetAll();
            // A null or empty repository result gives an empty list. Identifiers are copied as
            // stored, nulls included.
            if (lstScale != null && lstScale.Count > 0)
            {
                List<string> result = new List<string>();
                result.AddRange(lstScale.Select(b => b.Identificador));
                return result;
            }
            return new List<string>();
        }

        public async Task<ICollection<Scale>> ListarBalancas()
        {
            return await _scaleRepository.GetAll();
        }

        public async Task<ScaleMessageDTO> AssociarBalanca(string codigoAssociacao)
        {
            return await _apiBalanca.AssociarBalanca(codigoAssociacao);
        }
        public async Task<Scale> ObterBalancaPeloCodigoAssociacao(string code)
        {
            return await _scaleRepository.GetByCodigoAssociacao(code);
        }
        public async Task<Scale> ObterBalancaPeloCodigo(int codigo)
        {
            return await _scaleRepository.GetByCodigo(codigo);
        }

        /// <summary>
        /// Upsert keyed by CodigoAssociacao: a new scale starts with Controle 0, and an existing
        /// one keeps its stored Controle whatever the caller passed. The result is the repository's
        /// success flag.
        /// </summary>
        public async Task<bool> SaveScaleAsync(Scale scale)
        {
            bool ok = false;
            Scale existing = await _scaleRepository.GetByCodigoAssociacao(scale.CodigoAssociacao);

            if (existing == null)
            {
                scale.Controle = 0;
                ok = await _scaleRepository.Create(scale);
            }
            else
            {
                scale.Controle = existing.Controle;
                ok = await _scaleRepository.Update(scale);
            }

            return ok;
        }

        /// <summary>
        /// Returns false when no scale has the code. When setActive is given, the flag is set to
        /// it; when it is null the flag flips, so an active scale becomes inactive. The update is
        /// written even when the value did not change.
        /// </summary>
        public async Task<bool> ToggleActiveScaleAsync(string codigoAssociacao, bool? setActive = null)
        {
            bool ok = false;
            Scale existing = await _scaleRepository.GetByCodigoAssociacao(codigoAssociacao);
            if (existing == null)
            {
                return false;
            }
            if (setActive.HasValue)
            {
                existing.Ativo = setActive.Value;
            }
            else
            {
                existing.Ativo = !existing.Ativo;
            }

            
            ok = await _scaleRepository.Update(existing);         

            return ok;
        }

        /// <summary>
        /// Overwrites the given scale's Configuration with the defaults built by
        /// ScaleOptionsBuilder from FileConfigLoader, and returns the same instance. The scope
        /// serves only to resolve the loader.
        /// </summary>
        public Scale ObterConfiguracaoPadrao(Scale scale)
        {
            using (var scope = _serviceProvider.CreateAsyncScope())
            {
                var configBuilder = new ScaleOptionsBuilder(scope.ServiceProvider.GetRequiredService<FileConfigLoader>());
                var configDefault = configBuilder.Build();

                scale.Configuration = configDefault.Configuration;
                return scale;
            }
        }

        /// <summary>
        /// Builds a throwaway reader from the scale's configuration, activates it and returns one
        /// reading, disposing the reader afterwards. The method has no await, so the read runs
        /// synchronously on the caller's thread.
        /// </summary>
        public async Task<decimal?> TestarConexaoAsync(Scale scale)
        {
            using (AcbrScaleReader reader = new AcbrScaleReader())
            {
                reader.SetConfiguration(scale.Configuration);
                reader.Ativar();
                return reader.ReadWeight();
            }
        }
    }
}
