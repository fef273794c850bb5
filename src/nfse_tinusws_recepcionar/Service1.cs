using System.Xml.Serialization;
using System.Web.Services;

namespace nfse_tinusws_recepcionar {
	
	[
	System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c"),
	System.Diagnostics.DebuggerStepThroughAttribute(),
	System.ComponentModel.DesignerCategoryAttribute("code"),
	WebServiceBindingAttribute(Name="RecepcionarLoteRpsSoap", Namespace="http://www.tinus.com.br")
	]
	public class RecepcionarLoteRps : System.Web.Services.Protocols.SoapHttpClientProtocol {
		public RecepcionarLoteRps() {
			this.Url = "http://www2.tinus.com.br/csp/testegar/WSNFSE.RecepcionarLoteRps.cls";
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tinus.com.br/WSNFSE.RecepcionarLoteRps.RecepcionarLoteRps", RequestElementName="RecepcionarLoteRps", RequestNamespace="http://www.tinus.com.br", ResponseElementName="RecepcionarLoteRpsResponse", ResponseNamespace="http://www.tinus.com.br", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("RecepcionarLoteRpsResult")]
		public EnviarLoteRpsResposta CallRecepcionarLoteRps(EnviarLoteRpsEnvio Arg) {
			object[] results = this.Invoke("CallRecepcionarLoteRps", new object[] {
						Arg});
			return ((EnviarLoteRpsResposta)(results[0]));
		}
		
		public System.IAsyncResult BeginCallRecepcionarLoteRps(EnviarLoteRpsEnvio Arg, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("CallRecepcionarLoteRps", new object[] {
						Arg}, callback, asyncState);
		}
		
		public EnviarLoteRpsResposta EndCallRecepcionarLoteRps(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((EnviarLoteRpsResposta)(results[0]));
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tinus.com.br/WSNFSE.RecepcionarLoteRps.Test", RequestNamespace="http://www.tinus.com.br", ResponseNamespace="http://www.tinus.com.br", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string Test() {
			object[] results = this.Invoke("Test", new object[0]);
			return ((string)(results[0]));
		}
		
		public System.IAsyncResult BeginTest(System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("Test", new object[0], callback, asyncState);
		}
		
		public string EndTest(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
	}
	
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class EnviarLoteRpsEnvio {
		
		public tcLoteRps LoteRps;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
		public SignatureType Signature;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcLoteRps {
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string NumeroLote;
		
		public string Cnpj;
		
		public string InscricaoMunicipal;
		
		public int QuantidadeRps;
		
		[System.Xml.Serialization.XmlArrayItemAttribute("Rps")]
		public tcRps[] ListaRps;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcRps {
		
		public tcInfRps InfRps;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
		public SignatureType Signature;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcInfRps {
		
		public tcIdentificacaoRps IdentificacaoRps;
		
		public System.DateTime DataEmissao;
		
		public sbyte NaturezaOperacao;
		
		public sbyte RegimeEspecialTributacao;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool RegimeEspecialTributacaoSpecified;
		
		public sbyte OptanteSimplesNacional;
		
		public sbyte IncentivadorCultural;
		
		public sbyte Status;
		
		public tcIdentificacaoRps RpsSubstituido;
		
		public tcDadosServico Servico;
		
		public tcIdentificacaoPrestador Prestador;
		
		public tcDadosTomador Tomador;
		
		public tcIdentificacaoIntermediarioServico IntermediarioServico;
		
		public tcDadosConstrucaoCivil ConstrucaoCivil;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id;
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
	public class tcMensagemRetorno {
		
		public string Codigo;
		
		public string Mensagem;
		
		public string Correcao;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class EnviarLoteRpsResposta {
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string NumeroLote;
		
		public System.DateTime DataRecebimento;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DataRecebimentoSpecified;
		
		public string Protocolo;
		
		[System.Xml.Serialization.XmlArrayItemAttribute("MensagemRetorno")]
		public tcMensagemRetorno[] ListaMensagemRetorno;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
	public class ObjectType {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Id;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string MimeType;
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
		public string Encoding;
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
	public class SPKIDataType {
		
		[System.Xml.Serialization.XmlElementAttribute("SPKISexp", DataType="base64Binary")]
		public byte[][] SPKISexp;
		
		[System.Xml.Serialization.XmlAnyElementAttribute()]
		public System.Xml.XmlElement[] Any;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
	public class PGPDataType {
		
		[System.Xml.Serialization.XmlElementAttribute(Order=0, DataType="base64Binary")]
		public byte[] PGPKeyID;
		
		[System.Xml.Serialization.XmlElementAttribute(Order=1, DataType="base64Binary")]
		public byte[] PGPKeyPacket;
		
		[System.Xml.Serialization.XmlAnyElementAttribute(Order=2)]
		public System.Xml.XmlElement[] Any;
		
		[System.Xml.Serialization.XmlElementAttribute("PGPKeyPacket", Order=3, DataType="base64Binary")]
		public byte[] PGPKeyPacket1;
		
		[System.Xml.Serialization.XmlAnyElementAttribute(Order=4)]
		public System.Xml.XmlElement[] Any1;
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
	public class tcIdentificacaoPrestador {
		
		public string Cnpj;
		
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
	public class tcIdentificacaoTomador {
		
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
	public class tcDadosConstrucaoCivil {
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
	public class SignatureType {
	}
}
