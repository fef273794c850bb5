// The provider's reply types, as the typed converters of plugin_tinusws read them.
namespace nfse_tinus {
	
	/// <summary>
	/// Says which element the string in tcCpfCnpj.Item came from, Cnpj or Cpf.
	/// </summary>
	public enum ItemChoiceType {
		
		Cnpj,
		
		Cpf,
	}
	
	/// <summary>
	/// Has no members, so an instance carries no data from the reply.
	/// </summary>
	public class EnviarLoteRpsResposta {
	}
	
	public class ConsultarLoteRpsResposta {
		
		/// <summary>
		/// Declared as object, so a reader has to test its runtime type before casting, and it is
		/// null when nothing was set.
		/// </summary>
		public object Item;
	}
	
	public class ConsultarNfseRpsResposta {
		
		public object Item;
	}
	
	public class ConsultarNfseResposta {
		
		public object Item;
	}
	
	/// <summary>
	/// Wraps the array of invoices; the array is null until something assigns it.
	/// </summary>
	public class ConsultarNfseRespostaListaNfse {
		
		public tcCompNfse[] CompNfse;
	}
	
	public class CancelarNfseResposta {
		
		public object Item;
	}
	
	/// <summary>
	/// The provider's error list, each entry a code and a message text.
	/// </summary>
	public class ListaMensagemRetorno {
		
		public tcMensagemRetorno[] MensagemRetorno;
	}
	
	public class tcMensagemRetorno {
		
		public string Codigo;
		
		public string Mensagem;
	}
	
	public class tcCompNfse {
		
		/// <summary>
		/// The invoice sits three levels deep (CompNfse, then Nfse, then InfNfse), and any level
		/// can be null.
		/// </summary>
		public tcNfse Nfse;
	}
	
	public class tcNfse {
		
		public tcInfNfse InfNfse;
	}
	
	/// <summary>
	/// DataEmissao is kept as text while DataEmissaoRps is a DateTime, so only the first has to be
	/// parsed by whoever needs it as a date.
	/// </summary>
	public class tcInfNfse {
		
		public string id;
		
		public string Numero;
		
		public string CodigoVerificacao;
		
		public string DataEmissao;
		
		public tcIdentificacaoRps IdentificacaoRps;
		
		public System.DateTime DataEmissaoRps;
		
		/// <summary>
		/// These flags and codes are stored as sbyte, so they hold whole numbers from -128 to 127.
		/// </summary>
		public sbyte NaturezaOperacao;
		
		public sbyte OptanteSimplesNacional;
		
		public sbyte IncentivadorCultural;
		
		public string Competencia;
		
		public tcDadosServico Servico;
		
		public tcDadosPrestador PrestadorServico;
		
		public tcDadosTomador TomadorServico;
		
		public tcIdentificacaoIntermediarioServico IntermediarioServico;
		
		public tcIdentificacaoOrgaoGerador OrgaoGerador;
	}
	
	public class tcIdentificacaoRps {
		
		public string Numero;
		
		public string Serie;
		
		public sbyte Tipo;
	}
	
	public class tcDadosServico {
		
		public tcValores Valores;
		
		public string ItemListaServico;
		
		public string CodigoCnae;
		
		/// <summary>
		/// Under the XmlSerializer convention, a bool named after a field plus Specified records
		/// whether that field was present; false means the field beside it carries no provider
		/// value.
		/// </summary>
		public bool CodigoCnaeSpecified;
		
		public string CodigoTributacaoMunicipio;
		
		public string Discriminacao;
		
		public int CodigoMunicipio;
	}
	
	public class tcValores {
		
		/// <summary>
		/// ValorServicos has no Specified flag, so it always counts as present, and a 0 here is a
		/// value.
		/// </summary>
		public decimal ValorServicos;
		
		public decimal ValorPis;
		
		public bool ValorPisSpecified;
		
		public decimal ValorCofins;
		
		public bool ValorCofinsSpecified;
		
		public decimal ValorInss;
		
		public bool ValorInssSpecified;
		
		public decimal ValorIr;
		
		public bool ValorIrSpecified;
		
		public decimal ValorCsll;
		
		public bool ValorCsllSpecified;
		
		public sbyte IssRetido;
	}
	
	public class tcDadosPrestador {
		
		public tcIdentificacaoPrestador IdentificacaoPrestador;
		
		public tcEndereco Endereco;
	}
	
	public class tcIdentificacaoPrestador {
		
		public string Cnpj;
		
		public string InscricaoMunicipal;
	}
	
	public class tcDadosTomador {
		
		public tcIdentificacaoTomador IdentificacaoTomador;
		
		public string RazaoSocial;
		
		public tcEndereco Endereco;
		
		public tcContato Contato;
	}
	
	public class tcIdentificacaoTomador {
		
		public tcCpfCnpj CpfCnpj;
		
		public string InscricaoMunicipal;
	}
	
	public class tcIdentificacaoIntermediarioServico {
		
		public string RazaoSocial;
		
		public tcCpfCnpj CpfCnpj;
		
		public string InscricaoMunicipal;
	}
	
	/// <summary>
	/// Item holds the digits and ItemElementName says whether they are a CNPJ or a CPF, so the two
	/// are read together.
	/// </summary>
	public class tcCpfCnpj {
		
		public string Item;
		
		public ItemChoiceType ItemElementName;
	}
	
	public class tcEndereco {
		
		public string Endereco;
		
		public string Numero;
		
		public string Complemento;
		
		public string Bairro;
		
		public int CodigoMunicipio;
		
		public bool CodigoMunicipioSpecified;
		
		public string Uf;
		
		/// <summary>
		/// Cep is an int, so a postal code's leading zeros are lost: 01310100 is stored as 1310100.
		/// </summary>
		public int Cep;
	}
	
	public class tcContato {
		
		public string Telefone;
		
		public string Email;
	}
	
	public class tcIdentificacaoOrgaoGerador {
		
		public int CodigoMunicipio;
		
		public string Uf;
	}
	
	/// <summary>
	/// A cancellation confirmation: the echoed request and the moment it was cancelled.
	/// </summary>
	public class tcCancelamentoNfse {
		
		public tcConfirmacaoCancelamento Confirmacao;
	}
	
	public class tcConfirmacaoCancelamento {
		
		public tcPedidoCancelamento Pedido;
		
		public System.DateTime DataHoraCancelamento;
	}
	
	public class tcPedidoCancelamento {
		
		public tcInfPedidoCancelamento InfPedidoCancelamento;
	}
	
	public class tcInfPedidoCancelamento {
		
		public tcIdentificacaoNfse IdentificacaoNfse;
		
		public string CodigoCancelamento;
		
		public string id;
	}
	
	/// <summary>
	/// Identifies an invoice by number, provider CNPJ, municipal registration and municipality
	/// code; Cnpj here is a plain string, not a tcCpfCnpj.
	/// </summary>
	public class tcIdentificacaoNfse {
		
		public string Numero;
		
		public string Cnpj;
		
		public string InscricaoMunicipal;
		
		public int CodigoMunicipio;
	}
}
