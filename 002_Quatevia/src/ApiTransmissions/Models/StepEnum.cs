// Stand-in written from its callers (006 UI controls): the steps a transmission reports.
// The process steps are those of Druides.Models.TransmitSteps.StepEnum. Unknown keeps 999, the value callers test as "(int)step == 999".
namespace ApiTransmissions.Models.TransmitSteps
{
    public enum StepEnum
    {
        None, WaitSteps, CreateZip, PostToApi, ValidatePostToApi, PostMessage,
        BUSINESS_START, CONTROLE_OK, CONTROLE_AVERTISSEMENT, CONTROLE_BLOQUANT,
        MCO_COMPRESSION, MCO_CONTROLE, MCO_TERMINER, EXECUTION_KO,
        NEXT_OVERAGE, NEXT_RESULT, NEXT_WARNING, NEXT_FINISH,
        FICHIER_DEPOSE, RAPPORT_RECU, RAPPORT_ERREUR, DLL_2025,
        Uploaded, AlreadyUploaded, Validated, Completed, Rejected,
        TransferInProgress, TransferCompleted, TransferCompletedButNotTransmitted, Finish,
        ExecutionCompleted, ExecutionErrorPartial, ExecutionCancel,
        Ok, Complete, NoPipelineStepsFound, ServiceOk, Done, DoneWithWarnings, InError,
        ControleEnCours_fini, ControleTermine_fini, TarificationFini_fini,
        ErrTokensExpires, ErrNoTokenSave, Abort, Null, Erreur,
        INIT, UPLOAD_STARTED, UPLOAD_ENDED, CONTROLS_STARTED, CONTROLS_ENDED, CONTROLS_FAULTED,
        TRANSMIT_POSSIBLE, TRANSMIT_IMPOSSIBLE, TRANSMIT_STARTED, TRANSMIT_ENDED, TRANSMIT_FAULTED,
        Finished, EndProcess, Error, StepErrZipLog,
        END = 777, UNDEFINED = 999,
        Unknown = 999
    }
}
