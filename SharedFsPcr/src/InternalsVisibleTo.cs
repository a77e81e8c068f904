using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("TestSharedFsPcr")]
