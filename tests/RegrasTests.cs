/*
 * Exercises the plugin's conversion helpers directly, with no server involved. It covers number
 * normalisation, turning a provider lot-query reply into the standard response with a situation
 * code, building the standard note and cancellation fragments, and the typed converters from the
 * provider's generated classes to the standard ones. Sample requests come from XML files through
 * Amostras.Le. One test writes the host's per-CNPJ settings file and deletes it in a finally
 * block, so MontaCompNfse and MontaRetCancelamento give different results depending on whether
 * that file exists when they run.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using nfsetipos;
using plugins;
using Xunit;

// The host's log and settings files are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Shared by both test classes to load sample requests.
    /// </summary>
    public static class Amostras
    {
        /// <summary>
        /// Reads amostras/&lt;nome&gt;.xml under the test binaries' base directory and deserialises
        /// it with the standard namespace as default, so the sample's root element must be in that
        /// namespace. A missing file throws from StreamReader and fails the calling test.
        /// </summary>
        public static T Le<T>(string nome)
        {
            using (StreamReader leitor = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "amostras", nome + ".xml")))
                return (T)new XmlSerializer(typeof(T), "http://www.abrasf.org.br/nfse.xsd").Deserialize(leitor);
        }
    }

    public class RegrasTests
    {
        /// <summary>
        /// Same CNPJ as the sample requests' provider, as the assertion in
        /// ConversoresTipadosLevamAoPadrao shows; it is also the CNPJ the settings lines below are
        /// keyed on.
        /// </summary>
        private const string CNPJ = "11222333000181";
        /// <summary>
        /// Provider-style lot-query reply with one note whose number carries leading zeros, whose
        /// RPS number is "0007" and whose emission time ends in Z, so the tests can see how padding
        /// and the UTC suffix are handled.
        /// </summary>
        private const string NOTA = "<ConsultarLoteRpsResult xmlns=\"http://www.tinus.com.br\"><ListaNfse><CompNfse><Nfse><InfNfse>" +
            "<Numero>000123</Numero><CodigoVerificacao>AB12</CodigoVerificacao><DataEmissao>2026-12-10T10:00:00Z</DataEmissao>" +
            "<IdentificacaoRps><Numero>0007</Numero><Serie>A</Serie><Tipo>1</Tipo></IdentificacaoRps>" +
            "</InfNfse></Nfse></CompNfse></ListaNfse></ConsultarLoteRpsResult>";
        /// <summary>
        /// Provider-style cancellation reply for the same padded note number, embedding the CNPJ
        /// constant.
        /// </summary>
        private const string CANCELAMENTO = "<CancelarNfseResult xmlns=\"http://www.tinus.com.br\"><Cancelamento><Confirmacao><Pedido><InfPedidoCancelamento>" +
            "<IdentificacaoNfse><Numero>000123</Numero><Cnpj>" + CNPJ + "</Cnpj><InscricaoMunicipal>12345</InscricaoMunicipal></IdentificacaoNfse>" +
            "<CodigoCancelamento>2</CodigoCancelamento></InfPedidoCancelamento></Pedido>" +
            "<DataHoraCancelamento>2026-12-10T11:00:00Z</DataHoraCancelamento></Confirmacao></Cancelamento></CancelarNfseResult>";

        [Fact]
        public void RetornaNumeroNfseNormalizaONumero()
        {
            // The three cases pin the expected normalisation: a long prefixed number keeps only
            // 42, empty input becomes "0", and a leading letter is dropped.
            Assert.Equal("42", plugin_tinusws.retornaNumeroNfse("202600000042"));
            Assert.Equal("0", plugin_tinusws.retornaNumeroNfse(""));
            Assert.Equal("42", plugin_tinusws.retornaNumeroNfse("A42"));
        }

        /// <summary>
        /// Each row gives a raw provider reply, the expected situation and an expected fragment.
        /// E92 maps to situation 2, any other message maps to 3 with Correcao carried over, a note
        /// list maps to 4 with zeros stripped and the Z dropped, and text that is not XML maps to 1
        /// with code E99.
        /// </summary>
        [Theory]
        [InlineData("<R><MensagemRetorno><Codigo>E92</Codigo><Mensagem>Em processamento</Mensagem></MensagemRetorno></R>", "<Situacao>2</Situacao>", "<Codigo>E92</Codigo>")]
        [InlineData("<R><MensagemRetorno><Codigo>E10</Codigo><Mensagem>Recusado</Mensagem><Correcao>Corrija</Correcao></MensagemRetorno></R>", "<Situacao>3</Situacao>", "<Correcao>Corrija</Correcao>")]
        [InlineData(NOTA, "<Situacao>4</Situacao>", "<Numero>123</Numero><CodigoVerificacao>AB12</CodigoVerificacao><DataEmissao>2026-12-10T10:00:00</DataEmissao>")]
        [InlineData("resposta que não é XML", "<Situacao>1</Situacao>", "<Codigo>E99</Codigo>")]
        public void ConsultaDeLoteDaASituacaoPelaResposta(string respostaProvedor, string situacao, string trecho)
        {
            // Ambiente is left unset; only the wrapped sample request is passed along with the
            // reply.
            BeltaroConsultarLoteRpsEnvio envio = new BeltaroConsultarLoteRpsEnvio { ConsultarLoteRpsEnvio = Amostras.Le<ConsultarLoteRpsEnvio>("ConsultarLoteRpsEnvio") };

            // Unlike the typed converters, this instance method takes the provider's raw reply
            // text.
            string resposta = new plugin_tinusws().ConverteConsultarLoteRpsRespostaOrig(respostaProvedor, envio);

            Assert.Contains(situacao, resposta);
            Assert.Contains(trecho, resposta);
        }

        [Fact]
        public void ConfiguracaoDoCnpjDecideONumeroDaNota()
        {
            // With no settings file present, the note number loses its zeros ("000123" to "123"),
            // the RPS number keeps them ("0007"), and the cancellation keeps the provider's padded
            // number.
            BeltaroCancelarNfseEnvio cancelamento = new BeltaroCancelarNfseEnvio { CancelarNfseEnvio = Amostras.Le<CancelarNfseEnvio>("CancelarNfseEnvio") };
            Assert.Contains("<Numero>123</Numero>", plugin_tinusws.MontaCompNfse(NOTA, CNPJ));
            Assert.Contains("<Numero>0007</Numero>", plugin_tinusws.MontaCompNfse(NOTA, CNPJ));
            Assert.Contains("<Numero>000123</Numero>", plugin_tinusws.MontaRetCancelamento(CANCELAMENTO, cancelamento));

            // Each line is CNPJ;option;value. The first line targets a different CNPJ, so it must
            // not affect CNPJ. The last value " Sim " has spaces and a capital, and the test still
            // expects it to switch the option on.
            File.WriteAllLines(Funcoes.FunGenericas.ARQUIVO, new[] { "99888777000166;numeroNotaPrefeitura;sim", CNPJ + ";numeroNotaPrefeitura;sim", CNPJ + ";retirarZerosEsquerda; Sim " });
            try
            {
                // With only numeroNotaPrefeitura set, the note number stays exactly as the
                // provider sent it.
                Assert.Contains("<Numero>000123</Numero>", plugin_tinusws.MontaCompNfse(NOTA, "99888777000166"));
                // With both options for CNPJ, the note number is stripped and the RPS number
                // becomes 7 instead of 0007.
                string nota = plugin_tinusws.MontaCompNfse(NOTA, CNPJ);
                Assert.Contains("<Numero>123</Numero>", nota);
                Assert.Contains("<Numero>7</Numero>", nota);
                // With the settings in place, the cancellation reply strips the number, inserts
                // CodigoMunicipio right after the identification, and writes DataHora without the
                // Z.
                string retorno = plugin_tinusws.MontaRetCancelamento(CANCELAMENTO, cancelamento);
                Assert.Contains("<Numero>123</Numero>", retorno);
                Assert.Contains("<CodigoMunicipio>3550308</CodigoMunicipio></IdentificacaoNfse><CodigoCancelamento>2</CodigoCancelamento>", retorno);
                Assert.Contains("<DataHora>2026-12-10T11:00:00</DataHora>", retorno);
            }
            finally
            {
                // Deleted in finally so that later tests, including the Theory above, run without
                // the settings file.
                File.Delete(Funcoes.FunGenericas.ARQUIVO);
            }
        }

        [Fact]
        public void ConversoresTipadosLevamAoPadrao()
        {
            plugin_tinusws plugin = new plugin_tinusws();
            // The request converter copies the provider Cnpj, InscricaoMunicipal and protocol from
            // the sample into the provider request type.
            nfse_tinusws_consultarLote.ConsultarLoteRpsEnvio pedido = plugin.ConverteConsultarLoteRpsEnvio(Amostras.Le<ConsultarLoteRpsEnvio>("ConsultarLoteRpsEnvio"));
            Assert.Equal(new[] { CNPJ, "12345", "1" }, new[] { pedido.Prestador.Cnpj, pedido.Prestador.InscricaoMunicipal, pedido.Protocolo });

            nfse_tinus.ListaMensagemRetorno mensagens = new nfse_tinus.ListaMensagemRetorno { MensagemRetorno = new[] { new nfse_tinus.tcMensagemRetorno { Codigo = "E101", Mensagem = "Protocolo não encontrado" } } };
            // A message list passes through with code and text unchanged, only retyped into the
            // standard class.
            ListaMensagemRetorno lista = (ListaMensagemRetorno)plugin.ConverteConsultarLoteRpsResposta(new nfse_tinus.ConsultarLoteRpsResposta { Item = mensagens }).Item;
            Assert.Equal("E101", lista.MensagemRetorno[0].Codigo);
            Assert.Equal("Protocolo não encontrado", lista.MensagemRetorno[0].Mensagem);

            // Provider note with services 1000, PIS 6.5 (flagged Specified), IR 15 (not flagged),
            // withheld ISS, and NaturezaOperacao 3.
            nfse_tinus.tcInfNfse nota = new nfse_tinus.tcInfNfse
            {
                Numero = "15", CodigoVerificacao = "XY9", DataEmissao = "2026-12-10T10:00:00", Competencia = "2026-12-01", NaturezaOperacao = 3,
                Servico = new nfse_tinus.tcDadosServico { Valores = new nfse_tinus.tcValores { ValorServicos = 1000m, ValorPis = 6.5m, ValorPisSpecified = true, ValorIr = 15m, IssRetido = 1 } },
                PrestadorServico = new nfse_tinus.tcDadosPrestador { IdentificacaoPrestador = new nfse_tinus.tcIdentificacaoPrestador { Cnpj = CNPJ } },
                TomadorServico = new nfse_tinus.tcDadosTomador { IdentificacaoTomador = new nfse_tinus.tcIdentificacaoTomador { CpfCnpj = new nfse_tinus.tcCpfCnpj { Item = "12345678909", ItemElementName = nfse_tinus.ItemChoiceType.Cpf } } }
            };
            // The reply's Item is a tcCompNfse here, so the cast differs from the message-list
            // case above.
            tcInfNfse padrao = ((tcCompNfse)plugin.ConverteConsultarLoteRpsResposta(new nfse_tinus.ConsultarLoteRpsResposta { Item = new nfse_tinus.tcCompNfse { Nfse = new nfse_tinus.tcNfse { InfNfse = nota } } }).Item).Nfse.InfNfse;
            Assert.Equal("15", padrao.Numero);
            // The string emission time becomes a DateTime.
            Assert.Equal(new DateTime(2026, 12, 10, 10, 0, 0), padrao.DataEmissao);
            // Expected net value is 1000 − 6.5 = 993.5; the IR of 15, with no ValorIrSpecified, is
            // not deducted.
            Assert.Equal(993.5m, padrao.ValoresNfse.ValorLiquidoNfse);
            tcInfDeclaracaoPrestacaoServico declaracao = padrao.DeclaracaoPrestacaoServico.InfDeclaracaoPrestacaoServico;
            // The provider's NaturezaOperacao 3 is expected to land in ExigibilidadeISS.
            Assert.Equal(3, declaracao.Servico.ExigibilidadeISS);
            Assert.Equal(1, declaracao.Servico.IssRetido);
            // The prestador's Cnpj moves into the standard CpfCnpj choice, and the tomador keeps
            // its Cpf element name.
            Assert.Equal(CNPJ, declaracao.Prestador.CpfCnpj.Item);
            Assert.Equal(ItemChoiceType.Cpf, declaracao.Tomador.IdentificacaoTomador.CpfCnpj.ItemElementName);
        }
    }
}
