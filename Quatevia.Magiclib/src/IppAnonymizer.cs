/*
 * Validates one patient identity record and builds its anonymized output string. CreateAno maps
 * the uppercased input text onto stIn, fills stCtl with '0' characters, then calls by reflection,
 * in order, the methods named in aryMthdNameList. Each check writes a code into stCtl: "1" valid,
 * "0" invalid, "2" absent, and "3" for an identifier whose key failed. Later steps read codes set
 * by earlier ones, so the list order matters. GenAno runs last and joins raw fields, codes, a
 * hash, an encrypted identity and pseudonyms into AnoHospStr.
 */
namespace Quatevia.Magiclib
{
	using System;
	using System.Linq;
	using System.Text;
	using System.Runtime.InteropServices;
	using System.Text.RegularExpressions;
	using Quatevia.Magiclib.FORMATS;

	public class IppAnonymizer : VidHospBase
	{
		/// <summary>
		/// Names of the public parameterless methods that CreateAno calls in sequence; GenAno must
		/// stay last because it reads every code the others set.
		/// </summary>
		private string[] aryMthdNameList;
		/// <summary>
		/// Input record, rebuilt on each CreateAno call and read by every check.
		/// </summary>
		private FMT_VIDIPP_I00A stIn;
		/// <summary>
		/// Control codes shared between the checks and GenAno; each CreateAno call resets every
		/// character to '0'.
		/// </summary>
		private FMT_CTL_VAR_I00A stCtl;

