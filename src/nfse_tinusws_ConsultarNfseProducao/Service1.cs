using System.Xml.Serialization;

namespace nfse_tinusws_ConsultarNfseProducao {
	
	[
	System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c"),
	System.Diagnostics.DebuggerStepThroughAttribute(),
	System.ComponentModel.DesignerCategoryAttribute("code"),
	System.Web.Services.WebServiceBindingAttribute(Name="ConsultarNfseSoap", Namespace="http://www.tinus.com.br")
	]
	public class ConsultarNfse : System.Web.Services.Protocols.SoapHttpClientProtocol {
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class ConsultarNfseEnvio {
		
		public tcIdentificacaoPrestador Prestador;
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string NumeroNfse;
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
}
