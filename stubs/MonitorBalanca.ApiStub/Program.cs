// Stand-in for the remote scale API and the update center, which can't be had here.
// It answers from a JSON data file (dados.json, or --Dados CAMINHO).
using System.Collections.Concurrent;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

var dados = JsonSerializer.Deserialize<Dados>(File.ReadAllText(app.Configuration["Dados"] ?? Path.Combine(AppContext.BaseDirectory, "dados.json")))!;
var ultimoIp = new ConcurrentDictionary<string, string>();

app.MapGet("/balancas/associacao/{codigoAssociacao}", (string codigoAssociacao) =>
{
    var balanca = dados.Balancas.FirstOrDefault(b => b.CodigoAssociacao == codigoAssociacao);
    if (balanca is null)
        return Results.NotFound();
    if (balanca.ExpiraEm < DateTime.Now)
        return Results.StatusCode(StatusCodes.Status410Gone);
    return Results.Ok(balanca);
});

app.MapPost("/balancas/ip-conexao-rede", (IpRede ip) =>
{
    if (!dados.Balancas.Any(b => b.Identificador == ip.Identificador))
        return Results.NotFound();
    ultimoIp[ip.Identificador] = ip.IpConexaoRede;
    Console.WriteLine($"IP de conexão de rede de {ip.Identificador} (empresa {ip.CodEmpresa}): {ip.IpConexaoRede}");
    return Results.Ok();
});

// Para cada tag pedida, a versão mais nova no arquivo de dados.
app.MapGet("/deploys/last-available", (string[] tagIds) => Results.Ok(new
{
    Data = tagIds
        .Select(tag => dados.Releases.Where(r => r.Tag == tag).OrderByDescending(r => r.PublicadoEm).FirstOrDefault())
        .Where(r => r is not null)
}));

app.Run();

record Balanca(string Uuid, string Identificador, string CodigoAssociacao, string Descricao, string Created_At, string Updated_At, string CodEmpresa, DateTime ExpiraEm);
record IpRede(string IpConexaoRede, string Identificador, int CodEmpresa);
record Release(string Tag, string ZipUrl, string ZipMd5, string InstallerFileName, string InstallerMd5, DateTime PublicadoEm);
record Dados(List<Balanca> Balancas, List<Release> Releases);
