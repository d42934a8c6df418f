/*
 * Serial-port settings for one scale, typed with ACBrLib enums, bound from the [Balanca] section
 * of config.ini and stored as an owned part of the Scale entity.
 */
using ACBrLib.BAL;

namespace MonitorBalanca.Core.Entities
{
    public class ScaleConfiguration
    {
        public ModeloBalanca Modelo { get; set; }
        /// <summary>
        /// The defaults of 9600 baud and 8 data bits stay in place when the bound section omits
        /// those keys.
        /// </summary>
        public int TaxaDeTransmissao { get; set; } = 9600;
        public Paridade Paridade { get; set; }
        public BitsParada BitsParada { get; set; }
        public int BitsDeDados { get; set; } = 8;
        public ControleDeFluxo ControleDeFluxo { get; set; }
        public string PortaSerial { get; set; } = "";
    }
}
