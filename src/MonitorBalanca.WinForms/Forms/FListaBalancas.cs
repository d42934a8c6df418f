/*
 * Shows the associated scales in a fixed-width details list and lets the user add, edit or toggle
 * the active state of a selected scale. The constructor loads the list synchronously, and any load
 * failure ends the process. Each data access creates its own async service scope, resolves
 * IGerenciarBalancaUseCase there and disposes the scope when done. The edit and toggle actions
 * look up the selected row by its association code. After each change the list is reloaded and
 * both selection-dependent buttons are disabled again.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using MonitorBalanca.Application.UseCases;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.WinForms.Mappings;
using MonitorBalanca.WinForms.ViewModels;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MonitorBalanca.WinForms.Forms
{
    /// <summary>
    /// The Display names are what EnumExtensions.GetDisplayName returns for each state.
    /// </summary>
    public enum EstadoBalanca
    {
        [Display(Name = "Desativado")]
        desativado,

        [Display(Name = "Ativo")]
        ativo,

        [Display(Name = "Não Configurado")]
        naoConfigurado
    }

    public partial class FListaBalancas : Form
    {
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// InitializeComponent must run before the list is configured and the buttons are disabled,
        /// because it creates those controls. The icon path is relative to the process working
        /// directory.
        /// </summary>
        public FListaBalancas(IServiceProvider serviceProvider)
        {
            Icon = new Icon(Path.Combine("Resources", "Balanca_icone_azul.ico"));
            InitializeComponent();

            _serviceProvider = serviceProvider;
            ConfigureListView();
            btnEditarBalanca.Enabled = false;
            btnAtivar.Enabled = false;
            try
            {
                // Result blocks until the list is loaded. Any exception, not only a missing config
                // file, shows the same message and exits with code 1.
                var items = GetListaBalancas(serviceProvider);
                PopulateListViewBalanca(items.Result);
            }
            catch (Exception)
            {
                MessageBox.Show(
                "Não foi possível iniciar a aplicação Monitor Balaça" +
                "Arquivo \"config.ini\" não encontrado." + Environment.NewLine,
                "Erro Fatal",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                Environment.Exit(1);
            }
        }

        private void ConfigureListView()
        {
            // Columns and sub-items are only shown in Details view.
            listViewBalanca.View = View.Details;
            listViewBalanca.FullRowSelect = true;

            // The widths 120+130+260+70+74+118 add up to 772 pixels, which fits inside the
            // 776-pixel list.
            listViewBalanca.Columns.Add("Identificador", 120);
            listViewBalanca.Columns.Add("Codigo Associação", 130);
            listViewBalanca.Columns.Add("Descrição", 260);
            listViewBalanca.Columns.Add("Ativo", 70);
            listViewBalanca.Columns.Add("Porta Serial", 74);
            listViewBalanca.Columns.Add("Criado em", 118);
        }

        private void PopulateListViewBalanca(List<BalancaViewModel> balancas)
        {
            // Clearing first lets a refresh replace the rows instead of appending to them.
            listViewBalanca.Items.Clear();

            balancas.ForEach(balanca =>
            {
                // A case-insensitive "Sim" anywhere in the text marks the row as active. For
                // example, "sim" gives a bold green row, and "Não" gives an italic gray one.
                var ativo = balanca.Ativo.IndexOf("Sim", StringComparison.OrdinalIgnoreCase) >= 0;

                var item = new ListViewItem(balanca.Identificador);
                item.SubItems.Add(balanca.CodigoAssociacao);
                item.SubItems.Add(balanca.Descricao);
                item.SubItems.Add(balanca.Ativo);
                item.SubItems.Add(balanca.PortaSerial);
                item.SubItems.Add(balanca.CriadoEm);

                item.Font = ativo ? new Font(item.Font, FontStyle.Bold) : new Font(item.Font, FontStyle.Italic);
                item.ForeColor = ativo ? Color.Green : Color.Gray;

                listViewBalanca.Items.Add(item);
            });

            // A second pass colors only the Ativo column (sub-item 3), using the same "Sim" test.
            foreach (ListViewItem item in listViewBalanca.Items)
            {
                item.SubItems[3].ForeColor = item.SubItems[3].Text.IndexOf("Sim", StringComparison.OrdinalIgnoreCase) >= 0
                    ? Color.Green
                    : Color.Gray;
            }
        }

        private static async Task<List<BalancaViewModel>> GetListaBalancas(IServiceProvider serviceProvider)
        {
            await using var asyncScope = serviceProvider.CreateAsyncScope();
            var useCase = asyncScope.ServiceProvider.GetRequiredService<IGerenciarBalancaUseCase>();
            var balancas = await useCase.ListarBalancas();
            // A null result from the use case becomes an empty list, so callers never receive
            // null.
            return balancas?.Select(ScaleMappings.MapScale2BalancaViewModel).ToList()
                ?? new List<BalancaViewModel>();
        }

        private string? GetSelectedCodigoAssociacao()
        {
            // MultiSelect is off, so at most one row is selected. Index 1 is the association-code
            // column.
            if (listViewBalanca.SelectedItems.Count == 0) return null;
            return listViewBalanca.SelectedItems[0].SubItems[1].Text;
        }

        private async Task RefreshListView()
        {
            PopulateListViewBalanca(await GetListaBalancas(_serviceProvider));
            // Repopulating clears the selection, so the buttons stay off until the user selects a
            // row again.
            btnEditarBalanca.Enabled = false;
            btnAtivar.Enabled = false;
        }

        private void btnAdicionarBalanca_Click(object? sender, EventArgs e)
        {
            var logger = _serviceProvider.GetRequiredService<ILogger<FAdicionaBalanca>>();

            var formAdicionaBalanca = new FAdicionaBalanca(_serviceProvider, logger);
            // When the add dialog reports a scale, a nested configuration dialog opens for it
            // before the add dialog returns.
            formAdicionaBalanca.OnScaleReady += (scale) =>
            {
                var formConfigurarBalanca = new FConfiguraBalanca(_serviceProvider, scale);
                formConfigurarBalanca.ShowDialog();
            };
            formAdicionaBalanca.ShowDialog();
            // The refresh runs without being awaited, after both modal dialogs have closed.
            _ = RefreshListView();
        }



        private async void btnEditarBalanca_Click(object? sender, EventArgs e)
        {
            var codigoAssociacao = GetSelectedCodigoAssociacao();

            if (string.IsNullOrWhiteSpace(codigoAssociacao))
            {
                MessageBox.Show("Selecione uma balança para editar.", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            await EditarBalanca(codigoAssociacao);
        }

        /// <summary>
        /// Loads a fresh copy of the scale by association code rather than using the list row's
        /// values.
        /// </summary>
        private async Task EditarBalanca(string codigoAssociacao)
        {
            await using var asyncScope = _serviceProvider.CreateAsyncScope();
            var useCase = asyncScope.ServiceProvider.GetRequiredService<IGerenciarBalancaUseCase>();
            var balanca = await useCase.ObterBalancaPeloCodigoAssociacao(codigoAssociacao);

            if (balanca == null)
            {
                MessageBox.Show("Balança não encontrada.", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var formEditarBalanca = new FConfiguraBalanca(_serviceProvider, balanca);
            formEditarBalanca.ShowDialog();

            // The refresh happens only after the modal dialog closes, so it picks up any saved
            // edits.
            await RefreshListView();
        }

        private void listViewBalanca_MouseDoubleClick(object? sender, MouseEventArgs e)
        {
            // Double-clicking reuses the edit path, including its warning when no row is selected.
            btnEditarBalanca_Click(sender, e);
        }

        private void listViewBalanca_SelectedIndexChanged(object? sender, EventArgs e)
        {
            var selecionado = listViewBalanca.SelectedItems.Count > 0;
            btnEditarBalanca.Enabled = selecionado;
            btnAtivar.Enabled = selecionado;
        }

        private void listViewBalanca_ColumnWidthChanging(object? sender, ColumnWidthChangingEventArgs e)
        {
            // Cancelling the resize and restoring the current width keeps the widths set in
            // ConfigureListView.
            e.Cancel = true;
            e.NewWidth = listViewBalanca.Columns[e.ColumnIndex].Width;
        }

        private async void btnAtivar_Click(object sender, EventArgs e)
        {
            var codigoAssociacao = GetSelectedCodigoAssociacao();

            if (string.IsNullOrWhiteSpace(codigoAssociacao))
            {
                MessageBox.Show("Selecione uma balança para editar.", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (await AtivarDesativarScale(codigoAssociacao))
            {
                // The list is reloaded only when the toggle reports success.
                _ = RefreshListView();
            }
        }

        private async Task<bool> AtivarDesativarScale(string codigoAssociacao)
        {
            await using var asyncScope = _serviceProvider.CreateAsyncScope();
            var useCase = asyncScope.ServiceProvider.GetRequiredService<IGerenciarBalancaUseCase>();
            var sucesso = await useCase.ToggleActiveScaleAsync(codigoAssociacao);
            if (!sucesso)
            {
                // On failure the user is told here, and false stops the caller from refreshing.
                MessageBox.Show("Falha ao salvar a balança. Verifique os dados e tente novamente.", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return sucesso;
        }
    }
}
