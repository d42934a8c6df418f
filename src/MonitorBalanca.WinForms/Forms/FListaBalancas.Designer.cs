namespace MonitorBalanca.WinForms.Forms
{
    partial class FListaBalancas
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
            listViewBalanca = new ListView();
            btnAdicionarBalanca = new Button();
            btnEditarBalanca = new Button();
            label1 = new Label();
            btnAtivar = new Button();
            SuspendLayout();
            // 
            // listViewBalanca
            // 
            listViewBalanca.BackgroundImageTiled = true;
            listViewBalanca.BorderStyle = BorderStyle.FixedSingle;
            listViewBalanca.CausesValidation = false;
            listViewBalanca.FullRowSelect = true;
            listViewBalanca.GridLines = true;
            listViewBalanca.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewBalanca.LabelWrap = false;
            listViewBalanca.Location = new Point(12, 48);
            listViewBalanca.MultiSelect = false;
            listViewBalanca.Name = "listViewBalanca";
            listViewBalanca.Size = new Size(776, 361);
            listViewBalanca.TabIndex = 0;
            listViewBalanca.UseCompatibleStateImageBehavior = false;
            listViewBalanca.ColumnWidthChanging += listViewBalanca_ColumnWidthChanging;
            listViewBalanca.SelectedIndexChanged += listViewBalanca_SelectedIndexChanged;
            listViewBalanca.MouseDoubleClick += listViewBalanca_MouseDoubleClick;
            // 
            // btnAdicionarBalanca
            // 
            btnAdicionarBalanca.Location = new Point(662, 19);
            btnAdicionarBalanca.Name = "btnAdicionarBalanca";
            btnAdicionarBalanca.Size = new Size(126, 23);
            btnAdicionarBalanca.TabIndex = 1;
            btnAdicionarBalanca.Text = "Associar balança";
            btnAdicionarBalanca.UseVisualStyleBackColor = true;
            btnAdicionarBalanca.Click += btnAdicionarBalanca_Click;
            // 
            // btnEditarBalanca
            // 
            btnEditarBalanca.Location = new Point(662, 415);
            btnEditarBalanca.Name = "btnEditarBalanca";
            btnEditarBalanca.Size = new Size(126, 23);
            btnEditarBalanca.TabIndex = 2;
            btnEditarBalanca.Text = "Editar balança";
            btnEditarBalanca.UseVisualStyleBackColor = true;
            btnEditarBalanca.Click += btnEditarBalanca_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 27);
            label1.Name = "label1";
            label1.Size = new Size(115, 15);
            label1.TabIndex = 3;
            label1.Text = "Balanças associadas:";
            // 
            // btnAtivar
            // 
            btnAtivar.Location = new Point(530, 415);
            btnAtivar.Name = "btnAtivar";
            btnAtivar.Size = new Size(126, 23);
            btnAtivar.TabIndex = 4;
            btnAtivar.Text = "Ativar/Desativar";
            btnAtivar.UseVisualStyleBackColor = true;
            btnAtivar.Click += btnAtivar_Click;
            // 
            // FListaBalancas
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Font = new Font("Segoe UI", 9F);
            ClientSize = new Size(800, 450);
            Controls.Add(btnAtivar);
            Controls.Add(label1);
            Controls.Add(btnEditarBalanca);
            Controls.Add(btnAdicionarBalanca);
            Controls.Add(listViewBalanca);
            Name = "FListaBalancas";
            Text = "Monitor de balanças";
            ResumeLayout(false);
            PerformLayout();
        }
        private ListView listViewBalanca;
        private Button btnAdicionarBalanca;
        private Button btnEditarBalanca;
        private Label label1;
        private Button btnAtivar;
        #endregion
    }
}
