using System.Xml.Serialization;

namespace nfse_tinusws_consultarLote
{
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcIdentificacaoOrgaoGerador {
		
		public int CodigoMunicipio;
		
		public string Uf;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcIdentificacaoIntermediarioServico {
		
		public string RazaoSocial;
		
		public tcCpfCnpj CpfCnpj;
		
		public string InscricaoMunicipal;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcCpfCnpj {
		
		public string Cpf;
		
		public string Cnpj;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcIdentificacaoTomador {
		
		public tcCpfCnpj CpfCnpj;
		
		public string InscricaoMunicipal;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcDadosTomador {
		
		public tcIdentificacaoTomador IdentificacaoTomador;
		
		public string RazaoSocial;
		
		public tcEndereco Endereco;
		
		public tcContato Contato;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcEndereco {
		
		public string Endereco;
		
		public string Numero;
		
		public string Complemento;
		
		public string Bairro;
		
		public int CodigoMunicipio;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool CodigoMunicipioSpecified;
		
		public string Uf;
		
		public int Cep;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool CepSpecified;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcContato {
		
		public string Telefone;
		
		public string Email;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcDadosPrestador {
		
		public tcIdentificacaoPrestador IdentificacaoPrestador;
		
		public string RazaoSocial;
		
		public string NomeFantasia;
		
		public tcEndereco Endereco;
		
		public tcContato Contato;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcValores {
		
		public decimal ValorServicos;
		
		public decimal ValorDeducoes;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ValorDeducoesSpecified;
		
		public decimal ValorPis;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ValorPisSpecified;
		
		public decimal ValorCofins;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ValorCofinsSpecified;
		
		public decimal ValorInss;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ValorInssSpecified;
		
		public decimal ValorIr;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ValorIrSpecified;
		
		public decimal ValorCsll;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ValorCsllSpecified;
		
		public sbyte IssRetido;
		
		public decimal ValorIss;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ValorIssSpecified;
		
		public decimal ValorIssRetido;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ValorIssRetidoSpecified;
		
		public decimal OutrasRetencoes;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool OutrasRetencoesSpecified;
		
		public decimal BaseCalculo;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool BaseCalculoSpecified;
		
		public decimal Aliquota;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool AliquotaSpecified;
		
		public decimal ValorLiquidoNfse;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ValorLiquidoNfseSpecified;
		
		public decimal DescontoIncondicionado;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DescontoIncondicionadoSpecified;
		
		public decimal DescontoCondicionado;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DescontoCondicionadoSpecified;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcDadosServico {
		
		public tcValores Valores;
		
		public string ItemListaServico;
		
		public string CodigoCnae;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool CodigoCnaeSpecified;
		
		public string CodigoTributacaoMunicipio;
		
		public string Discriminacao;
		
		public int CodigoMunicipio;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcIdentificacaoRps {
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string Numero;
		
		public string Serie;
		
		public sbyte Tipo;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcInfNfse {
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string Numero;
		
		public string CodigoVerificacao;
		
		public string DataEmissao;
		
		public tcIdentificacaoRps IdentificacaoRps;
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="date")]
		public System.DateTime DataEmissaoRps;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DataEmissaoRpsSpecified;
		
		public sbyte NaturezaOperacao;
		
		public sbyte RegimeEspecialTributacao;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool RegimeEspecialTributacaoSpecified;
		
		public sbyte OptanteSimplesNacional;
		
		public sbyte IncentivadorCultural;
		
		public string Competencia;
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string NfseSubstituida;
		
		public string OutrasInformacoes;
		
		public tcDadosServico Servico;
		
		public decimal ValorCredito;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ValorCreditoSpecified;
		
		public tcDadosPrestador PrestadorServico;
		
		public tcDadosTomador TomadorServico;
		
		public tcIdentificacaoIntermediarioServico IntermediarioServico;
		
		public tcIdentificacaoOrgaoGerador OrgaoGerador;
		
		public tcDadosConstrucaoCivil ContrucaoCivil;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcNfse {
		
		public tcInfNfse InfNfse;
		
		[System.Xml.Serialization.XmlElementAttribute("Signature", Namespace="http://www.w3.org/2000/09/xmldsig#")]
		public SignatureType[] Signature;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcCompNfse {
		
		public tcNfse Nfse;
		
		public tcCancelamentoNfse NfseCancelamento;
		
		public tcSubstituicaoNfse NfseSubstituicao;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class ConsultarLoteRpsResposta {
		
		[System.Xml.Serialization.XmlArrayItemAttribute("CompNfse")]
		public tcCompNfse[] ListaNfse;
		
		[System.Xml.Serialization.XmlArrayItemAttribute("MensagemRetorno")]
		public tcMensagemRetorno[] ListaMensagemRetorno;
	}
	
	[
	System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c"),
	System.Diagnostics.DebuggerStepThroughAttribute(),
	System.ComponentModel.DesignerCategoryAttribute("code"),
	System.Web.Services.WebServiceBindingAttribute(Name="ConsultarLoteRpsSoap", Namespace="http://www.tinus.com.br")
	]
	public class ConsultarLoteRps : System.Web.Services.Protocols.SoapHttpClientProtocol {
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class ConsultarLoteRpsEnvio {
		
		public tcIdentificacaoPrestador Prestador;
		
		public string Protocolo;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcIdentificacaoPrestador {
		
		public string Cnpj;
		
		public string InscricaoMunicipal;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcMensagemRetorno {
		
		public string Codigo;
		
		public string Mensagem;
		
		public string Correcao;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
	public class SignatureType {
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcDadosConstrucaoCivil {
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcCancelamentoNfse {
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcSubstituicaoNfse {
	}
}
