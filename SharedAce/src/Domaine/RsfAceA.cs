using System.ComponentModel;
using SharedAce.Models;

namespace SharedAce.Domaine;

/// <remarks>
/// 		Version: 2230
///		Version ACE 2024 
///	</remarks>
[TypeConverter(typeof(RsfAceATypeConverter))]
public class RsfAceA:IRsfAce
{
	/// <summary>
	/// Every backing field in this class carries this suppression because the field names keep the
	/// _RsfAceA_Name_ pattern, which the naming rule IDE1006 would otherwise flag; renaming a field
	/// means updating the matching property body by hand.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_TypeEnrgt_;
	/// <summary>
	/// Type d'enregistrement
	/// Unique = 'A'
	/// </summary>
	/// <remarks>
	/// 		Pour le remplacement de lots fact. : tous les en-têtes de factures liés au(x) lot(s) remplacé(s) et à remplacer doivent être transmis. 
	///         Le champ « Identifiant bordereau » de FIN_ENV doit être alimenté avec la valeur du champ « Identifiant demande » du bordereau à remplacer.
	///         Il ne doit être alimenté que dans le cas d'un remplacement de lot.
	/// 		Une facture est un montant que l'établissement financier du titulaire doit à l'établissement pour une ou plusieurs prestations de santé réalisées pour un bénéficiaire dans le cadre d'un séjour ou dans le cadre de consultations ou de prestations externes programmées. Un bénéficiaire peut avoir plusieurs prestations de santé sur une facture s'il est titulaire de plusieurs droits.
	///         Une même facture ne peut concerner qu'un seul bénéficiaire.
	///         Les cliniques privées (EJ = 801, 802 et 803) gèrent plusieurs factures AMO pour un séjour hospitalier : les factures PH et Honoraires (CO) si le bénéficiaire est AMO et les factures PH et Honoraires pour le cas où le bénéficiaire est exonérant TM&apos; 
	///</remarks>
	public string? TypeEnrgt
	{
		// NoInlining keeps each accessor a real method call, so it shows up as its own frame in
		// stack traces and to profilers; every accessor in the class carries the same attribute.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_TypeEnrgt_;}
		// The setter stores the value exactly as given, with no trimming, padding, length check or
		// validation, so the fixed-width positions in the remarks are not enforced here.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_TypeEnrgt_= value; }
	}

