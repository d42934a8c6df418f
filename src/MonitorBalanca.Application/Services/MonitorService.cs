/*
 * Polls the scale repository every five seconds and keeps one ScaleMonitor, with its own
 * AcbrScaleReader, for each scale reported as changed. Each round asks only for scales modified
 * since the latest LastModified already seen. Unknown scales get a new monitor and reader, and
 * known ones get a fresh reader and updated settings when their configuration or active flag
 * differs. The dictionaries and the timestamp are touched only by the polling loop, which is the
 * service's single background task.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MonitorBalanca.Application.Entities;

using MonitorBalanca.Core.Interfaces;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.Domain.Interfaces;
using MonitorBalanca.Infrastructure.AcbrLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MonitorBalanca.Application.Services
{
    public class MonitorService : BackgroundService
    {
        private readonly ILogger<MonitorService> _logger;
        private readonly IServiceScopeFactory _scopeFactory;


        private readonly Dictionary<Guid, AcbrScaleReader> _scaleReaders = new Dictionary<Guid, AcbrScaleReader>();

        private readonly Dictionary<Guid, ScaleMonitor> _monitors = new();
        /// <summary>
        /// Starts at DateTime.MinValue, so the first query is bounded by the earliest possible
        /// time. After that it holds the newest LastModified returned so far.
        /// </summary>
        private DateTime _lastKnownUpdate = DateTime.MinValue;

        public MonitorService(ILogger<MonitorService> logger, IPesoSender enviadorPeso, IServiceScopeFactory scopeFactory)
        {
            _logger = logger;
            _scopeFactory = scopeFactory;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Stopping surfaces as OperationCanceledException from the Task.Delay in the loop. It
            // is caught here, so shutdown is logged rather than reported as a failure.
            Task pollingChangesUpdateTask = Task.Run(() => PollForChangesAsync(stoppingToken));

            try
            {
                await Task.WhenAll(pollingChangesUpdateTask);
            }
            catch (OperationCanceledException)
            {                
                _logger.LogInformation("MonitorService foi cancelado.");
            }
        }


        private async Task PollForChangesAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // A new scope per round gives each query its own scoped repository, released
                    // when the round ends.
                    using var scope = _scopeFactory.CreateScope();
                    var repo = scope.ServiceProvider.GetRequiredService<IScaleRepository>();

                    var updatedScales = await repo.GetUpdatedScales(_lastKnownUpdate);
                    foreach (var scale in updatedScales)
                    {
                        if (!_monitors.TryGetValue(scale.UuId, out var monitor))
                        {
                            // Novo monitor
                            var reader = new AcbrScaleReader();
                            reader.SetConfiguration(scale.Configuration);

                            _monitors[scale.UuId] = new ScaleMonitor(scale, reader);
                       
                            _scaleReaders[scale.UuId] = reader;

                            _logger.LogDebug("Criando leitor de balança para {scaleId} ({scaleCode})", scale.UuId, scale.CodigoAssociacao);

                        }
                        else if (monitor.HasConfigChanged(scale.Configuration, scale.Ativo))
                        {
                            _logger.LogDebug("Reconfigurando balança {scaleId} ({scaleCode})", scale.UuId, scale.CodigoAssociacao);
                            var newReader = new AcbrScaleReader();
                            newReader.SetConfiguration(scale.Configuration);
                            monitor.SetNewReader(newReader);
                            monitor.UpdateConfig(scale.Configuration, scale.Ativo);
                    
                        }
                    }

                    // Only advanced on a non-empty batch. For example, a batch stamped 10:00 and
                    // 10:05 makes 10:05 the value passed on the next query.
                    if (updatedScales.Count > 0)
                    {
                        _lastKnownUpdate = updatedScales
                           .Max(s => s.LastModified);
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Erro ao verificar alterações das balanças.");
                }
                        
                // The delay sits outside the try. A repository error is logged and retried after
                // the delay, while cancellation during the delay ends the loop by throwing.
                await Task.Delay(5000, token);
            }
            _logger.LogDebug("Monitoramento de alterações finalizado em: {time}", DateTimeOffset.Now);

        }
    }
}
