/*
 * Tests the scale management use case as the UI's registrations build it. xUnit creates a new
 * class instance per test, so each test gets its own Ambiente and temp folder. The fake API
 * answers by path: OK with a scale for COD-API, 410 for COD-EXPIRADO, 404 otherwise. The tests
 * cover local listing, lookup and association by code, defaults from config.ini, a weight read
 * through the stub scale, edits, toggling and the repository's change tracking.
 */
using System.Net;
using ACBrLib.BAL;
using Microsoft.Extensions.DependencyInjection;
using MonitorBalanca.Application.Extensions;
using MonitorBalanca.Application.UseCases;
using MonitorBalanca.Domain.Interfaces;
using MonitorBalanca.Infrastructure.Api;
using Xunit;
using static MonitorBalanca.Tests.Ambiente;

namespace MonitorBalanca.Tests;

// IGerenciarBalancaUseCase registrado como a Interface o registra (MainForm.ConfigureServices).
public class GerenciarBalancaUseCaseTests
{
    /// <summary>
    /// Passed as Ambiente's registrar, so these registrations run before Ambiente adds its
    /// fake-backed IApiBalanca.
    /// </summary>
    private static void ComoAInterface(IServiceCollection services)
    {
        services.LoadAppSettings();
        services.AddAppConfiguration();
        services.AddRepositories();
        services.AddApiConfiguration();
    }

    // A API conhece COD-API; COD-EXPIRADO expirou; o resto não existe.
    private static HttpResponseMessage ApiDeBalancas(HttpRequestMessage pedido, string corpo) => pedido.RequestUri!.AbsolutePath switch
    {
        "/balancas/associacao/COD-API" => new(HttpStatusCode.OK)
        {
            Content = new StringContent("{\"Uuid\":\"0b9d8e7f-6a5b-4c3d-8e2f-1a0b9c8d7e62\",\"Identificador\":\"BAL-API\",\"CodigoAssociacao\":\"COD-API\",\"Descricao\":\"Expedição\",\"CodEmpresa\":\"10\"}")
        },
        "/balancas/associacao/COD-EXPIRADO" => new(HttpStatusCode.Gone),
        _ => new(HttpStatusCode.NotFound)
    };

    /// <summary>
    /// A field initializer, so it runs again for every test.
    /// </summary>
    private readonly Ambiente _ambiente = new(ComoAInterface, ApiDeBalancas);

    /// <summary>
    /// Each call opens a new scope, so reads after a save go through a separate use case instance.
    /// </summary>
    private IGerenciarBalancaUseCase UseCase() =>
        _ambiente.Provider.CreateScope().ServiceProvider.GetRequiredService<IGerenciarBalancaUseCase>();

    [Fact]
    public async Task ListaAsBalancasGravadas_ESemConfigIniNaoInicia()
    {
        await _ambiente.Salvar(Balanca("BAL-1", "C1"), Balanca("BAL-2", "C2", ativo: false));

        // The inactive BAL-2 is listed too, so ListarBalancas does not filter on Ativo.
        Assert.Equal(new[] { "BAL-1", "BAL-2" }, (await UseCase().ListarBalancas()).Select(b => b.Identificador));

        // Creating this second Ambiente also moves the shared folder for the rest of the test. The
        // exception comes from resolving the use case, not from calling it.
        var semConfig = new Ambiente(ComoAInterface, ApiDeBalancas, comConfigIni: false);
        Assert.Throws<FileNotFoundException>(() => semConfig.Provider.CreateScope().ServiceProvider.GetRequiredService<IGerenciarBalancaUseCase>());
    }

    [Fact]
    public async Task AssociaPeloCodigo_GravadoConhecidoDesconhecidoOuExpirado()
    {
        await _ambiente.Salvar(Balanca("BAL-1", "C1"));
        var useCase = UseCase();

        Assert.Equal("BAL-1", (await useCase.ObterBalancaPeloCodigoAssociacao("C1"))!.Identificador);
        // COD-API exists only on the API, and the lookup by code gives null, so this lookup stays
        // local.
        Assert.Null(await useCase.ObterBalancaPeloCodigoAssociacao("COD-API"));
        // Identificador and CodEmpresa come from the API's JSON. CodEmpresa stays the string "10".
        var daApi = await useCase.AssociarBalanca("COD-API");
        Assert.Equal(("BAL-API", "10"), (daApi.Identificador, daApi.CodEmpresa));
        // A 404 gives null, while the 410 below raises CodigoAssociacaoExpiredException.
        Assert.Null(await useCase.AssociarBalanca("NAO-EXISTE"));
        await Assert.ThrowsAsync<CodigoAssociacaoExpiredException>(() => useCase.AssociarBalanca("COD-EXPIRADO"));
    }

