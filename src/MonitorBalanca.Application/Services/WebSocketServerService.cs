/*
 * Runs a WebSocket server for scale clients and, beside it, a loop that reports the configured
 * local address to the remote API. Clients connect to port 6003 under /ws/ with an id query value
 * naming an active scale. Their sockets are grouped per identifier in a shared concurrent
 * dictionary, which also answers connected-scale queries and lets SendWeightAsync broadcast
 * readings. Each accepted socket gets its own receive loop that handles weight, ping and status
 * commands, and drops the socket from the dictionary when the connection ends.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using MonitorBalanca.Core.DTOs;
using MonitorBalanca.Core.Entities;
using MonitorBalanca.Core.Interfaces;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.Domain.Interfaces;
using MonitorBalanca.Infrastructure.AcbrLib;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Web;

namespace MonitorBalanca.Application.Services
{
    public class WebSocketServerService : BackgroundService, IPesoSender, IConnectedScalesRepository
    {
        private readonly HttpListener _listener;
        private readonly ILogger<WebSocketServerService> _logger;
        private readonly IServiceScopeFactory _scopeFactory;        
        /// <summary>
        /// Maps a scale identifier to every socket registered for it, since one scale may have
        /// several clients. An entry is removed once its list becomes empty.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<WebSocket>> _connections = new();
        private readonly string _url = string.Empty;
        /// <summary>
        /// LocalAddress from ApiOptions. It is used only for logging and for the address reports;
        /// the listener itself is not bound to it.
        /// </summary>
        private readonly string _ip = string.Empty;

        public WebSocketServerService(ILogger<WebSocketServerService> logger, IServiceScopeFactory scopeFactory, IOptions<ApiOptions> options)
        {
            _logger = logger;
            _scopeFactory = scopeFactory;
            
            _listener = new HttpListener();

            _ip = GetIpFromOptions(options);

            // The + wildcard makes HttpListener accept requests for any host name on port 6003,
            // under the /ws/ path.
            _url = "http://+:6003/ws/";
            _listener.Prefixes.Add(_url);
        }

        /// <summary>
        /// True only when at least one socket for the identifier is in the Open state. An entry
        /// whose sockets are all closing or closed counts as not connected.
        /// </summary>
        bool IConnectedScalesRepository.IsScaleConnected(string identificador)
        {
            if (_connections.TryGetValue(identificador, out var sockets))
            {
                return sockets.Any(s => s.State == WebSocketState.Open);
            }
            return false;
        }

        /// <summary>
        /// Lists every identifier that has an entry, without checking socket states.
        /// </summary>
        ICollection<string> IConnectedScalesRepository.ConnectedScales()
        {
            return _connections.Keys;
        }


        /// <summary>
        /// Both loops start on pool threads and are awaited together. An OperationCanceledException
        /// from them is logged as a normal stop rather than a failure.
        /// </summary>
        protected override async Task ExecuteAsync(CancellationToken cancellationToken)
        {
            Task sendIpTask = Task.Run(() => SendIpAsync(cancellationToken));
            Task listenTask = Task.Run(() => WebSocketListener(cancellationToken));

            try
            {
                await Task.WhenAll(sendIpTask, listenTask);

            }
            catch (OperationCanceledException)
            {
                _logger.LogInformation("WebSocket Listener foi cancelado.");
                
            }
        }


        /// <summary>
        /// Accepts requests one at a time. Each is checked, upgraded and registered, then handed to
        /// a background receive loop so the next request can be accepted at once. Any failure while
        /// accepting is logged and the loop goes on.
        /// </summary>
        private async Task WebSocketListener(CancellationToken cancellationToken)
        {
            _listener.Start();

            _logger.LogInformation("WebSocket server started at http://{ip}:6003", _ip);

            while (!cancellationToken.IsCancellationRequested)
            {
                var context = await _listener.GetContextAsync();

                try
                {
                    // Plain HTTP requests get status 400 and are closed without an upgrade.
                    if (!context.Request.IsWebSocketRequest)
                    {
                        context.Response.StatusCode = 400;
                        context.Response.Close();
                        continue;
                    }

                    // A null subprotocol accepts the handshake without negotiating one. The query
                    // string is read only after the upgrade.
                    var wsContext = await context.AcceptWebSocketAsync(null);
                    var socket = wsContext.WebSocket;               

                    string? query = context?.Request.Url?.Query;
                    if (string.IsNullOrEmpty(query))
                    {
                        _logger.LogWarning("WebSocket connection without query string");
                        continue;
                    }

                    // The scale is named by the id query value; for example, a query of ?id=ABC
                    // gives the identifier ABC.
                    var nameValues = HttpUtility.ParseQueryString(query);
                    string? identificador = nameValues.Get("id");
                    if (string.IsNullOrEmpty(identificador))
                    {
                        _logger.LogWarning("WebSocket connection without identifier");
                        continue;
                    }

                    // Checked against the repository: the scale must exist and be active.
                    // Otherwise the socket is closed with PolicyViolation and never registered.
                    if (!IsIdentificadorValid(identificador))
                    {
                        _logger.LogWarning("WebSocket connection with invalid identifier {identificador}", identificador);
                        await socket.CloseOutputAsync(WebSocketCloseStatus.PolicyViolation, "Balança não encontrada ou inativa", cancellationToken);
                        socket.Dispose();
                        continue;
                    }

                    // Adiciona a conexão ao dicionário de conexões
                    _connections.AddOrUpdate(identificador, new List<WebSocket> { socket }, (_, list) =>
                    {
                        // Runs only when the identifier already has a list, so a second client for
                        // the same scale is appended rather than replacing the first. The first
                        // client for an identifier gets a new one-element list.
                        _logger.LogInformation("Adicionando novo socket {identificador}", identificador);

                        list.Add(socket);

                        return list;
                    });

                    _logger.LogInformation("Cliente conectado: {identificador}", identificador);

                    // Not awaited: the receive loop runs on its own task and owns the socket from
                    // here on.
                    HandleWebSocketConnection(socket, identificador, cancellationToken);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Erro ao aceitar conexão WebSocket");
                }
            }
        }

        /// <summary>
        /// Waits synchronously on the repository lookup inside a scope of its own. GetResult
        /// rethrows the lookup's own exception, which the accept loop catches and logs. A missing
        /// or inactive scale gives false.
        /// </summary>
        private bool IsIdentificadorValid(string identificador)
        {
            using var scope = _scopeFactory.CreateScope();
            var repo = scope.ServiceProvider.GetRequiredService<IScaleRepository>();

            var scale = repo.GetByIdentificador(identificador).GetAwaiter().GetResult();
            
            return (scale != null && scale.Ativo);
        }

        /// <summary>
        /// Starts a detached receive loop for one client and returns immediately. The loop treats
        /// each received message as one command and either replies on this socket or broadcasts. It
        /// ends when the socket leaves the Open state, and its finally block closes, disposes and
        /// unregisters the socket.
        /// </summary>
        private void HandleWebSocketConnection(WebSocket socket, string identificador, CancellationToken cancellationToken)
        {
            _ = Task.Run(async () =>
            {
                // Only the first result.Count bytes of each receive are decoded from this
                // 1024-byte buffer.
                var buffer = new byte[1024];
                try
                {
                    while (socket.State == WebSocketState.Open)
                    {
                        var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), cancellationToken);

                        switch (result.MessageType)
                        {
                            // The client started the close handshake: answer it, then drop the
                            // socket and, if it was the last one, the identifier's entry.
                            // CloseAsync leaves the socket Closed, which ends the while loop.
                            case WebSocketMessageType.Close:
                                await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closing", cancellationToken);
                                _logger.LogInformation("Cliente desconectado: " + identificador);
                                _connections[identificador].Remove(socket);
                                if (_connections[identificador].Count == 0)
                                {
                                    _connections.TryRemove(identificador, out _);
                                }
                                break;
                            default:
                                var msg = Encoding.UTF8.GetString(buffer, 0, result.Count);
                                _logger.LogInformation("Mensagem recebida de {identificador}: {msg}", identificador, msg);

                                using (var scope = _scopeFactory.CreateScope())
                                {
                                    var repo = scope.ServiceProvider.GetRequiredService<IScaleRepository>();

                                    // Commands are matched ignoring case. ler and ping must match
                                    // exactly, while status only needs to start the message, so
                                    // 'STATUS now' is a status request and 'ping ' with a trailing
                                    // space is unknown.
                                    if (msg.Equals("ler", StringComparison.OrdinalIgnoreCase))
                                    {
                                        var peso = await TryReadAsync(identificador);
                                        // The fresh reading goes through SendWeightAsync, so every
                                        // open socket of this identifier receives it, not just the
                                        // requester. A null reading is sent as 0.
                                        await SendWeightAsync(peso ?? 0, identificador);
                                    }
                                    else if (msg.Equals("ping", StringComparison.OrdinalIgnoreCase))
                                    {
                                        _logger.LogWarning("Sending PONG");
                                        byte[] response = Encoding.UTF8.GetBytes("pong");
                                        // The pong goes only to the socket that sent the ping.
                                        await socket.SendAsync(new ArraySegment<byte>(response), WebSocketMessageType.Text, true, CancellationToken.None);
                                    }
                                    else if (msg.StartsWith("status", StringComparison.OrdinalIgnoreCase))
                                    {
                                        
                                        var scale = await repo.GetByIdentificador(identificador);
                                        if (scale != null)
                                        {
                                            // Status is read again from the repository on each
                                            // request, so it reflects the stored active flag,
                                            // port, model and LastModified. A null Configuration
                                            // gives a null port and model.
                                            var status = new
                                            {
                                                type = "status",
                                                ativo = scale.Ativo,
                                                porta = scale.Configuration?.PortaSerial,
                                                modelo = scale.Configuration?.Modelo,
                                                updatedAt = scale.LastModified
                                            };
                                            await SendJson(socket, status);
                                        }
                                        else
                                        {
                                            await SendJson(socket, new { type = "error", message = "Balança não encontrada" });
                                        }
                                    }
                                    else
                                    {
                                        // Any other message gets an error object, and the
                                        // connection stays open.
                                        await SendJson(socket, new { type = "error", message = "Comando desconhecido" });
                                    }

                                    
                                }
                                break;
                        }
                    }
                }
                catch (WebSocketException ex)
                {
                    // A WebSocketException whose message mentions an abort or the closed-state
                    // error is not logged; every other WebSocketException is.
                    if (!ex.Message.Contains("Aborted") && !ex.Message.Contains("The WebSocket is in an invalid state ('Closed') for this operation. Valid states are: 'Open, CloseReceived'"))
                    {
                        _logger.LogError(ex, "Erro de WebSocket para o cliente {Identificador}", identificador);
                    }                    
                }
                catch (ArgumentException ex)
                {
                    _logger.LogError(ex, "Erro de WebSocket para o cliente {Identificador}", identificador);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Erro inesperado para o cliente {Identificador}", identificador);
                }
                finally
                {
                    // Only sockets not already Closed or Aborted get a close frame. The socket is
                    // then disposed and removed if still listed; List.Remove does nothing when the
                    // Close branch has already removed it.
                    if (socket.State != WebSocketState.Closed && socket.State != WebSocketState.Aborted)
                    {
                        await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closing", CancellationToken.None);
                    }
                    socket.Dispose();
                    if (_connections.TryGetValue(identificador, out var remaining))
                    {
                        remaining.Remove(socket);
                        if (remaining.Count == 0)
                        {
                            _connections.TryRemove(identificador, out _);
                        }
                    }
                    _logger.LogInformation("Cliente desconectado: {identificador}", identificador);
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Reads one weight on demand. It looks up the scale by identifier, then builds, configures
        /// and activates a new AcbrScaleReader that is disposed right after the read. Returns null
        /// when no scale matches.
        /// </summary>
        private async Task<decimal?> TryReadAsync(string identificador)
        {
            using var scope = _scopeFactory.CreateScope();
            var repo = scope.ServiceProvider.GetRequiredService<IScaleRepository>();

            Scale? scale = await repo.GetByIdentificador(identificador);
            if (scale == null)
            {
                _logger.LogWarning("No scale found with identifier {identificador}", identificador);
                return null;
            }
            using (var reader = new AcbrScaleReader())
            {
                reader.SetConfiguration(scale.Configuration);
                reader.Ativar();
                return reader.ReadWeight();
            }

            
        }

        /// <summary>
        /// Broadcasts a ScaleReadingRequest JSON for the identifier to each of its sockets that is
        /// Open. Nothing is sent when there are no connections at all or none for this identifier.
        /// </summary>
        public async Task SendWeightAsync(decimal peso, string identificador)
        {
            if (_connections.IsEmpty)
            {
                return;
            }

            if (_connections.TryGetValue(identificador, out var sockets))
            {
                string mensagem = JsonSerializer.Serialize(new ScaleReadingRequest { Identificador = identificador, Peso = peso });
                var buffer = Encoding.UTF8.GetBytes(mensagem);

                // Iterates over a copy, because receive loops may remove sockets from this list
                // while sends are awaited.
                foreach (var socket in sockets.ToList())
                {
                    _logger.LogDebug("Socket state for {identificador}: {state}", identificador, socket.State);
                    if (socket.State == WebSocketState.Open)
                    {
                        await socket.SendAsync(new ArraySegment<byte>(buffer), WebSocketMessageType.Text, true, CancellationToken.None);

                        _logger.LogInformation("Sending weight {peso} to {identificador}", peso, identificador);
                    }
                }

            }
        }



        /// <summary>
        /// Serializes with default System.Text.Json options, so anonymous property names such as
        /// type and ativo appear exactly as written. The result is sent as one complete text
        /// message.
        /// </summary>
        private async Task SendJson(WebSocket socket, object payload)
        {
            string json = JsonSerializer.Serialize(payload);
            var buffer = Encoding.UTF8.GetBytes(json);
            await socket.SendAsync(new ArraySegment<byte>(buffer), WebSocketMessageType.Text, endOfMessage: true, CancellationToken.None);
        }



        /// <summary>
        /// Every five seconds, reports the local address to the API for each active scale that has
        /// an identifier and a CodEmpresa above zero. An exception ends the current round, so the
        /// remaining scales wait for the next pass. Only cancellation ends the loop, through the
        /// Task.Delay that sits outside the try.
        /// </summary>
        private async Task SendIpAsync(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Cria um escopo para obter serviços
                    using var scope = _scopeFactory.CreateScope();
                    var repo = scope.ServiceProvider.GetRequiredService<IScaleRepository>();                

                    var scales = await repo.GetAll();

                    // A null result from GetAll becomes an empty list. For example, an inactive
                    // scale or one with CodEmpresa 0 is skipped.
                    var scalesDatas = scales?
                                        .Where(s => s.Ativo)
                                        .Where(s => !string.IsNullOrEmpty(s.Identificador))
                                        .Where(s => s.CodEmpresa > 0)
                                        .Select(s => new { s.Identificador, s.CodEmpresa })
                                        .ToList() ?? new();

                    // Envia o IP para cada balança ativa
                    // with identificador and empresa code as data
                    foreach (var scale in scalesDatas)
                    {
                        IPConexaoRedeDTO redeDTO = new()
                        {
                            IpConexaoRede = _ip,
                            Identificador = scale.Identificador,
                            CodEmpresa = scale.CodEmpresa
                        };

                        await SendIpConexaoRedeAsync(redeDTO);
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Erro ao enviar o IP de conexão de rede.");
                }



                // Aguarda 5 segundos antes de enviar novamente
                await Task.Delay(TimeSpan.FromSeconds(5), cancellationToken);
            }
        }
        /// <summary>
        /// Resolves IApiBalanca from a new scope per call and only logs whether the API accepted
        /// the update. A false result is not retried before the next round.
        /// </summary>
        private async Task SendIpConexaoRedeAsync(IPConexaoRedeDTO redeDTO)
        {
            using var scope = _scopeFactory.CreateScope();
            var apiBalanca = scope.ServiceProvider.GetRequiredService<IApiBalanca>();
            // Envia o IP para o serviço de comunicação
            bool success = await apiBalanca.AtualizaIPConexaoRedeAsync(redeDTO);

            if (success)
            {
                _logger.LogInformation("IP de conexão de rede atualizado com sucesso na API.");
            }
            else
            {
                _logger.LogWarning("Falha ao atualizar o IP de conexão de rede na API.");
            }
        }

        /// <summary>
        /// Returns ApiOptions.LocalAddress; it is read once, in the constructor.
        /// </summary>
        private string GetIpFromOptions(IOptions<ApiOptions> options)
        {
            return options.Value.LocalAddress;
        }
    }
}
