#pragma warning disable 1591

namespace DruidesClient.DAL {
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, such as ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class MessageErreur {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MessageErreur() {
        }
        
        /// <summary>
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DruidesClient.DAL.MessageErreur", typeof(MessageErreur).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur de connexion à la base de données.
        /// </summary>
        public static string ERR_CNX_BASE {
            get {
                return ResourceManager.GetString("ERR_CNX_BASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur de connexion à la base druides.
        /// </summary>
        public static string ERR_CNX_BASE_NEW {
            get {
                return ResourceManager.GetString("ERR_CNX_BASE_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier de configuration de base introuvable 
        ///@FICHIER&apos;
        ///Contacter votre service informatique.
        /// </summary>
        public static string ERR_CONFIG_BASE {
            get {
                return ResourceManager.GetString("ERR_CONFIG_BASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier de configuration de base introuvable @FICHIER
        ///Contacter votre service informatique.
        /// </summary>
        public static string ERR_CONFIG_BASE_NEW {
            get {
                return ResourceManager.GetString("ERR_CONFIG_BASE_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur creation table depuis `DruidesClient&apos;.
        /// </summary>
        public static string ERR_CREATION_TABLE {
            get {
                return ResourceManager.GetString("ERR_CREATION_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur suppression table depuis `DruidesClient&apos;.
        /// </summary>
        public static string ERR_DROP_TABLE {
            get {
                return ResourceManager.GetString("ERR_DROP_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur insertion table depuis `DruidesClient&apos;.
        /// </summary>
        public static string ERR_INSERTION_TABLE {
            get {
                return ResourceManager.GetString("ERR_INSERTION_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur recupération des données depuis `DruidesClient&apos;.
        /// </summary>
        public static string ERR_SELECTION_TABLE {
            get {
                return ResourceManager.GetString("ERR_SELECTION_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur mise à jour table depuis `DruidesClient&apos;.
        /// </summary>
        public static string ERR_UPDATE_TABLE {
            get {
                return ResourceManager.GetString("ERR_UPDATE_TABLE", resourceCulture);
            }
        }
    }
}
