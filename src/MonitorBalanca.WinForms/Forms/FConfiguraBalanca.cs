/*
 * Dialog for editing the serial settings of one scale. The constructor fills the read-only
 * identity fields and the combo boxes from the Scale, and for an unsaved scale it loads the
 * defaults first. Test and Save rebuild the configuration from the controls into that same Scale
 * object and pass it to IGerenciarBalancaUseCase, each inside its own DI scope. Save closes the
 * dialog on success; otherwise it shows the reason.
 */
using ACBrLib.BAL;
using MonitorBalanca.Application.UseCases;
using MonitorBalanca.Core.Entities;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.WinForms.Mappings;
using MonitorBalanca.WinForms.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace MonitorBalanca.WinForms.Forms
{
    public partial class FConfiguraBalanca : Form
    {
        /// <summary>
        /// Root provider; each action opens its own scope, so scoped services live only for that
        /// one call.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// The caller's Scale is edited in place: BalancaDaTela replaces its Configuration, so a
        /// test changes the caller's object even if the dialog is then cancelled.
        /// </summary>
        private readonly Scale _scale;

        public FConfiguraBalanca(IServiceProvider serviceProvider, Scale scale)
        {
            // The path is relative to the current working directory, and the icon file must exist
            // there or the constructor throws.
            this.Icon = new Icon(Path.Combine("Resources", "Balanca_icone_azul.ico"));

            InitializeComponent();
            _serviceProvider = serviceProvider;
            _scale = scale;

            // Balança ainda não gravada começa da configuração padrão do config.ini
            if (scale.Controle == 0)
            {
                using var scope = _serviceProvider.CreateScope();
                scope.ServiceProvider.GetRequiredService<IGerenciarBalancaUseCase>().ObterConfiguracaoPadrao(scale);
            }

            var balanca = BalancaConfigViewModel.MapScaleDto2BalancaConfigViewModel(ScaleMappings.MapScaleToDto(scale));
            txtIdentificador.Text = balanca.Identificador;
            txtDescricao.Text = balanca.Descricao;
            txtCodigoAssociacao.Text = balanca.CodigoAssociacao;

            var config = ConfigViewModel.MapScaleConfiguration2ConfigViewModel(scale.Configuration);
            PreencherEnum<ModeloBalanca>(cmbModelo, config.Modelo);
            // Fixed baud rates; a stored rate that isn't in the list falls back to the first item,
            // 1200.
            PreencherValores(cmbTaxaDeTransmissao, config.TaxaDeTransmissao, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200);
            PreencherEnum<Paridade>(cmbParidade, config.Paridade);
            PreencherEnum<BitsParada>(cmbBitsParada, config.BitsParada);
            // Same fallback here: a data-bit count that isn't listed selects 5.
            PreencherValores(cmbBitsDeDados, config.BitsDeDados, 5, 6, 7, 8);
            PreencherEnum<ControleDeFluxo>(cmbControleDeFluxo, config.ControleDeFluxo);
            txtPortaSerial.Text = config.PortaSerial;
        }

        /// <summary>
        /// Lists every member of the enum with its display name and integer value, then selects the
        /// one equal to valor.
        /// </summary>
        private static void PreencherEnum<TEnum>(ComboBox combo, int? valor) where TEnum : Enum
        {
            Selecionar(combo, valor, Enum.GetValues(typeof(TEnum)).Cast<Enum>()
                .Select(e => new EnumBindingItem<string, int> { Display = e.GetDisplayName(), Value = Convert.ToInt32(e) }));
        }

        private static void PreencherValores(ComboBox combo, int? valor, params int[] valores)
        {
            Selecionar(combo, valor, valores.Select(v => new EnumBindingItem<string, int> { Display = v.ToString(), Value = v }));
        }

        private static void Selecionar(ComboBox combo, int? valor, IEnumerable<EnumBindingItem<string, int>> itens)
        {
            var lista = itens.ToArray();
            combo.Items.AddRange(lista);
            // Selects the item whose value equals valor; a null or unmatched value selects the
            // first item, so valor 14400 on the baud list selects 1200. itens must not be empty,
            // because lista[0] is read when nothing matches.
            combo.SelectedItem = lista.FirstOrDefault(i => i.Value == valor) ?? lista[0];
        }

        /// <summary>
        /// Assumes an item is selected, which Selecionar ensures when the combo is filled.
        /// </summary>
        private static int Valor(ComboBox combo) => ((EnumBindingItem<string, int>)combo.SelectedItem).Value;

        private Scale BalancaDaTela()
        {
            // Replaces the whole configuration object, so every value comes from the controls and
            // none carries over from the previous one.
            _scale.Configuration = new ScaleConfiguration
            {
                Modelo = (ModeloBalanca)Valor(cmbModelo),
                TaxaDeTransmissao = Valor(cmbTaxaDeTransmissao),
                Paridade = (Paridade)Valor(cmbParidade),
                BitsParada = (BitsParada)Valor(cmbBitsParada),
                BitsDeDados = Valor(cmbBitsDeDados),
                ControleDeFluxo = (ControleDeFluxo)Valor(cmbControleDeFluxo),
                PortaSerial = txtPortaSerial.Text
            };
            return _scale;
        }

        /// <summary>
        /// The try covers scope creation and the awaited test, so any failure ends in a message box
        /// rather than escaping this async void handler.
        /// </summary>
        private async void btnTestar_Click(object sender, EventArgs e)
        {
            try
            {
                using var scope = _serviceProvider.CreateScope();
                // The test runs on the unsaved values on screen, so settings can be tried before
                // they are saved.
                var peso = await scope.ServiceProvider.GetRequiredService<IGerenciarBalancaUseCase>().TestarConexaoAsync(BalancaDaTela());
                MessageBox.Show($"Peso lido: {peso}", "Testar", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Erro ao ler a balança: {ex.Message}", "Testar", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async void btnSalvar_Click(object sender, EventArgs e)
        {
            string erro;
            try
            {
                using var scope = _serviceProvider.CreateScope();
                // A false result keeps the dialog open with a generic message, while an exception
                // shows its own message.
                if (await scope.ServiceProvider.GetRequiredService<IGerenciarBalancaUseCase>().SaveScaleAsync(BalancaDaTela()))
                {
                    Close();
                    return;
                }
                erro = "Verifique os dados e tente novamente.";
            }
            catch (Exception ex)
            {
                erro = ex.Message;
            }
            // Reached only on failure, since a successful save returns right after Close.
            MessageBox.Show($"Falha ao salvar a balança. {erro}", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
