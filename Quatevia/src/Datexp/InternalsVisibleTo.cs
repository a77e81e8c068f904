// Lets the test project reach the internal cache loaders (AnoHospRegistry, DipMcoRegistry, DmiMcoRegistry, Datexp*).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Druides.Tests")]
