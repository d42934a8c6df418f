/*
 * Builds a throwaway environment for each test. The static SharedPaths.SharedFolderPath is pointed
 * at a new temp folder, and a config.ini is written there unless the caller opts out. Services
 * come from the caller's registrar. Every IApiBalanca HTTP request ends in ApiFalsa, which queues
 * the request body and lets the test's delegate answer. Other helpers write files that the stub
 * scale reads as its weight, save scales through the repository, search the fake log, and poll a
 * condition. Because the folder path is process-wide static state, the assembly runs its tests one
 * at a time.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Testing;
using MonitorBalanca.Core.Interfaces;
using MonitorBalanca.Core.Utils;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.Domain.Interfaces;
using MonitorBalanca.Infrastructure.Api;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MonitorBalanca.Tests;

// Pasta compartilhada temporária com config.ini; a API de balanças é respondida pelo próprio teste.
internal sealed class Ambiente
{
    public ApiFalsa Api { get; }
    public ServiceProvider Provider { get; }

    public Ambiente(Action<IServiceCollection> registrar, Func<HttpRequestMessage, string, HttpResponseMessage> api, bool comConfigIni = true)
    {
        // Replaces the folder for the whole process, so anything that reads SharedFolderPath from
        // now on sees this new folder, including services built by an earlier Ambiente.
        SharedPaths.SharedFolderPath = Directory.CreateTempSubdirectory().FullName;
        // Tests read these values back: model Urano, 4800 baud, port /dev/ttyS9 and IP 127.0.0.9.
        // Without the file, resolving the scale use case throws FileNotFoundException.
        if (comConfigIni)
            File.WriteAllText(Path.Combine(SharedPaths.SharedFolderPath, "config.ini"),
                "[Rede]\nIpConexaoRede=127.0.0.9\n[Balanca]\nIdentificador=PADRAO\nModelo=Urano\nTaxaDeTransmissao=4800\nPortaSerial=/dev/ttyS9\n");

        var services = new ServiceCollection();
        services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Api:HostAddress"] = "http://api.teste/" }).Build());
        // Keeps every message at Debug level and above in the fake collector, which is where Logs
        // searches.
        services.AddFakeLogging().AddLogging(logging => logging.SetMinimumLevel(LogLevel.Debug));
        // Runs before the typed client is added, so the ApiFalsa-backed IApiBalanca is the last
        // registration and the one a single resolve returns.
        registrar(services);
        Api = new ApiFalsa(api);
        // Returns the same handler instance every time, so request bodies from all clients gather
        // in one Corpos queue.
        services.AddHttpClient<IApiBalanca, ApiBalanca>().ConfigurePrimaryHttpMessageHandler(() => Api);
        Provider = services.BuildServiceProvider();
    }

    /// <summary>
    /// Takes a snapshot at each call, so polling it sees new messages. The match is an ordinal,
    /// case-sensitive substring.
    /// </summary>
    public IReadOnlyList<string> Logs(string trecho) =>
        Provider.GetFakeLogCollector().GetSnapshot().Select(l => l.Message).Where(m => m.Contains(trecho)).ToList();

    /// <summary>
    /// The returned path works as a scale port for the stub ACBrBAL, which parses the trimmed text
    /// as an invariant decimal. For example, "3.25\n" reads as 3.25.
    /// </summary>
    public string Porta(string conteudo)
    {
        var porta = Path.Combine(SharedPaths.SharedFolderPath, Guid.NewGuid().ToString("N"));
        File.WriteAllText(porta, conteudo);
        return porta;
    }

    /// <summary>
    /// The nested initializer sets PortaSerial on the existing Configuration object rather than
    /// replacing it. UuId is a new Guid on every call.
    /// </summary>
    public static Scale Balanca(string identificador, string codigo, string porta = "", bool ativo = true, int codEmpresa = 0) => new()
    {
        UuId = Guid.NewGuid(), Identificador = identificador, CodigoAssociacao = codigo, Ativo = ativo, CodEmpresa = codEmpresa,
        Configuration = { PortaSerial = porta }
    };

    public async Task Salvar(params Scale[] balancas)
    {
        using var scope = Provider.CreateScope();
        foreach (var balanca in balancas)
            Assert.True(await scope.ServiceProvider.GetRequiredService<IScaleRepository>().Create(balanca));
    }

    public static async Task Esperar(Func<bool> condicao)
    {
        // Checks before each 100 ms delay, so a condition that is already true returns at once.
        // After 20 seconds the assert fails.
        for (var limite = DateTime.UtcNow.AddSeconds(20); !condicao(); await Task.Delay(100))
            Assert.True(DateTime.UtcNow < limite, "condição não atingida a tempo");
    }
}

/// <summary>
/// Reads the body before responding so the delegate gets its text; a request without content gives
/// "".
/// </summary>
internal sealed class ApiFalsa(Func<HttpRequestMessage, string, HttpResponseMessage> responder) : HttpMessageHandler
{
    public ConcurrentQueue<string> Corpos { get; } = new();

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
    {
        var corpo = request.Content is null ? "" : await request.Content.ReadAsStringAsync(ct);
        Corpos.Enqueue(corpo);
        return responder(request, corpo);
    }
}
