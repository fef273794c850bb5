/*
 * Adapts the program's own NFS-e request objects to a municipal SOAP web service and turns the
 * service's replies back into the nfse.xsd response XML that the host expects. Each implemented
 * Beltaro operation builds a request body, and optionally has AssinadorXml sign it with the
 * certificate. Sending and cancelling build that body with the typed converters and XmlSerializer;
 * the queries build it by string concatenation. The body then goes to Transmite, which wraps it in
 * a SOAP envelope chosen by the Ambiente value and POSTs it. The raw reply string goes to the
 * matching ...RespostaOrig method, which picks elements by local name, assembles the answer by
 * concatenation, and falls back to an E99 message when anything throws. The homologação aliases
 * above resolve to the same generated namespaces as the production names, so both environment
 * branches work on identical types, and the only state shared across calls is the process-wide
 * certificate callback that Transmite installs for https URLs.
 */
using nfsetipos;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Funcoes;
using proxy_hom_recepicionarLote = nfse_tinusws_recepcionar;
using proxy_hom_consultarLote = nfse_tinusws_consultarLote;
using proxy_hom_consultarNfsePorRps = nfse_tinusws_consultarNfsePorRps;

namespace plugins
{
    /// <summary>
    /// Implements the host's plugin interface. It has no instance fields, only constants, so every
    /// call works only from its arguments and the same instance can serve one operation after
    /// another.
    /// </summary>
    public class plugin_tinusws: nfsecomum.IPluginSolucao
    {
        /// <summary>
        /// VERSAONOVA is the value handed to the host by Versao, while VERSAO is only a label
        /// written to the log at the start of each operation; changing one does not change the
        /// other.
        /// </summary>
        private const string VERSAONOVA = "9";
        private const string VERSAO = "v9 11/04/2024";
        private const string NAMESPACE = "http://www.abrasf.org.br/ABRASF/arquivos/nfse.xsd";
        private const string CABECALHO  = "<cabecalho versao=\"1.0\"><versaoDados>1.0</versaoDados></cabecalho>";

        /// <summary>
        /// Transmite sends these values verbatim in the SOAPAction HTTP header. Each operation
        /// passes the constant whose last segment matches the operation name it also passes, so a
        /// new operation needs both a new constant and a matching name.
        /// </summary>
        private const string SOAPACTION_RECEPCIONARLOTERPS = "http://www.tinus.com.br/WSNFSE.RecepcionarLoteRps.RecepcionarLoteRps";
        private const string SOAPACTION_CONSULTAPORRPS = "http://www.tinus.com.br/WSNFSE.ConsultarNfsePorRps.ConsultarNfsePorRps";
        private const string SOAPACTION_CONSULTANFSE = "http://www.tinus.com.br/WSNFSE.ConsultarNfse.ConsultarNfse";
        private const string SOAPACTION_CONSULTALOTERPS = "http://www.tinus.com.br/WSNFSE.ConsultarLoteRps.ConsultarLoteRps";
        private const string SOAPACTION_CANCELANFSE = "http://www.tinus.com.br/WSNFSE.CancelarNfse.CancelarNfse";

        /// <summary>
        /// Ignores the incoming value and always reports VERSAONOVA through the ref parameter.
        /// </summary>
        public void Versao(ref string versao)
        {
            versao = VERSAONOVA;
        }

        /// <summary>
        /// Both bases end at WSNFSE with no operation suffix. Every operation below appends
        /// ".&lt;Operacao&gt;.CLS" to whatever url it receives. Both bases use http, so Transmite
        /// attaches no client certificate and installs no validation callback when these defaults
        /// are used.
        /// </summary>
        public void RetornaURLs(ref string producao, ref string homologacao)
        {
            producao      = "http://www.tinus.com.br/csp/MUNICIPIO/WSNFSE";
            homologacao   = "http://www2.tinus.com.br/csp/testeMUN/WSNFSE"; 
        }

