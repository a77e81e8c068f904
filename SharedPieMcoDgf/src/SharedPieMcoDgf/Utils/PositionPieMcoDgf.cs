/*
 * Zero-based character offsets of fields in a fixed-width record; the converter reads the last
 * four, and the two dates start 8 apart (41, 49).
 */
namespace SharedPieMcoDgf.Utils
{
    public static class PositionPieMcoDgf
    {
        public static int FinessPmsi() { return 0; }

        public static int TypePresta() { return 9; }
        public static int NumAdmin() { return 11; }
        
        public static int DateDebutPresta() { return 41; }
        public static int DateFinPresta() { return 49; }
        public static int Code() { return 57; }
        public static int NbSuppl() { return 72; }
    }
}
