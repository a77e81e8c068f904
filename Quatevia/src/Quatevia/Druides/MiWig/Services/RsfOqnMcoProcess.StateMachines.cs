// Written for the build: the state machines RsfOqnMcoProcess.RecordRouting.cs starts (their MoveNext bodies were not in the
// sources). Each one awaits the method of .DatexpAndSejours/.IumDmIntraGhsMed that does the same work under its own name and parameter order.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using QuickType;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        private static void StepStateMachine<TSM>(ref AsyncTaskMethodBuilder builder, ref int state, ref TaskAwaiter awaiter, ref TSM sm, Func<Task> start) where TSM : IAsyncStateMachine
        {
            try
            {
                if (state == -1)
                {
                    awaiter = start().GetAwaiter();
                    if (!awaiter.IsCompleted)
                    {
                        state = 0;
                        builder.AwaitUnsafeOnCompleted(ref awaiter, ref sm);
                        return;
                    }
                }
                state = -2;
                awaiter.GetResult();
            }
            catch (Exception e)
            {
                state = -2;
                builder.SetException(e);
                return;
            }
            builder.SetResult();
        }

        private struct DatexpProcessStateMachine : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder Builder; public int State; private TaskAwaiter awaiter;
            public RsfOqnMcoProcess Process3; public InfosDatexpRsfMcoOqn datexp; public string traitementId, annee, periode, FinessEpmsi;
            public void MoveNext()
            {
                var (p, d, t, a, pe, f) = (Process3, datexp, traitementId, annee, periode, FinessEpmsi);
                StepStateMachine(ref Builder, ref State, ref awaiter, ref this, () => p.ProcessDatexpAsync(d, t, a, pe, f));
            }
            public void SetStateMachine(IAsyncStateMachine sm) => Builder.SetStateMachine(sm);
        }

        private struct ProcessSejoursAsyncState : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder builder; public int state; private TaskAwaiter awaiter;
            public RsfOqnMcoProcess processor; public List<string> rums, iums; public string id, traitementId, dossierId, anneeCampagne; public bool topmaisnais, toptransposesu, rssFictif;
            public void MoveNext()
            {
                var (p, r, i, d, t, doss, a, tm, ts, f) = (processor, rums, iums, id, traitementId, dossierId, anneeCampagne, topmaisnais, toptransposesu, rssFictif);
                StepStateMachine(ref builder, ref state, ref awaiter, ref this, () => p.ProcessSejoursAsync(i, r, t, f, a, d, doss, tm, ts));
            }
            public void SetStateMachine(IAsyncStateMachine sm) => builder.SetStateMachine(sm);
        }

        private struct IumRecordProcessingState : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder Builder; public int State; private TaskAwaiter awaiter;
            public RsfOqnMcoProcess Owner; public List<string> iums; public string id, traitementId, dossierId, anneeTraitement, FinessEpmsi;
            public void MoveNext()
            {
                var (o, i, d, t, doss, a, f) = (Owner, iums, id, traitementId, dossierId, anneeTraitement, FinessEpmsi);
                StepStateMachine(ref Builder, ref State, ref awaiter, ref this, () => o.ProcessPmsiIumMcoOqn(t, d, doss, a, f, i));
            }
            public void SetStateMachine(IAsyncStateMachine sm) => Builder.SetStateMachine(sm);
        }

        private struct IntraGhsRecordProcessingState : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder Builder; public int State; private TaskAwaiter awaiter;
            public RsfOqnMcoProcess Owner; public List<string> dmintraghs; public string id, traitementId, dossierId, annee, periode, FinessPmsi;
            public void MoveNext()
            {
                var (o, l, d, t, doss, a, pe, f) = (Owner, dmintraghs, id, traitementId, dossierId, annee, periode, FinessPmsi);
                StepStateMachine(ref Builder, ref State, ref awaiter, ref this, () => o.ProcessDatexpDmIntraGhsMcoOqn(t, d, doss, a, pe, f, l));
            }
            public void SetStateMachine(IAsyncStateMachine sm) => Builder.SetStateMachine(sm);
        }

        private struct CompRecordProcessingState : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder Builder; public int State; private TaskAwaiter awaiter;
            public RsfOqnMcoProcess Owner; public List<string> meds; public string id, traitementId, dossierId; public DateTime? datEnt, datSor;
            public void MoveNext()
            {
                var (o, m, d, t, doss, de, ds) = (Owner, meds, id, traitementId, dossierId, datEnt, datSor);
                StepStateMachine(ref Builder, ref State, ref awaiter, ref this, () => o.ProcessMedMcoOqn(t, d, doss, de, ds, m));
            }
            public void SetStateMachine(IAsyncStateMachine sm) => Builder.SetStateMachine(sm);
        }
    }
}
