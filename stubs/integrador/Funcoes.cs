// Stand-in for the host's library Funcoes: the per-CNPJ settings of the host's configurator, read
// from the plain-text file configurador.txt in the working directory, one setting a line as
// CNPJ;chave;valor. No file means no settings.
using System;
using System.IO;

namespace Funcoes
{
    public static class FunGenericas
    {
        public const string ARQUIVO = "configurador.txt";

        /// <summary>The setting's text for the CNPJ, or "" when it is not set.</summary>
        public static string BuscaComplementosConfigurador(string cnpj, string chave)
        {
            if (!File.Exists(ARQUIVO))
                return "";
            foreach (string linha in File.ReadAllLines(ARQUIVO))
            {
                string[] partes = linha.Split(new[] { ';' }, 3);
                if (partes.Length == 3 && partes[0].Trim() == cnpj && partes[1].Trim() == chave)
                    return partes[2];
            }
            return "";
        }

        /// <summary>True when the CNPJ's setting numeroNotaPrefeitura is "sim": the provider's
        /// invoice number is then kept as it is.</summary>
        public static bool CarregaParamNumeroNotaPrefeitura(string cnpj)
        {
            return BuscaComplementosConfigurador(cnpj, "numeroNotaPrefeitura").Trim().ToLower() == "sim";
        }
    }
}
