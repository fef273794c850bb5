using System.Xml.Serialization;

namespace nfse_tinusws_cancelarNfse {
	
	[
	System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c"),
	System.Diagnostics.DebuggerStepThroughAttribute(),
	System.ComponentModel.DesignerCategoryAttribute("code"),
	System.Web.Services.WebServiceBindingAttribute(Name="CancelarNfseSoap", Namespace="http://www.tinus.com.br")
	]
	public class CancelarNfse : System.Web.Services.Protocols.SoapHttpClientProtocol {
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class CancelarNfseEnvio {
		
		public tcPedidoCancelamento Pedido;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcPedidoCancelamento {
		
		public tcInfPedidoCancelamento InfPedidoCancelamento;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
		public SignatureType Signature;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcInfPedidoCancelamento {
		
		public tcIdentificacaoNfse IdentificacaoNfse;
		
		public string CodigoCancelamento;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class tcIdentificacaoNfse {
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string Numero;
		
		public string Cnpj;
		
		public string InscricaoMunicipal;
		
		public int CodigoMunicipio;
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
	public class SignatureType {
	}
}
