// Written from its caller RsfAceTypeConverter: the record type letters (first character of a line).
namespace SharedAce.Models
{
    public static class RsfConstant
    {
        public const string AceIdA = "A";
        public const string AceIdB = "B";
        public const string AceIdC = "C";
        public const string AceIdH = "H";
        public const string AceIdL = "L";
        public const string AceIdM = "M";
        public const string AceIdP = "P";
    }
}
