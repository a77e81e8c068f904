using Quatevia.Druides.MiWig.API;
using Druides.Utils;
using Serilog;
using System.IO.Compression;
using System.Net.Http;
using System.Windows;
using System.Windows.Forms;
using Quatevia.Druides.MiWig.FichSup.Utils;
using Quatevia.Druides.MiWig.FichSupOqn.Utils;
using Quatevia.Druides.MiWig.Sejours.Utils;
using Quatevia.Druides.MiWig.RsfAce.Utils;
using Quatevia.Druides.MiWig.RsfOqn.Utils;
using Quatevia.Druides.MiWig.SejoursLamda.Utils;
using Quatevia.Druides.MiWig.RsfAceLamda.Utils;
using Quatevia.Druides.MiWig.Transmit.Utils;
using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.Services;
using ApiVisualValoMcoOqn.Services;
using ApiVisualValoMcoDgf.Services;
using ApiValidation.Services;
using ApiTransmissions.Services;
using ApiResultats.Services;
using ApiTraitement.Services;
using Druides.Utils;
using MsFsMcoDgfDispatch.Utils;
using MsFsMcoOqnDispatch.Utils;
using Rectangle = System.Drawing.Rectangle;
using Quatevia.Druides.MiWig.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Serilog.Extensions.Logging;
using MsTransmit.Transmit;
using CacheManager.Core;
using Serilog.Filters.Expressions;
using Serilog.Sinks.WinForms;

namespace DruidesClient.UI
{
    public partial class DruidesUI : Form
    {
    }
}
