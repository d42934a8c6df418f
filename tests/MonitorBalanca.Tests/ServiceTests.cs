using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MonitorBalanca.Core.DTOs;
using MonitorBalanca.Domain.Interfaces;
using MonitorBalanca.Infrastructure.Persistence;
using Xunit;
using static MonitorBalanca.Tests.Ambiente;

namespace MonitorBalanca.Tests;

// O Service como o Program o registra, com quatro balanças gravadas e os serviços em execução.
public sealed class ServiceFixture : IAsyncLifetime
{
    /// <summary>
    /// Set in InitializeAsync, which xUnit runs before any test uses the fixture.
    /// </summary>
    internal Ambiente Ambiente { get; private set; } = null!;
    internal string PortaBalApi { get; private set; } = "";

    public async Task InitializeAsync()
    {
        // A API conhece só a BAL-API.
        Ambiente = new Ambiente(MonitorBalanca.Service.Program.ConfigureServices,
            (_, corpo) => new HttpResponseMessage(corpo.Contains("\"BAL-API\"") ? HttpStatusCode.OK : HttpStatusCode.NotFound));
        PortaBalApi = Ambiente.Porta("12.5");
        await Ambiente.Salvar(
            Balanca("BAL-INATIVA", "C1", ativo: false, codEmpresa: 10),
            Balanca("BAL-SEM-EMPRESA", "C2"),
            Balanca("BAL-API", "C3", PortaBalApi, codEmpresa: 10),
            Balanca("BAL-FORA-API", "C4", codEmpresa: 20));
        // No host runs these services, so the fixture starts them itself.
        foreach (var servico in Ambiente.Provider.GetServices<IHostedService>())
            await servico.StartAsync(default);
        // Waits for the listener, so the first Conectar does not race the server start.
        await Esperar(() => Ambiente.Logs("WebSocket server started").Any());
    }

    // Encerra os laços do Service antes que outros testes troquem a pasta compartilhada.
    public Task DisposeAsync() => Ambiente.Provider.DisposeAsync().AsTask();
}

public class ServiceTests(ServiceFixture fixture) : IClassFixture<ServiceFixture>
{
    private readonly Ambiente _ambiente = fixture.Ambiente;
    private readonly string _porta = fixture.PortaBalApi;

    /// <summary>
    /// Each access makes a new 10-second token.
    /// </summary>
    private static CancellationToken Prazo => new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token;

    /// <summary>
    /// Reads a single receive of at most 4096 bytes and decodes only Count bytes; the replies here
    /// are short single messages.
    /// </summary>
    private static async Task<string> Enviar(ClientWebSocket socket, string mensagem)
    {
        await socket.SendAsync(Encoding.UTF8.GetBytes(mensagem), WebSocketMessageType.Text, true, default);
        var buffer = new byte[4096];
        var resultado = await socket.ReceiveAsync(buffer, Prazo);
        return Encoding.UTF8.GetString(buffer, 0, resultado.Count);
    }

    private static async Task<ClientWebSocket> Conectar(string id)
    {
        var socket = new ClientWebSocket();
        // The handshake completes even for a refused id; the refusal arrives afterwards as a Close
        // frame.
        await socket.ConnectAsync(new Uri($"ws://127.0.0.1:6003/ws/?id={id}"), Prazo);
        return socket;
    }

    // Tira a tabela do banco até que o laço registre o erro; depois a devolve.
    private async Task FalharOBanco(string erro)
    {
        // Counts matching lines first, because the shared log already holds lines from earlier
        // tests.
        var antes = _ambiente.Logs(erro).Count;
        await Sql("ALTER TABLE Scales RENAME TO Scales_fora");
        await Esperar(() => _ambiente.Logs(erro).Count > antes);
        // Restores the table name so later tests and loops find it again.
        await Sql("ALTER TABLE Scales_fora RENAME TO Scales");
    }

    private async Task Sql(string comando)
    {
        using var scope = _ambiente.Provider.CreateScope();
        await scope.ServiceProvider.GetRequiredService<AppDbContext>().Database.ExecuteSqlRawAsync(comando);
    }

