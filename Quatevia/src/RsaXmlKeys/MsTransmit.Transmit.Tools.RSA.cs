/*
 * Moves RSA keys between the RSAKeyValue XML layout, whose child elements carry base64 values, and
 * the RSAParameters of an RSACryptoServiceProvider. ImportXmlKey parses the XML and imports the
 * parameters; ExportXmlKey formats the exported parameters back into the same layout.
 */
using System;
using System.Security.Cryptography;
using System.Xml;

namespace RsaXmlKeys
{
	static class XmlKeyConverter
	{
		public static void ImportXmlKey(RSACryptoServiceProvider rsaCSP, string xmlString)
		{		
			RSAParameters parameters = new RSAParameters();

			XmlDocument doc = new XmlDocument();
			// With no resolver, external references in the XML are not fetched.
			doc.XmlResolver = null;
			doc.LoadXml(xmlString);
			// Only an RSAKeyValue root is accepted; unknown child elements are skipped and empty
			// ones leave their parameter null.
			if (doc.DocumentElement.Name.Equals("RSAKeyValue"))
			{
				foreach (XmlNode node in doc.DocumentElement.ChildNodes)
				{
					switch (node.Name)
					{
						case "Modulus": parameters.Modulus = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
						case "Exponent": parameters.Exponent = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
						case "P": parameters.P = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
						case "Q": parameters.Q = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
						case "DP": parameters.DP = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
						case "DQ": parameters.DQ = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
						case "InverseQ": parameters.InverseQ = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
						case "D": parameters.D = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
					}
				}
			}
			else
			{
				throw new Exception("Invalid XML RSA key.");
			}

			// With only Modulus and Exponent present, the provider ends up holding a public key
			// only.
			rsaCSP.ImportParameters(parameters);
		}

		public static string ExportXmlKey(RSACryptoServiceProvider rsaCSP, bool includePrivateParameters)
		{
			RSAParameters parameters = rsaCSP.ExportParameters(includePrivateParameters);
			// All eight elements are always written; string.Format prints null as empty, so the
			// private elements are empty when includePrivateParameters is false, and ImportXmlKey
			// reads those back as null.
			return string.Format("<RSAKeyValue>" +
			"<Modulus>{0}</Modulus><Exponent>{1}</Exponent><P>{2}</P><Q>{3}</Q><DP>{4}</DP><DQ>{5}</DQ><InverseQ>{6}</InverseQ><D>{7}</D>" +
			"</RSAKeyValue>",
			parameters.Modulus != null ? Convert.ToBase64String(parameters.Modulus) : null,
			parameters.Exponent != null ? Convert.ToBase64String(parameters.Exponent) : null,
			parameters.P != null ? Convert.ToBase64String(parameters.P) : null,
			parameters.Q != null ? Convert.ToBase64String(parameters.Q) : null,
			parameters.DP != null ? Convert.ToBase64String(parameters.DP) : null,
			parameters.DQ != null ? Convert.ToBase64String(parameters.DQ) : null,
			parameters.InverseQ != null ? Convert.ToBase64String(parameters.InverseQ) : null,
			parameters.D != null ? Convert.ToBase64String(parameters.D) : null
			);
		}
	}
}
