namespace SharedAce.Utils
{
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Zero-based character offsets of each field in M (procedure) lines. Each field's width is the
	/// gap to the next offset, so moving one field shifts every field after it. Every method
	/// ignores its longueur argument and returns a constant. NoInlining makes each position a real
	/// method call rather than a value copied into callers at JIT time.
	/// </summary>
	public static class PositionRsfAceM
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
		/// Position du champ dans les enregistrements A et M
		/// </remarks>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int TypeEnreg(int longueur)
		{
			// TypeEnreg sits at offset 0 and takes one character in M lines, because FinessPmsi
			// starts at 1.
			return 0;
		}
		#endregion TypeEnreg
		#region FinessPmsi
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int FinessPmsi(int longueur)
		{
			// Spans offsets 1 to 9, nine characters, since FinessGeo starts at 10.
			return 1;
		}
		#endregion EnvEauM
		#endregion FinessPmsi
		#region FinessGeo
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int FinessGeo(int longueur)
		{
			// Nine characters, offsets 10 to 18, matching FinessPmsi's width.
			return 10;
		}
		#endregion EnvEauM
		#endregion FinessGeo
		#region NumImmat
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int NumImmat(int longueur)
		{
			// Thirteen characters, offsets 19 to 31, since CleNumImmat starts at 32.
			return 19;
		}
		#endregion EnvEauM
		#endregion NumImmat
		#region CleNumImmat
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CleNumImmat(int longueur)
		{
			// Two characters, offsets 32 and 33, directly after the 13-character NumImmat.
			return 32;
		}
		#endregion EnvEauM
		#endregion CleNumImmat
		#region RangBenef
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int RangBenef(int longueur)
		{
			// Three characters, offsets 34 to 36.
			return 34;
		}
		#endregion EnvEauM
		#endregion RangBenef
		#region NumEntree
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int NumEntree(int longueur)
		{
			// Nine characters, offsets 37 to 45.
			return 37;
		}
		#endregion EnvEauM
		#endregion NumEntree
		#region NumImmatIndivid
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int NumImmatIndivid(int longueur)
		{
			// Thirteen characters, offsets 46 to 58, the same width as NumImmat.
			return 46;
		}
		#endregion EnvEauM
		#endregion NumImmatIndivid
		#region CleNumImmatIndivid
		#region EnvEauM
		/// <summary>
		/// Position du champ clé Numéro Immatriculation Individuel
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CleNumImmatIndivid(int longueur)
		{
			// Two characters, offsets 59 and 60. From here on, the M and P layouts differ.
			return 59;
		}
		#endregion EnvEauM
		#endregion CleNumImmatIndivid
		#region ModeTrait
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int ModeTrait(int longueur)
		{
			// Two characters, offsets 61 and 62. In P lines, offset 61 starts DateDebutSejour
			// instead.
			return 61;
		}
		#endregion EnvEauM
		#endregion ModeTrait
		#region DisciplinePresta
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int DisciplinePresta(int longueur)
		{
			// 00 : HP Médecine
			// 18 : Chirurgie
			// 28 : Gynécologie Obstétrique
			// 29 : Obstétrique
			// 30 : HP général
			// 31 : HP réadaptation
			// 32 : HP Soins de suite Chroniques
			// 34 : Psychatrie
			return 63;
		}
		#endregion EnvEauM
		#endregion DisciplinePresta
		#region DateActe
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int DateActe(int longueur)
		{
			// Eight characters, offsets 66 to 73, since CodeCCAM starts at 74.
			return 66;
		}
		#endregion EnvEauM
		#endregion DateActe
		#region Acte
		/// <summary>
		/// Position du champ dans les enregistrements
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CodeCCAM(int longueur)
		{
			// Thirteen characters, offsets 74 to 86. This method is only in the M layout.
			return 74;
		}
		#endregion Acte
		#region ExtDoc
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int ExtDoc(int longueur)
		{
			// One character at offset 87. From here to offset 95, each field is a single
			// character.
			return 87;
		}
		#endregion EnvEauM
		#endregion ExtDoc
		#region Activite
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Activite(int longueur)
		{
			// One character at offset 88.
			return 88;
		}
		#endregion EnvEauM
		#endregion Activite
		#region Phase
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Phase(int longueur)
		{
			// One character at offset 89.
			return 89;
		}
		#endregion EnvEauM
		#endregion Phase
		#region Modificateur1
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Modificateur1(int longueur)
		{
			// Modificateur1 to Modificateur4 fill offsets 90 to 93, one character each.
			return 90;
		}
		#endregion EnvEauM
		#endregion Modificateur1
		#region Modificateur2
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Modificateur2(int longueur)
		{
			return 91;
		}
		#endregion EnvEauM
		#endregion Modificateur2
		#region Modificateur3
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Modificateur3(int longueur)
		{
			return 92;
		}
		#endregion EnvEauM
		#endregion Modificateur3
		#region Modificateur4
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Modificateur4(int longueur)
		{
			return 93;
		}
		#endregion EnvEauM
		#endregion Modificateur4
		#region CodeAssActesNonPrevue
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CodeAssActesNonPrevue(int longueur)
		{
			// One character at offset 94.
			return 94;
		}
		#endregion EnvEauM
		#endregion CodeAssActesNonPrevue
		#region CoderenbSousCond
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CoderenbSousCond(int longueur)
		{
			// One character at offset 95, the last single-character field before the Dent block.
			return 95;
		}
		#endregion EnvEauM
		#endregion CoderenbSousCond
		#region Dent1
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent1(int longueur)
		{
			// Dent1 to Dent16 are two characters each and contiguous. DentN starts at 96 + 2 × (N
			// − 1); for example, Dent5 is 96 + 8 = 104.
			return 96;
		}
		#endregion EnvEauM
		#endregion Dent1
		#region Dent2
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent2(int longueur)
		{
			return 98;
		}
		#endregion EnvEauM
		#endregion Dent2
		#region Dent3
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent3(int longueur)
		{
			return 100;
		}
		#endregion EnvEauM
		#endregion Dent3
		#region Dent4
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent4(int longueur)
		{
			// Dent4 covers offsets 102 and 103.
			return 102;
		}
		#endregion EnvEauM
		#endregion Dent4
		#region Dent5
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent5(int longueur)
		{
			return 104;
		}
		#endregion EnvEauM
		#endregion Dent5
		#region Dent6
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent6(int longueur)
		{
			return 106;
		}
		#endregion EnvEauM
		#endregion Dent6
		#region Dent7
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent7(int longueur)
		{
			return 108;
		}
		#endregion EnvEauM
		#endregion Dent7
		#region Dent8
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent8(int longueur)
		{
			return 110;
		}
		#endregion EnvEauM
		#endregion Dent8
		#region Dent9
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent9(int longueur)
		{
			return 112;
		}
		#endregion EnvEauM
		#endregion Dent9
		#region Dent10
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent10(int longueur)
		{
			// Dent10 = 96 + 2 × 9 = 114.
			return 114;
		}
		#endregion EnvEauM
		#endregion Dent10
		#region Dent11
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent11(int longueur)
		{
			return 116;
		}
		#endregion EnvEauM
		#endregion Dent11
		#region Dent12
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent12(int longueur)
		{
			return 118;
		}
		#endregion EnvEauM
		#endregion Dent12
		#region Dent13
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent13(int longueur)
		{
			return 120;
		}
		#endregion EnvEauM
		#endregion Dent13
		#region Dent14
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent14(int longueur)
		{
			return 122;
		}
		#endregion EnvEauM
		#endregion Dent14
		#region Dent15
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent15(int longueur)
		{
			return 124;
		}
		#endregion EnvEauM
		#endregion Dent15
		#region Dent16
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int Dent16(int longueur)
		{
			// Dent16 = 96 + 2 × 15 = 126 and ends at 127, directly before NumFacture.
			return 126;
		}
		#endregion EnvEauM
		#endregion Dent16
		#region NumFacture
		#region EnvEauM
		/// <summary>
		/// Position du champ dans les enregistrements A et M
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int NumFacture(int longueur)
		{
			// The last field of the M line, starting right after Dent16. No later offset bounds
			// it, so its width comes only from the code that writes or reads it.
			return 128;
		}
		#endregion EnvEauM
		#endregion NumFacture
		#endregion Méthodes publiques ...
	}
}
