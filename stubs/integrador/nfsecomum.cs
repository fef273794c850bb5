// Stand-in for the host's library nfsecomum: the plugin interface that the host loads plugins
// through, the host's log, its XML signer and its standard "not implemented" reply.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using nfsetipos;

namespace nfsecomum
{
    public interface IPluginSolucao
    {
        void Versao(ref string versao);
        void RetornaURLs(ref string producao, ref string homologacao);
        void BeltaroEnviarLoteRps(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroEnviarLoteRpsSincrono(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, int tentativas, int intervalo, ref string resposta);
        void BeltaroConsultarLoteRps(BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroConsultarNfseRps(BeltaroConsultarNfseRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroConsultarNfse(BeltaroConsultarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroCancelarNfse(BeltaroCancelarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
    }

    public static class Log
    {
        /// <summary>The host's log file, in the working directory.</summary>
        public const string ARQUIVO = "integrador.log";
        private static readonly object trava = new object();

        public static void WriteLine(string linha)
        {
            lock (trava)
            {
                File.AppendAllText(ARQUIVO, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + linha + Environment.NewLine);
            }
        }
    }

    public static class AssinadorXml
    {
        /// <summary>
        /// Signs each element named tag with an enveloped XML-DSig signature that refers to it by
        /// "#" + its atributoId attribute, and appends the signature to the element's parent.
        /// </summary>
        public static void AssinaXML(X509Certificate2 certificado, string tag, string atributoId, string reservado, ref XmlDocument documento)
        {
            foreach (XmlElement elemento in documento.GetElementsByTagName(tag))
            {
                SignedXml assinatura = new SignedXml(documento);
                assinatura.SigningKey = certificado.PrivateKey;

                Reference referencia = new Reference("#" + elemento.GetAttribute(atributoId));
                referencia.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                referencia.AddTransform(new XmlDsigC14NTransform());
                assinatura.AddReference(referencia);

                KeyInfo keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(certificado));
                assinatura.KeyInfo = keyInfo;

                assinatura.ComputeSignature();
                elemento.ParentNode.AppendChild(documento.ImportNode(assinatura.GetXml(), true));
            }
        }
    }

    public static class Rotinas
    {
        public static string OperacaoNaoImplementada(string operacao)
        {
            return "<" + operacao + "Resposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                "<ListaMensagemRetorno>" +
                "<MensagemRetorno>" +
                "<Codigo>E999</Codigo>" +
                "<Mensagem>Operação " + operacao + " não implementada para este provedor</Mensagem>" +
                "<Correcao>Utilize outra operação disponível para o provedor.</Correcao>" +
                "</MensagemRetorno>" +
                "</ListaMensagemRetorno>" +
                "</" + operacao + "Resposta>";
        }
    }
}
