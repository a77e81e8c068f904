using Newtonsoft.Json;
using System.Collections.Generic;

namespace MsFsUsmp.Domaine
{
    public partial class FinessRef
    {
        // FinessPmsi and listFinessInfos are declared in FinessRef.cs.
    }
}
