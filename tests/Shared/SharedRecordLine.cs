namespace Druides.Tests.Shared
{
    // Builds a fixed-width record: a line of spaces of the given length, with each value written at its offset.
    internal static class SharedRecordLine
    {
        internal static string Build(int length, params object[] offsetThenValue)
        {
            var c = new string(' ', length).ToCharArray();
            for (int i = 0; i < offsetThenValue.Length; i += 2)
            {
                var s = (string)offsetThenValue[i + 1];
                s.CopyTo(0, c, (int)offsetThenValue[i], s.Length);
            }
            return new string(c);
        }
    }
}
