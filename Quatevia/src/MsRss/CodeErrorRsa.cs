// Return codes of genrsaMS.RsaService.genereRsa as read by Controles.Run, written from its callers.
// Values: 0 = no error; 2 and 11 are the codes MsRssOqn names for the same generator, the others follow their order there.
namespace MsRss
{
    public enum CodeErrorRsa
    {
        NONE = 0,
        ERREUR_RSA = 2,
        NOTAUTOSEJ = 3,
        ERREUR_RUM = 11,
        NO_RSA = 12
    }
}
