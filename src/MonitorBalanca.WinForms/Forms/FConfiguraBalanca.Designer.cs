namespace MonitorBalanca.WinForms.Forms
{
    partial class FConfiguraBalanca
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            lblIdentificador = new Label();
            txtIdentificador = new TextBox();
            lblDescricao = new Label();
            txtDescricao = new TextBox();
            lblCodigoAssociacao = new Label();
            txtCodigoAssociacao = new TextBox();
            lblModelo = new Label();
            cmbModelo = new ComboBox();
            lblTaxaDeTransmissao = new Label();
            cmbTaxaDeTransmissao = new ComboBox();
            lblParidade = new Label();
            cmbParidade = new ComboBox();
            lblBitsParada = new Label();
            cmbBitsParada = new ComboBox();
            lblBitsDeDados = new Label();
            cmbBitsDeDados = new ComboBox();
            lblControleDeFluxo = new Label();
            cmbControleDeFluxo = new ComboBox();
            lblPortaSerial = new Label();
            txtPortaSerial = new TextBox();
            btnCancelar = new Button();
            btnTestar = new Button();
            btnSalvar = new Button();
            SuspendLayout();
            // 
            // lblIdentificador
            // 
            lblIdentificador.AutoSize = true;
            lblIdentificador.Location = new Point(12, 18);
            lblIdentificador.Name = "lblIdentificador";
            lblIdentificador.TabIndex = 0;
            lblIdentificador.Text = "Identificador:";
            // 
            // txtIdentificador
            // 
            txtIdentificador.ReadOnly = true;
            txtIdentificador.Location = new Point(160, 15);
            txtIdentificador.Name = "txtIdentificador";
            txtIdentificador.Size = new Size(222, 23);
            txtIdentificador.TabIndex = 1;
            // 
            // lblDescricao
            // 
            lblDescricao.AutoSize = true;
            lblDescricao.Location = new Point(12, 47);
            lblDescricao.Name = "lblDescricao";
            lblDescricao.TabIndex = 2;
            lblDescricao.Text = "Descrição:";
            // 
            // txtDescricao
            // 
            txtDescricao.ReadOnly = true;
            txtDescricao.Location = new Point(160, 44);
            txtDescricao.Name = "txtDescricao";
            txtDescricao.Size = new Size(222, 23);
            txtDescricao.TabIndex = 3;
            // 
            // lblCodigoAssociacao
            // 
            lblCodigoAssociacao.AutoSize = true;
            lblCodigoAssociacao.Location = new Point(12, 76);
            lblCodigoAssociacao.Name = "lblCodigoAssociacao";
            lblCodigoAssociacao.TabIndex = 4;
            lblCodigoAssociacao.Text = "Código de associação:";
            // 
            // txtCodigoAssociacao
            // 
            txtCodigoAssociacao.ReadOnly = true;
            txtCodigoAssociacao.Location = new Point(160, 73);
            txtCodigoAssociacao.Name = "txtCodigoAssociacao";
            txtCodigoAssociacao.Size = new Size(222, 23);
            txtCodigoAssociacao.TabIndex = 5;
            // 
            // lblModelo
            // 
            lblModelo.AutoSize = true;
            lblModelo.Location = new Point(12, 105);
            lblModelo.Name = "lblModelo";
            lblModelo.TabIndex = 6;
            lblModelo.Text = "Modelo:";
            // 
            // cmbModelo
            // 
            cmbModelo.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbModelo.Location = new Point(160, 102);
            cmbModelo.Name = "cmbModelo";
            cmbModelo.Size = new Size(222, 23);
            cmbModelo.TabIndex = 7;
            // 
            // lblTaxaDeTransmissao
            // 
            lblTaxaDeTransmissao.AutoSize = true;
            lblTaxaDeTransmissao.Location = new Point(12, 134);
            lblTaxaDeTransmissao.Name = "lblTaxaDeTransmissao";
            lblTaxaDeTransmissao.TabIndex = 8;
            lblTaxaDeTransmissao.Text = "Taxa de transmissão:";
            // 
            // cmbTaxaDeTransmissao
            // 
            cmbTaxaDeTransmissao.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTaxaDeTransmissao.Location = new Point(160, 131);
            cmbTaxaDeTransmissao.Name = "cmbTaxaDeTransmissao";
            cmbTaxaDeTransmissao.Size = new Size(222, 23);
            cmbTaxaDeTransmissao.TabIndex = 9;
            // 
            // lblParidade
            // 
            lblParidade.AutoSize = true;
            lblParidade.Location = new Point(12, 163);
            lblParidade.Name = "lblParidade";
            lblParidade.TabIndex = 10;
            lblParidade.Text = "Paridade:";
            // 
            // cmbParidade
            // 
            cmbParidade.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbParidade.Location = new Point(160, 160);
            cmbParidade.Name = "cmbParidade";
            cmbParidade.Size = new Size(222, 23);
            cmbParidade.TabIndex = 11;
            // 
            // lblBitsParada
            // 
            lblBitsParada.AutoSize = true;
            lblBitsParada.Location = new Point(12, 192);
            lblBitsParada.Name = "lblBitsParada";
            lblBitsParada.TabIndex = 12;
            lblBitsParada.Text = "Bits de parada:";
            // 
            // cmbBitsParada
            // 
            cmbBitsParada.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbBitsParada.Location = new Point(160, 189);
            cmbBitsParada.Name = "cmbBitsParada";
            cmbBitsParada.Size = new Size(222, 23);
            cmbBitsParada.TabIndex = 13;
            // 
            // lblBitsDeDados
            // 
            lblBitsDeDados.AutoSize = true;
            lblBitsDeDados.Location = new Point(12, 221);
            lblBitsDeDados.Name = "lblBitsDeDados";
            lblBitsDeDados.TabIndex = 14;
            lblBitsDeDados.Text = "Bits de dados:";
            // 
            // cmbBitsDeDados
            // 
            cmbBitsDeDados.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbBitsDeDados.Location = new Point(160, 218);
            cmbBitsDeDados.Name = "cmbBitsDeDados";
            cmbBitsDeDados.Size = new Size(222, 23);
            cmbBitsDeDados.TabIndex = 15;
            // 
            // lblControleDeFluxo
            // 
            lblControleDeFluxo.AutoSize = true;
            lblControleDeFluxo.Location = new Point(12, 250);
            lblControleDeFluxo.Name = "lblControleDeFluxo";
            lblControleDeFluxo.TabIndex = 16;
            lblControleDeFluxo.Text = "Controle de fluxo:";
            // 
            // cmbControleDeFluxo
            // 
            cmbControleDeFluxo.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbControleDeFluxo.Location = new Point(160, 247);
            cmbControleDeFluxo.Name = "cmbControleDeFluxo";
            cmbControleDeFluxo.Size = new Size(222, 23);
            cmbControleDeFluxo.TabIndex = 17;
            // 
            // lblPortaSerial
            // 
            lblPortaSerial.AutoSize = true;
            lblPortaSerial.Location = new Point(12, 279);
            lblPortaSerial.Name = "lblPortaSerial";
            lblPortaSerial.TabIndex = 18;
            lblPortaSerial.Text = "Porta serial:";
            // 
            // txtPortaSerial
            // 
            txtPortaSerial.Location = new Point(160, 276);
            txtPortaSerial.Name = "txtPortaSerial";
            txtPortaSerial.Size = new Size(222, 23);
            txtPortaSerial.TabIndex = 19;
            // 
            // btnCancelar
            // 
            btnCancelar.Location = new Point(12, 312);
            btnCancelar.Name = "btnCancelar";
            btnCancelar.Size = new Size(75, 23);
            btnCancelar.TabIndex = 20;
            btnCancelar.Text = "&Cancelar";
            btnCancelar.UseVisualStyleBackColor = true;
            btnCancelar.Click += btnCancelar_Click;
            // 
            // btnTestar
            // 
            btnTestar.Location = new Point(226, 312);
            btnTestar.Name = "btnTestar";
            btnTestar.Size = new Size(75, 23);
            btnTestar.TabIndex = 21;
            btnTestar.Text = "&Testar";
            btnTestar.UseVisualStyleBackColor = true;
            btnTestar.Click += btnTestar_Click;
            // 
            // btnSalvar
            // 
            btnSalvar.Location = new Point(307, 312);
            btnSalvar.Name = "btnSalvar";
            btnSalvar.Size = new Size(75, 23);
            btnSalvar.TabIndex = 22;
            btnSalvar.Text = "&Salvar";
            btnSalvar.UseVisualStyleBackColor = true;
            btnSalvar.Click += btnSalvar_Click;
            // 
            // FConfiguraBalanca
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Font = new Font("Segoe UI", 9F);
            ClientSize = new Size(394, 347);
            Controls.Add(btnSalvar);
            Controls.Add(btnTestar);
            Controls.Add(btnCancelar);
            Controls.Add(txtPortaSerial);
            Controls.Add(lblPortaSerial);
            Controls.Add(cmbControleDeFluxo);
            Controls.Add(lblControleDeFluxo);
            Controls.Add(cmbBitsDeDados);
            Controls.Add(lblBitsDeDados);
            Controls.Add(cmbBitsParada);
            Controls.Add(lblBitsParada);
            Controls.Add(cmbParidade);
            Controls.Add(lblParidade);
            Controls.Add(cmbTaxaDeTransmissao);
            Controls.Add(lblTaxaDeTransmissao);
            Controls.Add(cmbModelo);
            Controls.Add(lblModelo);
            Controls.Add(txtCodigoAssociacao);
            Controls.Add(lblCodigoAssociacao);
            Controls.Add(txtDescricao);
            Controls.Add(lblDescricao);
            Controls.Add(txtIdentificador);
            Controls.Add(lblIdentificador);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "FConfiguraBalanca";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Configurar balança";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblIdentificador;
        private TextBox txtIdentificador;
        private Label lblDescricao;
        private TextBox txtDescricao;
        private Label lblCodigoAssociacao;
        private TextBox txtCodigoAssociacao;
        private Label lblModelo;
        private ComboBox cmbModelo;
        private Label lblTaxaDeTransmissao;
        private ComboBox cmbTaxaDeTransmissao;
        private Label lblParidade;
        private ComboBox cmbParidade;
        private Label lblBitsParada;
        private ComboBox cmbBitsParada;
        private Label lblBitsDeDados;
        private ComboBox cmbBitsDeDados;
        private Label lblControleDeFluxo;
        private ComboBox cmbControleDeFluxo;
        private Label lblPortaSerial;
        private TextBox txtPortaSerial;
        private Button btnCancelar;
        private Button btnTestar;
        private Button btnSalvar;
    }
}