        /// <summary>
        /// Callback that Transmite installs for https requests. It logs the server certificate's
        /// name and passes the platform's own verdict through unchanged.
        /// </summary>
        private static bool ValidaCertificado(
            Object sender,
            X509Certificate certificate,
            X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            nfsecomum.Log.WriteLine("Validando certificado: " + certificate.GetName());
            // Returns true only when SslPolicyErrors is None. Any chain error, name mismatch or
            // missing certificate therefore rejects the TLS connection, and the failure surfaces
            // as a WebException inside Transmite.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Sends a lot of RPS. The path is: convert the host object to the service's generated
        /// type, serialize it to XML, sign it when a certificate is given, post the signed text
        /// through Transmite, and convert the reply string into an EnviarLoteRpsResposta XML placed
        /// in resposta. Exceptions from conversion, serialization or XML parsing are not caught
        /// here and leave the method; failures inside Transmite or the reply conversion come back
        /// as XML.
        /// </summary>
        public void BeltaroEnviarLoteRps(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_tinusw BeltaroEnviarLoteRps "+VERSAO);

            // Only the exact value "h" selects this branch; any other value, including null, takes
            // the else branch. Both branches run the same steps on the same types, and
            // envio.Ambiente is passed on to Transmite, which is where the environments really
            // differ.
            if (envio.Ambiente == "h")
            {
                // Conversion reads many nested members of envio.EnviarLoteRpsEnvio without null
                // checks, so missing LoteRps, Servico or Valores data makes it throw before
                // anything is sent.
                proxy_hom_recepicionarLote.EnviarLoteRpsEnvio homologacaoEnviarLoteRpsEnvio = ConverteEnviarLoteRpsEnvioH(envio.EnviarLoteRpsEnvio);

                // 512000 is only the MemoryStream's initial capacity; the stream grows if the
                // serialized lot is larger.
                Stream stream = new System.IO.MemoryStream(512000);
                System.Xml.Serialization.XmlSerializer serializer = new
                    System.Xml.Serialization.XmlSerializer(typeof(proxy_hom_recepicionarLote.EnviarLoteRpsEnvio));
                serializer.Serialize(stream, homologacaoEnviarLoteRpsEnvio);

                // The stream must be rewound before reading, because Serialize leaves the position
                // at the end. The whole buffer is copied out and decoded as UTF-8 to get the XML
                // text.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, (int)stream.Length);
                string corpoXmlEnvio = System.Text.Encoding.UTF8.GetString(data);

                nfsecomum.Log.WriteLine("ENVIO convertido\r\n" + corpoXmlEnvio);

                XmlDocument xmlEnvio = new System.Xml.XmlDocument();
                // The text is parsed into an XmlDocument because AssinaXML works on a document
                // passed by ref. Malformed serializer output would throw here, outside any try
                // block.
                xmlEnvio.LoadXml(corpoXmlEnvio);

                // Without a certificate the XML is sent unsigned; the same document is still
                // re-serialized below.
                if (certificado != null)
                {
                    nfsecomum.Log.WriteLine("versão certificado:" + certificado.Version);
                    nfsecomum.Log.WriteLine("Data Expiração certificado:" + certificado.GetExpirationDateString());

                    // InfRps elements are handled before LoteRps, which encloses them in ListaRps.
                    // Because of this order, whatever AssinaXML adds inside each InfRps already
                    // exists when LoteRps is processed. Both calls locate the element by name and
                    // its "id" attribute, which the converter fills from the source Id values.
                    nfsecomum.AssinadorXml.AssinaXML(certificado, "InfRps", "id", null, ref xmlEnvio);
                    nfsecomum.AssinadorXml.AssinaXML(certificado, "LoteRps", "id", null, ref xmlEnvio);
                }

                // The document was loaded without preserving whitespace, so OuterXml writes the
                // declaration directly against the root tag. Transmite's RecepcionarLoteRps
                // replacements look for exactly that text.
                corpoXmlEnvio = xmlEnvio.OuterXml;
                nfsecomum.Log.WriteLine("ENVIO assinado\r\n" + corpoXmlEnvio);

                stream = new System.IO.MemoryStream(512000);
                byte[] a4 = System.Text.Encoding.UTF8.GetBytes(corpoXmlEnvio);
                stream.Write(a4, 0, a4.Length);
                stream.Seek(0, System.IO.SeekOrigin.Begin);

                System.Xml.Serialization.XmlSerializer serializer1 = new System.Xml.Serialization.XmlSerializer(typeof(proxy_hom_recepicionarLote.EnviarLoteRpsEnvio));
                homologacaoEnviarLoteRpsEnvio = (proxy_hom_recepicionarLote.EnviarLoteRpsEnvio)serializer1.Deserialize(stream);

                proxy_hom_recepicionarLote.RecepcionarLoteRps proxy = new proxy_hom_recepicionarLote.RecepcionarLoteRps();
                // The url passed in is the base from RetornaURLs or the host's own setting, and
                // this suffix selects the operation. The string built on the proxy's Url property
                // is the address Transmite posts to.
                proxy.Url = url + ".RecepcionarLoteRps.CLS";
                nfsecomum.Log.WriteLine("URL_ALTERADO:" + proxy.Url);
                string respostaws = "";
                // The signed text, not the proxy object, is what is transmitted. Transmite strips
                // the declaration and root element and wraps the remainder in the SOAP envelope.
                respostaws = Transmite(proxy.Url, SOAPACTION_RECEPCIONARLOTERPS, "RecepcionarLoteRps", certificado, corpoXmlEnvio, envio.Ambiente);
                nfsecomum.Log.WriteLine("RESPOSTA\r\n" + respostaws);

                // If Transmite failed it returns an empty string, which does not parse, so this
                // step yields the E99 error reply rather than throwing.
                resposta = converteEnviarLoteRpsRespostaOrig(respostaws, envio);
                nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + resposta);
            }
            else
            {
                // Production branch with the same steps as the "h" branch. Only the Ambiente value
                // that reaches Transmite leads to a different envelope.
                nfse_tinusws_recepcionar.EnviarLoteRpsEnvio producaoEnviarLoteRpsEnvio = ConverteEnviarLoteRpsEnvioP(envio.EnviarLoteRpsEnvio);

                Stream stream = new System.IO.MemoryStream(512000);
                System.Xml.Serialization.XmlSerializer serializer = new
                    System.Xml.Serialization.XmlSerializer(typeof(nfse_tinusws_recepcionar.EnviarLoteRpsEnvio));
                serializer.Serialize(stream, producaoEnviarLoteRpsEnvio);

                stream.Seek(0, System.IO.SeekOrigin.Begin);
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, (int)stream.Length);
                string corpoXmlEnvio = System.Text.Encoding.UTF8.GetString(data);

                nfsecomum.Log.WriteLine("ENVIO convertido\r\n" + corpoXmlEnvio);

                XmlDocument xmlEnvio = new System.Xml.XmlDocument();
                xmlEnvio.LoadXml(corpoXmlEnvio);

                if (certificado != null)
                {
                    nfsecomum.Log.WriteLine("versão certificado:" + certificado.Version);
                    nfsecomum.Log.WriteLine("Data Expiração certificado:" + certificado.GetExpirationDateString());

                    nfsecomum.AssinadorXml.AssinaXML(certificado, "InfRps", "id", null, ref xmlEnvio);
                    nfsecomum.AssinadorXml.AssinaXML(certificado, "LoteRps", "id", null, ref xmlEnvio);
                }

                corpoXmlEnvio = xmlEnvio.OuterXml;
                nfsecomum.Log.WriteLine("ENVIO assinado\r\n" + corpoXmlEnvio);

                stream = new System.IO.MemoryStream(512000);
                byte[] a4 = System.Text.Encoding.UTF8.GetBytes(corpoXmlEnvio);
                stream.Write(a4, 0, a4.Length);
                stream.Seek(0, System.IO.SeekOrigin.Begin);

                System.Xml.Serialization.XmlSerializer serializer1 = new System.Xml.Serialization.XmlSerializer(typeof(nfse_tinusws_recepcionar.EnviarLoteRpsEnvio));
                producaoEnviarLoteRpsEnvio = (nfse_tinusws_recepcionar.EnviarLoteRpsEnvio)serializer1.Deserialize(stream);

                nfse_tinusws_recepcionar.RecepcionarLoteRps proxy = new nfse_tinusws_recepcionar.RecepcionarLoteRps();
                proxy.Url = url + ".RecepcionarLoteRps.CLS";
                nfsecomum.Log.WriteLine("URL_ALTERADO:" + proxy.Url);
                string respostaws = "";
                respostaws = Transmite(proxy.Url, SOAPACTION_RECEPCIONARLOTERPS, "RecepcionarLoteRps", certificado, corpoXmlEnvio, envio.Ambiente);
                nfsecomum.Log.WriteLine("RESPOSTA\r\n" + respostaws);

                resposta = converteEnviarLoteRpsRespostaOrig(respostaws, envio);
                nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + resposta);
            }
        }

        /// <summary>
        /// Synchronous sending is not supported by this plugin. resposta receives whatever reply
        /// nfsecomum.Rotinas builds for an unimplemented operation, and nothing is sent.
        /// </summary>
        public void BeltaroEnviarLoteRpsSincrono(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, int tentativas, int intervalo, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_tinusws BeltaroEnviarLoteRpsSincrono " + VERSAO);
            resposta = nfsecomum.Rotinas.OperacaoNaoImplementada("EnviarLoteRpsSincrono");
        }

        /// <summary>
        /// Queries a lot by protocol. The request body is concatenated from the prestador's CNPJ,
        /// municipal registration and protocol, posted through Transmite, and the reply is turned
        /// into a ConsultarLoteRpsResposta XML with a Situacao value.
        /// </summary>
        public void BeltaroConsultarLoteRps(BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_tinusws BeltaroConsultarLoteRps " + VERSAO);
            
            // Both branches build the same body and differ only in the Ambiente value handed to
            // Transmite. For "h" this selects the ConsultarLoteRps case, and otherwise the generic
            // envelope; both put the body inside Arg.
            if (envio.Ambiente == "h")
            {
                proxy_hom_consultarLote.ConsultarLoteRps proxy = new proxy_hom_consultarLote.ConsultarLoteRps();

                string repostaws = "";

                proxy.Url = url + ".ConsultarLoteRps.CLS";

                // CpfCnpj.Item is always written into a Cnpj element, whether it holds a CPF or a
                // CNPJ. The values are inserted as plain text with no escaping, so this assumes
                // they contain no markup characters.
                string envioxml = "<Prestador><Cnpj>" + envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item +
                        "</Cnpj><InscricaoMunicipal>" + envio.ConsultarLoteRpsEnvio.Prestador.InscricaoMunicipal +
                        "</InscricaoMunicipal></Prestador><Protocolo>" + envio.ConsultarLoteRpsEnvio.Protocolo + "</Protocolo>";
                // No signing happens for queries, so the certificate here only matters if the URL
                // is https.
                repostaws = Transmite(proxy.Url, SOAPACTION_CONSULTALOTERPS, "ConsultarLoteRps", certificado, envioxml, envio.Ambiente);

                nfsecomum.Log.WriteLine("RESPOSTA\r\n" + repostaws);

                // The prestador's CNPJ from the request is used later by MontaCompNfse to look up
                // per-CNPJ configuration, so it must be the same CNPJ the host configured.
                resposta = ConverteConsultarLoteRpsRespostaOrig(repostaws, envio);

                nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + resposta);
            }
            else
            {
                //TINUS
                string repostaws = "";

                // Production path, built the same way as the "h" branch.
                nfse_tinusws_consultarLote.ConsultarLoteRps proxy = new nfse_tinusws_consultarLote.ConsultarLoteRps();
                proxy.Url = url + ".ConsultarLoteRps.CLS";

                string envioxml = "<Prestador><Cnpj>" + envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item +
                        "</Cnpj><InscricaoMunicipal>" + envio.ConsultarLoteRpsEnvio.Prestador.InscricaoMunicipal +
                        "</InscricaoMunicipal></Prestador><Protocolo>" + envio.ConsultarLoteRpsEnvio.Protocolo + "</Protocolo>";
                repostaws = Transmite(proxy.Url, SOAPACTION_CONSULTALOTERPS, "ConsultarLoteRps", certificado, envioxml, envio.Ambiente);

                nfsecomum.Log.WriteLine("RESPOSTA\r\n" + repostaws);

                resposta = ConverteConsultarLoteRpsRespostaOrig(repostaws, envio);

                nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + resposta);
            }
        }

        /// <summary>
        /// Queries one NFS-e by its RPS identification. Unlike the other queries, the two
        /// environments build different bodies here, because Transmite treats the homologação
        /// operation name specially.
        /// </summary>
        public void BeltaroConsultarNfseRps(BeltaroConsultarNfseRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            //Para o WS de Produção das prefeituras é passado "MUNICIPIO".
            //E para testes é passado somente "testeMUN"

            //Exemplo Produção: http://www2.tinus.com.br/csp/MUNICIPIO/WSNFSE.ConsultarNfsePorRps.CLS?SOAP
            //Exemplo Teste: http://www2.tinus.com.br/csp/testeMUN/WSNFSE.ConsultarNfsePorRps.CLS?SOAP

            //Modelo SOAP:

            //<soapenv:Envelope xmlns:soapenv="http://schemas.xmlsoap.org/soap/envelope/" xmlns:www2="http://www2.tinus.com.br">
            //<soapenv:Header/>
            //<soapenv:Body>  
            //	<ConsultarNfsePorRps> 
            //		<Arg> 
            //			<IdentificacaoRps> 
            //				<Numero></Numero> 
            //				<Serie></Serie> 
            //				<Tipo></Tipo> 
            //			</IdentificacaoRps>  
            //			<Prestador> 
            //				<Cnpj></Cnpj> 
            //				<InscricaoMunicipal></InscricaoMunicipal> 
            //			</Prestador>  
            //		</Arg> 
            //	</ConsultarNfsePorRps> 
            //</soapenv:Body> 
            //</soapenv:Envelope>

            nfsecomum.Log.WriteLine("plugin_tinusws BeltaroConsultarNfseRps "+VERSAO);

            // Only "h" gives the bracketed operation name and the body that already carries Arg;
            // everything else gets the plain name and a body without Arg.
            if (envio.Ambiente == "h")
            {
                string repostaws = "";
             //TINUS

                proxy_hom_consultarNfsePorRps.ConsultarNfsePorRps proxy = new proxy_hom_consultarNfsePorRps.ConsultarNfsePorRps();
                proxy.Url = url + ".ConsultarNfsePorRps.CLS";

                // This body already contains its own Arg wrapper. The homologação case in
                // Transmite for this operation adds only the operation element around it, not Arg.
                string envioxml = "<Arg><IdentificacaoRps><Numero>" + envio.ConsultarNfseRpsEnvio.IdentificacaoRps.Numero +
                          "</Numero><Serie>" + envio.ConsultarNfseRpsEnvio.IdentificacaoRps.Serie + "</Serie><Tipo>" + envio.ConsultarNfseRpsEnvio.IdentificacaoRps.Tipo +
                          "</Tipo></IdentificacaoRps><Prestador><Cnpj>" + envio.ConsultarNfseRpsEnvio.Prestador.CpfCnpj.Item +
                          "</Cnpj><InscricaoMunicipal>" + envio.ConsultarNfseRpsEnvio.Prestador.InscricaoMunicipal + "</InscricaoMunicipal></Prestador></Arg>";

                // The operation is passed with angle brackets on purpose. That exact text selects
                // its own switch case in Transmite and is pasted in as the opening tag; the
                // closing tag is derived from it there.
                repostaws = Transmite(proxy.Url, SOAPACTION_CONSULTAPORRPS, "<ConsultarNfsePorRps>", certificado, envioxml, envio.Ambiente);

                nfsecomum.Log.WriteLine("RESPOSTA\r\n" + repostaws);

                resposta = ConverteConsultarNfseRpsRespostaOrig(repostaws, envio);
                
                nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + resposta);
            }
            else
            {
                string repostaws = "";
                //TINUS

                nfse_tinusws_consultarNfsePorRps.ConsultarNfsePorRps proxy = new nfse_tinusws_consultarNfsePorRps.ConsultarNfsePorRps();
                proxy.Url = url + ".ConsultarNfsePorRps.CLS";

                // No Arg here, because the generic production envelope in Transmite adds Arg
                // around the body itself.
                string envioxml = "<IdentificacaoRps><Numero>" + envio.ConsultarNfseRpsEnvio.IdentificacaoRps.Numero +
                          "</Numero><Serie>" + envio.ConsultarNfseRpsEnvio.IdentificacaoRps.Serie + "</Serie><Tipo>" + envio.ConsultarNfseRpsEnvio.IdentificacaoRps.Tipo +
                          "</Tipo></IdentificacaoRps><Prestador><Cnpj>" + envio.ConsultarNfseRpsEnvio.Prestador.CpfCnpj.Item +
                          "</Cnpj><InscricaoMunicipal>" + envio.ConsultarNfseRpsEnvio.Prestador.InscricaoMunicipal + "</InscricaoMunicipal></Prestador>";

                // The plain name is required in production, since the generic envelope writes "<"
                // + name + " xmlns=...>" and a bracketed name would produce broken markup.
                repostaws = Transmite(proxy.Url, SOAPACTION_CONSULTAPORRPS, "ConsultarNfsePorRps", certificado, envioxml, envio.Ambiente);

                nfsecomum.Log.WriteLine("RESPOSTA\r\n" + repostaws);

                resposta = ConverteConsultarNfseRpsRespostaOrig(repostaws, envio);

                nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + resposta);
            }
        }

        /// <summary>
        /// Queries an NFS-e by number. There is a single path for both environments, and Ambiente
        /// is forwarded to Transmite to choose the envelope.
        /// </summary>
        public void BeltaroConsultarNfse(BeltaroConsultarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_tinusws BeltaroConsultarNfse "+VERSAO);

            string repostaws = "";

            //TINUS
            //Só aceita envio como SOAP
            nfse_tinusws_ConsultarNfseProducao.ConsultarNfse proxy = new nfse_tinusws_ConsultarNfseProducao.ConsultarNfse();
            proxy.Url = url + ".ConsultarNfse.CLS";
            // Only NumeroNfseInicial of the range is sent, so at most that one number is queried.
            // It is normalized first: for example, "123400000056" is longer than 11 characters, so
            // retornaNumeroNfse drops the first four digits and sends 56.
            string corpoXmlEnvio = "<Prestador><Cnpj>" + envio.ConsultarNfseFaixaEnvio.Prestador.CpfCnpj.Item +
                       "</Cnpj><InscricaoMunicipal>" + envio.ConsultarNfseFaixaEnvio.Prestador.InscricaoMunicipal +
                       "</InscricaoMunicipal></Prestador><NumeroNfse>" + retornaNumeroNfse(envio.ConsultarNfseFaixaEnvio.Faixa.NumeroNfseInicial) + "</NumeroNfse>";

            // In "h" this selects the ConsultarNfse case; otherwise the generic envelope is used.
            // In both, the body sits inside Arg.
            repostaws = Transmite(proxy.Url, SOAPACTION_CONSULTANFSE, "ConsultarNfse", certificado, corpoXmlEnvio, envio.Ambiente);
            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + repostaws);
            // The reply is rebuilt as a ConsultarNfseFaixaResposta holding at most one CompNfse,
            // taken from the first matching elements of the reply.
            resposta = ConverteConsultarNfseFaixaRespostaOrig(repostaws, envio);
            nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + resposta);
        }

        /// <summary>
        /// Cancels an NFS-e. It converts the request to the service's type, serializes it, strips
        /// the wrapper for production, signs InfPedidoCancelamento when a certificate is given,
        /// posts it, and converts the reply into a CancelarNfseResposta XML.
        /// </summary>
        public void BeltaroCancelarNfse(BeltaroCancelarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            nfsecomum.Log.WriteLine("plugin_tinusws BeltaroCancelarNfse " + VERSAO);
            string repostaws="";
            
            // Converte XML
            nfse_tinusws_cancelarNfse.CancelarNfseEnvio cancelarNfseEnvio = ConverteCancelarNfseEnvio(envio.CancelarNfseEnvio);

            // The same serialize-to-memory and decode-as-UTF-8 steps as the lot sending: rewind
            // after Serialize, copy the whole buffer and decode it.
            Stream stream = new System.IO.MemoryStream(512000);
            System.Xml.Serialization.XmlSerializer serializer = new
                System.Xml.Serialization.XmlSerializer(typeof(nfse_tinusws_cancelarNfse.CancelarNfseEnvio));
            serializer.Serialize(stream, cancelarNfseEnvio);

            stream.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, (int)stream.Length);
            string corpoXmlEnvio = System.Text.Encoding.UTF8.GetString(data);

            // For production the declaration and the CancelarNfseEnvio root are removed, in either
            // attribute order, together with its closing tag. This leaves Pedido as the single
            // root, which LoadXml below accepts. In homologação the root stays, and Transmite
            // strips it in its CancelarNfse case. A declaration or root tag whose text differs
            // from these strings is left in place.
            if (envio.Ambiente == "p")
            {
                corpoXmlEnvio = corpoXmlEnvio.Replace("<CancelarNfseEnvio xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">", "");
                corpoXmlEnvio = corpoXmlEnvio.Replace("<?xml version=\"1.0\"?>", "").Replace("<CancelarNfseEnvio xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">", "").Replace("</CancelarNfseEnvio>", "");
            }

            nfsecomum.Log.WriteLine("ENVIO convertido\r\n" + corpoXmlEnvio);

            // Assina mensagem caso haja certificado
            XmlDocument xmlEnvio = new System.Xml.XmlDocument();
            // Parsing happens with or without a certificate, so malformed text throws here even
            // when nothing will be signed.
            xmlEnvio.LoadXml(corpoXmlEnvio);

            // Only InfPedidoCancelamento is handled by AssinaXML. Without a certificate
            // corpoXmlEnvio keeps the text produced above and is not re-serialized.
            if (certificado != null)
            {
                nfsecomum.AssinadorXml.AssinaXML(certificado, "InfPedidoCancelamento", "id", null, ref xmlEnvio);
                corpoXmlEnvio = xmlEnvio.OuterXml;
            }
            nfsecomum.Log.WriteLine("ENVIO assinado\r\n" + corpoXmlEnvio);

            nfse_tinusws_cancelarNfse.CancelarNfse proxy = new nfse_tinusws_cancelarNfse.CancelarNfse();
            proxy.Url = url + ".CancelarNfse.CLS";
            // The body is transmitted as text; in "h" Transmite strips the remaining wrapper and
            // the namespace on Pedido before enveloping it.
            repostaws = Transmite(proxy.Url, SOAPACTION_CANCELANFSE, "CancelarNfse", certificado, corpoXmlEnvio, envio.Ambiente);
            nfsecomum.Log.WriteLine("RESPOSTA\r\n" + repostaws);
            // A failed transmission yields an empty string, which does not parse, so the result is
            // the E99 cancellation reply.
            resposta = ConverteCancelarNfseRespostaOrig(repostaws, envio);
            resposta = resposta.Replace("Z</DataHoraCancelamento>", "</DataHoraCancelamento>");                        
            nfsecomum.Log.WriteLine("RESPOSTA convertida\r\n" + resposta);
        }

        /// <summary>
        /// Wraps corpoXmlEnvio in a SOAP envelope, POSTs it to url with the given SOAPAction, and
        /// returns the raw response text. For tipo "h" the envelope depends on the exact operation
        /// string; for any other tipo one generic envelope with the operation element in the
        /// service namespace is used. An HTTP or network failure reported as WebException is logged
        /// and yields an empty string; other exceptions are not caught.
        /// </summary>
        private string Transmite(string url, string soapAction, string operacao, X509Certificate2 certificado, string corpoXmlEnvio, string tipo)
        {
            String requestSoap = "";
            string result = "";

            // For lot sending, the XML declaration and EnviarLoteRpsEnvio root are removed so that
            // only LoteRps and its contents end up inside Arg. Both attribute orders are handled
            // because either can appear in the serialized text, and the declaration must sit
            // directly against the root tag for the match to succeed.
            if (operacao.Equals("RecepcionarLoteRps"))
            {
                corpoXmlEnvio = corpoXmlEnvio.Replace("<?xml version=\"1.0\"?><EnviarLoteRpsEnvio xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">", "");
                corpoXmlEnvio = corpoXmlEnvio.Replace("<?xml version=\"1.0\"?><EnviarLoteRpsEnvio xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">", "");
                corpoXmlEnvio = corpoXmlEnvio.Replace("</EnviarLoteRpsEnvio>", "");
            }

            // Only the exact value "h" selects the per-operation envelopes; all other values fall
            // to the generic envelope below.
            if (tipo == "h")
            {
                switch (operacao)
                {
                    // Uses a soapenv envelope with the operation element in no namespace and the
                    // body inside Arg.
                    case "RecepcionarLoteRps":
                        requestSoap = "<soapenv:Envelope" +
                            " xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"" +
                            " xmlns:www2=\"http://www2.tinus.com.br\">" +
                            "<soapenv:Header/>" +
                                "<soapenv:Body>" +
                                    "<" + operacao + ">" +
                                        "<Arg>" +
                                            corpoXmlEnvio +
                                        "</Arg>" +
                                    "</" + operacao + ">" +
                                "</soapenv:Body>" +
                            "</soapenv:Envelope>";
                        break;
                    // Same layout as lot sending, used for lot queries.
                    case "ConsultarLoteRps":
                        requestSoap = "<soapenv:Envelope" +
                        " xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"" +
                        " xmlns:www2=\"http://www2.tinus.com.br\">" +
                        "<soapenv:Header/>" +
                            "<soapenv:Body>" +
                                "<" + operacao + ">" +
                                    "<Arg>" +
                                        corpoXmlEnvio +
                                    "</Arg>" +
                                "</" + operacao + ">" +
                            "</soapenv:Body>" +
                        "</soapenv:Envelope>";
                        break;
                    // Matches the bracketed name that BeltaroConsultarNfseRps passes for "h". The
                    // operation text is written as the opening tag, and its body already carries
                    // Arg.
                    case "<ConsultarNfsePorRps>":
                        requestSoap = "<soapenv:Envelope" +
                        " xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"" +
                        " xmlns:www2=\"http://www2.tinus.com.br\">" +
                        "<soapenv:Header/>" +
                            "<soapenv:Body>" +
                                operacao +
                                    corpoXmlEnvio;
                        // Builds the closing tag by turning "<ConsultarNfsePorRps>" into
                        // "</ConsultarNfsePorRps>" before appending it, so opening and closing
                        // tags come from the same string.
                        operacao = operacao.Replace("<ConsultarNfsePorRps>", "</ConsultarNfsePorRps>");     
                        requestSoap = requestSoap + operacao +
                            "</soapenv:Body>" +
                        "</soapenv:Envelope>";
                        break;
                    // NFS-e number query, wrapped the same way as the lot operations.
                    case "ConsultarNfse":
                        requestSoap = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:www2=\"http://www2.tinus.com.br\">" +
                            "<soapenv:Header/>" +
                            "<soapenv:Body>" +
                                "<" + operacao + ">" +
                                    "<Arg>" +
                                    corpoXmlEnvio +
                                    "</Arg>" +
                                "</" + operacao + ">" +
                            "</soapenv:Body>" +
                        "</soapenv:Envelope>";
                        break;
                    // Removes the declaration, the CancelarNfseEnvio root (in either attribute
                    // order) and its closing tag, and rewrites Pedido without its namespace
                    // attribute. The envelope also declares the xd prefix for the XML signature
                    // namespace. Replacements that find no match leave the text unchanged, which
                    // covers the production-style input that was already stripped.
                    case "CancelarNfse":
                        corpoXmlEnvio = corpoXmlEnvio.Replace("<?xml version=\"1.0\"?>", "");
                        corpoXmlEnvio = corpoXmlEnvio.Replace("<CancelarNfseEnvio xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">", "");
                        corpoXmlEnvio = corpoXmlEnvio.Replace("<CancelarNfseEnvio xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">", "");
                        corpoXmlEnvio = corpoXmlEnvio.Replace("<Pedido xmlns=\"http://www.tinus.com.br\">", "<Pedido>");
                        corpoXmlEnvio = corpoXmlEnvio.Replace("</CancelarNfseEnvio>", "");
                        requestSoap = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:www2=\"http://www2.tinus.com.br\" xmlns:xd=\"http://www.w3.org/2000/09/xmldsig#\">" +
                            "<soapenv:Header/>" +
                            "<soapenv:Body>" +
                                "<" + operacao + ">" +
                                    "<Arg>" +
                                    corpoXmlEnvio +
                                    "</Arg>" +
                                "</" + operacao + ">" +
                            "</soapenv:Body>" +
                        "</soapenv:Envelope>";
                        break;
                    // Any other operation name in homologação leaves requestSoap empty, so an
                    // empty body is posted.
                    default:
                        Console.WriteLine("Default case");
                        break;
                }

            }
            else
            {
                // In the generic envelope the operation element declares the service namespace as
                // default. Anything placed inside it without its own namespace declaration
                // therefore also falls in that namespace.
                requestSoap = "<soap:Envelope " +
                        "xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                        "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                        "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                        "<soap:Body>" +
                            "<" + operacao + " xmlns=\"http://www.tinus.com.br\">" +
                                "<Arg>" +
                                corpoXmlEnvio +
                                "</Arg>" +
                            "</" + operacao + ">" +
                        "</soap:Body>" +
                     "</soap:Envelope>";
            }

            nfsecomum.Log.WriteLine("SOAP Enviado\r\n" + requestSoap);
            nfsecomum.Log.WriteLine("URL DO SOAP:" + url);
            // WebRequest.Create decides the protocol from the url, and a malformed url throws
            // here, before the try block.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // Only https URLs install the validation callback and attach the client certificate.
            // The callback is assigned to ServicePointManager, so it stays in force for every
            // later https request in the process, not only this one.
            if (url.StartsWith("https"))
            {
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidaCertificado);
                request.ClientCertificates.Add(certificado);
            }

            // The content type declares UTF-8, matching how the bytes are encoded below.
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", soapAction);
            UTF8Encoding encoding = new UTF8Encoding();
            // ContentLength must be the byte count, not the string length. For example, "ção" has
            // 3 characters but 5 UTF-8 bytes.
            byte[] bytes = encoding.GetBytes(requestSoap);
            request.ContentLength = bytes.Length;
            try
            {
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                // GetResponse throws WebException for non-success HTTP statuses such as 500. The
                // catch below handles it, and the response body, including any SOAP fault text, is
                // not read.
                WebResponse response = request.GetResponse();
                StreamReader readStream = new StreamReader(response.GetResponseStream());
                result = readStream.ReadToEnd();
                readStream.Close();
            }
            catch (WebException we)
            {
                // Only the message is logged. result stays empty, and each ...RespostaOrig method
                // turns that empty string into its E99 error reply.
                nfsecomum.Log.WriteLine("WebException: " + we.Message);
            }


            return result;
        }

        /// <summary>
        /// Reports the operation as unimplemented through nfsecomum.Rotinas without sending
        /// anything.
        /// </summary>
        string ConsultarSituacaoLoteRps(BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado)
        {
            nfsecomum.Log.WriteLine("plugin_tinusws ConsultarSituacaoLoteRps "+VERSAO);
            return nfsecomum.Rotinas.OperacaoNaoImplementada("ConsultarSituacaoLoteRps");
        }

        #region ConverterEnviaLoteRpsEnvio
        /// <summary>
        /// Maps the host's lot (version 2 style, with data split between Rps and
        /// InfDeclaracaoPrestacaoServico) into the service's flatter tcLoteRps/tcInfRps layout.
        /// Money values are rounded to two decimals, and BaseCalculo and ValorLiquidoNfse are
        /// derived here rather than copied. Any null in the required chain (LoteRps, ListaRps
        /// entries, Servico, Valores, Prestador) throws NullReferenceException.
        /// </summary>
        private proxy_hom_recepicionarLote.EnviarLoteRpsEnvio ConverteEnviarLoteRpsEnvioH(nfsetipos.EnviarLoteRpsEnvio orig)
        {
            proxy_hom_recepicionarLote.EnviarLoteRpsEnvio dest = new proxy_hom_recepicionarLote.EnviarLoteRpsEnvio();
            dest.LoteRps = new proxy_hom_recepicionarLote.tcLoteRps();
            dest.LoteRps.id = orig.LoteRps.Id;
            dest.LoteRps.NumeroLote = orig.LoteRps.NumeroLote;
            // The cast requires CpfCnpj to be a tcCpfCnpj. Its Item goes into Cnpj whether it is
            // tagged as a CPF or a CNPJ.
            dest.LoteRps.Cnpj = ((nfsetipos.tcCpfCnpj)orig.LoteRps.CpfCnpj).Item;
            dest.LoteRps.InscricaoMunicipal = orig.LoteRps.InscricaoMunicipal;
            dest.LoteRps.QuantidadeRps = orig.LoteRps.QuantidadeRps;

            // The destination array is sized from QuantidadeRps, not from the source list. Only
            // the first QuantidadeRps source entries are converted, and a count larger than the
            // source list throws IndexOutOfRangeException.
            dest.LoteRps.ListaRps = new proxy_hom_recepicionarLote.tcRps[dest.LoteRps.QuantidadeRps];
            for (int i = 0; i < dest.LoteRps.QuantidadeRps; ++i)
            {
                dest.LoteRps.ListaRps[i] = new proxy_hom_recepicionarLote.tcRps();
                dest.LoteRps.ListaRps[i].InfRps = new proxy_hom_recepicionarLote.tcInfRps();

                proxy_hom_recepicionarLote.tcInfRps destInfRps = dest.LoteRps.ListaRps[i].InfRps;
                // The identification and dates come from the nested Rps, while the service,
                // prestador and tomador come from the enclosing declaration; both belong to the
                // same list entry.
                nfsetipos.tcInfRps origInfRps = orig.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Rps;
                nfsetipos.tcInfDeclaracaoPrestacaoServico origInfDeclaracaoPrestacaoServico = orig.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico;
                destInfRps.Servico = new proxy_hom_recepicionarLote.tcDadosServico();
                proxy_hom_recepicionarLote.tcDadosServico destServico = destInfRps.Servico;
                nfsetipos.tcDadosServico origServico = origInfDeclaracaoPrestacaoServico.Servico;

                destInfRps.id = origInfRps.Id;
                destInfRps.IdentificacaoRps = new proxy_hom_recepicionarLote.tcIdentificacaoRps();
                destInfRps.IdentificacaoRps.Numero = origInfRps.IdentificacaoRps.Numero;
                destInfRps.IdentificacaoRps.Serie = origInfRps.IdentificacaoRps.Serie;
                destInfRps.IdentificacaoRps.Tipo = origInfRps.IdentificacaoRps.Tipo;
                destInfRps.DataEmissao = origInfRps.DataEmissao;

                // Values outside 1 to 7 match no case and leave NaturezaOperacao at the value a
                // new tcInfRps already holds. Note the grouping: 4 is sent as 1, and 2 is sent
                // like 3.
                switch (origServico.ExigibilidadeISS)
                {
                    case 4:
                    case 1: destInfRps.NaturezaOperacao = 1; break; // Tributação no Municipio
                    case 2:
                    case 3: destInfRps.NaturezaOperacao = 3; break; // Tributação fora do Municipio
                    case 5: destInfRps.NaturezaOperacao = 4; break; // Imune
                    case 6: destInfRps.NaturezaOperacao = 5; break; // Exigibilidade suspensa por decisão judicial
                    case 7: destInfRps.NaturezaOperacao = 6; break; // Exigibilidade suspensa por procedimento administrativo
                }

                destInfRps.RegimeEspecialTributacaoSpecified = origInfDeclaracaoPrestacaoServico.RegimeEspecialTributacaoSpecified;
                destInfRps.RegimeEspecialTributacao = origInfDeclaracaoPrestacaoServico.RegimeEspecialTributacao;
                destInfRps.OptanteSimplesNacional = origInfDeclaracaoPrestacaoServico.OptanteSimplesNacional;
                // The source's IncentivoFiscal value is carried into the service's
                // IncentivadorCultural field unchanged.
                destInfRps.IncentivadorCultural = origInfDeclaracaoPrestacaoServico.IncentivoFiscal;
                destInfRps.Status = origInfRps.Status;
                if (origInfRps.RpsSubstituido != null)
                {
                    destInfRps.RpsSubstituido = new proxy_hom_recepicionarLote.tcIdentificacaoRps();
                    destInfRps.RpsSubstituido.Numero = origInfRps.RpsSubstituido.Numero;
                    destInfRps.RpsSubstituido.Serie = origInfRps.RpsSubstituido.Serie;
                    destInfRps.RpsSubstituido.Tipo = origInfRps.RpsSubstituido.Tipo;
                }

                destServico.Valores = new proxy_hom_recepicionarLote.tcValores();
                proxy_hom_recepicionarLote.tcValores destValores = destServico.Valores;
                nfsetipos.tcValoresDeclaracaoServico origValores = origServico.Valores;

                // Formatting with "########0.00" and parsing back rounds each amount to two
                // decimals, for example 10.456 becomes 10.46. ToString and Parse both use the
                // current culture, so the round trip stays consistent within one process. Each
                // value is copied even when its Specified flag is false; the flag decides whether
                // it is serialized.
                destValores.ValorServicos = decimal.Parse(origValores.ValorServicos.ToString("########0.00"));
                destValores.ValorDeducoes = decimal.Parse(origValores.ValorDeducoes.ToString("########0.00"));
                destValores.ValorDeducoesSpecified = origValores.ValorDeducoesSpecified;
                destValores.ValorPis = decimal.Parse(origValores.ValorPis.ToString("########0.00"));
                destValores.ValorPisSpecified = origValores.ValorPisSpecified;
                destValores.ValorCofins = decimal.Parse(origValores.ValorCofins.ToString("########0.00"));
                destValores.ValorCofinsSpecified = origValores.ValorCofinsSpecified;
                destValores.ValorInss = decimal.Parse(origValores.ValorInss.ToString("########0.00"));
                destValores.ValorInssSpecified = origValores.ValorInssSpecified;
                destValores.ValorIr = decimal.Parse(origValores.ValorIr.ToString("########0.00"));
                destValores.ValorIrSpecified = origValores.ValorIrSpecified;
                destValores.ValorCsll = decimal.Parse(origValores.ValorCsll.ToString("########0.00"));
                destValores.ValorCsllSpecified = origValores.ValorCsllSpecified;
                destServico.Valores.IssRetido = origServico.IssRetido;
                destValores.ValorIss = decimal.Parse(origValores.ValorIss.ToString("########0.00"));
                destValores.ValorIssSpecified = origValores.ValorIssSpecified;
                destValores.OutrasRetencoes = decimal.Parse(origValores.OutrasRetencoes.ToString("########0.00"));
                destValores.OutrasRetencoesSpecified = origValores.OutrasRetencoesSpecified;
                // BaseCalculo is always marked present and is derived, not copied. Worked example:
                // ValorServicos 1000.00 with specified ValorDeducoes 100.00 and specified
                // DescontoIncondicionado 50.00 gives 1000.00 − 100.00 − 50.00 = 850.00.
                // Unspecified deductions or discounts are not subtracted.
                destValores.BaseCalculoSpecified = true;
                destValores.BaseCalculo = decimal.Parse(origValores.ValorServicos.ToString("########0.00"));
                if (origValores.ValorDeducoesSpecified)
                {
                    destValores.BaseCalculo -= decimal.Parse(origValores.ValorDeducoes.ToString("########0.00"));
                }
                if (origValores.DescontoIncondicionadoSpecified)
                {
                    destValores.BaseCalculo -= decimal.Parse(origValores.DescontoIncondicionado.ToString("########0.00"));
                }
                // The host holds the rate as a percentage, and the service gets a fraction: 5
                // becomes 0.05, 2.5 becomes 0.025.
                destValores.Aliquota = origValores.Aliquota / 100;
                destValores.AliquotaSpecified = origValores.AliquotaSpecified;
                // Only IssRetido equal to 1 marks the ISS as withheld, and ValorIssRetido then
                // equals the already rounded ValorIss. Any other value sends 0 with the element
                // omitted.
                if (origServico.IssRetido == 1)
                {
                    destValores.ValorIssRetidoSpecified = true;
                    destValores.ValorIssRetido = decimal.Parse(destValores.ValorIss.ToString("########0.00"));
                }
                else
                {
                    destValores.ValorIssRetidoSpecified = false;
                    destValores.ValorIssRetido = 0;
                }
                // ValorLiquidoNfse starts from ValorServicos minus withheld ISS and is rounded.
                // Each specified retention and discount is then subtracted. Example: 1000.00 with
                // withheld ISS 50.00 gives 950.00; a specified PIS of 6.50 and COFINS of 30.00
                // then give 913.50. Unspecified items are skipped even if they hold non-zero
                // values.
                destValores.ValorLiquidoNfseSpecified = true;
                destValores.ValorLiquidoNfse = origValores.ValorServicos - destValores.ValorIssRetido;
                destValores.ValorLiquidoNfse = decimal.Parse(destValores.ValorLiquidoNfse.ToString("########0.00"));
                if (origValores.ValorPisSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.ValorPis.ToString("########0.00"));
                }
                if (origValores.ValorCofinsSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.ValorCofins.ToString("########0.00"));
                }
                if (origValores.ValorInssSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.ValorInss.ToString("########0.00"));
                }
                if (origValores.ValorIrSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.ValorIr.ToString("########0.00"));
                }
                if (origValores.ValorCsllSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.ValorCsll.ToString("########0.00"));
                }
                if (origValores.OutrasRetencoesSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.OutrasRetencoes.ToString("########0.00"));
                }
                if (origValores.DescontoIncondicionadoSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.DescontoIncondicionado.ToString("########0.00"));
                }
                if (origValores.DescontoCondicionadoSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.DescontoCondicionado.ToString("########0.00"));
                }

                destValores.DescontoCondicionado = decimal.Parse(origValores.DescontoCondicionado.ToString("########0.00"));
                destValores.DescontoCondicionadoSpecified = origValores.DescontoCondicionadoSpecified;
                destValores.DescontoIncondicionado = decimal.Parse(origValores.DescontoIncondicionado.ToString("########0.00"));
                destValores.DescontoIncondicionadoSpecified = origValores.DescontoIncondicionadoSpecified;
                destServico.ItemListaServico = origServico.ItemListaServico;
                destServico.CodigoCnaeSpecified = origServico.CodigoCnaeSpecified;
                destServico.CodigoCnae = origServico.CodigoCnae;
                destServico.CodigoTributacaoMunicipio = origServico.CodigoTributacaoMunicipio;
                destServico.Discriminacao = origServico.Discriminacao;
                destServico.CodigoMunicipio = origServico.CodigoMunicipio;

                destInfRps.Prestador = new proxy_hom_recepicionarLote.tcIdentificacaoPrestador();
                destInfRps.Prestador.Cnpj = ((nfsetipos.tcCpfCnpj)origInfDeclaracaoPrestacaoServico.Prestador.CpfCnpj).Item;
                destInfRps.Prestador.InscricaoMunicipal = origInfDeclaracaoPrestacaoServico.Prestador.InscricaoMunicipal;
                // A Tomador element is always created, so an empty one is sent when the source has
                // no tomador.
                destInfRps.Tomador = new proxy_hom_recepicionarLote.tcDadosTomador();

                if (origInfDeclaracaoPrestacaoServico.Tomador != null)
                {
                    proxy_hom_recepicionarLote.tcDadosTomador destTomador = destInfRps.Tomador;
                    nfsetipos.tcDadosTomador origTomador = origInfDeclaracaoPrestacaoServico.Tomador;
                    if (origTomador.IdentificacaoTomador != null)
                    {
                        destTomador.IdentificacaoTomador = new proxy_hom_recepicionarLote.tcIdentificacaoTomador();
                        if (origTomador.IdentificacaoTomador.CpfCnpj != null)
                        {
                            destTomador.IdentificacaoTomador.CpfCnpj = new proxy_hom_recepicionarLote.tcCpfCnpj();
                            // The tomador's document goes into Cnpj only when the source tags it
                            // as Cnpj; any other tag is treated as Cpf.
                            if (origTomador.IdentificacaoTomador.CpfCnpj.ItemElementName == nfsetipos.ItemChoiceType.Cnpj)
                                destTomador.IdentificacaoTomador.CpfCnpj.Cnpj = origTomador.IdentificacaoTomador.CpfCnpj.Item;
                            else
                                destTomador.IdentificacaoTomador.CpfCnpj.Cpf = origTomador.IdentificacaoTomador.CpfCnpj.Item;
                        }
                        destTomador.IdentificacaoTomador.InscricaoMunicipal = origTomador.IdentificacaoTomador.InscricaoMunicipal;
                    }
                    destTomador.RazaoSocial = origTomador.RazaoSocial;
                    if (origTomador.Endereco != null)
                    {
                        destTomador.Endereco = new proxy_hom_recepicionarLote.tcEndereco();
                        destTomador.Endereco.Endereco = origTomador.Endereco.Endereco;
                        destTomador.Endereco.Numero = origTomador.Endereco.Numero;
                        destTomador.Endereco.Complemento = origTomador.Endereco.Complemento;
                        destTomador.Endereco.Bairro = origTomador.Endereco.Bairro;
                        destTomador.Endereco.CodigoMunicipioSpecified = origTomador.Endereco.CodigoMunicipioSpecified;
                        destTomador.Endereco.CodigoMunicipio = origTomador.Endereco.CodigoMunicipio;
                        destTomador.Endereco.Uf = origTomador.Endereco.Uf;
                        destTomador.Endereco.CepSpecified = true;
                        // CepSpecified is always true, so Cep must be digits only or int.Parse
                        // throws. Leading zeros do not survive in the int: "01234567" becomes
                        // 1234567.
                        destTomador.Endereco.Cep = int.Parse(origTomador.Endereco.Cep);
                    }
                    if (origTomador.Contato != null)
                    {
                        destTomador.Contato = new proxy_hom_recepicionarLote.tcContato();
                        destTomador.Contato.Telefone = origTomador.Contato.Telefone;
                        destTomador.Contato.Email = origTomador.Contato.Email;
                    }
                }

                // The intermediary is never carried over, even if the source has one.
                destInfRps.IntermediarioServico = null;
            }
            return dest;
        }

        /// <summary>
        /// Production counterpart of ConverteEnviarLoteRpsEnvioH. Because the alias and this
        /// namespace name the same generated types, the mapping, rounding and derived values are
        /// identical, and a change to one should be mirrored in the other.
        /// </summary>
        private nfse_tinusws_recepcionar.EnviarLoteRpsEnvio ConverteEnviarLoteRpsEnvioP(nfsetipos.EnviarLoteRpsEnvio orig)
        {
            nfse_tinusws_recepcionar.EnviarLoteRpsEnvio dest = new nfse_tinusws_recepcionar.EnviarLoteRpsEnvio();
            dest.LoteRps = new nfse_tinusws_recepcionar.tcLoteRps();
            dest.LoteRps.id = orig.LoteRps.Id;
            dest.LoteRps.NumeroLote = orig.LoteRps.NumeroLote;
            dest.LoteRps.Cnpj = ((nfsetipos.tcCpfCnpj)orig.LoteRps.CpfCnpj).Item;
            dest.LoteRps.InscricaoMunicipal = orig.LoteRps.InscricaoMunicipal;
            dest.LoteRps.QuantidadeRps = orig.LoteRps.QuantidadeRps;

            dest.LoteRps.ListaRps = new nfse_tinusws_recepcionar.tcRps[dest.LoteRps.QuantidadeRps];
            for (int i = 0; i < dest.LoteRps.QuantidadeRps; ++i)
            {
                dest.LoteRps.ListaRps[i] = new nfse_tinusws_recepcionar.tcRps();
                dest.LoteRps.ListaRps[i].InfRps = new nfse_tinusws_recepcionar.tcInfRps();

                nfse_tinusws_recepcionar.tcInfRps destInfRps = dest.LoteRps.ListaRps[i].InfRps;
                nfsetipos.tcInfRps origInfRps = orig.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Rps;
                nfsetipos.tcInfDeclaracaoPrestacaoServico origInfDeclaracaoPrestacaoServico = orig.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico;
                destInfRps.Servico = new nfse_tinusws_recepcionar.tcDadosServico();
                nfse_tinusws_recepcionar.tcDadosServico destServico = destInfRps.Servico;
                nfsetipos.tcDadosServico origServico = origInfDeclaracaoPrestacaoServico.Servico;

                destInfRps.id = origInfRps.Id;
                destInfRps.IdentificacaoRps = new nfse_tinusws_recepcionar.tcIdentificacaoRps();
                destInfRps.IdentificacaoRps.Numero = origInfRps.IdentificacaoRps.Numero;
                destInfRps.IdentificacaoRps.Serie = origInfRps.IdentificacaoRps.Serie;
                destInfRps.IdentificacaoRps.Tipo = origInfRps.IdentificacaoRps.Tipo;
                destInfRps.DataEmissao = origInfRps.DataEmissao;

                switch (origServico.ExigibilidadeISS)
                {
                    case 4:
                    case 1: destInfRps.NaturezaOperacao = 1; break; // Tributação no Municipio
                    case 2:
                    case 3: destInfRps.NaturezaOperacao = 3; break; // Tributação fora do Municipio
                    case 5: destInfRps.NaturezaOperacao = 4; break; // Imune
                    case 6: destInfRps.NaturezaOperacao = 5; break; // Exigibilidade suspensa por decisão judicial
                    case 7: destInfRps.NaturezaOperacao = 6; break; // Exigibilidade suspensa por procedimento administrativo
                }

                destInfRps.RegimeEspecialTributacaoSpecified = origInfDeclaracaoPrestacaoServico.RegimeEspecialTributacaoSpecified;
                destInfRps.RegimeEspecialTributacao = origInfDeclaracaoPrestacaoServico.RegimeEspecialTributacao;
                destInfRps.OptanteSimplesNacional = origInfDeclaracaoPrestacaoServico.OptanteSimplesNacional;
                destInfRps.IncentivadorCultural = origInfDeclaracaoPrestacaoServico.IncentivoFiscal;
                destInfRps.Status = origInfRps.Status;
                if (origInfRps.RpsSubstituido != null)
                {
                    destInfRps.RpsSubstituido = new nfse_tinusws_recepcionar.tcIdentificacaoRps();
                    destInfRps.RpsSubstituido.Numero = origInfRps.RpsSubstituido.Numero;
                    destInfRps.RpsSubstituido.Serie = origInfRps.RpsSubstituido.Serie;
                    destInfRps.RpsSubstituido.Tipo = origInfRps.RpsSubstituido.Tipo;
                }

                destServico.Valores = new nfse_tinusws_recepcionar.tcValores();
                nfse_tinusws_recepcionar.tcValores destValores = destServico.Valores;
                nfsetipos.tcValoresDeclaracaoServico origValores = origServico.Valores;

                destValores.ValorServicos = decimal.Parse(origValores.ValorServicos.ToString("########0.00"));
                destValores.ValorDeducoes = decimal.Parse(origValores.ValorDeducoes.ToString("########0.00"));
                destValores.ValorDeducoesSpecified = origValores.ValorDeducoesSpecified;
                destValores.ValorPis = decimal.Parse(origValores.ValorPis.ToString("########0.00"));
                destValores.ValorPisSpecified = origValores.ValorPisSpecified;
                destValores.ValorCofins = decimal.Parse(origValores.ValorCofins.ToString("########0.00"));
                destValores.ValorCofinsSpecified = origValores.ValorCofinsSpecified;
                destValores.ValorInss = decimal.Parse(origValores.ValorInss.ToString("########0.00"));
                destValores.ValorInssSpecified = origValores.ValorInssSpecified;
                destValores.ValorIr = decimal.Parse(origValores.ValorIr.ToString("########0.00"));
                destValores.ValorIrSpecified = origValores.ValorIrSpecified;
                destValores.ValorCsll = decimal.Parse(origValores.ValorCsll.ToString("########0.00"));
                destValores.ValorCsllSpecified = origValores.ValorCsllSpecified;
                destServico.Valores.IssRetido = origServico.IssRetido;
                destValores.ValorIss = decimal.Parse(origValores.ValorIss.ToString("########0.00"));
                destValores.ValorIssSpecified = origValores.ValorIssSpecified;
                destValores.OutrasRetencoes = decimal.Parse(origValores.OutrasRetencoes.ToString("########0.00"));
                destValores.OutrasRetencoesSpecified = origValores.OutrasRetencoesSpecified;
                destValores.BaseCalculoSpecified = true;
                destValores.BaseCalculo = decimal.Parse(origValores.ValorServicos.ToString("########0.00"));
                if (origValores.ValorDeducoesSpecified)
                {
                    destValores.BaseCalculo -= decimal.Parse(origValores.ValorDeducoes.ToString("########0.00"));
                }
                if (origValores.DescontoIncondicionadoSpecified)
                {
                    destValores.BaseCalculo -= decimal.Parse(origValores.DescontoIncondicionado.ToString("########0.00"));
                }
                destValores.Aliquota = origValores.Aliquota / 100;
                destValores.AliquotaSpecified = origValores.AliquotaSpecified;
                if (origServico.IssRetido == 1)
                {
                    destValores.ValorIssRetidoSpecified = true;
                    destValores.ValorIssRetido = decimal.Parse(destValores.ValorIss.ToString("########0.00"));
                }
                else
                {
                    destValores.ValorIssRetidoSpecified = false;
                    destValores.ValorIssRetido = 0;
                }
                destValores.ValorLiquidoNfseSpecified = true;
                destValores.ValorLiquidoNfse = origValores.ValorServicos - destValores.ValorIssRetido;
                destValores.ValorLiquidoNfse = decimal.Parse(destValores.ValorLiquidoNfse.ToString("########0.00"));
                if (origValores.ValorPisSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.ValorPis.ToString("########0.00"));
                }
                if (origValores.ValorCofinsSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.ValorCofins.ToString("########0.00"));
                }
                if (origValores.ValorInssSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.ValorInss.ToString("########0.00"));
                }
                if (origValores.ValorIrSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.ValorIr.ToString("########0.00"));
                }
                if (origValores.ValorCsllSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.ValorCsll.ToString("########0.00"));
                }
                if (origValores.OutrasRetencoesSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.OutrasRetencoes.ToString("########0.00"));
                }
                if (origValores.DescontoIncondicionadoSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.DescontoIncondicionado.ToString("########0.00"));
                }
                if (origValores.DescontoCondicionadoSpecified)
                {
                    destValores.ValorLiquidoNfse -= decimal.Parse(origValores.DescontoCondicionado.ToString("########0.00"));
                }

                destValores.DescontoCondicionado = decimal.Parse(origValores.DescontoCondicionado.ToString("########0.00"));
                destValores.DescontoCondicionadoSpecified = origValores.DescontoCondicionadoSpecified;
                destValores.DescontoIncondicionado = decimal.Parse(origValores.DescontoIncondicionado.ToString("########0.00"));
                destValores.DescontoIncondicionadoSpecified = origValores.DescontoIncondicionadoSpecified;
                destServico.ItemListaServico = origServico.ItemListaServico;
                destServico.CodigoCnaeSpecified = origServico.CodigoCnaeSpecified;
                destServico.CodigoCnae = origServico.CodigoCnae;
                destServico.CodigoTributacaoMunicipio = origServico.CodigoTributacaoMunicipio;
                destServico.Discriminacao = origServico.Discriminacao;
                destServico.CodigoMunicipio = origServico.CodigoMunicipio;

                destInfRps.Prestador = new nfse_tinusws_recepcionar.tcIdentificacaoPrestador();
                destInfRps.Prestador.Cnpj = ((nfsetipos.tcCpfCnpj)origInfDeclaracaoPrestacaoServico.Prestador.CpfCnpj).Item;
                destInfRps.Prestador.InscricaoMunicipal = origInfDeclaracaoPrestacaoServico.Prestador.InscricaoMunicipal;
                destInfRps.Tomador = new nfse_tinusws_recepcionar.tcDadosTomador();

                if (origInfDeclaracaoPrestacaoServico.Tomador != null)
                {
                    nfse_tinusws_recepcionar.tcDadosTomador destTomador = destInfRps.Tomador;
                    nfsetipos.tcDadosTomador origTomador = origInfDeclaracaoPrestacaoServico.Tomador;
                    if (origTomador.IdentificacaoTomador != null)
                    {
                        destTomador.IdentificacaoTomador = new nfse_tinusws_recepcionar.tcIdentificacaoTomador();
                        if (origTomador.IdentificacaoTomador.CpfCnpj != null)
                        {
                            destTomador.IdentificacaoTomador.CpfCnpj = new nfse_tinusws_recepcionar.tcCpfCnpj();
                            if (origTomador.IdentificacaoTomador.CpfCnpj.ItemElementName == nfsetipos.ItemChoiceType.Cnpj)
                                destTomador.IdentificacaoTomador.CpfCnpj.Cnpj = origTomador.IdentificacaoTomador.CpfCnpj.Item;
                            else
                                destTomador.IdentificacaoTomador.CpfCnpj.Cpf = origTomador.IdentificacaoTomador.CpfCnpj.Item;
                        }
                        destTomador.IdentificacaoTomador.InscricaoMunicipal = origTomador.IdentificacaoTomador.InscricaoMunicipal;
                    }
                    destTomador.RazaoSocial = origTomador.RazaoSocial;
                    if (origTomador.Endereco != null)
                    {
                        destTomador.Endereco = new nfse_tinusws_recepcionar.tcEndereco();
                        destTomador.Endereco.Endereco = origTomador.Endereco.Endereco;
                        destTomador.Endereco.Numero = origTomador.Endereco.Numero;
                        destTomador.Endereco.Complemento = origTomador.Endereco.Complemento;
                        destTomador.Endereco.Bairro = origTomador.Endereco.Bairro;
                        destTomador.Endereco.CodigoMunicipioSpecified = origTomador.Endereco.CodigoMunicipioSpecified;
                        destTomador.Endereco.CodigoMunicipio = origTomador.Endereco.CodigoMunicipio;
                        destTomador.Endereco.Uf = origTomador.Endereco.Uf;
                        destTomador.Endereco.CepSpecified = true;
                        destTomador.Endereco.Cep = int.Parse(origTomador.Endereco.Cep);
                    }
                    if (origTomador.Contato != null)
                    {
                        destTomador.Contato = new nfse_tinusws_recepcionar.tcContato();
                        destTomador.Contato.Telefone = origTomador.Contato.Telefone;
                        destTomador.Contato.Email = origTomador.Contato.Email;
                    }
                }

                destInfRps.IntermediarioServico = null;
            }
            return dest;
        }

        /// <summary>
        /// Returns a new, empty EnviarLoteRpsResposta without reading orig. Reply conversion for
        /// lot sending is done on the raw text by converteEnviarLoteRpsRespostaOrig instead.
        /// </summary>
        private EnviarLoteRpsResposta ConverteEnviarLoteRpsResposta(nfse_tinus.EnviarLoteRpsResposta orig)
        {
            EnviarLoteRpsResposta dest = new EnviarLoteRpsResposta();
            return dest;
        }
        #endregion

        #region ConverterConsultarLoteRps

        /// <summary>
        /// Typed conversion of a lot query into the service's envelope type. It copies the
        /// prestador CNPJ (always into Cnpj), the municipal registration and the protocol; the cast
        /// requires CpfCnpj to be a tcCpfCnpj.
        /// </summary>
        public nfse_tinusws_consultarLote.ConsultarLoteRpsEnvio ConverteConsultarLoteRpsEnvio(nfsetipos.ConsultarLoteRpsEnvio orig)
        {
            nfse_tinusws_consultarLote.ConsultarLoteRpsEnvio dest = new nfse_tinusws_consultarLote.ConsultarLoteRpsEnvio();
            dest.Prestador = new nfse_tinusws_consultarLote.tcIdentificacaoPrestador();
            dest.Prestador.Cnpj = ((nfsetipos.tcCpfCnpj)orig.Prestador.CpfCnpj).Item;
            dest.Prestador.InscricaoMunicipal = orig.Prestador.InscricaoMunicipal;
            dest.Protocolo = orig.Protocolo;
            return dest;
        }

        /// <summary>
        /// Typed conversion of a lot query reply. Exactly one of the two branches applies depending
        /// on the runtime type of orig.Item: a message list is copied message by message, and an
        /// NFS-e is rebuilt through ConverteNfse. Any other type leaves dest.Item unset.
        /// </summary>
        public ConsultarLoteRpsResposta ConverteConsultarLoteRpsResposta(nfse_tinus.ConsultarLoteRpsResposta orig)
        {
            ConsultarLoteRpsResposta dest = new ConsultarLoteRpsResposta();
            // orig.Item must not be null, since GetType is called on it before any check.
            if (orig.Item.GetType() == typeof(nfse_tinus.ListaMensagemRetorno))
            {
                dest.Item = new ListaMensagemRetorno();
                ConverteListaMensagemRetorno((nfse_tinus.ListaMensagemRetorno)orig.Item, (ListaMensagemRetorno)dest.Item);
            }
            // Only the InfNfse part of the received CompNfse is converted; the wrapper objects are
            // created fresh.
            if (orig.Item.GetType() == typeof(nfse_tinus.tcCompNfse))
            {
                tcCompNfse tcCompNfse = new tcCompNfse();
                tcCompNfse.Nfse = new tcNfse();
                tcCompNfse.Nfse.InfNfse = new tcInfNfse();

                nfse_tinus.tcInfNfse origInfNfse = ((nfse_tinus.tcCompNfse)orig.Item).Nfse.InfNfse;
                tcInfNfse destInfNfse = tcCompNfse.Nfse.InfNfse;

                ConverteNfse(origInfNfse, destInfNfse);
                dest.Item = tcCompNfse;
            }

            return dest;
        }
        #endregion

        #region ConverterConsultarNfsePorRps

        /// <summary>
        /// Typed conversion of an NFS-e-by-RPS query. Number, series and type are copied as they
        /// are, and the CpfCnpj value always goes into Cnpj.
        /// </summary>
        public nfse_tinusws_consultarNfsePorRps.ConsultarNfseRpsEnvio ConverteConsultarNfseRpsEnvio(nfsetipos.ConsultarNfseRpsEnvio orig)
        {
            nfse_tinusws_consultarNfsePorRps.ConsultarNfseRpsEnvio dest = new nfse_tinusws_consultarNfsePorRps.ConsultarNfseRpsEnvio();
            dest.Prestador = new nfse_tinusws_consultarNfsePorRps.tcIdentificacaoPrestador();
            dest.Prestador.Cnpj = ((nfsetipos.tcCpfCnpj)orig.Prestador.CpfCnpj).Item;
            dest.Prestador.InscricaoMunicipal = orig.Prestador.InscricaoMunicipal;
            dest.IdentificacaoRps = new nfse_tinusws_consultarNfsePorRps.tcIdentificacaoRps();
            dest.IdentificacaoRps.Numero = orig.IdentificacaoRps.Numero;
            dest.IdentificacaoRps.Serie = orig.IdentificacaoRps.Serie;
            dest.IdentificacaoRps.Tipo = orig.IdentificacaoRps.Tipo;
            return dest;
        }

        /// <summary>
        /// Same dispatch as the lot-query reply: a message list or a single CompNfse, chosen by the
        /// runtime type of orig.Item, which must not be null.
        /// </summary>
        public ConsultarNfseRpsResposta ConverteConsultarNfseRpsResposta(nfse_tinus.ConsultarNfseRpsResposta orig)
        {
            ConsultarNfseRpsResposta dest = new ConsultarNfseRpsResposta();

            if (orig.Item.GetType() == typeof(nfse_tinus.ListaMensagemRetorno))
            {
                dest.Item = new ListaMensagemRetorno();
                ConverteListaMensagemRetorno((nfse_tinus.ListaMensagemRetorno)orig.Item, (ListaMensagemRetorno)dest.Item);
            }
            if (orig.Item.GetType() == typeof(nfse_tinus.tcCompNfse))
            {
                tcCompNfse tcCompNfse = new tcCompNfse();
                tcCompNfse.Nfse = new tcNfse();
                tcCompNfse.Nfse.InfNfse = new tcInfNfse();

                nfse_tinus.tcInfNfse origInfNfse = ((nfse_tinus.tcCompNfse)orig.Item).Nfse.InfNfse;
                tcInfNfse destInfNfse = tcCompNfse.Nfse.InfNfse;

                ConverteNfse(origInfNfse, destInfNfse);

                dest.Item = tcCompNfse;
            }

            return dest;
        }

        #endregion

        #region ConverterConsultarNfse

        /// <summary>
        /// Typed conversion of a number query. Only the range's initial number is used, and it is
        /// normalized by retornaNumeroNfse.
        /// </summary>
        public nfse_tinusws_ConsultarNfseProducao.ConsultarNfseEnvio ConverteConsultarNfseEnvio(ConsultarNfseFaixaEnvio orig) 
        {
            nfse_tinusws_ConsultarNfseProducao.ConsultarNfseEnvio dest = new nfse_tinusws_ConsultarNfseProducao.ConsultarNfseEnvio();
            dest.Prestador = new nfse_tinusws_ConsultarNfseProducao.tcIdentificacaoPrestador();
            dest.Prestador.Cnpj = ((nfsetipos.tcCpfCnpj)orig.Prestador.CpfCnpj).Item;
            dest.Prestador.InscricaoMunicipal = orig.Prestador.InscricaoMunicipal;
            dest.NumeroNfse = retornaNumeroNfse(orig.Faixa.NumeroNfseInicial);
            return dest;
        }

        //#TINUS
        public ConsultarNfseFaixaResposta ConverteConsultarNfseResposta(nfse_tinus.ConsultarNfseResposta orig)
        {
            // Typed conversion of a number-query reply. A message list is copied, or, for a list
            // of NFS-e, a one-element result is built. orig.Item must not be null.
            ConsultarNfseFaixaResposta dest = new ConsultarNfseFaixaResposta();

            if (orig.Item.GetType() == typeof(nfse_tinus.ListaMensagemRetorno))
            {
                dest.Item = new ListaMensagemRetorno();
                ConverteListaMensagemRetorno((nfse_tinus.ListaMensagemRetorno)orig.Item, (ListaMensagemRetorno)dest.Item);
            }
            if (orig.Item.GetType() == typeof(nfse_tinus.ConsultarNfseRespostaListaNfse))
            {
                dest.Item = new ConsultarNfseFaixaRespostaListaNfse();
                // Only CompNfse[0] of the received list is converted, so additional notes in the
                // reply are dropped, and an empty list throws IndexOutOfRangeException.
                tcCompNfse[] targetTcCompNfse = new tcCompNfse[1];
                targetTcCompNfse[0] = new tcCompNfse();
                nfse_tinus.ConsultarNfseRespostaListaNfse nfseRespostaLista = (nfse_tinus.ConsultarNfseRespostaListaNfse)orig.Item;
                targetTcCompNfse[0].Nfse = new tcNfse();
                // The rebuilt Nfse is always labelled with versao "2.00", regardless of the
                // version in the reply.
                targetTcCompNfse[0].Nfse.versao = "2.00";
                targetTcCompNfse[0].Nfse.InfNfse = new tcInfNfse();
                nfse_tinus.tcInfNfse originfInf = nfseRespostaLista.CompNfse[0].Nfse.InfNfse;
                tcInfNfse destinfInf = targetTcCompNfse[0].Nfse.InfNfse;
                ConverteNfse(originfInf, destinfInf);

                ((ConsultarNfseFaixaRespostaListaNfse)dest.Item).CompNfse = targetTcCompNfse;
            }

            return dest;
        }

        #endregion

        #region ConverterCancelarNfse

        /// <summary>
        /// Builds the service's cancellation request from the host's. The id is kept so the signing
        /// step can locate InfPedidoCancelamento by its "id" attribute. The cast requires CpfCnpj
        /// to be a tcCpfCnpj.
        /// </summary>
        public nfse_tinusws_cancelarNfse.CancelarNfseEnvio ConverteCancelarNfseEnvio(nfsetipos.CancelarNfseEnvio orig)
        {
            nfse_tinusws_cancelarNfse.CancelarNfseEnvio dest = new nfse_tinusws_cancelarNfse.CancelarNfseEnvio();
            dest.Pedido = new nfse_tinusws_cancelarNfse.tcPedidoCancelamento();
            dest.Pedido.InfPedidoCancelamento = new nfse_tinusws_cancelarNfse.tcInfPedidoCancelamento();
            dest.Pedido.InfPedidoCancelamento.id = orig.Pedido.InfPedidoCancelamento.Id;
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse = new nfse_tinusws_cancelarNfse.tcIdentificacaoNfse();
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Cnpj = ((nfsetipos.tcCpfCnpj)orig.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj).Item;
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal = orig.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal;
            // The NFS-e number is normalized; for example "123400000056" becomes "56".
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero = retornaNumeroNfse(orig.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero);
            dest.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio = orig.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio;
            // The service's type holds the code as text, so the numeric code is written with
            // ToString; the reverse conversion parses it back.
            dest.Pedido.InfPedidoCancelamento.CodigoCancelamento = orig.Pedido.InfPedidoCancelamento.CodigoCancelamento.ToString();
            return dest;
        }

        /// <summary>
        /// Typed conversion of a cancellation reply: a message list, or a confirmation rebuilt as a
        /// one-element tcCancelamentoNfse array with versao "2.00". orig.Item must not be null.
        /// </summary>
        public CancelarNfseResposta ConverteCancelarNfseResposta(nfse_tinus.CancelarNfseResposta orig)
        {
            CancelarNfseResposta dest = new CancelarNfseResposta();
            if (orig.Item.GetType() == typeof(nfse_tinus.ListaMensagemRetorno))
            {
                dest.Item = new ListaMensagemRetorno();
                ConverteListaMensagemRetorno((nfse_tinus.ListaMensagemRetorno)orig.Item, (ListaMensagemRetorno)dest.Item);
            }
            if (orig.Item.GetType() == typeof(nfse_tinus.tcCancelamentoNfse))
            {
                tcCancelamentoNfse[] confirmacao = new tcCancelamentoNfse[1];
                confirmacao[0] = new tcCancelamentoNfse();
                confirmacao[0].versao = "2.00";

                tcConfirmacaoCancelamento cancelnf = new tcConfirmacaoCancelamento();
                nfse_tinus.tcConfirmacaoCancelamento origConfirmacaoCancelamento = ((nfse_tinus.tcCancelamentoNfse)orig.Item).Confirmacao;

                cancelnf.Pedido = new tcPedidoCancelamento();
                cancelnf.Pedido.InfPedidoCancelamento = new tcInfPedidoCancelamento();
                cancelnf.Pedido.InfPedidoCancelamento.Id = origConfirmacaoCancelamento.Pedido.InfPedidoCancelamento.id;
                // The code text is parsed and narrowed with checked, so a value outside −128 to
                // 127 throws OverflowException instead of wrapping, and non-numeric text throws
                // FormatException. For example "2" becomes 2.
                cancelnf.Pedido.InfPedidoCancelamento.CodigoCancelamento = checked((sbyte)int.Parse(origConfirmacaoCancelamento.Pedido.InfPedidoCancelamento.CodigoCancelamento));
                cancelnf.Pedido.InfPedidoCancelamento.CodigoCancelamentoSpecified = true;

                cancelnf.Pedido.InfPedidoCancelamento.IdentificacaoNfse = new tcIdentificacaoNfse();
                cancelnf.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj = new tcCpfCnpj();
                // The identifier is always tagged as Cnpj, since the service's confirmation only
                // carries a Cnpj field.
                cancelnf.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.ItemElementName = nfsetipos.ItemChoiceType.Cnpj;
                cancelnf.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item = origConfirmacaoCancelamento.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Cnpj;
                cancelnf.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal = origConfirmacaoCancelamento.Pedido.InfPedidoCancelamento.IdentificacaoNfse.InscricaoMunicipal;
                cancelnf.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio = origConfirmacaoCancelamento.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio;
                cancelnf.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero = origConfirmacaoCancelamento.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero;
                cancelnf.DataHora = origConfirmacaoCancelamento.DataHoraCancelamento;

                confirmacao[0].Confirmacao = cancelnf;

                dest.Item = confirmacao;
            }

            return dest;
        }
        #endregion

        /// <summary>
        /// Copies code and text of each message in order. A null or empty source list leaves
        /// dest.MensagemRetorno untouched, and Correcao is not copied.
        /// </summary>
        private void ConverteListaMensagemRetorno(nfse_tinus.ListaMensagemRetorno orig, ListaMensagemRetorno dest)
        {
            if (orig.MensagemRetorno != null && orig.MensagemRetorno.Length > 0)
            {
                dest.MensagemRetorno = new tcMensagemRetorno[orig.MensagemRetorno.Length];

                for (int i = 0; i < orig.MensagemRetorno.Length; ++i)
                {
                    dest.MensagemRetorno[i] = new tcMensagemRetorno();
                    dest.MensagemRetorno[i].Codigo = orig.MensagemRetorno[i].Codigo;
                    dest.MensagemRetorno[i].Mensagem = orig.MensagemRetorno[i].Mensagem;
                }
            }
        }
        
        //#TINUS
        private void ConverteNfse(nfse_tinus.tcInfNfse nfseOrig, tcInfNfse nfseDest)
        {
            // Rebuilds a host-side tcInfNfse from the service's flatter NFS-e. Totals are derived,
            // and many optional fields are deliberately marked absent. The service-side fields are
            // assumed present where they are dereferenced: Servico, IdentificacaoPrestador, and
            // the tomador's identification and document.
            nfseDest.Id = nfseOrig.id;
            nfseDest.Numero = nfseOrig.Numero;
            nfseDest.CodigoVerificacao = nfseOrig.CodigoVerificacao;
            // DataEmissao and Competencia arrive as text and are parsed with the current culture.
            // Text the culture cannot read throws FormatException.
            nfseDest.DataEmissao = DateTime.Parse(nfseOrig.DataEmissao);
            nfseDest.NfseSubstituida = null;
            nfseDest.OutrasInformacoes = null;

            if (nfseOrig.Servico != null && nfseOrig.Servico.Valores != null)
            {
                nfseDest.ValoresNfse = new tcValoresNfse();
                nfseDest.ValoresNfse.BaseCalculoSpecified = false;
                nfseDest.ValoresNfse.AliquotaSpecified = false;
                nfseDest.ValoresNfse.ValorIssSpecified = false;
                // Only specified retentions are subtracted, and ISS is not. Example: ValorServicos
                // 1000.00 with specified PIS 6.50 and IR 15.00 gives 978.50.
                nfseDest.ValoresNfse.ValorLiquidoNfse = nfseOrig.Servico.Valores.ValorServicos -
                                                        (nfseOrig.Servico.Valores.ValorPisSpecified ? nfseOrig.Servico.Valores.ValorPis : 0) -
                                                        (nfseOrig.Servico.Valores.ValorCofinsSpecified ? nfseOrig.Servico.Valores.ValorCofins : 0) -
                                                        (nfseOrig.Servico.Valores.ValorInssSpecified ? nfseOrig.Servico.Valores.ValorInss : 0) -
                                                        (nfseOrig.Servico.Valores.ValorIrSpecified ? nfseOrig.Servico.Valores.ValorIr : 0) -
                                                        (nfseOrig.Servico.Valores.ValorCsllSpecified ? nfseOrig.Servico.Valores.ValorCsll : 0);
            }
            nfseDest.ValorCreditoSpecified = false;

            if (nfseOrig.PrestadorServico != null && nfseOrig.PrestadorServico.Endereco != null)
            {
                nfseDest.EnderecoPrestadorServico = new tcEndereco();
                nfseDest.EnderecoPrestadorServico.Endereco = nfseOrig.PrestadorServico.Endereco.Endereco;
                nfseDest.EnderecoPrestadorServico.Numero = nfseOrig.PrestadorServico.Endereco.Numero;
                nfseDest.EnderecoPrestadorServico.Complemento = nfseOrig.PrestadorServico.Endereco.Complemento;
                nfseDest.EnderecoPrestadorServico.Bairro = nfseOrig.PrestadorServico.Endereco.Bairro;
                nfseDest.EnderecoPrestadorServico.CodigoMunicipioSpecified = nfseOrig.PrestadorServico.Endereco.CodigoMunicipioSpecified;
                nfseDest.EnderecoPrestadorServico.CodigoMunicipio = nfseOrig.PrestadorServico.Endereco.CodigoMunicipio;
                nfseDest.EnderecoPrestadorServico.Uf = nfseOrig.PrestadorServico.Endereco.Uf;
                nfseDest.EnderecoPrestadorServico.CodigoPaisSpecified = false;
                // The numeric CEP is turned back into text, so any leading zero lost on the
                // service side stays lost: 1234567 gives "1234567".
                nfseDest.EnderecoPrestadorServico.Cep = nfseOrig.PrestadorServico.Endereco.Cep.ToString();
            }

            if (nfseOrig.OrgaoGerador != null)
            {
                nfseDest.OrgaoGerador = new tcIdentificacaoOrgaoGerador();
                nfseDest.OrgaoGerador.CodigoMunicipio = nfseOrig.OrgaoGerador.CodigoMunicipio;
                nfseDest.OrgaoGerador.Uf = nfseOrig.OrgaoGerador.Uf;
            }

            nfseDest.DeclaracaoPrestacaoServico = new tcDeclaracaoPrestacaoServico();
            nfseDest.DeclaracaoPrestacaoServico.InfDeclaracaoPrestacaoServico = new tcInfDeclaracaoPrestacaoServico();
            
            tcInfDeclaracaoPrestacaoServico destInfDeclaracaoPrestacaoServico = nfseDest.DeclaracaoPrestacaoServico.InfDeclaracaoPrestacaoServico;

            destInfDeclaracaoPrestacaoServico.Rps = new tcInfRps();

            if (nfseOrig.IdentificacaoRps != null)
            {
                destInfDeclaracaoPrestacaoServico.Rps.IdentificacaoRps = new tcIdentificacaoRps();
                destInfDeclaracaoPrestacaoServico.Rps.IdentificacaoRps.Numero = nfseOrig.IdentificacaoRps.Numero;
                destInfDeclaracaoPrestacaoServico.Rps.IdentificacaoRps.Serie = nfseOrig.IdentificacaoRps.Serie;
                destInfDeclaracaoPrestacaoServico.Rps.IdentificacaoRps.Tipo = nfseOrig.IdentificacaoRps.Tipo;
            }
            // The RPS issue date is copied as it is, and Status is fixed at 1 because the service
            // reply carries no RPS status here.
            destInfDeclaracaoPrestacaoServico.Rps.DataEmissao = nfseOrig.DataEmissaoRps;
            destInfDeclaracaoPrestacaoServico.Rps.Status = 1;
            destInfDeclaracaoPrestacaoServico.Rps.RpsSubstituido = null;
            destInfDeclaracaoPrestacaoServico.Competencia = DateTime.Parse(nfseOrig.Competencia);
            destInfDeclaracaoPrestacaoServico.Servico = new tcDadosServico();

            // Servico must not be null from this point on, even though the earlier ValoresNfse
            // block checked it; ItemListaServico and the following fields are read
            // unconditionally.
            nfse_tinus.tcDadosServico origServico = nfseOrig.Servico;
            tcDadosServico destServico = destInfDeclaracaoPrestacaoServico.Servico;

            if (origServico.Valores != null)
            {
                destInfDeclaracaoPrestacaoServico.Servico.Valores = new tcValoresDeclaracaoServico();

                nfse_tinus.tcValores origValores = origServico.Valores;
                tcValoresDeclaracaoServico destValores = destServico.Valores;

                destValores.ValorServicos = origValores.ValorServicos;
                // All optional amounts are marked absent, so only ValorServicos and IssRetido
                // survive the conversion.
                destValores.ValorDeducoesSpecified = false;
                destValores.ValorPisSpecified = false;
                destValores.ValorCofinsSpecified = false;
                destValores.ValorInssSpecified = false;
                destValores.ValorIrSpecified = false;
                destValores.ValorCsllSpecified = false;
                destValores.OutrasRetencoesSpecified = false;
                destValores.ValorIssSpecified = false;
                destValores.AliquotaSpecified = false;
                destValores.DescontoIncondicionadoSpecified = false;
                destValores.DescontoCondicionadoSpecified = false;
                destServico.IssRetido = origServico.Valores.IssRetido;

            }

            destServico.ResponsavelRetencaoSpecified = false;
            destServico.ItemListaServico = origServico.ItemListaServico;
            destServico.CodigoCnaeSpecified = origServico.CodigoCnaeSpecified;
            destServico.CodigoCnae = origServico.CodigoCnae;
            destServico.CodigoTributacaoMunicipio = origServico.CodigoTributacaoMunicipio;
            destServico.Discriminacao = origServico.Discriminacao;
            destServico.CodigoMunicipio = origServico.CodigoMunicipio;
            destServico.CodigoPais = "1058";
            // This is the reverse of the sending mapping, but it does not round-trip exactly:
            // ExigibilidadeISS 4 is sent as 1 and comes back as 1, and 2 is sent as 3 and comes
            // back as 3. NaturezaOperacao values outside 1 to 6 leave ExigibilidadeISS unassigned.
            switch (nfseOrig.NaturezaOperacao)
            {
                case 1: // Exigivel
                case 2: destServico.ExigibilidadeISS = 1; break; // Tributação no Municipio
                case 3: destServico.ExigibilidadeISS = 3; break; // Tributação fora do Municipio
                case 4: destServico.ExigibilidadeISS = 5; break; // Imune
                case 5: destServico.ExigibilidadeISS = 6; break; // Exigibilidade suspensa por decisão judicial
                case 6: destServico.ExigibilidadeISS = 7; break; // Exigibilidade suspensa por procedimento administrativo
            }
            destServico.MunicipioIncidenciaSpecified = false;
            destServico.NumeroProcesso = null;
            
            // The prestador is always tagged as Cnpj. PrestadorServico.IdentificacaoPrestador must
            // not be null when PrestadorServico is present.
            if (nfseOrig.PrestadorServico != null)
            {
                destInfDeclaracaoPrestacaoServico.Prestador = new tcIdentificacaoPrestador();
                destInfDeclaracaoPrestacaoServico.Prestador.CpfCnpj = new tcCpfCnpj();
                destInfDeclaracaoPrestacaoServico.Prestador.CpfCnpj.ItemElementName = nfsetipos.ItemChoiceType.Cnpj; //cnpj
                destInfDeclaracaoPrestacaoServico.Prestador.CpfCnpj.Item = nfseOrig.PrestadorServico.IdentificacaoPrestador.Cnpj;
                destInfDeclaracaoPrestacaoServico.Prestador.InscricaoMunicipal = nfseOrig.PrestadorServico.IdentificacaoPrestador.InscricaoMunicipal;
            }

            if (nfseOrig.TomadorServico != null)
            {
                destInfDeclaracaoPrestacaoServico.Tomador = new tcDadosTomador();
                destInfDeclaracaoPrestacaoServico.Tomador.IdentificacaoTomador = new tcIdentificacaoTomador();
                destInfDeclaracaoPrestacaoServico.Tomador.IdentificacaoTomador.CpfCnpj = new tcCpfCnpj();
                // Any choice type other than Cnpj on the service side becomes Cpf on the host
                // side.
                destInfDeclaracaoPrestacaoServico.Tomador.IdentificacaoTomador.CpfCnpj.ItemElementName = nfseOrig.TomadorServico.IdentificacaoTomador.CpfCnpj.ItemElementName == nfse_tinus.ItemChoiceType.Cnpj ? nfsetipos.ItemChoiceType.Cnpj : nfsetipos.ItemChoiceType.Cpf;
                destInfDeclaracaoPrestacaoServico.Tomador.IdentificacaoTomador.CpfCnpj.Item = nfseOrig.TomadorServico.IdentificacaoTomador.CpfCnpj.Item;
                destInfDeclaracaoPrestacaoServico.Tomador.IdentificacaoTomador.InscricaoMunicipal = nfseOrig.TomadorServico.IdentificacaoTomador.InscricaoMunicipal;
                destInfDeclaracaoPrestacaoServico.Tomador.RazaoSocial = nfseOrig.TomadorServico.RazaoSocial;

                if (nfseOrig.TomadorServico.Endereco != null)
                {
                    destInfDeclaracaoPrestacaoServico.Tomador.Endereco = new tcEndereco();
                    destInfDeclaracaoPrestacaoServico.Tomador.Endereco.Endereco = nfseOrig.TomadorServico.Endereco.Endereco;
                    destInfDeclaracaoPrestacaoServico.Tomador.Endereco.Numero = nfseOrig.TomadorServico.Endereco.Numero;
                    destInfDeclaracaoPrestacaoServico.Tomador.Endereco.Complemento = nfseOrig.TomadorServico.Endereco.Complemento;
                    destInfDeclaracaoPrestacaoServico.Tomador.Endereco.Bairro = nfseOrig.TomadorServico.Endereco.Bairro;
                    destInfDeclaracaoPrestacaoServico.Tomador.Endereco.CodigoMunicipioSpecified = nfseOrig.TomadorServico.Endereco.CodigoMunicipioSpecified;
                    destInfDeclaracaoPrestacaoServico.Tomador.Endereco.CodigoMunicipio = nfseOrig.TomadorServico.Endereco.CodigoMunicipio;
                    destInfDeclaracaoPrestacaoServico.Tomador.Endereco.Uf = nfseOrig.TomadorServico.Endereco.Uf;
                    destInfDeclaracaoPrestacaoServico.Tomador.Endereco.CodigoPaisSpecified = false;
                    destInfDeclaracaoPrestacaoServico.Tomador.Endereco.Cep = nfseOrig.TomadorServico.Endereco.Cep.ToString();
                }

                if (nfseOrig.TomadorServico.Contato != null)
                {
                    destInfDeclaracaoPrestacaoServico.Tomador.Contato = new tcContato();
                    destInfDeclaracaoPrestacaoServico.Tomador.Contato.Email = nfseOrig.TomadorServico.Contato.Email;
                    destInfDeclaracaoPrestacaoServico.Tomador.Contato.Telefone = nfseOrig.TomadorServico.Contato.Telefone;
                }
            }

            if (nfseOrig.IntermediarioServico != null)
            {
                destInfDeclaracaoPrestacaoServico.Intermediario = new tcDadosIntermediario();
                destInfDeclaracaoPrestacaoServico.Intermediario.IdentificacaoIntermediario = new tcIdentificacaoIntermediario();
                destInfDeclaracaoPrestacaoServico.Intermediario.IdentificacaoIntermediario.CpfCnpj = new tcCpfCnpj();
                destInfDeclaracaoPrestacaoServico.Intermediario.IdentificacaoIntermediario.CpfCnpj.ItemElementName = nfseOrig.IntermediarioServico.CpfCnpj.ItemElementName == nfse_tinus.ItemChoiceType.Cnpj ? nfsetipos.ItemChoiceType.Cnpj : nfsetipos.ItemChoiceType.Cpf;
                destInfDeclaracaoPrestacaoServico.Intermediario.IdentificacaoIntermediario.CpfCnpj.Item = nfseOrig.IntermediarioServico.CpfCnpj.Item;
                destInfDeclaracaoPrestacaoServico.Intermediario.IdentificacaoIntermediario.InscricaoMunicipal = nfseOrig.IntermediarioServico.InscricaoMunicipal;
                destInfDeclaracaoPrestacaoServico.Intermediario.RazaoSocial = nfseOrig.IntermediarioServico.RazaoSocial;
            }

            // Construction data, special regime and the other fields not carried by the service
            // are cleared or marked absent, and IncentivadorCultural is copied back into
            // IncentivoFiscal.
            destInfDeclaracaoPrestacaoServico.ConstrucaoCivil = null;
            destInfDeclaracaoPrestacaoServico.RegimeEspecialTributacaoSpecified = false;
            destInfDeclaracaoPrestacaoServico.OptanteSimplesNacional = nfseOrig.OptanteSimplesNacional;
            destInfDeclaracaoPrestacaoServico.IncentivoFiscal = nfseOrig.IncentivadorCultural;
        }

        /// <summary>
        /// Turns the raw lot-sending reply into an EnviarLoteRpsResposta XML with one of three
        /// shapes. An error code gives one message. A list of return messages gives each message in
        /// order. Otherwise the lot number, receipt time and protocol are copied. Any exception,
        /// including an empty or unparsable reply or a missing element, produces the fixed E99
        /// message instead of throwing.
        /// </summary>
        private string converteEnviarLoteRpsRespostaOrig(string respPref, nfsetipos.BeltaroEnviarLoteRpsEnvio envio)
        {
            string respJalbenia = "";
            
            string cnpj = envio.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item;

            XmlDocument xmlPref = new XmlDocument();
            XmlNodeList protocolo = null;
            XmlNodeList lote = null;
            XmlNodeList dtRecebimento = null;
            XmlNodeList mensagem = null;
            XmlNodeList codErro = null;
            XmlNodeList msgErro = null;

            try
            {
                xmlPref.LoadXml(respPref);
                // Lookups are by local name with the "*" namespace wildcard, so the elements are
                // found whatever namespace or prefix the service uses. Only the first match of
                // each is used below.
                protocolo = xmlPref.GetElementsByTagName("Protocolo", "*");
                lote = xmlPref.GetElementsByTagName("NumeroLote", "*");
                dtRecebimento = xmlPref.GetElementsByTagName("DataRecebimento", "*");
                mensagem = xmlPref.GetElementsByTagName("MensagemRetorno", "*");
                codErro = xmlPref.GetElementsByTagName("CodigoErro", "*");
                msgErro = xmlPref.GetElementsByTagName("MensagemErro", "*");

                // The CodigoErro form takes precedence over MensagemRetorno. Only the first code
                // and the first MensagemErro are reported, and a code without a MensagemErro
                // throws and becomes E99.
                if (codErro != null && codErro.Count > 0)
                {
                    respJalbenia = "<EnviarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                "<ListaMensagemRetorno>" +
                                "<MensagemRetorno>" +
                                "<Codigo>" + codErro[0].InnerText + "</Codigo>" +
                                "<Mensagem>" + System.Security.SecurityElement.Escape(msgErro[0].InnerText) + "</Mensagem>" +
                                "<Correcao></Correcao>" +
                                "</MensagemRetorno>" +
                                "</ListaMensagemRetorno>" +
                                "</EnviarLoteRpsResposta>";
                }
                else
                {
                    // LoadXml drops whitespace-only text nodes by default, so child indexes 0 and
                    // 1 are the first two child nodes of each MensagemRetorno. This assumes Codigo
                    // comes first and Mensagem second; the message text is escaped, the code is
                    // not.
                    if (mensagem != null && mensagem.Count > 0)
                    {
                        mensagem = xmlPref.GetElementsByTagName("MensagemRetorno", "*");
                        string msg = "";
                        foreach (XmlNode msgRet in mensagem)
                        {
                            msg = msg + "<MensagemRetorno>" +
                                "<Codigo>" + msgRet.ChildNodes.Item(0).InnerText + "</Codigo>" +
                                "<Mensagem>" + System.Security.SecurityElement.Escape(msgRet.ChildNodes.Item(1).InnerText) + "</Mensagem>" +
                                "</MensagemRetorno>";
                        }
                        respJalbenia = "<EnviarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                    "<ListaMensagemRetorno>" +
                                    msg +
                                    "</ListaMensagemRetorno>" +
                                    "</EnviarLoteRpsResposta>";
                    }
                    else
                    {
                        // Success shape. If any of the three elements is missing, the list indexer
                        // returns null, InnerText throws, and the catch turns it into E99.
                        respJalbenia = "<EnviarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                "<NumeroLote>" + lote[0].InnerText + "</NumeroLote>" +
                                "<DataRecebimento>" + dtRecebimento[0].InnerText + "</DataRecebimento>" +
                                "<Protocolo>" + protocolo[0].InnerText + "</Protocolo>" +
                                "</EnviarLoteRpsResposta>";
                        // Removes a trailing UTC marker from the receipt time, for example
                        // "T10:15:00Z" becomes "T10:15:00", leaving a time with no zone.
                        respJalbenia = respJalbenia.Replace("Z</DataRecebimento>", "</DataRecebimento>");
                    }
                    
                }
            }
            catch
            {
                // Every failure in this method ends here, and only a fixed text is logged, so the
                // exception details are not recorded.
                nfsecomum.Log.WriteLine("Nota com erro 2: catch");
                respJalbenia = "<EnviarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                    "<ListaMensagemRetorno>" +
                    "<MensagemRetorno>" +
                    "<Codigo>E99</Codigo>" +
                    "<Mensagem>Erro de exceção no plugin_tinusws</Mensagem>" +
                    "<Correcao>Verficiar Log do integrador para identificar erro.</Correcao>" +
                    "</MensagemRetorno>" +
                    "</ListaMensagemRetorno>" +
                    "</EnviarLoteRpsResposta>";
            }
            return respJalbenia;
        }

        /// <summary>
        /// Turns the raw lot-query reply into a ConsultarLoteRpsResposta XML. When any
        /// MensagemRetorno exists, the reply is an error list with Situacao 3 or 2. Otherwise one
        /// CompNfse is built from the reply with Situacao 4. Any exception gives Situacao 1 with
        /// the E99 message.
        /// </summary>
        public string ConverteConsultarLoteRpsRespostaOrig(string respPref, nfsetipos.BeltaroConsultarLoteRpsEnvio envio)
        {
            string respJalbenia = "";

            XmlDocument xmlPref = new System.Xml.XmlDocument();
            XmlNodeList mensagem = null;
            XmlNodeList lote = null;

            try
            {
                // If the first parse fails, it retries once with an XML declaration put in front.
                // Text that still fails, such as the empty string from a failed transmission, goes
                // to the outer catch.
                try
                {
                    xmlPref.LoadXml(respPref);
                }
                catch
                {
                    respPref = "<?xml version=\"1.0\"?>" + respPref;
                    xmlPref.LoadXml(respPref);
                }
                lote = xmlPref.GetElementsByTagName("Numero", "*");
                mensagem = xmlPref.GetElementsByTagName("MensagemRetorno", "*");
                // The message branch wins whenever a MensagemRetorno exists, even if the reply
                // also holds note data.
                if (mensagem != null && mensagem.Count > 0)
                {
                    string msg = "";
                    // Situacao starts as "3" and switches to "2" if any message code is one of the
                    // three listed below; the order of the messages does not matter.
                    string situacao = "3";
                    foreach (XmlNode msgRet in mensagem)
                    {
                        string correcao = "";
                        // Correcao is taken from the third child when there is one, and is written
                        // only when its escaped text is not empty.
                        if (msgRet.ChildNodes.Count > 2)
                            correcao = System.Security.SecurityElement.Escape(msgRet.ChildNodes.Item(2).InnerText);
                        msg = msg + "<MensagemRetorno>" +
                            "<Codigo>" + msgRet.ChildNodes.Item(0).InnerText + "</Codigo>" +
                            "<Mensagem>" + System.Security.SecurityElement.Escape(msgRet.ChildNodes.Item(1).InnerText) + "</Mensagem>";
                        if (correcao != "")
                        {
                            msg = msg + "<Correcao>" + correcao + "</Correcao>";
                        }
                        msg = msg + "</MensagemRetorno>";
                        // Codes are compared exactly and are case-sensitive, so "e92" would not
                        // switch Situacao.
                        if(msgRet.ChildNodes.Item(0).InnerText.Equals("E92") || msgRet.ChildNodes.Item(0).InnerText.Equals("E180") || msgRet.ChildNodes.Item(0).InnerText.Equals("E861"))
                        {
                            situacao = "2";
                        }
                    }
                    respJalbenia = "<ConsultarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                "<Situacao>"+situacao+"</Situacao>" +
                                "<ListaMensagemRetorno>" +
                                msg +
                                "</ListaMensagemRetorno>" +
                            "</ConsultarLoteRpsResposta>";
                }
                else
                {
                    // Success path: one CompNfse is built from the reply with the prestador's CNPJ
                    // as the configuration key. Any missing element inside MontaCompNfse throws
                    // and is reported through the catch below.
                    string compnfse = MontaCompNfse(respPref, envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item);
                    respJalbenia = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                        "<ConsultarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                            "<Situacao>4</Situacao>" +
                            "<ListaNfse>" +
                            compnfse +
                            "</ListaNfse>" +
                        "</ConsultarLoteRpsResposta>";
                }
            }
            catch (Exception e)
            {
                // Situacao 1 is used only for this exception path, and the exception message is
                // logged.
                nfsecomum.Log.WriteLine("Nota com erro 2(catch): " + e.Message);
                respJalbenia = "<ConsultarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                    "<Situacao>1</Situacao>" +
                    "<ListaMensagemRetorno>" +
                    "<MensagemRetorno>" +
                    "<Codigo>E99</Codigo>" +
                    "<Mensagem>Erro de exceção no plugin_tinusws</Mensagem>" +
                    "<Correcao>Verficiar Log do integrador para identificar erro.</Correcao>" +
                    "</MensagemRetorno>" +
                    "</ListaMensagemRetorno>" +
                    "</ConsultarLoteRpsResposta>";
            }

            return respJalbenia;
        }

        /// <summary>
        /// Builds one CompNfse XML fragment from the raw reply by taking the first match of each
        /// needed element. Missing RPS fields get defaults, dates lose their Z and gain a time if
        /// they have none, and the note and RPS numbers follow two per-CNPJ settings from
        /// FunGenericas. Throws if the reply does not parse or lacks Numero, CodigoVerificacao or
        /// DataEmissao.
        /// </summary>
        public static string MontaCompNfse(string respPrefeitura, string cnpj)
        {
            XmlDocument xmlPref = new XmlDocument();
            xmlPref.LoadXml(respPrefeitura);

            // This takes the first Numero in document order at any depth. Which number that is
            // depends on the order of the reply's elements, and it can also be a Numero nested
            // inside IdentificacaoRps.
            XmlNodeList numeroPref = xmlPref.GetElementsByTagName("Numero", "*");
            XmlNodeList codigoVerificacaoPref = xmlPref.GetElementsByTagName("CodigoVerificacao", "*");
            // Unlike the other lookups, IdentificacaoRps and DataEmissao are matched by qualified
            // name without a namespace wildcard, so a prefixed element name would not be found.
            XmlNodeList rps = xmlPref.GetElementsByTagName("IdentificacaoRps");
            XmlNodeList dataEmissaoRps = xmlPref.GetElementsByTagName("DataEmissao");
            XmlNodeList optanteSimplesNacional = xmlPref.GetElementsByTagName("OptanteSimplesNacional", "*");

            string numRPS = "";
            string serieRps = "";
            string tipoRps = "";

            // XmlNodeList returns null for an index past its end, so with no IdentificacaoRps the
            // loop is skipped and all three RPS fields take their defaults. Children are matched
            // by exact name, and any other child is ignored.
            if (rps[0] != null)
            {
                for (int i = 0; i < rps[0].ChildNodes.Count; i++)
                {
                    if (rps[0].ChildNodes[i].Name == "Numero")
                    {
                        numRPS = rps[0].ChildNodes[i].InnerText;
                    }
                    else if (rps[0].ChildNodes[i].Name == "Serie")
                    {
                        serieRps = rps[0].ChildNodes[i].InnerText;
                    }
                    else if (rps[0].ChildNodes[i].Name == "Tipo")
                    {
                        tipoRps = rps[0].ChildNodes[i].InnerText;
                    }
                }
            }

            // Defaults for an absent or empty RPS field: series "X", number "0", type "1".
            if (serieRps == "")
                serieRps = "X";
            if (numRPS == "")
                numRPS = "0";
            if (tipoRps == "")
                tipoRps = "1";

            // Every "Z" in the text is removed, not only a trailing one. If no DataEmissao element
            // exists, the null entry makes this line throw.
            string resgisDataEmissaoRps = dataEmissaoRps[0].InnerText.Replace("Z", "");
            string numeroNota = "";
            
            // When the per-CNPJ parameter is false, the number is normalized by retornaNumeroNfse,
            // for example "123400000056" becomes "56"; when it is true, the reply's text is kept
            // as it is.
            if (FunGenericas.CarregaParamNumeroNotaPrefeitura(cnpj) == false)
            {
                numeroNota = retornaNumeroNfse(numeroPref[0].InnerText);
            }
            else
            {
                numeroNota = numeroPref[0].InnerText;
            }
            
            // The option matches "sim" after trimming and lowering case. Leading zeros are then
            // removed from the note and RPS numbers, for example "000123" becomes "123", and a
            // number made only of zeros becomes empty.
            if(FunGenericas.BuscaComplementosConfigurador(cnpj, "retirarZerosEsquerda").Trim().ToLower().Equals("sim"))
            {
                numeroNota = numeroNota.TrimStart('0');
                numRPS = numRPS.TrimStart('0');
            }

            // IncentivoFiscal is always written as "2"; the reply is not consulted for it.
            string regisIncentivoFiscal = "2";

            // A date without a time is shorter than 12 characters and gets "T00:00:00" appended. A
            // 10-character yyyy-MM-dd value becomes a full date-time, while values that already
            // carry a time are kept.
            if (resgisDataEmissaoRps.Length < 12) resgisDataEmissaoRps += "T00:00:00";

            // The same normalized date is used for the note's issue date, the RPS issue date and
            // Competencia. RPS Status is always 1.
            string compnfse = "<CompNfse><Nfse><InfNfse><Numero>" + numeroNota + "</Numero>" +
                "<CodigoVerificacao>" + codigoVerificacaoPref[0].InnerText + "</CodigoVerificacao>" +
                "<DataEmissao>" + resgisDataEmissaoRps + "</DataEmissao>" +
                "<DeclaracaoPrestacaoServico>" +
                "<InfDeclaracaoPrestacaoServico>" +
                "<Rps>" +
                "<IdentificacaoRps>" +
                "<Numero>" + numRPS + "</Numero>" +
                "<Serie>" + serieRps + "</Serie>" +
                "<Tipo>" + tipoRps + "</Tipo>" +
                "</IdentificacaoRps>" +
                "<DataEmissao>" + resgisDataEmissaoRps + "</DataEmissao>" +
                "<Status>1</Status>" +
                "</Rps>" +
                "<Competencia>" + resgisDataEmissaoRps + "</Competencia>";

            compnfse = compnfse.Replace("Z</DataEmissao>", "</DataEmissao>");
            compnfse = compnfse.Replace("Z</Competencia>", "</Competencia>");

            // OptanteSimplesNacional is written only when the reply has one; otherwise the element
            // is left out of the fragment.
            if (optanteSimplesNacional != null && optanteSimplesNacional.Count > 0)
                compnfse = compnfse + "<OptanteSimplesNacional>" + optanteSimplesNacional[0].InnerText + "</OptanteSimplesNacional>";
            compnfse = compnfse + "<IncentivoFiscal>" + regisIncentivoFiscal + "</IncentivoFiscal>";

            //Obs: Modelo ABRASFv1 = 103, desta forma falta a TAG "NfseSubstituida" entre IncentivoFiscal e "ValorDaNfse"
            compnfse = compnfse + "</InfDeclaracaoPrestacaoServico>" +
                    "</DeclaracaoPrestacaoServico>" +
                    "</InfNfse></Nfse></CompNfse>";
            return compnfse;
        }

        /// <summary>
        /// Normalizes an NFS-e number to its integer value as text. A value longer than 11
        /// characters after trimming loses its first four characters. A value int.Parse rejects
        /// gets one retry without its first character, and empty input yields "0". A null argument
        /// throws at Trim.
        /// </summary>
        public static string retornaNumeroNfse(string numeroNfse)
        {
            int numeroNota = 0;
            // Example: "123400000056" has 12 characters, so Substring(4) gives "00000056",
            // long.Parse gives 56, and the method returns "56". Only the length check trims; the
            // Substring works on the untrimmed text.
            if (numeroNfse.Trim().Length > 11)
            {
                numeroNfse = (long.Parse(numeroNfse.Substring(4))).ToString();
            }
            if (!(numeroNfse == null || numeroNfse == ""))
            {
                try
                {
                    numeroNota = int.Parse(numeroNfse);
                }
                catch
                {
                    // Example: "A123" fails the first parse, so "123" is parsed instead. An
                    // 11-digit value above int.MaxValue fails both parses, and the second
                    // exception leaves the method.
                    numeroNota = int.Parse(numeroNfse.Substring(1));
                }

            }

            return numeroNota.ToString();
        }


        /// <summary>
        /// Turns the raw NFS-e-by-RPS reply into a ConsultarNfseRpsResposta XML. Any Numero element
        /// means success, and one CompNfse is built. Otherwise each MensagemRetorno becomes a
        /// message, and any exception gives the E99 message.
        /// </summary>
        public string ConverteConsultarNfseRpsRespostaOrig(string respPref, nfsetipos.BeltaroConsultarNfseRpsEnvio envio)
        {
            string respJalbenia = "";
            
            XmlDocument xmlPref = new System.Xml.XmlDocument();
            XmlNodeList mensagem = null;
            
            try
            {
                try
                {
                    xmlPref.LoadXml(respPref);

                }
                catch
                {
                    respPref = "<?xml version=\"1.0\"?>" + respPref;
                    xmlPref.LoadXml(respPref);
                }
                XmlNodeList lote = xmlPref.GetElementsByTagName("Numero", "*");
                // Success is judged only by the presence of some Numero element anywhere in the
                // reply, so a reply carrying both messages and a Numero is treated as a note.
                if (lote != null && lote.Count > 0)
                {
                    respJalbenia = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ConsultarNfseRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                        MontaCompNfse(respPref, envio.ConsultarNfseRpsEnvio.Prestador.CpfCnpj.Item) +
                            "</ConsultarNfseRpsResposta>";
                }
                else
                {
                    // With neither Numero nor MensagemRetorno, the loop adds nothing and an empty
                    // ListaMensagemRetorno is returned. Child indexes 0 and 1 are assumed to be
                    // Codigo and Mensagem.
                    mensagem = xmlPref.GetElementsByTagName("MensagemRetorno", "*");
                    string msg = "";
                    foreach (XmlNode msgRet in mensagem)
                    {
                        msg = msg + "<MensagemRetorno>" +
                        "<Codigo>" + msgRet.ChildNodes.Item(0).InnerText + "</Codigo>" +
                        "<Mensagem>" + System.Security.SecurityElement.Escape(msgRet.ChildNodes.Item(1).InnerText) + "</Mensagem>" +
                        "</MensagemRetorno>";
                    }
                    respJalbenia = "<ConsultarNfseRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                "<ListaMensagemRetorno>" +
                                msg +
                                "</ListaMensagemRetorno>" +
                                "</ConsultarNfseRpsResposta>";
                }
            }
            catch (Exception e)
            {
                // Covers both an unparsable reply and a failure inside MontaCompNfse, and logs the
                // exception message.
                nfsecomum.Log.WriteLine("Nota com erro 2(catch): " + e.Message);
                respJalbenia = "<ConsultarNfseRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                "<ListaMensagemRetorno>" +
                                "<MensagemRetorno>" +
                                "<Codigo>E99</Codigo>" +
                                "<Mensagem>Erro de exceção no plugin_tinusws</Mensagem>" +
                                "<Correcao>Verficiar Log do integrador para identificar erro.</Correcao>" +
                                "</MensagemRetorno>" +
                                "</ListaMensagemRetorno>" +
                                "</ConsultarNfseRpsResposta>";
            }

            return respJalbenia;
        }

        /// <summary>
        /// Turns the raw number-query reply into a ConsultarNfseFaixaResposta XML, following the
        /// same rules as the RPS query. On success the single CompNfse is wrapped in ListaNfse, and
        /// the parse retry with a declaration works as in the other query replies.
        /// </summary>
        public string ConverteConsultarNfseFaixaRespostaOrig(string respostacetil, nfsetipos.BeltaroConsultarNfseEnvio envio)
        {
            string respJalbenia = "";
            XmlDocument xmlPref = new System.Xml.XmlDocument();
            XmlNodeList mensagem = null;

            try
            {
                try
                {
                    xmlPref.LoadXml(respostacetil);
                }
                catch
                {
                    respostacetil = "<?xml version=\"1.0\"?>" + respostacetil;
                    xmlPref.LoadXml(respostacetil);
                }
                XmlNodeList lote = xmlPref.GetElementsByTagName("Numero", "*");
                if (lote != null && lote.Count > 0)
                {
                    // Only one CompNfse is produced, built from the first matching elements, even
                    // if the reply holds several notes.
                    respJalbenia = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                        "<ConsultarNfseFaixaResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                        "<ListaNfse>" +
                        MontaCompNfse(respostacetil, envio.ConsultarNfseFaixaEnvio.Prestador.CpfCnpj.Item) +
                        "</ListaNfse>" +
                    "</ConsultarNfseFaixaResposta>";
                }
                else
                {
                    mensagem = xmlPref.GetElementsByTagName("MensagemRetorno", "*");
                    string msg = "";
                    // Code and message are taken from the first two children of each
                    // MensagemRetorno; Correcao is not copied here.
                    foreach (XmlNode msgRet in mensagem)
                    {
                        msg = msg + "<MensagemRetorno>" +
                        "<Codigo>" + msgRet.ChildNodes.Item(0).InnerText + "</Codigo>" +
                        "<Mensagem>" + System.Security.SecurityElement.Escape(msgRet.ChildNodes.Item(1).InnerText) + "</Mensagem>" +
                        "</MensagemRetorno>";
                    }
                    respJalbenia = "<ConsultarNfseFaixaResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                "<ListaMensagemRetorno>" +
                                msg +
                                "</ListaMensagemRetorno>" +
                                "</ConsultarNfseFaixaResposta>";
                }
            }
            catch (Exception e)
            {
                // Unlike the other reply converters, this logs the full exception text, including
                // its stack trace.
                nfsecomum.Log.WriteLine("Nota com erro 2: catch" + e.ToString());
                respJalbenia = "<ConsultarNfseFaixaResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                "<ListaMensagemRetorno>" +
                                "<MensagemRetorno>" +
                                "<Codigo>E99</Codigo>" +
                                "<Mensagem>Erro de exceção no plugin_tinusws</Mensagem>" +
                                "<Correcao>Verficiar Log do integrador para identificar erro.</Correcao>" +
                                "</MensagemRetorno>" +
                                "</ListaMensagemRetorno>" +
                                "</ConsultarNfseFaixaResposta>";
            }
            return respJalbenia;
        }
        /// <summary>
        /// Turns the raw cancellation reply into a CancelarNfseResposta XML. A Numero element means
        /// success and is expanded by MontaRetCancelamento. Otherwise the messages are copied with
        /// an optional Correcao, and any exception gives the E99 message.
        /// </summary>
        public string ConverteCancelarNfseRespostaOrig(string respPref, nfsetipos.BeltaroCancelarNfseEnvio envio)
        {
            string respJalbenia = "";

            XmlDocument xmlPref = new System.Xml.XmlDocument();
            XmlNodeList mensagem = null;

            try
            {
                // There is no retry with a declaration here, so a reply that fails the first parse
                // goes straight to the E99 reply.
                xmlPref.LoadXml(respPref);
                mensagem = xmlPref.GetElementsByTagName("Numero", "*");
                // The presence of any Numero element is read as a confirmed cancellation.
                if (mensagem != null && mensagem.Count > 0)
                {
                    respJalbenia = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                        "<CancelarNfseResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                        MontaRetCancelamento(respPref, envio) +
                        "</CancelarNfseResposta>";
                }
                else
                {
                    mensagem = xmlPref.GetElementsByTagName("MensagemRetorno", "*");
                    string msg = "";
                    foreach (XmlNode msgRet in mensagem)
                    {
                        msg = msg + "<MensagemRetorno>" +
                        "<Codigo>" + msgRet.ChildNodes.Item(0).InnerText + "</Codigo>" +
                        "<Mensagem>" + System.Security.SecurityElement.Escape(msgRet.ChildNodes.Item(1).InnerText) + "</Mensagem>";
                        // Correcao is added only when a message has more than two children, and it
                        // is escaped like the message text.
                        if (msgRet.ChildNodes.Count > 2)
                        {
                            msg = msg + "<Correcao>" + System.Security.SecurityElement.Escape(msgRet.ChildNodes.Item(2).InnerText) + "</Correcao>";
                        }
                        msg = msg + "</MensagemRetorno>";
                    }
                    respJalbenia = "<CancelarNfseResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                "<ListaMensagemRetorno>" +
                                msg +
                                "</ListaMensagemRetorno>" +
                            "</CancelarNfseResposta>";
                }
            }
            catch
            {
                // Only a fixed text is logged here, so the cause of the failure does not appear in
                // the log.
                nfsecomum.Log.WriteLine("Nota com erro 2: catch");
                respJalbenia = "<CancelarNfseResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                    "<ListaMensagemRetorno>" +
                    "<MensagemRetorno>" +
                    "<Codigo>E99</Codigo>" +
                    "<Mensagem>Erro de exceção no plugin_tinusws</Mensagem>" +
                    "<Correcao>Verficiar Log do integrador para identificar erro.</Correcao>" +
                    "</MensagemRetorno>" +
                    "</ListaMensagemRetorno>" +
                "</CancelarNfseResposta>";
            }
            return respJalbenia;
        }
        /// <summary>
        /// Builds the RetCancelamento fragment from the raw cancellation reply. Number, CNPJ,
        /// municipal registration, code and time come from the first matching elements of the
        /// reply, and CodigoMunicipio comes from the original request. Throws when the reply does
        /// not parse or lacks any of the five elements.
        /// </summary>
        public static string MontaRetCancelamento(string respPrefeitura, nfsetipos.BeltaroCancelarNfseEnvio envio)
        {
            XmlDocument xmlPref = new XmlDocument();
            // The trailing UTC marker is removed before parsing, so
            // "T10:15:00Z</DataHoraCancelamento>" becomes "T10:15:00</DataHoraCancelamento>", and
            // DataHora is written without a zone.
            respPrefeitura = respPrefeitura.Replace("Z</DataHoraCancelamento>", "</DataHoraCancelamento>");

            xmlPref.LoadXml(respPrefeitura);

            XmlNodeList cnpj = xmlPref.GetElementsByTagName("Cnpj", "*");
            XmlNodeList dataHoraCancelamento = xmlPref.GetElementsByTagName("DataHoraCancelamento", "*");
            XmlNodeList numero = xmlPref.GetElementsByTagName("Numero", "*");
            XmlNodeList inscricaoMunicipal = xmlPref.GetElementsByTagName("InscricaoMunicipal", "*");
            XmlNodeList codigoCancelamento = xmlPref.GetElementsByTagName("CodigoCancelamento", "*");

            // The first Numero in document order is taken as the note number.
            string numeroNota = numero[0].InnerText;

            // The option for removing leading zeros is looked up with the CNPJ from the request,
            // not the one in the reply. With "sim", "000123" becomes "123".
            if (FunGenericas.BuscaComplementosConfigurador(envio.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item, "retirarZerosEsquerda").Trim().ToLower().Equals("sim"))
            {
                numeroNota = numeroNota.TrimStart('0');
            }

            // versao is always "2.01" in this fragment. The Cnpj element receives the first Cnpj
            // found anywhere in the reply.
            string compnfse = "<RetCancelamento>" +
                "<NfseCancelamento versao=\"2.01\">" +
                "<Confirmacao>" +
                "<Pedido>" +
                "<InfPedidoCancelamento>" +
                "<IdentificacaoNfse>" +
                    "<Numero>" + numeroNota + "</Numero>" +
                    "<CpfCnpj><Cnpj>" + cnpj[0].InnerText + "</Cnpj></CpfCnpj>" +
                    "<InscricaoMunicipal>" + inscricaoMunicipal[0].InnerText + "</InscricaoMunicipal>" +
                    "<CodigoMunicipio>" + envio.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio + "</CodigoMunicipio>" +
                    "</IdentificacaoNfse>" +
                    "<CodigoCancelamento>" + codigoCancelamento[0].InnerText + "</CodigoCancelamento>" +
                    "</InfPedidoCancelamento>" +
                    "</Pedido>" +
                    "<DataHora>" + dataHoraCancelamento[0].InnerText + "</DataHora>" +
                    "</Confirmacao>" +
                    "</NfseCancelamento>" +
                    "</RetCancelamento>";
            return compnfse;
        }

        /// <summary>
        /// Keeps numbers of up to 7 characters as they are and drops the first four characters of
        /// longer ones, for example "123456789" becomes "56789". The argument must not be null.
        /// </summary>
        private string NumeroNota(string psNumero)
        {
            if (psNumero.Length > 7)
            {
                return psNumero.Substring(4);
            }
            else
            {
                return psNumero;
            }
        }
    }
}
