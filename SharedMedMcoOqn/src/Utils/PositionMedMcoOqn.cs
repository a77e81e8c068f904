/*
 * Gives the zero-based start offset of each field in the fixed-width line, and the converter pairs
 * each offset with a length from Longueur. Offsets rise in field order, so the date at 31 sits 39
 * - 31 = 8 characters before the code.
 */
using System.Runtime.CompilerServices;

namespace SharedMedMcoOqn.Utils
{
    public static class PositionMedMcoOqn
    {
        public static int FinessPmsi()
        {
            return 0;
        }
        
        public static int TypePresta()
        {
            return 9;
        }
        
        public static int NumAdmin()
        {
            return 11;
        }
                
        public static int DateAdmin()
        {
            return 31;
        }
        
        public static int CodeUcd()
        {
            return 39;
        }
        
        public static int QteAdmin()
        {
            return 54;
        }
        
        public static int Prix()
        {
            return 64;
        }
        
        public static int Valid()
        {
            // Validation starts at 74, only one character before the indication at 75.
            return 74;
        }
        
        public static int Indication()
        {
            return 75;
        }
    }
}