    [Fact]
    public async Task ConfiguraNovaBalanca_PadraoDoConfigIniTesteDeLeituraECriacao()
    {
        var useCase = UseCase();
        // PortaSerial "" from Balanca is replaced with the config.ini value, along with model
        // Urano and 4800 baud.
        var nova = useCase.ObterConfiguracaoPadrao(Balanca("BAL-NOVA", "C9"));

        Assert.Equal((ModeloBalanca.Urano, 4800, "/dev/ttyS9"),
            (nova.Configuration.Modelo, nova.Configuration.TaxaDeTransmissao, nova.Configuration.PortaSerial));
        // The stub scale opens the port path as a file, so /dev/ttyS9 with no such file throws
        // FileNotFoundException.
        await Assert.ThrowsAsync<FileNotFoundException>(() => useCase.TestarConexaoAsync(nova));

        nova.Configuration.PortaSerial = _ambiente.Porta("3.25\n");
        // "3.25\n" is trimmed and parsed to 3.25m.
        Assert.Equal(3.25m, await useCase.TestarConexaoAsync(nova));

        // The scale was never saved, so saving creates it; the fresh use case below finds exactly
        // one row.
        Assert.True(await useCase.SaveScaleAsync(nova));
        var gravada = Assert.Single(await UseCase().ListarBalancas());
        Assert.Equal(("C9", ModeloBalanca.Urano), (gravada!.CodigoAssociacao, gravada.Configuration.Modelo));
    }

    [Fact]
    public async Task EditaBalancaGravada_AtualizaAMesmaLinha()
    {
        await _ambiente.Salvar(Balanca("BAL-1", "C1"), Balanca("BAL-2", "C2"));
        // Same identifier and code as the saved BAL-1 but a new UuId. The save still updates that
        // row, so the count stays 2.
        var editada = Balanca("BAL-1", "C1");
        editada.Descricao = "Balança editada";
        editada.Configuration.Paridade = Paridade.Par;

        Assert.True(await UseCase().SaveScaleAsync(editada));

        var balancas = await UseCase().ListarBalancas();
        Assert.Equal(2, balancas.Count);
        var gravada = (await UseCase().ObterBalancaPeloCodigoAssociacao("C1"))!;
        // After the save, editada carries the stored row's Controle.
        Assert.Equal((editada.Controle, "Balança editada", Paridade.Par), (gravada.Controle, gravada.Descricao, gravada.Configuration.Paridade));
    }

    [Fact]
    public async Task AtivaEDesativa_AlternaOuDefineEFalhaParaCodigoDesconhecido()
    {
        await _ambiente.Salvar(Balanca("BAL-1", "C1"));
        // Re-reads through a new scope each time, so it sees what the last toggle wrote.
        async Task<bool> Ativa() => (await UseCase().ObterBalancaPeloCodigoAssociacao("C1"))!.Ativo;

        // Without setActive the call flips the state: true to false, then back to true. With
        // setActive: true it sets the state, so it stays true. An unknown code returns false.
        Assert.True(await UseCase().ToggleActiveScaleAsync("C1"));
        Assert.False(await Ativa());
        Assert.True(await UseCase().ToggleActiveScaleAsync("C1"));
        Assert.True(await Ativa());
        Assert.True(await UseCase().ToggleActiveScaleAsync("C1", setActive: true));
        Assert.True(await Ativa());
        Assert.False(await UseCase().ToggleActiveScaleAsync("NAO-EXISTE"));
    }

    [Fact]
    public async Task Repositorio_GeraOControleEDevolveSoAsAlteradasDepoisDaData()
    {
        var primeira = Balanca("BAL-1", "C1");
        var segunda = Balanca("BAL-2", "C2");
        await _ambiente.Salvar(primeira, segunda);
        // Create assigns Controle to the passed objects, increasing in save order.
        Assert.True(primeira.Controle > 0 && segunda.Controle > primeira.Controle);

        using var scope = _ambiente.Provider.CreateScope();
        var repositorio = scope.ServiceProvider.GetRequiredService<IScaleRepository>();
        var visto = (await repositorio.GetAll()).Max(b => b!.LastModified);
        // Nothing is returned for the newest LastModified itself, so the comparison is strictly
        // after.
        Assert.Empty(await repositorio.GetUpdatedScales(visto));

        segunda.Descricao = "alterada";
        // The update moves only segunda's LastModified past visto.
        Assert.True(await repositorio.Update(segunda));
        Assert.Equal("alterada", Assert.Single(await repositorio.GetUpdatedScales(visto)).Descricao);
    }
}
