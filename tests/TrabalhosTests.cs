/*
 * Drives the plugin through IPluginSolucao the way the host does, against a ServidorNfse started
 * on a free loopback port for each test instance and stopped in Dispose. Every plugin call hands
 * its result back through a ref string. Where the outgoing SOAP matters, Registro captures what
 * the host log gains during a call. Tests that query or cancel first send the sample lot so that
 * the server holds notes to find.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using nfsecomum;
using nfsetipos;
using servidor_nfse;
using Xunit;

namespace tests
{
    /// <summary>The jobs driven as the host drives them, against the provider's replacement started
    /// on a free loopback port for each test.</summary>
    public class TrabalhosTests : IDisposable
    {
        /// <summary>
        /// Typed as the interface so that calls go through the same entry points the host uses.
        /// </summary>
        private readonly IPluginSolucao plugin = new plugins.plugin_tinusws();
        private readonly ServidorNfse servidor;
        private readonly string url;

        public TrabalhosTests()
        {
            // Binding to port 0 makes the OS pick a free port; the listener is stopped again so
            // that ServidorNfse can bind that port itself.
            TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            servidor = new ServidorNfse("http://127.0.0.1:" + porta + "/");
            servidor.Iniciar();
            // The server listens at the root prefix, while the plugin posts to this path beneath
            // it.
            url = "http://127.0.0.1:" + porta + "/csp/testeMUN/WSNFSE";
        }

        public void Dispose()
        {
            // Runs after every test, since xunit disposes each test class instance.
            servidor.Parar();
        }

        private static X509Certificate2 Certificado()
        {
            // Loaded from certificado.pfx beside the test binaries; the signing tests pass it to
            // the plugin.
            return new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "certificado.pfx"), "senha", X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Sends the sample lot in the given environment and returns the reply; a null certificate
        /// means the lot goes unsigned.
        /// </summary>
        private string EnviaLote(string ambiente, X509Certificate2 certificado = null)
        {
            string resposta = "";
            plugin.BeltaroEnviarLoteRps(new BeltaroEnviarLoteRpsEnvio { Ambiente = ambiente, EnviarLoteRpsEnvio = Amostras.Le<EnviarLoteRpsEnvio>("EnviarLoteRpsEnvio") }, url, certificado, ref resposta);
            return resposta;
        }

        /// <summary>What the host log gains while the action runs.</summary>
        private static string Registro(Action acao)
        {
            // Records the log length before the action, or 0 if the log does not exist yet, and
            // returns only the appended suffix. This relies on the log being appended to and on
            // tests not running in parallel.
            int antes = File.Exists(Log.ARQUIVO) ? File.ReadAllText(Log.ARQUIVO).Length : 0;
            acao();
            // Throws if the action left no log file at all.
            return File.ReadAllText(Log.ARQUIVO).Substring(antes);
        }

        [Fact]
        public void VersaoEhNove()
        {
            string versao = "";
            plugin.Versao(ref versao);
            Assert.Equal("9", versao);
        }

        [Fact]
        public void RetornaAsUrlsDoServico()
        {
            string producao = "", homologacao = "";
            plugin.RetornaURLs(ref producao, ref homologacao);
            Assert.Equal("http://www.tinus.com.br/csp/MUNICIPIO/WSNFSE", producao);
            Assert.Equal("http://www2.tinus.com.br/csp/testeMUN/WSNFSE", homologacao);
        }

        /// <summary>
        /// For "h" the envelope uses the soapenv prefix with no namespace on RecepcionarLoteRps;
        /// for "p" it uses the soap prefix with the provider namespace.
        /// </summary>
        [Theory]
        [InlineData("h", "<soapenv:Body><RecepcionarLoteRps><Arg><LoteRps")]
        [InlineData("p", "<soap:Body><RecepcionarLoteRps xmlns=\"http://www.tinus.com.br\"><Arg><LoteRps")]
        public void EnviaLoteNosDoisAmbientes(string ambiente, string envelope)
        {
            string resposta = "";
            string registro = Registro(() => resposta = EnviaLote(ambiente));

            Assert.Contains(envelope, registro);
            // The first send is expected to get NumeroLote and Protocolo 1 and a reception time
            // without a zone.
            Assert.Matches("^<EnviarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><NumeroLote>1</NumeroLote><DataRecebimento>[0-9-]{10}T[0-9:]{8}</DataRecebimento><Protocolo>1</Protocolo></EnviarLoteRpsResposta>$", resposta);
            // Resending the same lot number for the same CNPJ is refused with E100.
            Assert.Contains("<Codigo>E100</Codigo><Mensagem>Lote 1 já enviado por este CNPJ.</Mensagem>", EnviaLote(ambiente));

            // With the server stopped, the plugin is expected to return an E99 message rather than
            // throw.
            servidor.Parar();
            Assert.Contains("<Codigo>E99</Codigo>", EnviaLote(ambiente));
        }

        [Fact]
        public void AssinaLoteQuandoHaCertificado()
        {
            // A certificate makes the plugin sign the lot before sending.
            string registro = Registro(() => Assert.Contains("<Protocolo>1</Protocolo>", EnviaLote("p", Certificado())));

            // Cuts the log from the envelope onwards, so that only what was sent is checked.
            string enviado = registro.Substring(registro.IndexOf("<soap:Envelope"));
            // Exactly two signatures follow an InfRps, one per RPS in the sample lot.
            Assert.Equal(2, enviado.Split(new[] { "</InfRps><Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">" }, StringSplitOptions.None).Length - 1);
            // A further signature follows LoteRps and references the lot's Id.
            Assert.Contains("</LoteRps><Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><SignedInfo>", enviado);
            Assert.Contains("<Reference URI=\"#lote1\">", enviado);
        }

        [Fact]
        public void LoteSincronoNaoEhImplementado()
        {
            string resposta = "";
            plugin.BeltaroEnviarLoteRpsSincrono(new BeltaroEnviarLoteRpsEnvio { Ambiente = "h", EnviarLoteRpsEnvio = Amostras.Le<EnviarLoteRpsEnvio>("EnviarLoteRpsEnvio") }, url, null, 3, 5, ref resposta);
            // Only the standard message-list shape of the reply is checked, not the code.
            Assert.StartsWith("<EnviarLoteRpsSincronoResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><ListaMensagemRetorno><MensagemRetorno><Codigo>", resposta);
        }

        [Theory]
        [InlineData("h")]
        [InlineData("p")]
        public void ConsultaLotePorProtocolo(string ambiente)
        {
            // The lot is always sent in "h" first; the query then runs in the environment under
            // test.
            EnviaLote("h");
            BeltaroConsultarLoteRpsEnvio envio = new BeltaroConsultarLoteRpsEnvio { Ambiente = ambiente, ConsultarLoteRpsEnvio = Amostras.Le<ConsultarLoteRpsEnvio>("ConsultarLoteRpsEnvio") };
            string resposta = "";
            plugin.BeltaroConsultarLoteRps(envio, url, null, ref resposta);
            // Protocolo 1 finds the lot just sent, giving situation 4 and note 1 for RPS 1.
            Assert.Contains("<Situacao>4</Situacao><ListaNfse><CompNfse><Nfse><InfNfse><Numero>1</Numero>", resposta);
            Assert.Contains("<IdentificacaoRps><Numero>1</Numero><Serie>A</Serie><Tipo>1</Tipo></IdentificacaoRps>", resposta);

            // An unknown protocol gives situation 3 with E101.
            envio.ConsultarLoteRpsEnvio.Protocolo = "9";
            plugin.BeltaroConsultarLoteRps(envio, url, null, ref resposta);
            Assert.Contains("<Situacao>3</Situacao><ListaMensagemRetorno><MensagemRetorno><Codigo>E101</Codigo>", resposta);
        }

        [Theory]
        [InlineData("h")]
        [InlineData("p")]
        public void ConsultaNfsePorRps(string ambiente)
        {
            EnviaLote("h");
            BeltaroConsultarNfseRpsEnvio envio = new BeltaroConsultarNfseRpsEnvio { Ambiente = ambiente, ConsultarNfseRpsEnvio = Amostras.Le<ConsultarNfseRpsEnvio>("ConsultarNfseRpsEnvio") };
            string resposta = "";
            plugin.BeltaroConsultarNfseRps(envio, url, null, ref resposta);
            // The sample query is expected to find note 2 for RPS 2 of series A.
            Assert.Contains("<ConsultarNfseRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><CompNfse><Nfse><InfNfse><Numero>2</Numero>", resposta);
            Assert.Contains("<IdentificacaoRps><Numero>2</Numero><Serie>A</Serie>", resposta);

            // Changing the series to B no longer matches any RPS, so the reply is E102.
            envio.ConsultarNfseRpsEnvio.IdentificacaoRps.Serie = "B";
            plugin.BeltaroConsultarNfseRps(envio, url, null, ref resposta);
            Assert.Contains("<ListaMensagemRetorno><MensagemRetorno><Codigo>E102</Codigo>", resposta);
        }

        [Fact]
        public void ConsultaNfsePorNumero()
        {
            EnviaLote("h");
            BeltaroConsultarNfseEnvio envio = new BeltaroConsultarNfseEnvio { Ambiente = "h", ConsultarNfseFaixaEnvio = Amostras.Le<ConsultarNfseFaixaEnvio>("ConsultarNfseFaixaEnvio") };
            // The padded, prefixed form is expected to reach note 2, as with retornaNumeroNfse.
            envio.ConsultarNfseFaixaEnvio.Faixa.NumeroNfseInicial = "202600000002";
            string resposta = "";
            plugin.BeltaroConsultarNfse(envio, url, null, ref resposta);
            Assert.Contains("<ListaNfse><CompNfse><Nfse><InfNfse><Numero>2</Numero>", resposta);

            // Note 3 was never issued, so the range reply carries E102.
            envio.ConsultarNfseFaixaEnvio.Faixa.NumeroNfseInicial = "3";
            plugin.BeltaroConsultarNfse(envio, url, null, ref resposta);
            Assert.Contains("<ConsultarNfseFaixaResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><ListaMensagemRetorno><MensagemRetorno><Codigo>E102</Codigo>", resposta);
        }

        [Theory]
        [InlineData("h", false)]
        [InlineData("p", true)]
        public void CancelaNfseUmaVez(string ambiente, bool assinado)
        {
            EnviaLote("h");
            BeltaroCancelarNfseEnvio envio = new BeltaroCancelarNfseEnvio { Ambiente = ambiente, CancelarNfseEnvio = Amostras.Le<CancelarNfseEnvio>("CancelarNfseEnvio") };
            string resposta = "";
            // A certificate is given only in the signed row.
            string registro = Registro(() => plugin.BeltaroCancelarNfse(envio, url, assinado ? Certificado() : null, ref resposta));

            // The standard reply adds CodigoMunicipio, cancellation code 1 and a DataHora without
            // a zone.
            Assert.Matches("<IdentificacaoNfse><Numero>1</Numero><CpfCnpj><Cnpj>11222333000181</Cnpj></CpfCnpj><InscricaoMunicipal>12345</InscricaoMunicipal><CodigoMunicipio>3550308</CodigoMunicipio></IdentificacaoNfse><CodigoCancelamento>1</CodigoCancelamento></InfPedidoCancelamento></Pedido><DataHora>[0-9-]{10}T[0-9:]{8}</DataHora>", resposta);
            // The log holds a signature over InfPedidoCancelamento exactly when a certificate was
            // given.
            Assert.Equal(assinado, registro.Contains("</InfPedidoCancelamento><Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">"));

            // A second cancellation of the same note is refused with E103.
            plugin.BeltaroCancelarNfse(envio, url, null, ref resposta);
            Assert.Contains("<ListaMensagemRetorno><MensagemRetorno><Codigo>E103</Codigo><Mensagem>NFS-e 1 já está cancelada.</Mensagem><Correcao>", resposta);
        }

        [Fact]
        public void LoteConvertidoSegueAsRegrasDoProvedor()
        {
            // The log holds the converted provider request, so these checks apply to what is
            // actually sent.
            string registro = Registro(() => EnviaLote("h"));
            int inicio = registro.IndexOf("<EnviarLoteRpsEnvio");
            int fim = registro.IndexOf("</EnviarLoteRpsEnvio>") + "</EnviarLoteRpsEnvio>".Length;
            // Matches InfRps by local name so that the provider namespace does not matter.
            XElement[] rps = XDocument.Parse(registro.Substring(inicio, fim - inicio)).Descendants().Where(e => e.Name.LocalName == "InfRps").ToArray();
            // Returns the first matching descendant's text, or null when absent. The expected
            // numbers trace as follows: RPS 1 base 1000 − 100 = 900 and net 1000 − 6.50 − 11 =
            // 982.50 with no ValorIssRetido; RPS 2 base 500 − 20 = 480 and net 500 − 25 − 20 =
            // 455.
            Func<XElement, string, string> valor = (infRps, nome) => (string)infRps.Descendants().FirstOrDefault(e => e.Name.LocalName == nome);

            // RPS 1: services 1000.00, deductions 100.00, PIS 6.50, INSS 11.00, ISS not withheld, liability 1.
            Assert.Equal(new[] { "900.00", "0.05", "982.50", null, "1" }, new[] { "BaseCalculo", "Aliquota", "ValorLiquidoNfse", "ValorIssRetido", "NaturezaOperacao" }.Select(n => valor(rps[0], n)));
            // RPS 2: services 500.00, ISS 25.00 withheld, unconditional discount 20.00, liability 3.
            Assert.Equal(new[] { "480.00", "0.05", "455.00", "25.00", "3" }, new[] { "BaseCalculo", "Aliquota", "ValorLiquidoNfse", "ValorIssRetido", "NaturezaOperacao" }.Select(n => valor(rps[1], n)));
        }
    }
}
