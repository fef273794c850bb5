// Does the host's part: creates plugin_tinusws as an IPluginSolucao, reads a standard (ABRASF)
// message from a file, hands it to the plugin with the environment, the service url and an
// optional certificate, and prints the reply.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using nfsetipos;

namespace example
{
    public static class Program
    {
        /// <summary>
        /// Valid values for the first argument; the usage text is built from this same array, so a
        /// new operation needs its name here and a matching case in the switch below, or it passes
        /// the check, calls nothing and prints an empty reply.
        /// </summary>
        private static readonly string[] OPERACOES = { "EnviarLoteRps", "EnviarLoteRpsSincrono", "ConsultarLoteRps", "ConsultarNfseRps", "ConsultarNfse", "CancelarNfse" };

        /// <summary>
        /// Deserializes the whole file as T with the ABRASF namespace as the default, so the file's
        /// root must be an element named after T (for example EnviarLoteRpsEnvio) in that
        /// namespace; otherwise XmlSerializer throws InvalidOperationException.
        /// </summary>
        private static T Le<T>(string arquivo)
        {
            using (StreamReader leitor = new StreamReader(arquivo))
                return (T)new XmlSerializer(typeof(T), "http://www.abrasf.org.br/nfse.xsd").Deserialize(leitor);
        }

        public static int Main(string[] args)
        {
            // Four arguments run without a certificate, and six add the .pfx path and its
            // password; five arguments, or an unknown operation, print the usage and give exit
            // code 1.
            if ((args.Length != 4 && args.Length != 6) || Array.IndexOf(OPERACOES, args[0]) < 0)
            {
                Console.WriteLine("uso: mono example.exe <" + string.Join("|", OPERACOES) + "> <ambiente> <url> <arquivo.xml> [certificado.pfx senha]");
                return 1;
            }
            // Held through IPluginSolucao, so only the interface's members are reachable from
            // here.
            nfsecomum.IPluginSolucao plugin = new plugins.plugin_tinusws();
            // Every value filled through ref starts as "", so anything the plugin leaves unset
            // prints as empty.
            string versao = "", producao = "", homologacao = "", resposta = "";
            plugin.Versao(ref versao);
            plugin.RetornaURLs(ref producao, ref homologacao);
            Console.WriteLine("Versao: " + versao);
            Console.WriteLine("URLs: producao " + producao + ", homologacao " + homologacao);

            string ambiente = args[1], url = args[2], arquivo = args[3];
            // Exportable lets the private key be exported from the loaded certificate; with four
            // arguments the plugin gets null for the certificate.
            X509Certificate2 certificado = args.Length == 6 ? new X509Certificate2(args[4], args[5], X509KeyStorageFlags.Exportable) : null;
            switch (args[0])
            {
                case "EnviarLoteRps":
                    plugin.BeltaroEnviarLoteRps(new BeltaroEnviarLoteRpsEnvio { Ambiente = ambiente, EnviarLoteRpsEnvio = Le<EnviarLoteRpsEnvio>(arquivo) }, url, certificado, ref resposta);
                    break;
                case "EnviarLoteRpsSincrono":
                    // The extra 3 and 5 fill the interface's tentativas and intervalo parameters.
                    plugin.BeltaroEnviarLoteRpsSincrono(new BeltaroEnviarLoteRpsEnvio { Ambiente = ambiente, EnviarLoteRpsEnvio = Le<EnviarLoteRpsEnvio>(arquivo) }, url, certificado, 3, 5, ref resposta);
                    break;
                case "ConsultarLoteRps":
                    plugin.BeltaroConsultarLoteRps(new BeltaroConsultarLoteRpsEnvio { Ambiente = ambiente, ConsultarLoteRpsEnvio = Le<ConsultarLoteRpsEnvio>(arquivo) }, url, certificado, ref resposta);
                    break;
                case "ConsultarNfseRps":
                    plugin.BeltaroConsultarNfseRps(new BeltaroConsultarNfseRpsEnvio { Ambiente = ambiente, ConsultarNfseRpsEnvio = Le<ConsultarNfseRpsEnvio>(arquivo) }, url, certificado, ref resposta);
                    break;
                case "ConsultarNfse":
                    // This operation's file must hold a ConsultarNfseFaixaEnvio, not a type named
                    // after the operation.
                    plugin.BeltaroConsultarNfse(new BeltaroConsultarNfseEnvio { Ambiente = ambiente, ConsultarNfseFaixaEnvio = Le<ConsultarNfseFaixaEnvio>(arquivo) }, url, certificado, ref resposta);
                    break;
                case "CancelarNfse":
                    plugin.BeltaroCancelarNfse(new BeltaroCancelarNfseEnvio { Ambiente = ambiente, CancelarNfseEnvio = Le<CancelarNfseEnvio>(arquivo) }, url, certificado, ref resposta);
                    break;
            }
            // Exit code 0 only means that the call returned; the content of the reply is not
            // inspected.
            Console.WriteLine(resposta);
            return 0;
        }
    }
}
