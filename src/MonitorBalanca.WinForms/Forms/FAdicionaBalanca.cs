/*
 * Lets the user enter an association code and turns it into a `Scale` handed to subscribers of
 * `OnScaleReady`. A click on the consult button reads the text box, ignores blank input and calls
 * `SalvarBalanca`. That method opens a DI scope and first asks the use case for a scale already
 * linked to the code. Only if none is found does it call `AssociarBalanca`. Either result is
 * raised through the event before the form closes.
 */
using MonitorBalanca.Application.DTOs;
using MonitorBalanca.Application.UseCases;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.Infrastructure.Api;
using MonitorBalanca.WinForms.Mappings;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace MonitorBalanca.WinForms.Forms
{
    public partial class FAdicionaBalanca : Form
    {
        /// <summary>
        /// Raised at most once per form, just before `Close`, with the scale that was found or
        /// newly associated; nothing is raised on cancel or failure.
        /// </summary>
        public event Action<Scale>? OnScaleReady;
        
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<FAdicionaBalanca> _logger;
        public FAdicionaBalanca(IServiceProvider serviceProvider, ILogger<FAdicionaBalanca> logger)
        {
            // The relative path resolves against the process's current directory, not the
            // executable folder, so the icon file must be reachable from there.
            this.Icon = new Icon(Path.Combine("Resources", "Balanca_icone_azul.ico"));

            InitializeComponent();
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        private async Task SalvarBalanca(string code)
        {
            // `await using` disposes the scope, and with it the use case, when this method
            // returns, so the use case must not be kept beyond the call.
            await using var scope = _serviceProvider.CreateAsyncScope();
            var useCase = scope.ServiceProvider.GetRequiredService<IGerenciarBalancaUseCase>();

            var balanca = await GetScaleFromAssociatedCode(useCase, code);

            if (balanca != null)
            {
                OnScaleReady?.Invoke(balanca);
                Close();
                return;
            }

            // Reached only when the lookup returned null, so an association request is sent only
            // for codes not already known.
            var response = await SendAssociatedCode(useCase, code);

            // `SendAssociatedCode` also returns null after catching an exception, so the user then
            // sees both its error box and this not-found box.
            if (response == null)
            {
                MessageBox.Show($"Nenhuma balança encontrada com o código {code}");
                return;
            }

            OnScaleReady?.Invoke(ScaleMappings.MapScaleDto2Scale(response));
            Close();

        }

        /// <summary>
        /// Swallows every exception, logging it and showing a message, and returns null instead; an
        /// expired code gets its own warning text.
        /// </summary>
        private async Task<ScaleMessageDTO> SendAssociatedCode(IGerenciarBalancaUseCase useCase, string code)
        {
            ScaleMessageDTO? balanca = null;
            try
            {
                balanca = await useCase.AssociarBalanca(code);
            }
            catch (CodigoAssociacaoExpiredException ex)
            {
                _logger.LogWarning(ex, "Expired code used: {msg}", ex.Message);
                MessageBox.Show("O código informado expirou. Por favor informe um códgigo atualizado.");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error associating scale: {msg}", ex.Message);
                MessageBox.Show($"Erro ao associar balança: {ex.Message}");
            }
            return balanca;
        }

        /// <summary>
        /// The `if` adds nothing: the lookup's result, null or not, is returned unchanged.
        /// </summary>
        private static async Task<Scale?> GetScaleFromAssociatedCode(IGerenciarBalancaUseCase useCase, string code)
        {
            var balanca = await useCase.ObterBalancaPeloCodigoAssociacao(code);

            if (balanca is not null)
            {
                return balanca;
            }

            return null;
        }

        private async void btnSalvar_Click(object sender, EventArgs e)
        {
            string code = txtBoxCodigoAssociacao.Text;

            if (string.IsNullOrWhiteSpace(code))
                return;

            await SalvarBalanca(code);
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
