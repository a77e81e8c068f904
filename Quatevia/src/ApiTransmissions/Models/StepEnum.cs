// Stand-in written from its callers (DruidesClient UI controls): the steps a transmission reports.
// The process steps are those of Druides.Models.TransmitSteps.StepEnum. Unknown keeps 999 (UNDEFINED), the value the screens test for "nothing concluded".
namespace ApiTransmissions.Models.TransmitSteps
{
    public enum StepEnum
    {
        None, WaitSteps, CreateZip, PostToApi, ValidatePostToApi, PostMessage,
        BUSINESS_START, NEXT_OVERAGE, DLL_2025,
        TransferInProgress, TransferCompleted, TransferCompletedButNotTransmitted, Finish,
        Ok, Complete, NoPipelineStepsFound, ServiceOk, Null, Erreur,
        INIT, UPLOAD_STARTED, UPLOAD_ENDED, CONTROLS_STARTED, CONTROLS_ENDED, CONTROLS_FAULTED,
        TRANSMIT_POSSIBLE, TRANSMIT_IMPOSSIBLE, TRANSMIT_STARTED, TRANSMIT_ENDED, TRANSMIT_FAULTED,
        Finished, EndProcess, Error, StepErrZipLog,
        END = 777, UNDEFINED = 999,
        Unknown = UNDEFINED,

        // The names under which the readers of a control's result (TransmissionSrv.ControlePostRequest and the
        // category screens) test it. A control ends TRANSMIT_POSSIBLE (archive built: the branch that keeps the lot's
        // address or tells success, "terminé", "effectuée"), TRANSMIT_IMPOSSIBLE (log written, nothing to send:
        // errors, warnings, partial, blocking), UNDEFINED (nothing concluded: cancelled, deposited only, in error; the
        // screens' test for UNDEFINED) or CONTROLS_FAULTED (outside every group: the screens' error branch).
        // TransmissionSrv records a lot only with the result log, so its third name is the step at which the log is
        // written (CONTROLS_ENDED), not UNDEFINED.
        TarificationFini_fini = TRANSMIT_POSSIBLE, ControleTermine_fini = TRANSMIT_IMPOSSIBLE, ControleEnCours_fini = CONTROLS_ENDED,
        ErrNoTokenSave = TRANSMIT_POSSIBLE, Abort = TRANSMIT_IMPOSSIBLE, ErrTokensExpires = UNDEFINED,
        NEXT_FINISH = TRANSMIT_POSSIBLE, NEXT_WARNING = TRANSMIT_IMPOSSIBLE, NEXT_RESULT = UNDEFINED,
        ExecutionCompleted = TRANSMIT_POSSIBLE, ExecutionErrorPartial = TRANSMIT_IMPOSSIBLE, ExecutionCancel = UNDEFINED,
        RAPPORT_RECU = TRANSMIT_POSSIBLE, RAPPORT_ERREUR = TRANSMIT_IMPOSSIBLE, FICHIER_DEPOSE = UNDEFINED,
        Completed = TRANSMIT_POSSIBLE, Validated = TRANSMIT_POSSIBLE, AlreadyUploaded = TRANSMIT_IMPOSSIBLE, Uploaded = UNDEFINED,
        CONTROLE_OK = TRANSMIT_POSSIBLE, CONTROLE_AVERTISSEMENT = TRANSMIT_IMPOSSIBLE, CONTROLE_BLOQUANT = TRANSMIT_IMPOSSIBLE,
        Done = TRANSMIT_POSSIBLE, DoneWithWarnings = TRANSMIT_IMPOSSIBLE, Rejected = TRANSMIT_IMPOSSIBLE, InError = UNDEFINED,
        MCO_TERMINER = TRANSMIT_POSSIBLE, MCO_COMPRESSION = TRANSMIT_POSSIBLE, MCO_CONTROLE = TRANSMIT_IMPOSSIBLE, EXECUTION_KO = UNDEFINED,
    }
}