    [Fact]
    public async Task WebSocket_RespondePingLerStatusEComandoDesconhecido()
    {
        using var socket = await Conectar("BAL-API");

        Assert.Equal("pong", await Enviar(socket, "ping"));
        // The weight 12.5 comes from the BAL-API port file written in the fixture.
        Assert.Equal("{\"Identificador\":\"BAL-API\",\"Peso\":12.5}", await Enviar(socket, "ler"));
        var status = JsonDocument.Parse(await Enviar(socket, "status")).RootElement;
        Assert.Equal("status", status.GetProperty("type").GetString());
        Assert.True(status.GetProperty("ativo").GetBoolean());
        Assert.Equal(_porta, status.GetProperty("porta").GetString());
        Assert.Equal("{\"type\":\"error\",\"message\":\"Comando desconhecido\"}", await Enviar(socket, "pesar"));
    }

    [Fact]
    public async Task WebSocket_RecusaBalancaDesconhecidaOuInativa_EUmHandshakeInvalidoNaoParaOServidor()
    {
        // The server accepts the upgrade, then closes with PolicyViolation (1008).
        foreach (var id in new[] { "NAO-CADASTRADA", "BAL-INATIVA" })
        {
            using var recusada = await Conectar(id);
            var resultado = await recusada.ReceiveAsync(new byte[256], Prazo);
            Assert.Equal(WebSocketMessageType.Close, resultado.MessageType);
            Assert.Equal(WebSocketCloseStatus.PolicyViolation, resultado.CloseStatus);
        }

        using (var tcp = new TcpClient("127.0.0.1", 6003))
        {
            // Lacks Sec-WebSocket-Key and Sec-WebSocket-Version, which RFC 6455 requires, so the
            // accept fails and logs an error.
            await tcp.GetStream().WriteAsync(Encoding.ASCII.GetBytes(
                "GET /ws/?id=BAL-API HTTP/1.1\r\nHost: 127.0.0.1\r\nConnection: Upgrade\r\nUpgrade: websocket\r\n\r\n"));
            await Esperar(() => _ambiente.Logs("Erro ao aceitar").Any());
        }

        // A normal connection after the bad handshake shows the accept loop keeps running.
        using var socket = await Conectar("BAL-API");
        Assert.Equal("pong", await Enviar(socket, "ping"));
    }

    [Fact]
    public async Task PublicaOIpDoConfigIniDasBalancasAtivasComEmpresa_ERegistraSeAApiAceitou()
    {
        // Waits for one rejected post (BAL-FORA-API) and one accepted post (BAL-API).
        await Esperar(() => _ambiente.Logs("Falha ao atualizar o IP").Any() && _ambiente.Logs("atualizado com sucesso").Any());

        // Uma falha do banco não encerra o envio periódico.
        await FalharOBanco("Erro ao enviar o IP");
        var enviadosAntes = _ambiente.Logs("atualizado com sucesso").Count;
        // A new success after the outage shows the periodic send resumed.
        await Esperar(() => _ambiente.Logs("atualizado com sucesso").Count > enviadosAntes);

        var enviados = _ambiente.Api.Corpos.Select(c => JsonSerializer.Deserialize<IPConexaoRedeDTO>(c)!).ToList();
        // BAL-INATIVA is inactive and BAL-SEM-EMPRESA has company 0, so neither IP is ever sent.
        Assert.Equal(new[] { "BAL-API", "BAL-FORA-API" }, enviados.Select(e => e.Identificador).Distinct().Order());
        // The IP is the one in the test config.ini.
        Assert.All(enviados, e => Assert.Equal("127.0.0.9", e.IpConexaoRede));
        Assert.Contains(enviados, e => e.Identificador == "BAL-FORA-API" && e.CodEmpresa == 20);
    }

    [Fact]
    public async Task MonitorService_CriaUmLeitorPorBalancaEReconfiguraAAlterada()
    {
        // There are four readers, one per saved scale, including the inactive one.
        await Esperar(() => _ambiente.Logs("Criando leitor").Count == 4);
        // Uma falha do banco não encerra o monitoramento.
        await FalharOBanco("Erro ao verificar alterações");

        using (var scope = _ambiente.Provider.CreateScope())
        {
            var repositorio = scope.ServiceProvider.GetRequiredService<IScaleRepository>();
            var balanca = (await repositorio.GetByIdentificador("BAL-SEM-EMPRESA"))!;
            balanca.Configuration.TaxaDeTransmissao = 19200;
            // Update moves LastModified, which is how the monitor loop can see the change.
            await repositorio.Update(balanca);
        }

        await Esperar(() => _ambiente.Logs("Reconfigurando").Any());
        Assert.Contains("(C2)", Assert.Single(_ambiente.Logs("Reconfigurando")));
        // Still four creations, so the changed scale's reader was reconfigured rather than
        // replaced.
        Assert.Equal(4, _ambiente.Logs("Criando leitor").Count);
    }
}