		public void CtlSexe()
		{
			try
			{
				// Exactly one space means absent ("2"); otherwise any character from 1 to 3 in the
				// field gives "1".
				stCtl.RET_CTL_SEXE_PATIENT = stIn.SEXE_PATIENT == " " ? "2" :
															   Regex.IsMatch(stIn.SEXE_PATIENT, "[1-3]") ? "1" : "0";
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void CheckNir()
		{
			try
			{
				// Thirteen zeros means absent, and a 1 or 2 followed by twelve digits means valid.
				stCtl.RET_CTL_NIR = (Regex.IsMatch(stIn.NIR, "[0]{13}"))/* NIR de naissance non présent */            ? "2" :
															 (Regex.IsMatch(stIn.NIR, "[1-2][0-9]{12}"))/* NIR de naissance valide */ ? "1" : "0";/* NIR de naissance 
                                                                                                               non valide */
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void CltNirKey()
		{
			try
			{
				// Reads the code set by CheckNir, so this must run after it.
				if (stCtl.RET_CTL_NIR == "2")//Identifiant non obligatoire
				{
					stCtl.RET_CTL_CLE_NIR = "1";
				}
				else if (stCtl.RET_CTL_NIR != "1")
				{
					stCtl.RET_CTL_CLE_NIR = "0";
				}
				else
				{
					// Trimming then padding turns a one-digit key such as " 7" into "07", which
					// converts to 7.
					string s = stIn.CLE_NIR.Trim().PadLeft(2, '0');
					if (Regex.IsMatch(s, "[0-9]{2}"))
					{
						// A and B become 1 and 2 so the identifier parses as a number.
						long l = Convert.ToInt64(stIn.NIR.
										  Replace("A", "1").
										  Replace("B", "2"));

						long r = 0;
						Math.DivRem(l, 97, out r);
						// The expected key is 97 minus the remainder: if the value mod 97 is 5,
						// the key must be 92, and a remainder of 0 yields 97.
						r = 97 - r;

						long c = Convert.ToInt64(s);

						stCtl.RET_CTL_CLE_NIR = c == r ? "1" : "0";
					}
					else
					{
						stCtl.RET_CTL_CLE_NIR = "0";
					}

					if (stCtl.RET_CTL_CLE_NIR != "1")
					{
						// A failed key downgrades the identifier code to "3", which also stops
						// BuildCryptedIdentity from encrypting.
						stCtl.RET_CTL_NIR = "3";
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void CtlNir_INDIVIDU()
		{
			try
			{
				stCtl.RET_CTL_NIR_INDIVIDU = (Regex.IsMatch(stIn.NIR_INDIVIDU, "[0]{13}"))/* NIR de naissance non présent */            ? "2" :
																									(Regex.IsMatch(stIn.NIR_INDIVIDU, "[1-2][0-9]{12}"))/* NIR de naissance valide */ ? "1" : "0";/* NIR de naissance 
                                                                                                               non valide */
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void CltNirKey_INDIVIDU()
		{
			// Unlike CltNirKey, an absent individual identifier is rewritten as valid, so GenAno
			// writes "1" and BuildCryptedIdentity includes the individual fields.
			if (stCtl.RET_CTL_NIR_INDIVIDU == "2")//Identifiant non obligatoire
			{
				stCtl.RET_CTL_NIR_INDIVIDU = "1";
				stCtl.RET_CTL_CLE_NIR_INDIVIDU = "1";
			}
			else if (stCtl.RET_CTL_NIR_INDIVIDU != "1")
			{
				stCtl.RET_CTL_CLE_NIR_INDIVIDU = "0";
			}
			else
			{
				string s = stIn.CLE_NIR_INDIVIDU.Trim().PadLeft(2, '0');
				if (Regex.IsMatch(s, "[0-9]{2}"))
				{
					long l = Convert.ToInt64(stIn.NIR_INDIVIDU.
                                      Replace("A", "1").
                                      Replace("B", "2"));

					long r = 0;
					Math.DivRem(l, 97, out r);
					r = 97 - r;

					long c = Convert.ToInt64(s);

					stCtl.RET_CTL_CLE_NIR_INDIVIDU = c == r ? "1" : "0";
				}
				else
				{
					stCtl.RET_CTL_CLE_NIR_INDIVIDU = "0";
				}

				if (stCtl.RET_CTL_CLE_NIR_INDIVIDU != "1")
				{
					stCtl.RET_CTL_NIR_INDIVIDU = "3";
					return;
				}
			}
		}

		public void CtlDatNaiss()
		{
			try
			{
				// Eight zeros or spaces across day, month and year means absent.
				if (Regex.IsMatch(stIn.JOUR_NAISS + stIn.MOIS_NAISS + stIn.ANNEE_NAISS, "[0 ]{8}"))
				{
					stCtl.RET_CTL_DATE_NAISS = "2";
					return;
				}

				// The constructor serves only as a validity test: unparseable parts, or an
				// impossible date such as day 31 of month 02, throw, and the catch records "0".
				DateTime Dt = new DateTime(int.Parse(stIn.ANNEE_NAISS), int.Parse(stIn.MOIS_NAISS), int.Parse(stIn.JOUR_NAISS));
				stCtl.RET_CTL_DATE_NAISS = "1";
			}
			catch (Exception)
			{
				stCtl.RET_CTL_DATE_NAISS = "0";
			}
		}

		public void CtlRangNaiss()
		{
			try
			{
				stCtl.RET_CTL_RANG_NAISS = (Regex.IsMatch(stIn.RANG_NAISS, "[0-2 ]{1}"))/* Rang de naissance valide */ ? "1" : "0";
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void CtlRangBenef()
		{
			try
			{
				stCtl.RET_CTL_RANG_BENEF = (Regex.IsMatch(stIn.RANG_BENEF, "[0 ]{1}"))/* Rang de bénéficiaire valide */ ? "1" : "0";
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void CtlFinessPmsi()
		{
			stCtl.RET_CTL_FINESS_PMSI = (Regex.IsMatch(stIn.FINESS_PMSI, "[0-8ABab]{1}[0-9AB]{8}"))/* Finess est valide */ ? "1" : "0";
		}
		public void CtlNumIPP()
		{
			stCtl.RET_CTL_NUM_IPP = (!string.IsNullOrEmpty(stIn.NUM_IPP.Trim()))/* numéro IPP présent */
															? "1" : "0";
		}

		public void GenAno()
		{
			StringBuilder sb = new StringBuilder();

			try
			{
				sb.Append(stIn.NO_FORMAT.Substring(1, 3)); //Récupère l'identifiant du fichier ano (3 caractères à partir de la position 2)
				sb.Append(stCtl.RET_CTL_NIR);
				sb.Append(stCtl.RET_CTL_DATE_NAISS);
				sb.Append(stCtl.RET_CTL_SEXE_PATIENT);
				sb.Append(stCtl.RET_CTL_NUM_IPP);
				sb.Append(string.Empty.PadLeft(17));												// FOM_28AN
				sb.Append(stIn.NUM_IPP);
				sb.Append(string.Empty.PadLeft(17));											    // FOM_28AN												
				sb.Append(stIn.FINESS_PMSI);
				sb.Append(stCtl.RET_CTL_RANG_NAISS);
				sb.Append(stCtl.RET_CTL_RANG_BENEF);
				sb.Append(stCtl.RET_CTL_FINESS_PMSI);
				sb.Append(stCtl.RET_CTL_NIR_INDIVIDU);
				// The raw date goes out in day-month-year order, while the pseudonym inputs below
				// use year-month-day.
				sb.Append(stIn.JOUR_NAISS + stIn.MOIS_NAISS + stIn.ANNEE_NAISS);
				sb.Append(stIn.SEXE_PATIENT);
				sb.Append(stIn.RANG_NAISS);
				sb.Append(stIn.RANG_BENEF);
				sb.Append(string.Empty.PadLeft(20));												//RFU
				sb.Append(MagicSign.ComputeMd5Code(stIn.FINESS_PMSI + stIn.NUM_IPP));
				sb.Append(BuildCryptedIdentity());
				sb.Append(Anonym.GetPseudoDateEncryptedAno(stIn.NIR,
						  string.Format("{0}-{1}-{2}", stIn.ANNEE_NAISS, stIn.MOIS_NAISS, stIn.JOUR_NAISS), stIn.SEXE_PATIENT));
				sb.Append(Anonym.GetPseudoCnam(stIn.NIR + stIn.ANNEE_NAISS + stIn.MOIS_NAISS + stIn.JOUR_NAISS + stIn.SEXE_PATIENT));

				AnoHospStr = sb.ToString();

			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public override void CreateAno()
		{
			IntPtr i = new IntPtr();
			IntPtr c = new IntPtr();

			try
			{
				// Characters past LG_MIN_VID_IPP_I00A are dropped; a shorter string makes
				// Substring throw, and that exception propagates.
				VidHospStr = VidHospStr.Substring(0, MagicConstants.LG_MIN_VID_IPP_I00A).ToUpper();

				i = Marshal.StringToBSTR(VidHospStr);
				// The structure's fields are read from the BSTR's characters, so the layout of
				// FMT_VIDIPP_I00A decides which slice of the text becomes each field.
				stIn = (FMT_VIDIPP_I00A)Marshal.PtrToStructure(i, typeof(FMT_VIDIPP_I00A));

				c = Marshal.StringToBSTR(string.Empty.PadLeft(MagicConstants.LG_CTL_FMT_I00A, '0'));
				stCtl = (FMT_CTL_VAR_I00A)Marshal.PtrToStructure(c, typeof(FMT_CTL_VAR_I00A));

				foreach (string M in aryMthdNameList)
				{
					this.GetType().InvokeMember(M,
						System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod,
						null,
						this,
						new object[] { }
					);
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				// i and c start as IntPtr.Zero, so only BSTRs that were actually allocated are
				// freed, even when a step throws.
				if (i != IntPtr.Zero)
				{ Marshal.FreeBSTR(i); }
				if (c != IntPtr.Zero)
				{
					Marshal.FreeBSTR(c);
				}
			}
		}

		private string BuildCryptedIdentity()
		{
			// The default is LG_ZONE_CHIFFREE X characters, returned when the main identifier or
			// the IPP number is not valid.
			string vid = "X".PadLeft(MagicConstants.LG_ZONE_CHIFFREE, 'X');
			if (stCtl.RET_CTL_NIR == "1" &&
					stCtl.RET_CTL_NUM_IPP == "1")
			{
				// Absent parts are replaced by fixed-width placeholders: fifteen spaces for the
				// individual identifier and key, one space for sex, and eight zeros for the date.
				vid = MagicCrypt.CryptForRct(string.Format("{0}{1}{2}{3}{4}{5}",
													 stIn.NIR,
													 stIn.CLE_NIR,
													 stCtl.RET_CTL_NIR_INDIVIDU == "1" ? stIn.NIR_INDIVIDU + stIn.CLE_NIR_INDIVIDU : string.Empty.PadLeft(15),
													 stCtl.RET_CTL_SEXE_PATIENT == "1" ? stIn.SEXE_PATIENT : " ",
													 stCtl.RET_CTL_DATE_NAISS == "1" ? stIn.ANNEE_NAISS + stIn.MOIS_NAISS + stIn.JOUR_NAISS : string.Empty.PadLeft(8, '0'),
													 stIn.NUM_IPP)
														, "344");
			}

			return vid;
		}

		public IppAnonymizer()
		{
			// Each key check follows the check whose code it reads.
			aryMthdNameList = new string[] {"CtlSexe",
											"CheckNir",
											"CltNirKey",
											"CtlNir_INDIVIDU",
											"CltNirKey_INDIVIDU",
											"CtlDatNaiss",
											"CtlRangNaiss",
											"CtlRangBenef",
											"CtlFinessPmsi",
											"CtlNumIPP",
											"GenAno" };
		}
	}
}
