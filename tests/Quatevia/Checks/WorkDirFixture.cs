using System;
using System.IO;
using Xunit;

namespace Druides.Tests.Quatevia.Checks
{
    // The loaders read their reference files from paths relative to the working directory: these tests
    // run alone, each in a fresh temporary working directory.
    [CollectionDefinition("WorkDir", DisableParallelization = true)]
    public class WorkDirCollection { }

    public abstract class WorkDirTest : IDisposable
    {
        private readonly string previous = Environment.CurrentDirectory;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "Checks_" + Guid.NewGuid().ToString("N"));

        protected WorkDirTest()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
        }

        protected static void WriteFile(string relPath, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(relPath)));
            File.WriteAllText(relPath, content);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            Directory.Delete(dir, true);
        }
    }
}
