namespace SharedAce.Utils
{
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Zero-based character offsets of each field in P (product or service) lines. Offsets 0 to 60
	/// match PositionRsfAceM field for field, so changes there must be made in both classes. The
	/// longueur argument is ignored here too.
	/// </summary>
	public static class PositionRsfAceP
	{
		#region Méthodes publiques ...
		#region TypeEnreg
		/// <summary>
		/// <para>Le champ TypeEnreg doit obligatoirement être à la position 0 de chaque ligne</para>
		/// <para>Il a une longueur variable selon l'objet équivalent :</para>
		/// <para>1 : A pour un en-tête</para>
		/// <para>1 : M pour un acte</para>
		/// <para>1 : P pour un produit ou prestation</para>
		/// <para>5 : 99999 pour un fin de dossier</para>
		/// <para>T pour un fin de fichier, il a la longueur T spécifié dans le champ Longueur id en 7 et 8 du message T. Il est constitué :</para>
		/// <para>- pour 1 à n caractères : X pour le champ Longueur id</para>
		/// <para>- pour n+1 à n+2 caractères : L pour  le repère du champ suivant (Total enregistrement)</para>
		/// <para>Toutes les valeurs numériques sont cadrées à droite, complétées par des 0.</para>
		/// <para>Toutes les valeurs alphanumériques sont cadrées à gauche, complétées par des Espaces.</para>
		/// </summary>
		/// <remarks>
		/// Position du champ dans les enregistrements P
		/// </remarks>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int TypeEnreg(int longueur)
		{
			// One character, since FinessPmsi starts at 1.
			return 0;
		}
		#endregion TypeEnreg
		#region FinessPmsi
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int FinessPmsi(int longueur)
		{
			return 1;
		}
		#endregion EnvEauP
		#endregion FinessPmsi
		#region FinessGeo
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int FinessGeo(int longueur)
		{
			return 10;
		}
		#endregion EnvEauP
		#endregion FinessGeo
		#region NumImmat
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int NumImmat(int longueur)
		{
			return 19;
		}
		#endregion EnvEauP
		#endregion NumImmat
		#region CleNumImmat
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CleNumImmat(int longueur)
		{
			return 32;
		}
		#endregion EnvEauP
		#endregion CleNumImmat
		#region RangBenef
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int RangBenef(int longueur)
		{
			return 34;
		}
		#endregion EnvEauP
		#endregion RangBenef
		#region NumEntree
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int NumEntree(int longueur)
		{
			return 37;
		}
		#endregion EnvEauP
		#endregion NumEntree
		#region NumImmatIndivid
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int NumImmatIndivid(int longueur)
		{
			return 46;
		}
		#endregion EnvEauP
		#endregion NumImmatIndivid
		#region CleNumImmatIndivid
		#region EnvEauP
		/// <summary>
		/// Position du champ clé Numéro Immatriculation Individuel
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CleNumImmatIndivid(int longueur)
		{
			// Two characters, offsets 59 and 60. This is the last field shared with the M layout.
			return 59;
		}
		#endregion EnvEauP
		#endregion CleNumImmatIndivid
		#region DateDebutSejour
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int DateDebutSejour(int longueur)
		{
			// Eight characters, offsets 61 to 68, the same width as DateActe in M lines.
			return 61;
		}
		#endregion EnvEauP
		#endregion DateDebutSejour
		#region CodeLPP
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CodeLPP(int longueur)
		{
			// Thirteen characters, offsets 69 to 81, the same width as CodeCCAM in M lines.
			return 69;
		}
		#endregion EnvEauP
		#endregion CodeLPP
		#region Quantite
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Quantite(int longueur)
		{
			// Two characters, offsets 82 and 83. Being numeric, it is right-aligned and
			// zero-padded, so a quantity of 3 is written as 03.
			return 82;
		}
		#endregion EnvEauP
		#endregion Quantite
		#region TarifLPP
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int TarifLPP(int longueur)
		{
			// Seven characters, offsets 84 to 90. All five amount fields from here to 118 are
			// seven characters wide.
			return 84;
		}
		#endregion EnvEauP
		#endregion TarifLPP
		#region MontantTotFact
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int MontantTotFact(int longueur)
		{
			// Seven characters, offsets 91 to 97.
			return 91;
		}
		#endregion EnvEauP
		#endregion MontantTotFact
		#region PrixAchatUnit
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int PrixAchatUnit(int longueur)
		{
			// Seven characters, offsets 98 to 104.
			return 98;
		}
		#endregion EnvEauP
		#endregion PrixAchatUnit
		#region MontantUnitEcartIndemn
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int MontantUnitEcartIndemn(int longueur)
		{
			// Seven characters, offsets 105 to 111.
			return 105;
		}
		#endregion EnvEauP
		#endregion MontantUnitEcartIndemn
		#region MontantTotEcartIdemn
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int MontantTotEcartIdemn(int longueur)
		{
			// Seven characters, offsets 112 to 118.
			return 112;
		}
		#endregion EnvEauP
		#endregion MontantTotEcartIdemn
		#region NumFacture
		#region EnvEauP
		/// <summary>
		/// Position du champ dans les enregistrements P
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int NumFacture(int longueur)
		{
			// The last field of the P line, at 119 rather than 128 as in M lines. Code that reads
			// the invoice number must pick the class that matches the record type.
			return 119;
		}
		#endregion EnvEauP
		#endregion NumFacture
		#endregion Méthodes publiques ...
	}
}
