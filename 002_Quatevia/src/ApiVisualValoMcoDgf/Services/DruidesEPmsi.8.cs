using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {
    }
}
