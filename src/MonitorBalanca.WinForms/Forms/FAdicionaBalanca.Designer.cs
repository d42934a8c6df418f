namespace MonitorBalanca.WinForms.Forms
{
    partial class FAdicionaBalanca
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
            btnSalvar = new Button();
            label1 = new Label();
            txtBoxCodigoAssociacao = new TextBox();
            btnCancelar = new Button();
            SuspendLayout();
            // 
            // btnSalvar
            // 
            btnSalvar.Location = new Point(154, 83);
            btnSalvar.Name = "btnSalvar";
            btnSalvar.Size = new Size(75, 23);
            btnSalvar.TabIndex = 0;
            btnSalvar.Text = "&Consultar";
            btnSalvar.UseVisualStyleBackColor = true;
            btnSalvar.Click += btnSalvar_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(217, 15);
            label1.TabIndex = 1;
            label1.Text = "Digite o Código de Associação recebido";
            // 
            // txtBoxCodigoAssociacao
            // 
            txtBoxCodigoAssociacao.Location = new Point(12, 40);
            txtBoxCodigoAssociacao.Name = "txtBoxCodigoAssociacao";
            txtBoxCodigoAssociacao.Size = new Size(217, 23);
            txtBoxCodigoAssociacao.TabIndex = 2;
            // 
            // btnCancelar
            // 
            btnCancelar.Location = new Point(12, 83);
            btnCancelar.Name = "btnCancelar";
            btnCancelar.Size = new Size(75, 23);
            btnCancelar.TabIndex = 3;
            btnCancelar.Text = "&Cancelar";
            btnCancelar.UseVisualStyleBackColor = true;
            btnCancelar.Click += btnCancelar_Click;
            // 
            // FAdicionaBalanca
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Font = new Font("Segoe UI", 9F);
            ClientSize = new Size(246, 126);
            Controls.Add(btnCancelar);
            Controls.Add(txtBoxCodigoAssociacao);
            Controls.Add(label1);
            Controls.Add(btnSalvar);
            Name = "FAdicionaBalanca";
            Text = "Associar balanca";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnSalvar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBoxCodigoAssociacao;
        private System.Windows.Forms.Button btnCancelar;
    }
}
