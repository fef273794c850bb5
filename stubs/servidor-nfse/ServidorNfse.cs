// Stand-in for the provider's NFS-e SOAP web service (RecepcionarLoteRps, ConsultarLoteRps,
// ConsultarNfsePorRps, ConsultarNfse and CancelarNfse), which is a municipal server that can't be
// had here. It listens with HttpListener on the one address that it is given, keeps its batches
// and invoices in memory while it runs and does not check signatures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace servidor_nfse
{
    public class ServidorNfse
    {
        private static readonly XNamespace T = "http://www.tinus.com.br";
        private static readonly XNamespace SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly string[] OPERACOES = { "RecepcionarLoteRps", "ConsultarLoteRps", "ConsultarNfsePorRps", "ConsultarNfse", "CancelarNfse" };

        private class Nota
        {
            public string Numero, Cnpj, Rps;
            public bool Cancelada;
            public XElement CompNfse;
        }

        private class Lote
        {
            public string Protocolo, Cnpj, NumeroLote;
            public List<Nota> Notas = new List<Nota>();
        }

        private readonly HttpListener ouvinte = new HttpListener();
        private readonly object trava = new object();
        private readonly List<Lote> lotes = new List<Lote>();
        private readonly List<Nota> notas = new List<Nota>();

        public ServidorNfse(string endereco)
        {
            ouvinte.Prefixes.Add(endereco);
        }

        public void Iniciar()
        {
            ouvinte.Start();
            new Thread(Atende) { IsBackground = true }.Start();
        }

        public void Parar()
        {
            ouvinte.Close();
        }

        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("uso: mono servidor-nfse.exe http://127.0.0.1:PORTA/");
                return;
            }
            new ServidorNfse(args[0]).Iniciar();
            Console.WriteLine("Servidor NFS-e ouvindo em " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        private void Atende()
        {
            while (ouvinte.IsListening)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = ouvinte.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                // The operation is the last name before ".CLS" in the address.
                string caminho = contexto.Request.Url.AbsolutePath;
                string operacao = OPERACOES.FirstOrDefault(o => caminho.EndsWith("." + o + ".CLS", StringComparison.OrdinalIgnoreCase));
                string corpo = new StreamReader(contexto.Request.InputStream, Encoding.UTF8).ReadToEnd();
                if (operacao == null)
                {
                    contexto.Response.StatusCode = 404;
                }
                else
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(Responde(operacao, corpo));
                    contexto.Response.ContentType = "text/xml; charset=utf-8";
                    contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                contexto.Response.Close();
            }
        }

        private string Responde(string operacao, string corpo)
        {
            XElement arg;
            try
            {
                arg = XDocument.Parse(corpo).Descendants().First(e => e.Name.LocalName == "Arg");
            }
            catch (Exception e)
            {
                return Resultado(operacao, Erro("Requisição inválida: " + e.Message));
            }
            lock (trava)
            {
                switch (operacao)
                {
                    case "RecepcionarLoteRps": return Resultado(operacao, RecepcionarLoteRps(arg));
                    case "ConsultarLoteRps": return Resultado(operacao, ConsultarLoteRps(arg));
                    case "ConsultarNfsePorRps": return Resultado(operacao, ConsultarNfsePorRps(arg));
                    case "ConsultarNfse": return Resultado(operacao, ConsultarNfse(arg));
                    default: return Resultado(operacao, CancelarNfse(arg));
                }
            }
        }

        private object[] RecepcionarLoteRps(XElement arg)
        {
            XElement loteRps = Filho(arg, "LoteRps");
            if (loteRps == null)
                return Erro("Elemento LoteRps não encontrado.");
            string cnpj = Valor(loteRps, "Cnpj");
            string numeroLote = Valor(loteRps, "NumeroLote");
            List<XElement> listaInfRps = loteRps.Descendants().Where(e => e.Name.LocalName == "InfRps").ToList();
            if (lotes.Any(l => l.Cnpj == cnpj && Igual(l.NumeroLote, numeroLote)))
                return Mensagem("E100", "Lote " + numeroLote + " já enviado por este CNPJ.", "Envie o lote com outro NumeroLote.");
            if (Valor(loteRps, "QuantidadeRps") != listaInfRps.Count.ToString())
                return Mensagem("E105", "QuantidadeRps difere do número de RPS do lote.", "Informe em QuantidadeRps o número de RPS enviados.");

            string agora = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            Lote lote = new Lote { Protocolo = (lotes.Count + 1).ToString(), Cnpj = cnpj, NumeroLote = numeroLote };
            foreach (XElement infRps in listaInfRps)
            {
                Nota nota = new Nota { Numero = (notas.Count + 1).ToString(), Cnpj = Valor(infRps, "Prestador", "Cnpj") };
                XElement identificacaoRps = Filho(infRps, "IdentificacaoRps");
                nota.Rps = ChaveRps(identificacaoRps);
                string dataEmissaoRps = Valor(infRps, "DataEmissao");
                nota.CompNfse = new XElement(T + "CompNfse", new XElement(T + "Nfse", new XElement(T + "InfNfse",
                    new XElement(T + "Numero", nota.Numero),
                    new XElement(T + "CodigoVerificacao", Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper()),
                    new XElement(T + "DataEmissao", agora),
                    new XElement(T + "IdentificacaoRps",
                        new XElement(T + "Numero", Valor(identificacaoRps, "Numero")),
                        new XElement(T + "Serie", Valor(identificacaoRps, "Serie")),
                        new XElement(T + "Tipo", Valor(identificacaoRps, "Tipo"))),
                    new XElement(T + "DataEmissaoRps", dataEmissaoRps.Substring(0, Math.Min(10, dataEmissaoRps.Length))),
                    new XElement(T + "NaturezaOperacao", Valor(infRps, "NaturezaOperacao")),
                    new XElement(T + "OptanteSimplesNacional", Valor(infRps, "OptanteSimplesNacional")),
                    new XElement(T + "Servico", new XElement(T + "Valores",
                        new XElement(T + "ValorServicos", Valor(infRps, "Servico", "Valores", "ValorServicos")))),
                    new XElement(T + "PrestadorServico", new XElement(T + "IdentificacaoPrestador",
                        new XElement(T + "Cnpj", nota.Cnpj),
                        new XElement(T + "InscricaoMunicipal", Valor(infRps, "Prestador", "InscricaoMunicipal")))))));
                lote.Notas.Add(nota);
                notas.Add(nota);
            }
            lotes.Add(lote);
            return new object[] {
                new XElement(T + "NumeroLote", numeroLote),
                new XElement(T + "DataRecebimento", agora),
                new XElement(T + "Protocolo", lote.Protocolo) };
        }

        private object[] ConsultarLoteRps(XElement arg)
        {
            string protocolo = Valor(arg, "Protocolo"), cnpj = Valor(arg, "Prestador", "Cnpj");
            Lote lote = lotes.FirstOrDefault(l => l.Protocolo == protocolo && l.Cnpj == cnpj);
            if (lote == null)
                return Mensagem("E101", "Protocolo " + protocolo + " não encontrado para este CNPJ.", "Informe o protocolo recebido no envio do lote.");
            return new object[] { new XElement(T + "ListaNfse", lote.Notas.Select(n => n.CompNfse)) };
        }

        private object[] ConsultarNfsePorRps(XElement arg)
        {
            string cnpj = Valor(arg, "Prestador", "Cnpj"), rps = ChaveRps(Filho(arg, "IdentificacaoRps"));
            Nota nota = notas.FirstOrDefault(n => n.Cnpj == cnpj && n.Rps == rps);
            if (nota == null)
                return Mensagem("E102", "Nenhuma NFS-e emitida para este RPS.", "Verifique o número, a série e o tipo do RPS.");
            return new object[] { nota.CompNfse };
        }

        private object[] ConsultarNfse(XElement arg)
        {
            string numero = Valor(arg, "NumeroNfse");
            Nota nota = Busca(Valor(arg, "Prestador", "Cnpj"), numero);
            if (nota == null)
                return Mensagem("E102", "NFS-e " + numero + " não encontrada para este CNPJ.", "Verifique o número da NFS-e.");
            return new object[] { new XElement(T + "ListaNfse", nota.CompNfse) };
        }

        private object[] CancelarNfse(XElement arg)
        {
            XElement inf = Filho(arg, "InfPedidoCancelamento");
            XElement identificacao = Filho(inf, "IdentificacaoNfse");
            Nota nota = Busca(Valor(identificacao, "Cnpj"), Valor(identificacao, "Numero"));
            if (nota == null)
                return Mensagem("E102", "NFS-e " + Valor(identificacao, "Numero") + " não encontrada para este CNPJ.", "Verifique o número da NFS-e.");
            if (nota.Cancelada)
                return Mensagem("E103", "NFS-e " + nota.Numero + " já está cancelada.", "Nenhuma.");
            nota.Cancelada = true;
            return new object[] { new XElement(T + "Cancelamento", new XElement(T + "Confirmacao",
                new XElement(T + "Pedido", new XElement(T + "InfPedidoCancelamento",
                    new XElement(T + "IdentificacaoNfse",
                        new XElement(T + "Numero", nota.Numero),
                        new XElement(T + "Cnpj", nota.Cnpj),
                        new XElement(T + "InscricaoMunicipal", Valor(identificacao, "InscricaoMunicipal")),
                        new XElement(T + "CodigoMunicipio", Valor(identificacao, "CodigoMunicipio"))),
                    new XElement(T + "CodigoCancelamento", Valor(inf, "CodigoCancelamento")))),
                new XElement(T + "DataHoraCancelamento", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")))) };
        }

        private Nota Busca(string cnpj, string numero)
        {
            return notas.FirstOrDefault(n => n.Cnpj == cnpj && Igual(n.Numero, numero));
        }

        private static string ChaveRps(XElement identificacaoRps)
        {
            return Valor(identificacaoRps, "Numero").TrimStart('0') + "|" + Valor(identificacaoRps, "Serie") + "|" + Valor(identificacaoRps, "Tipo");
        }

        private static bool Igual(string numero1, string numero2)
        {
            return numero1.TrimStart('0') == numero2.TrimStart('0');
        }

        /// <summary>The first element below e with that local name, at any depth.</summary>
        private static XElement Filho(XElement e, string nome)
        {
            return e == null ? null : e.Descendants().FirstOrDefault(d => d.Name.LocalName == nome);
        }

        /// <summary>The text found by following child elements by local name, "" when missing.</summary>
        private static string Valor(XElement e, params string[] caminho)
        {
            foreach (string nome in caminho)
                e = e == null ? null : e.Elements().FirstOrDefault(d => d.Name.LocalName == nome);
            return e == null ? "" : e.Value.Trim();
        }

        private static object[] Mensagem(string codigo, string mensagem, string correcao)
        {
            return new object[] { new XElement(T + "ListaMensagemRetorno", new XElement(T + "MensagemRetorno",
                new XElement(T + "Codigo", codigo), new XElement(T + "Mensagem", mensagem), new XElement(T + "Correcao", correcao))) };
        }

        private static object[] Erro(string mensagem)
        {
            return new object[] { new XElement(T + "CodigoErro", "E104"), new XElement(T + "MensagemErro", mensagem) };
        }

        private static string Resultado(string operacao, object[] conteudo)
        {
            return new XElement(SOAP + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", SOAP.NamespaceName),
                new XElement(SOAP + "Body",
                    new XElement(T + (operacao + "Response"), new XAttribute("xmlns", T.NamespaceName),
                        new XElement(T + (operacao + "Result"), conteudo)))).ToString(SaveOptions.DisableFormatting);
        }
    }
}
