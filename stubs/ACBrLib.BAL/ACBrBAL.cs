// Stand-in for the ACBrLib BAL native library and the scale on its serial port, which can't be had here.
// Config.Porta names a file whose text is the weight on the scale; LePeso reads it while the device is on.
using System.Globalization;

namespace ACBrLib.BAL
{
    public enum ModeloBalanca { Nenhum, Filizola, Toledo, Urano, Generica }
    public enum Paridade { Nenhuma, Impar, Par, Marca, Espaco }
    public enum BitsParada { Um, UmEMeio, Dois }
    public enum ControleDeFluxo { Nenhum, XonXoff, RtsCts, DtrDsr }

    public class ConfigDispositivo
    {
        public int Baud { get; set; } = 9600;
        public Paridade Parity { get; set; }
        public BitsParada Stop { get; set; }
        public int Data { get; set; } = 8;
        public ControleDeFluxo HandShake { get; set; }
    }

    public class ConfigBalanca
    {
        public ModeloBalanca Modelo { get; set; }
        public string Porta { get; set; } = "";
        public ConfigDispositivo Device { get; } = new ConfigDispositivo();
    }

    public class ACBrBAL : IDisposable
    {
        private bool _ativo;

        public ACBrBAL(string eArqConfig, string eChaveCrypt) { }

        public ConfigBalanca Config { get; } = new ConfigBalanca();

        public void Ativar() => _ativo = true;

        public void Desativar() => _ativo = false;

        public decimal LePeso(int millisecTimeOut)
        {
            if (!_ativo)
                throw new InvalidOperationException("Balança não está ativa.");

            return decimal.Parse(File.ReadAllText(Config.Porta).Trim(), CultureInfo.InvariantCulture);
        }

        public void Dispose() => _ativo = false;
    }
}
