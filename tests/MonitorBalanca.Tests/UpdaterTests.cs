/*
 * Builds the Updater's services through its own Program.ConfigureServices from in-memory settings.
 * The named client UpdaterApi gets ApiFalsa as its handler. The tests check that the coordinator
 * asks for the latest release of every configured tag in one GET, turns the first Data item into
 * an UpdateManifest, or gives null for an empty list, and fails without tags. They also check that
 * ApiClient unwraps the Data field of a POST and saves a download under the file name's extension.
 */
using System.Net;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MonitorBalanca.Infrastructure.Api;
using MonitorBalanca.Updater.Application.Abstrations;
using MonitorBalanca.Updater.Application.Models;
using Xunit;

namespace MonitorBalanca.Tests;

// UpdaterCoordinator, UpdateCenterApi e ApiClient como o Program do Updater os junta.
public class UpdaterTests
{
    private static IUpdaterCoordinator Coordenador(ApiFalsa centralDeAtualizacoes, params string[] tags) =>
        Servicos(centralDeAtualizacoes, tags).GetRequiredService<IUpdaterCoordinator>();

    private static ServiceProvider Servicos(ApiFalsa centralDeAtualizacoes, params string[] tags)
    {
        var configuracao = new Dictionary<string, string?> { ["Updater:BaseUrl"] = "http://atualizacoes.teste/" };
        // Configuration binds arrays from indexed keys. For example, tags "a","b" become
        // Updater:DefaultTags:0=a and Updater:DefaultTags:1=b.
        for (var i = 0; i < tags.Length; i++)
            configuracao[$"Updater:DefaultTags:{i}"] = tags[i];

        var services = new ServiceCollection().AddLogging();
        MonitorBalanca.Updater.Program.ConfigureServices(services, new ConfigurationBuilder().AddInMemoryCollection(configuracao).Build());
        // Registering the same name again adds to that client's configuration, so this handler is
        // used by the UpdaterApi client set up in ConfigureServices.
        services.AddHttpClient("UpdaterApi").ConfigurePrimaryHttpMessageHandler(() => centralDeAtualizacoes);
        return services.BuildServiceProvider();
    }

    [Fact]
    public async Task BuscaAUltimaVersaoDasTags_OuNenhuma()
    {
        var pedidos = new List<string>();
        // Records every path and query. Only a query naming monitor-balanca gets a release; any
        // other gets an empty Data list.
        var central = new ApiFalsa((pedido, _) =>
        {
            pedidos.Add(pedido.RequestUri!.PathAndQuery);
            return new(HttpStatusCode.OK)
            {
                Content = new StringContent(pedido.RequestUri.Query.Contains("monitor-balanca")
                    ? "{\"Data\":[{\"Tag\":\"monitor-balanca\",\"ZipUrl\":\"http://atualizacoes.teste/1.3.zip\",\"ZipMd5\":\"abc\",\"InstallerFileName\":\"Setup-1.3.exe\",\"InstallerMd5\":\"def\"}]}"
                    : "{\"Data\":[]}")
            };
        });

        var manifesto = await Coordenador(central, "monitor-balanca", "outra").FetchForMonitorBalancaAsync(default);

        // One request carries both tags as repeated tagIds parameters, in configured order.
        Assert.Equal("/deploys/last-available?tagIds=monitor-balanca&tagIds=outra", Assert.Single(pedidos));
        Assert.Equal(new UpdateManifest("monitor-balanca", "http://atualizacoes.teste/1.3.zip", "abc", "Setup-1.3.exe", "def"), manifesto);
        // With an empty Data list the coordinator returns null.
        Assert.Null(await Coordenador(central, "sem-versao").FetchForMonitorBalancaAsync(default));
    }

    [Fact]
    public async Task SemTagsConfiguradas_Falha()
    {
        var erro = await Assert.ThrowsAsync<ArgumentException>(() =>
            Coordenador(new ApiFalsa((_, _) => new(HttpStatusCode.OK))).FetchForMonitorBalancaAsync(default));
        Assert.Equal("Id da aplicação não informado.", erro.Message);
    }

    [Fact]
    public async Task ApiClient_DevolveOPayloadDoPost_EOArquivoBaixadoTemAExtensaoDoNome()
    {
        var central = new ApiFalsa((pedido, _) => new(HttpStatusCode.OK)
        {
            Content = pedido.Method == HttpMethod.Post ? new StringContent("{\"Data\":\"aceito\"}") : new ByteArrayContent([1, 2, 3])
        });
        // ConfigureServices registers ApiClient as a concrete type, so it resolves directly.
        var cliente = Servicos(central).GetRequiredService<ApiClient>();

        // The string "aceito" is the value of the Data field, not the whole body.
        Assert.Equal("aceito", await cliente.PostAsync<string>("deploys", new { }));

        string? baixado = null;
        // The callback gets the saved file's path. Its extension .zip comes from the name 1.3.zip,
        // not from the query string.
        await cliente.DownloadFileAsync("downloads/1.3.zip?versao=1.3", arquivo => baixado = arquivo, default);
        Assert.Equal(".zip", Path.GetExtension(baixado));
        File.Delete(baixado!);
    }
}
