using System.Xml.Serialization;

namespace nfse_tinusws_consultarNfsePorRps {
	
	[
	System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c"),
	System.Diagnostics.DebuggerStepThroughAttribute(),
	System.ComponentModel.DesignerCategoryAttribute("code"),
	System.Web.Services.WebServiceBindingAttribute(Name="ConsultarNfsePorRpsSoap", Namespace="http://www.tinus.com.br")
	]
	public class ConsultarNfsePorRps : System.Web.Services.Protocols.SoapHttpClientProtocol {
	}
	
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.2.9749-39bf891c")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.tinus.com.br")]
	public class ConsultarNfseRpsEnvio {
		
		public tcIdentificacaoRps IdentificacaoRps;
		
		public tcIdentificacaoPrestador Prestador;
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
	public class tcIdentificacaoRps {
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string Numero;
		
		public string Serie;
		
		public sbyte Tipo;
	}
}