	/// <summary>
	/// Fields are nullable strings, and null stays distinct from an empty string, so a caller can
	/// tell "not supplied" apart from "supplied blank".
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_FinessPmsi_;
	/// <summary>
	/// N° FINESS PMSI
	/// </summary>
	/// <remarks>
	/// 		252 à 260 							car(9)
	///</remarks>
	public string? FinessPmsi
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_FinessPmsi_;}
		// The car(9) width in the remarks is not enforced: a longer or shorter string is kept as
		// it is, and whoever writes the record must pad or cut it to 9 characters.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_FinessPmsi_= value; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_FinessGeo_;
	/// <summary>
	/// Code Etablissement Facturable
	/// </summary>
	/// <remarks>
	/// 		36 à 44 							car(9)
	///</remarks>
	public string? FinessGeo
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_FinessGeo_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_FinessGeo_= value; }
	}

	/// <summary>
	/// The insured number and its key are separate fields, and nothing here checks that the key
	/// matches the number; each setter accepts any string on its own.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_NumImmatAss_;
	/// <summary>
	/// N° Insc Assuré
	/// A OBLIGATOIREMENT SEXE + ANNEE + MOIS + 6 CHIFFRES 
	/// SI Caisse IENA = 1 pour un contractant assuré (numéro d&apos;inscription = numéro dans le répertoire national d&apos;immatriculation) 3 ou 4 pour un contractant bénéficiaire ou conjoint assuré français, mais résidant hors de France 
	///  Caisse IENA = 4 pour les ressortissants des DOM-TOM éventuellement résidant en métropole 
	/// </summary>
	/// <remarks>
	/// 		72 à 86 							car(15) 
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? NumImmatAss
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_NumImmatAss_;}
		// The value is kept as text, so leading zeros and the fixed 15-character layout survive
		// unchanged.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_NumImmatAss_= value; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_CleNumImmat_;
	/// <summary>
	/// Clé d&apos;insc Assuré
	/// </summary>
	/// <remarks>
	/// 		87 à 88 							car(2) 
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? CleNumImmat
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_CleNumImmat_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_CleNumImmat_= value; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_RgBenef_;
	/// <summary>
	/// Rang Bénéficiaire
	/// </summary>
	/// <remarks>
	/// CNAVTS :
	/// Les rangs peuvent aller de 01 à 20
	/// &gt; Les bénéficiaires principaux ont le rang 01
	/// &gt; Les conjoints déclarés par un salarié en vue de l&apos;obtention du statut &apos;conjoint&apos; ont le rang 02
	/// &gt; Les conjoints non déclarés en vue de l&apos;obtention du statut &apos;conjoint&apos; ont le rang 03
	/// &gt; Les autres membres de la famille ont un rang supérieur ou égal à 04
	///
	/// Les DOM et certains centres ont la possibilité de transmettre avec un rang = 00.
	/// La valeur 00 n&apos;est pas conforme à la norme et est donc refusée par l&apos;ACE.
	/// L&apos;EDI remplace automatiquement le code à &apos;01&apos; (cumul avec CODE-CIVIL différent ne sera plus bloquant)
	/// En CDA1 niveau 2 répétition sur EDI.A-RG-BEN de 00 à 01
	///  ---
	/// MSA  :
	/// Les rangs doivent être compris entre 01 (assuré principal) et 12
	///  ---
	/// RSI :
	/// Les rangs doivent être compris entre 2 (à définir avec la caisse) </remarks>
	public string? RgBenef
	{
		// The rank is kept as text such as "01", not as a number, so the two-digit form and the
		// value "00" pass through untouched; no replacement of "00" by "01" happens in this
		// setter.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_RgBenef_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_RgBenef_= value; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_NumEnt_;
	/// <summary>
	/// N° Interne du bénéficiaire
	/// </summary>
	/// <remarks>
	/// 		89 à 97 							car(9)
	///</remarks>
	public string? NumEnt
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_NumEnt_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_NumEnt_= value; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_NumImmatInd_;
	/// <summary>
	/// Numéro d&apos;inscription du bénéficiaire 
	///  SI Caisse IENA = 3 ou 4 pour un conjoint d&apos;assuré ou un ressortissant d&apos;un DROM-OM déclaré résidant en France Métropolitaine 
	/// SI Caisse IENA = 4 AMC
	/// A contrôler : pour les AMO, toute personne &gt; 16 ans ou pour les CMU toute personne sauf les enfants de 16 ans et plus scolarisés
	/// </summary>
	/// <remarks>
	/// 		98 à 112 							car(15) 
	/// 
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? NumImmatInd
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_NumImmatInd_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_NumImmatInd_= value; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_CleNumImmatInd_;
	/// <summary>
	/// Clé d&apos;inscription du bénéficiaire 
	/// </summary>
	/// <remarks>
	/// 		113 à 114 							car(2) 
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? CleNumImmatInd
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_CleNumImmatInd_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_CleNumImmatInd_= value; }
	}

	/// <summary>
	/// The remarks mark this as num(1), but the field is a string, so any numeric check falls to
	/// the code that fills or reads it.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_Sexe_;
	/// <summary>
	/// Sexe du bénéficiaire
	/// Type = R 
	///  
	/// </summary>
	/// <remarks>
	/// 		126 									num(1)		 
	/// 
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? Sexe
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_Sexe_;}
		// Any string is accepted here, including values outside the coded list in the summary.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_Sexe_= value; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_CodeCivil_;
	/// <summary>
	/// CNAVT : Code civil du bénéficiaire 
	/// Valeurs possibles : valeurs ACE .  
	/// 1 : célibataire 
	/// 2 : marié(e), pacsé(e), entièrement vacciné(e) 
	/// 3 : divorcé(e)  
	/// 4 : veuf(ve)   
	/// 5 : séparé(e)   
	/// 6 : marié(e), pacsé(e), non vacciné(e)   
	/// 7 : célibataire de 16 à 18 ans 
	/// 8 : partenaire de longue durée 
	/// 0 : Non déclaré (uniquement cas bénéficiaire enfant)  
	/// 
	/// - 
	/// 
	/// MSA : Code civil du bénéficiaire 
	/// Valeurs possibles : 1,2 (Célibataire), 3,4 (marié(e), /PACS), 5 (Séparée), 6 (Divorcée), 7 (Très dépendant), 9 (Veuf(ve))
	/// 
	/// </summary>
	/// <remarks>
	/// 		127 à 128 							num(2) 
	/// 
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? CodeCivil
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_CodeCivil_;}
		// Only the CNAVTS and MSA value lists in the summary differ for the same code; the setter
		// does not know which scheme applies and stores either one as given.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_CodeCivil_= value; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_IndParcourSoins_;
	/// <summary>
	/// Indicateur de prise en charge partcours de soins 1 : oui,  2 : non,  3 : accident de travail 
	/// Uniquement pour le régime général ! 
	/// </summary>
	/// <remarks>
	/// 		129 num(1)
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? IndParcourSoins
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_IndParcourSoins_;}
		// No link to the scheme is enforced: the setter accepts a value whether or not the record
		// belongs to the general scheme.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_IndParcourSoins_= value; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_NatOpe_;
	/// <summary>
	/// Nature d&apos;opération 
	/// Valeurs ACE :
	/// 
	/// 10 vérification d&apos;éligibilité/CMU/Détachés Français (expatriés ou frontaliers inscrits dans une mutuelle ou une compagnie d&apos;assurance étrangère) 
	/// 
	/// 21 ASS-RGO demande d&apos;accords préalables sur soins, dispositifs médicaux et hospitalisations 
	/// 
	/// 22 ASS-COM transmission des factures de soins de ville 
	/// 
	/// 24 ASH-RGO transmission des factures d&apos;hospitalisation en médecine, chirurgie, obstétrique et odontologie 
	/// 
	/// 25 ASH-COM transmission des factures d&apos;hospitalisation en psychiatrie, lits de dialyse libéraux, soins de suite et réadaptation 
	/// 
	/// 26 ENV-OFF vérification d&apos;éligibilité CMU/Détachés Français (expatriés ou frontaliers inscrits dans une mutuelle ou une compagnie d&apos;assurance étrangère) envoi en offline 
	/// 
	///  81 télétransmission des factures aux organismes complémentaires ou aux mutuelles 
	///  91 ACM demande d&apos;accords préalables sur soins, dispositifs médicaux et hospitalisation pour l&apos;organisme d&apos;assurance maladie complémentaire 
	///  92 AC1 transmission des factures de soins de ville et/ou d&apos;hospitalisation à l&apos;organisme complémentaire pour la part complémentaire 
	///  93 AC2 transmission des factures de soins de ville, d&apos;hospitalisation et indus AMO (en vue de la gestion tiers payant) à l&apos;organisme complémentaire 
	///  94 AC3 transmission des factures de soins de ville, d&apos;hospitalisation et indus AMO (pour la gestion tiers payant et par captation) à l&apos;organisme complémentaire 
	///  97 généralisation du tiers payant de la part obligatoire au secteur optique-audioprothèse (pour l&apos;optique et/ou audioprothèse) 
	///  98 généralisation du tiers payant de la part obligatoire au secteur optique-audioprothèse (pour l&apos;optique uniquement) 
	///  99 généralisation du tiers payant de la part obligatoire au secteur optique-audioprothèse (pour l&apos;audioprothèse uniquement) 
	///  
	/// </summary>
	/// <remarks>
	/// 		130 à 131 							car(2) 
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? NatOpe
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_NatOpe_;}
		// The operation nature is a two-character code kept as text; the values listed in the
		// summary are not checked against this field.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_NatOpe_= value; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_NatAss_;
	/// <summary>
	/// Nature Assurance
	/// Valeurs possibles : valeurs de la nomenclature ACE 2201 (5.5.3.1)
	/// 
	/// 10 : ressortissant du régime général (hors contractants des sections locales mutualistes et des DOM) 
	/// 20 : agriculteur exploitant ou salarié d’une exploitation agricole ou salarié en cumul retraite 
	/// 23 : titulaire du revenu de remplacement pour l’emploi 
	/// 26 : travailleur non-salarié non agricole ou en cumul retraite 
	/// 27 : titulaire d’une pension de retraite ou d’une rente liée à la défense
	/// 28 : Non médicalisé1
	/// 30 : allocataire d’une prise en charge illimitée dans le temps (PCA) ou ouvrier des mines ou agent du personnel de la SNCF, de la RATP ou de l’EDF-GDF ou de l’ENIM 
	/// 40 : LMSS 
	/// 49 : LMSA
	/// 50 : titulaire d’une pension militaire d’invalidité 
	/// 60 : allocataire d’une prise en charge illimitée dans le temps (PCA) au titre d’une pension militaire d’invalidité 
	/// 90 : autre titulaire d’une pension militaire d’invalidité ou allocataire mutualiste bénéficiaire du 5° de l’article L.3231.4 du code de la mutualité 
	/// Non pertinent pour le RSI
	/// </summary>
	/// <remarks>
	/// 		132 à 133 							car(2) 
	/// Dernier oct. ex. semaine 27 2018 
	/// Test 28 (Médicalisé)
	///</remarks>
	public string? NatAss
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_NatAss_;}
		// The insurance nature is stored as given; nothing here limits it to the codes listed in
		// the summary.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_NatAss_= value; }
	}

	/// <summary>
	/// This block of backing fields comes before the properties that use them; each field below
	/// pairs with the property of the same middle name further down.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_TypeContratCompl_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_JustifExoTM_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_SejFactAss_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_MotifNonFactAss_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_CodeGdRegime_;
	/// <summary>
	/// Dates are held as plain strings (car(10) for the birth date, car(16) for the others), so no
	/// date parsing, time zone or culture conversion happens in this class.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_DateNaiss_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_RangNaiss_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_DateEntree_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_DateSortie_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_CodePostal_;
	/// <summary>
	/// Every amount field is text, so no arithmetic, rounding or overflow happens here, and totals
	/// that should add up are not checked against each other.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_TotBaseRemb_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_TotRembAMO_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_TotHonoFact_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_TotHonoRembAM_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_TotPartAvtOC_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_TotRembOCPourPH_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_TotRembOCPourHono_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_MntTotFactPH_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_BenefCMU_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_ValFides_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_CodeGestion_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_NumOrgCompl_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_NumAcc_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_MntTotSejFact_;
	/// <summary>
	/// This amount is stored whether or not a rejection code is present; nothing here ties the two
	/// together.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_RejetAMO_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_DateFactAMO_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_DateFactAMC_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_DateFactPat_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_DatePaiementAMO_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_DatePaiementAMC_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_DatePaiementPat_;
	/// <summary>
	/// The three status fields for the mandatory, complementary and patient shares are independent
	/// strings; nothing here ties one status to another or to its payment date.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_StatutAMO_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_StatutAMC_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_StatutPat_;
	/// <summary>
	/// The country code is stored as given; nothing here checks it against the insured number.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_PaysAss_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_IPP_;
	/// <summary>
	/// The national health identifier sits beside the beneficiary's internal number, and both are
	/// kept; neither setter clears or derives the other.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_INS_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_Art51_;
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Styles d'affectation de noms", Justification = "<En attente>")]
	private string? _RsfAceA_NumFacture_;

	/// <summary>
	/// Type de contrat complémentaire
	/// </summary>
	/// <remarks>
	/// 		151 à 152 							car(2)
	///</remarks>
	public string? TypeContratCompl
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_TypeContratCompl_;}
		// Assigning null clears the field; no default value is put back in its place.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_TypeContratCompl_= value; }
	}

	/// <summary>
	/// Justification exonération TM
	/// </summary>
	/// <remarks>
	/// 		153 à 155 							car(3)
	///</remarks>
	public string? JustifExoTM
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_JustifExoTM_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_JustifExoTM_= value; }
	}

	/// <summary>
	/// Séjour facturé par l&apos;assurance maladie
	/// </summary>
	/// <remarks>
	/// 		156 num(1) 
	/// </remarks>
	public string? SejFactAss
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_SejFactAss_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_SejFactAss_= value; }
	}

	/// <summary>
	/// Motif de non facturation par AMO  
	/// 1ère position : Motif de non facturation AMO 
	/// 2ème position : Motif de non facturation pour être pris en compte chez l&apos;adhérent AMO 
	/// valeur ACE 2201(5.2.1.41)
	/// 1 argument obligatoire
	/// ai.numeroActe.libelleMnemonique.nature = CSMHMotifNonFacturationPrestation
	/// i1 : INT 2 caractères 
	/// i2 : INT 3 CArtk
	/// 
	/// Attention : valeur 2 à ignorer si numéro AMO alors on retrouve le bon numero FFSA remarque MGEN en attente de décrets 
	/// 
	/// Pour avoir le Motif de non Facturation par AMO.
	/// Voir la liste dans SharedAce.Technique.Catalogues.AceMotifsNonFacturation	C&apos;est le MnemonicoKey
	/// </summary>
	/// <remarks>
	/// 		157 à 164 							car(8) 
	/// Dernier oct. ex. semaine 27 2018 
	/// voir Elements/ListeMotifsNonFacturation
	///</remarks>
	public string? MotifNonFactAss
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_MotifNonFactAss_;}
		// The eight characters may pack more than one reason code, as the summary describes; the
		// field stays a single string and is not split here.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_MotifNonFactAss_= value; }
	}

	/// <summary>
	/// Code congé de maternité   (cumul code régime 02030 si facture (00) PH)
	/// caisses maladie lorsque le code civil est égal à 7
	/// par la caisse lorsqu&apos;il est fourni.
	/// valeur ACE 2030 01001
	/// </summary>
	/// <remarks>
	/// 		165 à 169 							car(5)
	///</remarks>
	public string? CodeGdRegime
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_CodeGdRegime_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_CodeGdRegime_= value; }
	}

	/// <summary>
	/// Date de naissance
	/// 
	/// </summary>
	/// <remarks>
	/// 		171 à 180 							car(10) 
	///</remarks>
	public string? DateNaiss
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_DateNaiss_;}
		// The birth date string is not parsed, so an empty or badly formed date is only found by
		// the code that reads it.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_DateNaiss_= value; }
	}

	/// <summary>
	/// Rang de naissance : 
	/// - Valeurs possibles : 1 à 99
	/// </summary>
	/// <remarks>
	/// 		181 à 182 							car(2)
	///</remarks>
	public string? RangNaiss
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_RangNaiss_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_RangNaiss_= value; }
	}

	/// <summary>
	/// Date d&apos;entrée
	/// </summary>
	/// <remarks>
	/// 		183 à 198 							car(16)
	///</remarks>
	public string? DateEntree
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_DateEntree_;}
		// Entry and exit dates are independent strings; nothing here checks that the exit date
		// falls after the entry date.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_DateEntree_= value; }
	}

	/// <summary>
	/// Date de sortie
	/// </summary>
	/// <remarks>
	/// 		199 à 214 							car(16)
	///</remarks>
	public string? DateSortie
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_DateSortie_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_DateSortie_= value; }
	}

	/// <summary>
	/// Code postal 
	/// </summary>
	/// <remarks>
	/// 		215 à 219 							car(5) 
	///</remarks>
	public string? CodePostal
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_CodePostal_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_CodePostal_= value; }
	}

	/// <summary>
	/// Totalité de la base prise en charge
	/// </summary>
	/// <remarks>
	/// 		216 à 222 							car(7)
	///</remarks>
	public string? TotBaseRemb
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_TotBaseRemb_;}
		// Amount fields take whatever text is given, including an empty string, and none of them
		// fall back to zero.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_TotBaseRemb_= value; }
	}

	/// <summary>
	/// Totalité remboursée base AMO
	/// </summary>
	/// <remarks>
	/// 		223 à 229							car(7)
	///</remarks>
	public string? TotRembAMO
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_TotRembAMO_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_TotRembAMO_= value; }
	}

	/// <summary>
	/// Totalité des honoraires facturés par prestataire
	/// </summary>
	/// <remarks>
	/// 		230 à 236							car(7)
	///</remarks>
	public string? TotHonoFact
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_TotHonoFact_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_TotHonoFact_= value; }
	}

	/// <summary>
	/// Totalité des honoraires remboursés par l&apos;AM
	/// </summary>
	/// <remarks>
	/// 		237 à 243 							car(7) 
	///</remarks>
	public string? TotHonoRembAM
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_TotHonoRembAM_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_TotHonoRembAM_= value; }
	}

	/// <summary>
	/// Totalité des participations  AMO et/ou AMC majorations chambre particulière
	/// </summary>
	/// <remarks>
	/// 		244 à 250 							car(7) 
	///</remarks>
	public string? TotPartAvtOC
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_TotPartAvtOC_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_TotPartAvtOC_= value; }
	}

	/// <summary>
	/// Totalité versée par l&apos;AMC base PH 
	/// La somme des E49 et E50 est obligatoire pour les établissements privés
	/// </summary>
	/// <remarks>
	/// 		261 à 267 							car(7) 
	///</remarks>
	public string? TotRembOCPourPH
	{
		// The remarks expect these two complementary-insurance totals together for private
		// establishments, but each setter works alone and stores its value even when the other is
		// null.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_TotRembOCPourPH_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_TotRembOCPourPH_= value; }
	}

	/// <summary>
	/// Totalité versée par l&apos;AMC base Honoraires
	/// La somme des E49 et E50 est obligatoire pour les établissements privés 
	/// </summary>
	/// <remarks>
	/// 		268 à 274 							car(7) 
	///</remarks>
	public string? TotRembOCPourHono
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_TotRembOCPourHono_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_TotRembOCPourHono_= value; }
	}

	/// <summary>
	/// Totalité des montants facturés à AMC prestations PH
	/// </summary>
	/// <remarks>
	/// 		275 à 281 							car(7) 
	///</remarks>
	public string? MntTotFactPH
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_MntTotFactPH_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_MntTotFactPH_= value; }
	}

	/// <summary>
	/// Bénéficiaire CMU
	/// </summary>
	/// <remarks>
	/// 		282 num(1)
	///</remarks>
	public string? BenefCMU
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_BenefCMU_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_BenefCMU_= value; }
	}

	/// <summary>
	/// Medecin coordonnateur FIDES
	/// valeurs possibles : &apos; &apos; ou 1 
	/// </summary>
	/// <remarks>
	/// 		283 à 284 							car(2) 
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? ValFides
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_ValFides_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_ValFides_= value; }
	}

	/// <summary>
	/// Code d’opération gestionnaire // code opération cas facture AMO
	/// Valeurs ACE 2201 : 
	/// Soins externes : 
	/// 0 ville non TP (facturés par les professionnels),
	/// 10 Actes externes d'un établissement de santé ou réseaux de soins pré et post hospitalisation facturés par l'établissement de santé, 
	/// 11 Fauteuils roulants facturés par un établissement de santé, 
	/// 12 EHPAD,
	/// 13 Actes en HDJ USLD
	/// Séjours : 
	/// 21 Séjours MCO hors forfait spécifique, 
	/// 22 Séjours en SSR, PSY, 
	/// 23 Séjours en USLD, 
	/// 24 Séjours MCO avec forfait spécifique, hors soins urgents, 
	/// 30 Soins urgents du personnel des établissements de santé.
	/// 32 Rétrocession médicaments, 
	/// 33 Rétrocession hors médicaments, 
	///  37 Demande de remboursement des dépenses - Cas général d'un bénéficiaire ayant une remb à taux partiel en cours, 38 Cas particulier du RFRS 
	/// Sénégal
	/// 39 Attestation de soins (ATS) avec facture détaillée, 40 Attestation de soins (ATS) sans facture détaillée 
	/// Appels de cotisations
	/// 80 avis des sommes à payer accueil social des URSSAF
	/// 81 appels de cotisations pour les contractants
	/// 82 appels de cotisations pour les organismes de recouvrement
	///  84 appels de cotisations pour les organismes de recouvrement indus
	/// 85 appels de cotisations pour les contractants (facture rectificative dont l'objet est de ne plus recouvrer le montant facturé initialement) 
	/// Toute valeur différente de celles ci-dessus suivie de la virgule « , » est autorisée 
	///  
	/// </summary>
	/// <remarks>
	/// 		285 à 286 							car(2) 
	/// Dernier oct. ex. semaine 27 2018 
	/// 
	///</remarks>
	public string? CodeGestion
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_CodeGestion_;}
		// The summary allows codes outside the list; since the setter checks nothing, any string
		// passes through.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_CodeGestion_= value; }
	}

	/// <summary>
	/// N° adhérent organisme compétent (facture AMO)
	/// </summary>
	/// <remarks>
	/// 		287 à 301 							car(15)
	///</remarks>
	public string? NumOrgCompl
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_NumOrgCompl_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_NumOrgCompl_= value; }
	}

	/// <summary>
	/// N° d&apos;accident en cours : cas facture AMO  
	/// Valeurs acceptées : 
	/// 1 : accident sans obligation de tiers 
	/// 2 : maladie professionnelle 
	/// 3 : accident de trajet 
	/// 4 : maladie professionnelle et accident sans obligation de tiers 
	/// 5 : accident de trajet et accident sans obligation de tiers 
	/// 6 : maladie professionnelle et accident de trajet 
	/// 7 : maladie professionnelle, accident de trajet et accident sans obligation de tiers 
	/// 9 : accident reconnu imputable au service 
	/// </summary>
	/// <remarks>
	/// 		302 num(1) 
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? NumAcc
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_NumAcc_;}
		// One digit stands for a combination of cases (for example, 4 is occupational disease plus
		// accident without third party); the digit is kept as is and not split into flags.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_NumAcc_= value; }
	}

	/// <summary>
	/// Totalité des montants facturés à AMO des séjours
	/// </summary>
	/// <remarks>
	/// 		303 à 309							car(7) 
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? MntTotSejFact
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_MntTotSejFact_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_MntTotSejFact_= value; }
	}

	/// <summary>
	/// Montant refusé AMO  
	/// Obligatoire si code rejet 74 (écart entre Montant faculté AMO et montant remboursé AMO
	/// </summary>
	/// <remarks>
	/// 		310 à 316							car(7)
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? RejetAMO
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_RejetAMO_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_RejetAMO_= value; }
	}

	/// <summary>
	/// Date de facture AMO 
	/// </summary>
	/// <remarks>
	/// 		317 à 332 							car(16)
	/// Dernier oct. ex. semaine 27 2018 
	///</remarks>
	public string? DateFactAMO
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_DateFactAMO_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_DateFactAMO_= value; }
	}

	/// <summary>
	/// Date de facture AMC 
	/// </summary>
	/// <remarks>
	/// 		333 à 348 							car(16)
	/// RSI 334-348
	///</remarks>
	public string? DateFactAMC
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_DateFactAMC_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_DateFactAMC_= value; }
	}

	/// <summary>
	/// Date de facture Patient 
	/// </summary>
	/// <remarks>
	/// 		349 à 364 							car(16) 
	/// 347-362 RSI// 
	///</remarks>
	public string? DateFactPat
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_DateFactPat_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_DateFactPat_= value; }
	}

	/// <summary>
	/// Date de paiement AMO 
	/// </summary>
	/// <remarks>
	/// 		365 à 380							car(16)
	///   &lt;Remarque&gt; En BI ACE : 365-380 au lieu de 364-379
	///</remarks>
	public string? DatePaiementAMO
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_DatePaiementAMO_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_DatePaiementAMO_= value; }
	}

	/// <summary>
	/// Date de paiement AMC 
	/// </summary>
	/// <remarks>
	/// 		381 à 396 							car(16)
	///</remarks>
	public string? DatePaiementAMC
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_DatePaiementAMC_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_DatePaiementAMC_= value; }
	}

	/// <summary>
	/// Date de paiement Patient 
	/// </summary>
	/// <remarks>
	/// 		397 à 412 							car(16) 
	///</remarks>
	public string? DatePaiementPat
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_DatePaiementPat_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_DatePaiementPat_= value; }
	}

	/// <summary>
	/// Statut AMO 
	///  
	/// Rejet 
	/// </summary>
	/// <remarks>
	/// 		413 à 416 							car(4) 
	///</remarks>
	public string? StatutAMO
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_StatutAMO_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_StatutAMO_= value; }
	}

	/// <summary>
	/// Statut AMC 
	/// </summary>
	/// <remarks>
	/// 		417 à 420 							car(4) 
	///</remarks>
	public string? StatutAMC
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_StatutAMC_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_StatutAMC_= value; }
	}

	/// <summary>
	/// Statut Patient 
	/// </summary>
	/// <remarks>
	/// 		421 à 424 
	///</remarks>
	public string? StatutPat
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_StatutPat_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_StatutPat_= value; }
	}

	/// <summary>
	/// Code Pays de l&apos;Assurance Maladie
	/// code pays facture AMO 
	/// par défaut ou si l&apos;INSC-ASS est comprise entre 
	/// 120001 et 199912, pays vide 
	/// 
	/// français de l&apos;étranger
	/// cas où assurés français de l&apos;étranger 
	///  
	///  </summary>
	/// <remarks>
	/// 		425 à 427 							car(3) 
	/// 
	/// "remarque 
	/// En BI ACE : L425 à L427 au lieu de L424 à L426 "  
	/// REMARQUE : La zone Pays de l&apos;assurance maladie dans 
	/// les Enregistrements A et E12, doit correspondre 
	/// au code bénéficiaire de l&apos;INSC-ASS. si l&apos;incorrelation 
	/// est bloquante. )
	///</remarks>
	public string? PaysAss
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_PaysAss_;}
		// The country stays null unless a caller sets it; the blank country described in the
		// summary for some insured numbers is not applied here.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_PaysAss_= value; }
	}

	/// <summary>
	/// Identifiant patient pour paiement global e-parcours
	/// </summary>
	/// <remarks>
	/// 		428 à 428							car(1)    	a été déplacée de 280-280 à 428-428 car couverture 280-280 plus exploitée par la paie </remarks>
	public string? IPP
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_IPP_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_IPP_= value; }
	}

	/// <summary>
	/// Numéro Identifiant Nationnal de Santé INS
	/// Remplace à terme le NDA et le NumEnt
	/// </summary>
	/// <remarks>
	/// 		429 à 445 							car(17)   	a été déplacée de 309-325 à 429-445 car couverture 309-325 plus exploitée par la paie </remarks>
	public string? INS
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_INS_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_INS_= value; }
	}

	/// <summary>
	/// Information à destination des financeurs 
	/// par ex soins aux personnes privées de sécu
	/// </summary>
	/// <remarks>
	/// 		446 à 495 							car(50)    	a été déplacée de 350-399 à 446-495 car couverture 350-399 plus exploitée par la paie </remarks>
	public string? Art51
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_Art51_;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_Art51_= value; }
	}

	/// <summary>
	/// NumFacture
	///</summary>
	/// <remarks>
	/// 		500-510							car(5) 	 Uniquement pour les reponses AMC
	/// </remarks>
	public string? NumFacture
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get { return _RsfAceA_NumFacture_;}
		// The setter stores the value without checking its length against the width given in the
		// remarks.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set { _RsfAceA_NumFacture_= value; }
	}

	/// <summary>
	/// The constructor leaves every field null, so a new record holds no values until a caller or
	/// the converter named in the TypeConverter attribute fills each field.
	/// </summary>
	public RsfAceA()
	{
	}
}
